/*
 * Plain data holder for one module entry in a user's platform permissions, with settable
 * properties.
 */
namespace calvaTra.Applications
{
    public class module
    {
        public string? _id { get; set; }
        public string? shortName { get; set; }
        public string? fullName { get; set; }
        public bool requireCompanyDirectory { get; set; }
        public string? description { get; set; }

        public module() { }
    }
}
