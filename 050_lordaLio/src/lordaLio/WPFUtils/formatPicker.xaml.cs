/*
 * Wraps a text box named txt and mirrors its contents into a Text dependency property. Typing
 * raises TextChanged, which stores the text through SetText, and a change to Text from outside is
 * copied back into the box. Setting FormatValues builds a context menu for the box. Each menu item
 * inserts its own label at the caret position.
 */
using System.Windows;
using System.Windows.Controls;

namespace lordaLio.WPFUtils
{
	/// <summary>
	/// Interaction logic for FormatPicker.xaml
	/// </summary>
	public partial class FormatPicker
	{
		public FormatPicker()
		{
			this.InitializeComponent();
			// Subscribed after InitializeComponent so that txt already exists.
			this.txt.TextChanged += this.txt_TextChanged;
		}
		
		private void txt_TextChanged(object sender,TextChangedEventArgs e)
		{
			SetText(this, this.txt.Text);
		}
		
		#region FormatPicker Dependency Properties
		/// <summary>
		/// Registered as attached, but the change callback acts only when the target is a
		/// FormatPicker.
		/// </summary>
		public static readonly DependencyProperty FormatValuesProperty =
			DependencyProperty.RegisterAttached("FormatValues",
			                                    typeof(string[]),
			                                    typeof(FormatPicker),
			                                    new UIPropertyMetadata(null, OnFormatValuesChanged));
		
		public static string[] GetFormatValues(FrameworkElement control) { return control.GetValue(FormatValuesProperty) as string[]; }
		public static void SetFormatValues(FrameworkElement control, string[] value) { control.SetValue(FormatValuesProperty, value); }
		
		static void OnFormatValuesChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			FormatPicker formatPicker = depObj as FormatPicker;
			// Null values or values of another type end here, so the current menu stays as it is.
			if (!(e.NewValue is string[]))
				return;
			
			string[] values = e.NewValue as string[];
			if (formatPicker == null || values == null)
				return;
			
			// An empty array also keeps any earlier menu rather than clearing it.
			if (values == null || values.Length == 0)
				return;
			
			ContextMenu contextMenu = new ContextMenu();
			foreach (string value in values)
			{
				MenuItem contextMenuItem = new MenuItem();
				
				contextMenuItem.Header = value;
				
				contextMenuItem.Command = new Command(() =>
				                                     {
				                                     	if (formatPicker == null || formatPicker.txt == null)
				                                     		return;
				                                     	int cursorPos = formatPicker.txt.SelectionStart;
				                                     	if (cursorPos >= 0)
				                                     	{
				                                     		// Example: with text "ab", the caret at 1 and the
				                                     		// label "{0}", the result is "a{0}b". Assigning Text
				                                     		// this way does not move the caret past the inserted
				                                     		// label.
				                                     		formatPicker.txt.Text = formatPicker.txt.Text.Substring(0, cursorPos) + contextMenuItem.Header?.ToString() + formatPicker.txt.Text.Substring(cursorPos);
				                                     	}
				                                     });
				contextMenu.Items.Add(contextMenuItem);
			}
			// Each new array replaces the whole menu.
			formatPicker.txt.ContextMenu = contextMenu;
		}
		
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.RegisterAttached("Text",
			                                    typeof(string),
			                                    typeof(FormatPicker),
			                                    new UIPropertyMetadata(string.Empty, OnTextChanged));
		
		public static string GetText(FrameworkElement control) { return (string)control.GetValue(TextProperty); }
		public static void SetText(FrameworkElement control, string value) { control.SetValue(TextProperty, value); }
		
		static void OnTextChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			// A null Text is ignored, so the box keeps its current contents.
			if (!(e.NewValue is string))
				return;
			
			FormatPicker formatPicker = depObj as FormatPicker;
			if (formatPicker == null)
				return;
			
			formatPicker.txt.Text = e.NewValue as string;
		}
		#endregion
	}
}
