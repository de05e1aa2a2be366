using System.Windows;
using System.Windows.Media;

namespace zenraVio.WPF.CustomizedUIElements
{
    public partial class UIElementManager
    {
        /// <summary>
        /// The first element of type T in the visual tree below the element (depth first), or null.
        /// </summary>
        public static T GetFrameworkElementByType<T>(FrameworkElement feParent) where T : FrameworkElement
        {
            if (feParent == null)
                return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(feParent); i++)
            {
                FrameworkElement feChild = VisualTreeHelper.GetChild(feParent, i) as FrameworkElement;
                if (feChild == null)
                    continue;

                if (feChild is T)
                    return (T)feChild;

                T feFound = GetFrameworkElementByType<T>(feChild);
                if (feFound != null)
                    return feFound;
            }
            return null;
        }
    }
}
