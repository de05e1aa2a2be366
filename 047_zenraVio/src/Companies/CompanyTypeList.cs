namespace zenraVio.Companies
{
   /// <summary>
   /// This list ennumerates the company type list member that would be found through the flow of business logic.
   /// </summary>
   public enum CompanyTypeList
   {
      /// <summary>
      /// Representes an unitialized company type.
      /// </summary>
      NONE = 1,
      /// <summary>
      /// Company type that represents GALVATEC software development.
      /// </summary>
      GALVATEC = 2,
      /// <summary>
      /// Company type that represents the distributor of GALVATEC software.
      /// </summary>
      BRIDALIX = 3
   }
}
