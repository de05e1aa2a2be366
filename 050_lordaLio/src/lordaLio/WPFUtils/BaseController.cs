/*
 * Abstract base that holds a view and a view model as untyped objects, with subclasses building
 * their commands in CreateCommands.
 */
using System.Windows;
using System.Windows.Controls;

namespace lordaLio.WPFUtils
{
    public abstract class BaseController
    {
        public abstract void CreateCommands();
        public object ViewModel { get; set; }

        public object View { get; set; }
    }
}
