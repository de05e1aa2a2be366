namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a LoadCase.
    /// </summary>
    public class LoadCase
    {
        /// <summary>
        /// Initializes a new instance of the LoadCase class.
        /// </summary>
        /// <param name="description">The description of this loadCase</param>
        public LoadCase(string description)
        {
            // The description is stored as given, including null.
            this.Description = description;
        }

        /// <summary>
        /// The description of this LoadCase.
        /// </summary>
        public string Description { get; set; }
    }
}
