namespace dalvoFen.SetupControls.Commands
{
  /// <summary>
  /// A view model whose texts are refreshed (for example after a language change).
  /// </summary>
  public interface IUpdateUI
  {
    bool Update(object obj = null);
  }
}
