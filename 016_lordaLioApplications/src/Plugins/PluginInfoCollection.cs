/*
 * A plain list of PluginInfo entries, returned by both plugin managers.
 */
using System.Collections.Generic;
using System.Xml.XPath;

namespace lordaLio.Applications.Plugins
{
    public class PluginInfoCollection : List<PluginInfo>
    {
        public PluginInfoCollection()
            : base()
        {
        }
    }
}
