using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace dalvoFen.Buttons
{
    /// <summary>
    /// Button showing an image next to its text; Click is raised with plain EventArgs.
    /// </summary>
    public class DetailedButton : Button
    {
        private readonly Image m_Image = new Image { Width = 32, Height = 32, Margin = new Thickness(0, 0, 8, 0) };
        private readonly TextBlock m_TextBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };

        /// <summary>
        /// Hides Button.Click, so handlers attached through a Button reference still get the routed
        /// event.
        /// </summary>
        public new event EventHandler Click;

        public ImageSource Image { get { return m_Image.Source; } set { m_Image.Source = value; } }
        public string Text { get { return m_TextBlock.Text; } set { m_TextBlock.Text = value; } }

        public DetailedButton()
        {
            HorizontalContentAlignment = HorizontalAlignment.Left;
            StackPanel stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
            stackPanel.Children.Add(m_Image);
            stackPanel.Children.Add(m_TextBlock);
            Content = stackPanel;
            // Raised from the base click, with this button as sender.
            base.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
