namespace zenraVio.DataBase
{
    /// <summary>
    /// This enumeration serves to specifies the kind of DataBase that will be used to perform database operations. ( Some sort of type-discriminator )
    /// </summary>
    public enum DataBase
    {
        /// <summary>
        /// Represents the GALVATEC local database.
        /// </summary>
        GALVATECUserFP,
        /// <summary>
        /// Represents the database that contains the licenses and users and more.
        /// </summary>
        GalvatecAuthorize,
        /// <summary>
        /// Represents the temporary GALVATEC database used by the TSL Editor.
        /// </summary>
        TempGALVATECUserFP
    }
}
