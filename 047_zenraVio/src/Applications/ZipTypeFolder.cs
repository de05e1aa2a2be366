namespace zenraVio.Applications
{
   /// <summary>
   /// Specifies the foder type belonging to a Zip container.
   /// </summary>
   /// <Note>
   /// For more information you could get extensions methods for this type. In IO namespace, zenraVioExt.dll
   /// </Note>
   public enum ZipTypeFolder
   {
      /// <summary>
      /// These numbers match the ZipType members: CustomerFile 1, CustomFile 2, TslFile 3,
      /// CompanyFile 4.
      /// </summary>
      Customers = 1,
      Customs = 2,
      Tsls = 3,
      Companies = 4,

      None = 0,

      Eplan = 5,
      CodeScriptsPackZip = 6,
      ExtraAssemblyColorPatternFilesPackZip = 7
   }
}
