/*
 * Translates the visible text of WPF elements, such as text, headers, window titles and tooltips,
 * by passing string values to Localisation.Translate and writing back any changed result. Work
 * starts when the attached property Active or Translate is set to true, or when
 * TranslateDependencyObject is called directly, and a branch is chosen by element type. If the
 * text is not filled in yet, a handler is hooked to Initialized, or to Loaded for DataGrid column
 * headers; it does the work later, and most such handlers then unhook themselves. Nearly every
 * write goes through Translated, whose null result means leave the property as it is.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace garviNix.Localisation
{
    public class TranslationHelper
    {
        public static bool AllowTranslationOfBindings { get; set; } = false;
        
        #region Active

        /// <summary>
        /// Marks an element for one-time translation from XAML. The default false leaves elements
        /// untouched, and only a change to true reaches TranslateDependencyObject through
        /// OnActiveChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ActiveProperty =
            System.Windows.DependencyProperty.RegisterAttached("Active", typeof(bool), typeof(TranslationHelper), new System.Windows.UIPropertyMetadata(false, OnActiveChanged));

        public static bool GetActive(System.Windows.FrameworkElement control)
        {
            return (bool)control.GetValue(ActiveProperty);
        }
        public static void SetActive(System.Windows.FrameworkElement control, bool value)
        {
            control.SetValue(ActiveProperty, value);
        }
        /// <summary>
        /// Switching back to false returns early and does not restore the original text, because
        /// the translated value has already replaced it.
        /// </summary>
        static void OnActiveChanged(System.Windows.DependencyObject depObj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                return;
            TranslateDependencyObject(depObj);
        }

        #endregion // Active

        #region Public methods

        /// <summary>
        /// Branch order matters: HeaderedContentControl and Window both derive from ContentControl,
        /// and all of these derive from FrameworkElement, so the more specific types must be tested
        /// first or they would fall into the generic branches. An object that is not a
        /// FrameworkElement, such as a DataGridColumn, matches no branch and is ignored here.
        /// </summary>
        public static void TranslateDependencyObject(DependencyObject depObj)
        {
            if (depObj is TextBlock)
            {
                var textBlock = (depObj as TextBlock);

                // When Active is applied before Text in markup, the text is still empty at this
                // point, so the work is postponed to Initialized, which is raised after the parsed
                // values have been applied.
                if (string.IsNullOrEmpty(textBlock.Text))
                {
                    textBlock.Initialized += textBlock_Initialized;
                    return;
                }

                // A TextBlock with any ComboBox ancestor in the visual tree is left alone. The
                // check only finds ancestors once the element is connected to a visual tree.
                if (FindParent<ComboBox>(textBlock) != null)
                    return;

                // Text and tooltip are translated separately, and a bound or non-string value
                // yields null and is kept.
                var translated = Translated(textBlock, TextBlock.TextProperty, textBlock.Text);
                if (translated != null)
                    textBlock.Text = translated;

                var translatedToolTip = Translated(textBlock, TextBlock.ToolTipProperty, textBlock.ToolTip);
                if (translatedToolTip != null)
                    textBlock.ToolTip = translatedToolTip;

            }
            else if (depObj is HeaderedContentControl)
            {
                var headeredContentControl = (depObj as HeaderedContentControl);
                // A header that is null, or whose ToString is empty, counts as not yet set, so
                // translation waits for Initialized.
                if (headeredContentControl.Header == null || string.IsNullOrEmpty(headeredContentControl.Header.ToString()))
                {
                    headeredContentControl.Initialized += headeredContentControl_Initialized;
                    return;
                }
                // Calling the handler directly reuses its logic. Its unsubscribe step is a no-op
                // when it was never subscribed.
                headeredContentControl_Initialized(headeredContentControl, EventArgs.Empty);
            }
            else if (depObj is HeaderedItemsControl)
            {
                // HeaderedItemsControl is an ItemsControl, not a ContentControl, so it needs its
                // own branch. It shares the header handler, which tests for both types.
                var headeredContentControl = (depObj as HeaderedItemsControl);
                if (headeredContentControl.Header == null || string.IsNullOrEmpty(headeredContentControl.Header.ToString()))
                {
                    headeredContentControl.Initialized += headeredContentControl_Initialized;
                    return;
                }
                headeredContentControl_Initialized(headeredContentControl, EventArgs.Empty);
            }
            else if (depObj is ContentControl)
            {
                // Window is a ContentControl, so it is caught here before the generic content
                // path. Only its Title is translated: now if the window is already initialized,
                // otherwise on Initialized.
                var window = (depObj as System.Windows.Window);
                if (window != null)
                {
                    if (window.IsInitialized)
                        windowInitialized(window, EventArgs.Empty);
                    else
                        window.Initialized += windowInitialized;
                    return;
                }

                // Column headers are translated on Loaded rather than Initialized, and their text
                // and tooltip go through doTranslateContent.
                DataGridColumnHeader dataGridColumnHeader = (depObj as DataGridColumnHeader);
                if (dataGridColumnHeader != null)
                {
                    dataGridColumnHeader.Loaded += dataGridColumnHeader_Loaded;
                    return;
                }
                var contentControl = (depObj as ContentControl);
                // With no content yet, translation waits for Initialized. Any non-null content is
                // handled now, though only string content gets translated.
                if (contentControl.Content == null)
                {
                    contentControl.Initialized += translateContent;
                    return;
                }
                translateContent(contentControl, EventArgs.Empty);
            }
            else if (depObj is FrameworkElement)
            {
                var frameworkElement = (depObj as FrameworkElement);
                
                // Other framework elements only get their tooltip translated, plus their column
                // headers when the element is a DataGrid.
                if (frameworkElement.IsInitialized)
                    FrameworkElementlInitialized(frameworkElement, EventArgs.Empty);
                else
                    frameworkElement.Initialized += FrameworkElementlInitialized;
            }
        }

        #endregion // Public methods

        #region Private methods

        private static void FrameworkElementlInitialized(object sender, EventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            if (frameworkElement == null)
                return;

            // Unhooking first makes the handler run once per subscription, whether it is reached
            // from the event or called directly.
            frameworkElement.Initialized -= FrameworkElementlInitialized;

            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                foreach (var column in dataGrid.Columns)
                {
                    // Each column header goes through Translated, so bound headers and non-string
                    // headers such as objects stay as they are.
                    var translated = Translated(column, DataGridColumn.HeaderProperty, column.Header);
                    if (translated != null)
                        column.Header = translated;
                }
            }

            var translatedToolTip = Translated(frameworkElement, FrameworkElement.ToolTipProperty, frameworkElement.ToolTip);
            if (translatedToolTip != null)
                frameworkElement.ToolTip = translatedToolTip;
        }

        private static void windowInitialized(object sender, EventArgs e)
        {
            var window = sender as System.Windows.Window;
            if (window != null)
            {
                var translated = Translated(window, System.Windows.Window.TitleProperty, window.Title);
                if (translated != null)
                    window.Title = translated;
            }

        }

        /// <summary>
        /// Shared by both headered branches, so it tries each type in turn. The two types are
        /// unrelated, so for a given sender at most one cast succeeds.
        /// </summary>
        private static void headeredContentControl_Initialized(object sender, EventArgs e)
        {
            var headeredContentControl = sender as HeaderedContentControl;
            if (headeredContentControl != null)
            {
                var translated = Translated(headeredContentControl, HeaderedContentControl.HeaderProperty, headeredContentControl.Header);
                if (translated != null)
                    headeredContentControl.Header = translated;
                headeredContentControl.Initialized -= headeredContentControl_Initialized;
            }
            var headeredItemsControl = sender as HeaderedItemsControl;
            if (headeredItemsControl != null)
            {
                var translated = Translated(headeredItemsControl, HeaderedItemsControl.HeaderProperty, headeredItemsControl.Header);
                if (translated != null)
                    headeredItemsControl.Header = translated;
                headeredItemsControl.Initialized -= headeredContentControl_Initialized;
            }
        }

        private static void textBlock_Initialized(object sender, EventArgs e)
        {
            var textBlock = sender as TextBlock;

            // When the TextBlock has inlines, each Run's text is looked up on its own, so a
            // sentence split across Runs is translated in pieces. Otherwise the whole Text is a
            // single key.
            if (textBlock.Inlines.Any())
            {
                // ToList takes a snapshot, so the loop runs over a fixed list while the Run texts
                // are rewritten.
                foreach (var run in textBlock.Inlines.OfType<Run>().ToList())
                {
                    var translated = Translated(run, Run.TextProperty, run.Text);
                    if (translated != null)
                        run.Text = translated;
                }
            }
            else
            {
                var translated = Translated(textBlock, TextBlock.TextProperty, textBlock.Text);
                if (translated != null)
                    textBlock.Text = translated;
            }

            var translatedToolTip = Translated(textBlock, TextBlock.ToolTipProperty, textBlock.ToolTip);
            if (translatedToolTip != null)
                textBlock.ToolTip = translatedToolTip;

            // Unhooked after all translations, so later Initialized events do not repeat them.
            textBlock.Initialized -= textBlock_Initialized;
        }

        /// <summary>
        /// Loaded can fire again when the element re-enters the tree. Unhooking first keeps
        /// translation to a single pass.
        /// </summary>
        private static void dataGridColumnHeader_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var contentControl = sender as ContentControl;
            if (contentControl == null)
                return;

            contentControl.Loaded -= dataGridColumnHeader_Loaded;

            // Temporary hack to make it work with settings DataGrids
            doTranslateContent(contentControl);
        }

        private static void translateContent(object sender, EventArgs e)
        {
            var contentControl = sender as ContentControl;
            if (contentControl == null)
                return;

            // Temporary hack to make it work with settings DataGrids

            contentControl.Initialized -= translateContent;

            doTranslateContent(contentControl);
        }

        /// <summary>
        /// Translates a content control and walks down through nested content controls. Example:
        /// for a Button whose Content is a Label with Content "OK", the Button's Content is not a
        /// string so it stays, the Label's tooltip is translated, and the recursive call translates
        /// "OK".
        /// </summary>
        private static void doTranslateContent(ContentControl contentControl)
        {
            // Temporary hack to make it work with settings DataGrids
            if (contentControl == null)
                return;

            var columnHeader = contentControl as GridViewColumnHeader;
            if (columnHeader != null)
            {
                // For a GridView header the text lives on its GridViewColumn. If Column is null,
                // Translated gets a null target and returns null, so the assignment is skipped.
                var translatedColumnHeader = Translated(columnHeader.Column, GridViewColumn.HeaderProperty, columnHeader.Column?.Header);
                if (translatedColumnHeader != null)
                    columnHeader.Column.Header = translatedColumnHeader;
            }

            var translatedCCToolTip = Translated(contentControl, ContentControl.ToolTipProperty, contentControl.ToolTip);
            if (translatedCCToolTip != null)
                contentControl.ToolTip = translatedCCToolTip;

            // The tooltip is handled before this check, so a control without content still gets
            // its tooltip translated.
            if (contentControl.Content == null)
                return;

            var translatedCCContent = Translated(contentControl, ContentControl.ContentProperty, contentControl.Content);
            if (translatedCCContent != null)
                contentControl.Content = translatedCCContent;

            // Content that was a string is still a string after replacement, so this step and the
            // recursion below only apply to element content.
            var frameworkElement = contentControl.Content as FrameworkElement;
            if (frameworkElement != null)
            {
                var translatedFrameworkElement = Translated(frameworkElement, FrameworkElement.ToolTipProperty, frameworkElement.ToolTip);
                if (translatedFrameworkElement != null)
                    frameworkElement.ToolTip = translatedFrameworkElement;
            }

            if (contentControl.Content is ContentControl)
                doTranslateContent(contentControl.Content as ContentControl);
        }

        #endregion // Private methods

        #region Translate

        /// <summary>
        /// Meant for DataGridColumn objects, which are not FrameworkElements and are ignored by
        /// TranslateDependencyObject. That is why the accessors take a DependencyObject.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TranslateProperty =
            System.Windows.DependencyProperty.RegisterAttached("Translate", typeof(bool), typeof(TranslationHelper), new System.Windows.UIPropertyMetadata(false, OnTranslateChanged));

        public static bool GetTranslate(System.Windows.DependencyObject control)
        {
            return (bool)control.GetValue(TranslateProperty);
        }
        public static void SetTranslate(System.Windows.DependencyObject control, bool value)
        {
            control.SetValue(TranslateProperty, value);
        }
        static void OnTranslateChanged(System.Windows.DependencyObject depObj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                return;

            // A typed DataGridColumn is translated through Translated. When that yields null, the
            // method simply ends, because the reflection branch below is not reached.
            var column = depObj as System.Windows.Controls.DataGridColumn;
            if (column != null)
            {
                var translated = Translated(column,System.Windows.Controls.DataGridColumn.HeaderProperty,column.Header);
                if (translated != null)
                {
                    column.Header = translated;
                    return;
                }
            }

            // More generic (grid extensions property)
            //
            else if (depObj.GetType().FullName.StartsWith("System.Windows.Controls.DataGrid") && depObj.GetType().FullName.EndsWith("Column"))
            {
                // Handles other types whose full name starts with System.Windows.Controls.DataGrid
                // and ends with Column, reading and writing Header by reflection. Unlike
                // Translated, this path skips the binding check and writes the lookup result even
                // when it equals the original.
                PropertyInfo headerProperty = depObj.GetType().GetProperty("Header");
                var headerText = headerProperty.GetValue(depObj, null);
                if (headerText is string)
                {
                    headerProperty.SetValue(depObj, Localisation.Translate(headerText.ToString()), null);
                }
            }
        }

        #endregion // Translate

        #region Private helpers

        /// <summary>
        /// Walks up the visual tree one parent at a time and returns the nearest ancestor of type
        /// T, or null on reaching the root.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            var parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null)
                return null;

            //check if the parent matches the type we're looking for
            var parent = parentObject as T;
            if (parent != null)
                return parent;

            return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Returns the text to write, or null when nothing should change: a null target or value, a
        /// non-string value, a bound property, or a lookup that returns the key unchanged. Example:
        /// a Header "Save" with no binding yields the lookup result if it differs from "Save",
        /// otherwise null.
        /// </summary>
        private static string Translated(DependencyObject target,DependencyProperty dp, object toTranslate)
        {
            if (target == null || toTranslate == null) return null;
            if (toTranslate is string == false) return null;

            // Properties with a binding are skipped, so the binding keeps control of the value.
            if (BindingOperations.GetBindingBase(target, dp) != null)
                return null;

            var key = toTranslate.ToString();
            string translatedValue = Localisation.Translate(key);
            // An unchanged result is reported as null, so callers skip the assignment.
            if (key == translatedValue) return null;
            return translatedValue;
        }

        #endregion
    }

    #region TranslateDependencyObject DependencyObject extension

    /// <summary>
    /// Lets code call TranslateDependencyObject as an extension method on any DependencyObject.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        public static void TranslateDependencyObject(this System.Windows.DependencyObject depObj)
        {
            TranslationHelper.TranslateDependencyObject(depObj);
        }
    }

    #endregion // TranslateDependencyObject DependencyObject extension
}
