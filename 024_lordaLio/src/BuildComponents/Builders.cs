/*
 * Observable list of Builder objects that can set one cancel flag on all of them.
 */
namespace lordaLio.BuildComponents
{
  public class Builders<Buildee> : lordaLio.Collections.SimpleObservable<Builder<Buildee>>
  {
    public void SetCancelBuilders(bool cancel)
    {
      for (int i = 0; i < this.Count; i++)
      {
        this[i].Cancel = cancel;
      }
    }
  }
}
