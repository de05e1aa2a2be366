using System.Linq;

namespace zenraVio.Applications
{
    public enum ModulesToGet
    {
        /// <summary>
        /// None is the default value, so an unset field requests no modules.
        /// </summary>
        None,       // No modules
        ByLicense,  // For licensed user - only modules he have
        ByCustomer, // For unlicensed user - Only from this customer
        All,         // For unlicensed user - every module available,
        /// <summary>
        /// Unknown comes after All; code comparing members by order must not treat it as the widest
        /// scope.
        /// </summary>
        Unknown
    }

    public enum CompanyDirectoryFilter
    {
        NONE,
        REQUIRE_DIRECTORY,
        NO_REQUIRE_DIRECTORY
    }


    public enum GetDownloadLocsBySoftVerTypeResult
    {
        /// <summary>
        /// Success is zero; every other member names the first missing prerequisite that stopped
        /// the lookup.
        /// </summary>
        Success,
        NoWebProductDefined,
        NoCPSubVersionDefined,
        NoDownloadLocationsAvailable,
        NoSoftwarePermissionsAvailableForDownloadLocations,
        Error,
        ConnectionSqlError
    }

    public enum LoaderVersionType
    {
        None,
        User,                           // Gets last release version
        Tester,                         // Gets last beta version instead last release
        Development,                    // Gets last development instead last release
        /// <summary>
        /// Described as selecting every development field whose value is not zero.
        /// </summary>
        DevelopmentPartialVersions      // Gets every development field having a value different than 0
    }

    public enum ProductsFilter
    {
        All,
        AllExceptOld,
        NotOldAndNotUseBundle,
        NotUseBundle,
    }

    /// <summary>
    /// Tipo enumerador con los estados de la licencia
    /// </summary>
    public enum LicenseStatusByFP
    {
        /// <summary>
        /// Same name and members as the enum in zenraVio; the two are distinct types and cannot be
        /// assigned to each other without a cast.
        /// </summary>
        Registered,
        Expired,
        Unregistered,
        OverRegistered,
        Unknown
    }
}
