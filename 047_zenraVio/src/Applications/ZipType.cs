namespace zenraVio.Applications
{
   /// <summary>
   /// Represents the Zip container information.
   /// </summary>
   /// <Note>
   /// Do not modify the values, it afects the database. If you wish modify some behavior use a extension method in this type.
   /// </Note>
   public enum ZipType
   {      
      /// <summary>
      /// These values are stored in the database, so renumbering breaks saved rows. Negative and
      /// positive values mix, and zero is Unknown.
      /// </summary>
      Product = -1,
      CustomerFile = 1,
      CompanyFile = 4,
      Requirement_x86 = -2,
      Requirement_x64 = -3,
      Image = -4,

      CustomizedSetupDlls = -5,

      TslFile = 3,
      CustomFile = 2,
      // Default values.
      Unknown = 0,
      CodeScriptsZip = 5,
      EPlan = 6,
      ExtraAssemblyColorPatternFilesZip = 7,
      SpecialZip = 8,
      THIRD_PARTY_FILE_SETUP = 9,
      THIRD_PARTY_FILE_SETUP_X64 = 10,
      Module = 11
   }
}
