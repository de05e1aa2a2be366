using System;

namespace calvaTra.Applications
{
    /// <summary>
    /// This class represents a License Platform
    /// </summary>
    public class platform
    {
        /// <summary>
        /// Data shape for a licence platform; isUpdateAllowed decides whether its products are
        /// offered for download.
        /// </summary>
        public string? _id { get; set; }
        public string? name { get; set; }
        public string? shortName { get; set; }
        public bool isUpdateAllowed { get; set; }
        public DateTime newestContractDate { get; set; }


        public platform() { }
    }
}
