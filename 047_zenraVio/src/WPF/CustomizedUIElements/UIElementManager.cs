/*
 * Adjusts WPF Grid rows and columns that hold a given element, and measures parts of a ListView by
 * searching its visual tree. The row and column setters read the element's attached Grid.Row or
 * Grid.Column index and resize only that definition; the element's own Visibility is left
 * untouched. GetDescendantVisualElementByType does a depth-first search for an exact type, and the
 * header-height method uses it to reach the GridViewHeaderRowPresenter. The partial class is a
 * singleton created in its static constructor, so callers go through Instance.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace zenraVio.WPF.CustomizedUIElements
{
    public partial class UIElementManager
    {
        /// <summary>
        /// Set only by the static constructor, so Instance is non-null once the type is
        /// initialized.
        /// </summary>
        private static UIElementManager m_Instance = null;

        public static UIElementManager Instance
        {
            get { return m_Instance; }
        }

        #region Constructor
        private UIElementManager()
        {
        }

        static UIElementManager()
        {
            m_Instance = new UIElementManager();
        }
        #endregion

        #region Methods working with Grids
        /// <summary>
        /// Collapsed shrinks the row to 0 pixels, while Hidden and Visible both restore Auto sizing
        /// so the row fits its content again. The call does nothing for a null grid or element, a
        /// grid with no row definitions, or an element row index outside them.
        /// </summary>
        public void SetVisibilityToUIElementRowInGrid(Grid grid, UIElement uiElement, Visibility visibility, double dGridHeight)
        {
            if ((grid == null) || (uiElement == null)
                || (grid.RowDefinitions == null) || (grid.RowDefinitions.Count == 0))
                return;

            int nGrid = Grid.GetRow(uiElement);
            if ((nGrid < 0) || (nGrid >= grid.RowDefinitions.Count))
                return;

            RowDefinition rowDefinition = grid.RowDefinitions[nGrid];
            if (rowDefinition == null)
                return;

            if (visibility == Visibility.Collapsed)
            {
                rowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                return;
            }

            // The Auto unit makes the row size to its content rather than to a fixed pixel height.
            rowDefinition.Height = new GridLength(dGridHeight, GridUnitType.Auto);
        }

        public void SetVisibilityToUIElementRowInGrid(Grid grid, UIElement uiElement, Visibility visibility)
        {
            SetVisibilityToUIElementRowInGrid(grid, uiElement, visibility, 1);
        }

        /// <summary>
        /// Column counterpart of the row method: Collapsed sets the width to 0 pixels and any other
        /// value sets Auto width, and invalid input is ignored in the same way.
        /// </summary>
        public void SetVisibilityToUIElementColumnInGrid(Grid grid, UIElement uiElement, Visibility visibility, double dGridWidth)
        {
            if ((grid == null) || (uiElement == null)
                || (grid.ColumnDefinitions == null) || (grid.ColumnDefinitions.Count == 0))
                return;

            int nGrid = Grid.GetColumn(uiElement);
            if ((nGrid < 0) || (nGrid >= grid.ColumnDefinitions.Count))
                return;

            ColumnDefinition colDefinition = grid.ColumnDefinitions[nGrid];
            if (colDefinition == null)
                return;

            if (visibility == Visibility.Collapsed)
            {
                colDefinition.Width = new GridLength(0, GridUnitType.Pixel);
                return;
            }

            colDefinition.Width = new GridLength(dGridWidth, GridUnitType.Auto);
        }

        public void SetVisibilityToUIElementColumnInGrid(Grid grid, UIElement uiElement, Visibility visibility)
        {
            SetVisibilityToUIElementColumnInGrid(grid, uiElement, visibility, 1);
        }
        #endregion

        #region Visual Methods

        /// <summary>
        /// Returns the descendant visual element by type.
        /// </summary>
        /// <param name="visualElement">The visual element.</param>
        /// <param name="type">The type.</param>
        public Visual GetDescendantVisualElementByType(Visual visualElement, Type type)
        {
            if (visualElement == null)
                return null;

            // The search compares the exact runtime type, so a subclass of type does not match.
            // The search is preorder, so the element itself wins first, then the first match in
            // child order.
            if (visualElement.GetType() == type)
                return visualElement;

            Visual foundVisual = null;

            if (visualElement is FrameworkElement)
            {   // by applying the template we can find descendant GridViewHeaderRowPresenter
                (visualElement as FrameworkElement).ApplyTemplate();
            }

            if (VisualTreeHelper.GetChildrenCount(visualElement) == 0)
                return null;

            for (int nVisual = 0; nVisual < VisualTreeHelper.GetChildrenCount(visualElement); nVisual++)
            {
                // A child that is not a Visual becomes null, the recursive call returns null for
                // it, and the loop moves on.
                Visual childVisual = VisualTreeHelper.GetChild(visualElement, nVisual) as Visual;
                foundVisual = GetDescendantVisualElementByType(childVisual, type);
                if (foundVisual != null)
                {
                    break;
                }
            }

            return foundVisual;
        }
        #endregion Visual Methods

        #region Public element related methods

        /// <summary>
        /// Gets the layers ListView row header height.
        /// </summary>
        /// <param name="lsv">The LSV.</param>
        public double GetLayersListViewRowHeaderHeight(ListView lsv)
        {
            // Returns 0 for a null ListView or when no GridViewHeaderRowPresenter is found.
            // ActualHeight stays 0 until the header has been laid out.
            if (lsv == null)
                return 0;

            Visual foundVisual = GetDescendantVisualElementByType(lsv, typeof(GridViewHeaderRowPresenter));
            if (!(foundVisual is GridViewHeaderRowPresenter))
                return 0;

            GridViewHeaderRowPresenter gridViewHeaderRowPresenter = (GridViewHeaderRowPresenter)foundVisual;
            if (gridViewHeaderRowPresenter == null)
                return 0;

            return gridViewHeaderRowPresenter.ActualHeight;
        }

        /// <summary>
        /// Gets the height of ListView row.
        /// </summary>
        /// <param name="lsv">The LSV.</param>
        public double GetLayersListViewRowHeight(ListView lsv)
        {
            // The caller must pass a non-null ListView. Only the first item's container is
            // measured, and an empty list gives 0.
            if (!lsv.HasItems)
                return 0;

            DependencyObject lsvItem;
            lsvItem = lsv.ItemContainerGenerator.ContainerFromItem(lsv.Items[0]);
            if (lsvItem == null)
            {   // this code normally is not nessesary
                // A container can be missing when items have not been generated yet. UpdateLayout
                // forces generation so the second lookup can find it, and if it still fails the
                // method returns 0.
                lsv.UpdateLayout();
                lsvItem = lsv.ItemContainerGenerator.ContainerFromItem(lsv.Items[0]);
            }

            if (!(lsvItem is FrameworkElement))
                return 0;

            FrameworkElement feListViewItem = (FrameworkElement)lsvItem;
            // The height comes from the GridViewRowPresenter inside the item container, found
            // through GetFrameworkElementByType, and is 0 when none is found.
            GridViewRowPresenter gridViewRowPresenter = GetFrameworkElementByType<GridViewRowPresenter>(feListViewItem);
            if (gridViewRowPresenter == null)
                return 0;

            return gridViewRowPresenter.ActualHeight;
        }
        #endregion Public element related methods
    }
}
