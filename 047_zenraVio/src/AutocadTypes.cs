namespace zenraVio

{
    /// <summary>
    /// Enumerador con los posibles estados de los objetos del registro
    /// </summary>
    public enum ObjectState
    {
        /// <summary>
        /// Unknown is last, so default(ObjectState) is Created, not Unknown.
        /// </summary>
        Created, Deleted, Modified, Unchanged, Unknown
    }


    /// <summary>
    /// Tipo enumerador con los estados de la licencia
    /// </summary>
    public enum LicenseStatusByFP
    {
        /// <summary>
        /// A second enum with this name and these members exists in zenraVio.Applications; with both
        /// namespaces imported, references must be qualified.
        /// </summary>
        Registered,
        Expired,
        Unregistered,
        OverRegistered,
        Unknown
    }

    /// <summary>
    /// apunte autocad repositorio productos
    /// </summary>
    public enum AutocadProductShortName
    {
        /// <summary>
        /// NONE is the default value when a field of this type is left unset.
        /// </summary>
        NONE,
        ACA,
        Autocad
    }


    public enum FingerprintRenamedMode
    {
        Rename,
        Reset
    }
}
