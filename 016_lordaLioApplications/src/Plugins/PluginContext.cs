namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Summary description for PluginContext.
    /// </summary>
    public abstract class PluginContext
    {
        /// <summary>
        /// Protected so that only derived contexts, such as WindowsPluginContext, can be created.
        /// </summary>
        protected PluginContext()
        {
        }
    }
}
