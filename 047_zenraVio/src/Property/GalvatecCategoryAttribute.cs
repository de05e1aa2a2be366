namespace zenraVio.Property
{
  /// <summary>
  /// Class to add new attribute containing category identification of properties
  /// </summary>
  public class GalvatecCategoryAttribute : System.ComponentModel.CategoryAttribute
  {
    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="category">category</param>
    public GalvatecCategoryAttribute(string category) : base(Galvatec_Translater.TM(category))
    {

    }
  }
}
