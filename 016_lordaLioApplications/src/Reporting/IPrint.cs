namespace lordaLio.Applications.Reporting
{
    /// <summary>
    /// Interface used to abstract away the printing code from UI code
    /// </summary>
    public interface IPrint
    {
        /// <summary>
        /// Print and Preview should render the same content.
        /// </summary>
        void Print();
        void Preview();
    }
}
