namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Provides a base definition a Plugin
    /// </summary>
    public abstract class Plugin
    {
        /// <summary>
        /// Parameterless start-up hook. The shown manager creates plugins but never calls any
        /// lifecycle method itself.
        /// </summary>
        public virtual void Initialise()
        {
        }
        public virtual void Initialise(PluginContext context)
        {
        }
        public virtual void Shutdown()
        {
        }
        public virtual void Run()
        {
        }
    }
}
