using System;
using System.Windows;

namespace lordaLio.General
{
    /// <summary>
    /// Delegate use to report event occur from within a PropertySpec.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
