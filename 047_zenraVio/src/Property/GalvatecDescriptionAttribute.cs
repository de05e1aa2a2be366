namespace zenraVio.Property
{
  /// <summary>
  /// Clas to add new attribute containing description of properties
  /// </summary>
  public class GalvatecDescriptionAttribute : System.ComponentModel.DescriptionAttribute
  {
    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="description">description</param>
    public GalvatecDescriptionAttribute(string description) : base(Galvatec_Translater.TM(description))
    {
      
    }
  }

}
