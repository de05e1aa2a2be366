using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace dalvoFen
{
    /// <summary>
    /// Text box holding a whole number: takes digits only, Up/Down keys step the value by one
    /// between Minimum and Maximum.
    /// </summary>
    public class NumericUpDownTextBox : TextBox
    {
        /// <summary>
        /// Each change of Value rewrites Text. The property binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(NumericUpDownTextBox),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericUpDownTextBox)d).Text = e.NewValue.ToString()));

        public int Value { get { return (int)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public int Minimum { get; set; } = 0;
        public int Maximum { get; set; } = int.MaxValue;

        public NumericUpDownTextBox()
        {
            // The callback does not run for the default value, so Text is set here to match 0.
            Text = "0";
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            foreach (char c in e.Text)
            {
                // If any character is not a digit, the whole input is rejected, so minus signs and
                // negative numbers cannot be typed.
                if (!char.IsDigit(c)) { e.Handled = true; return; }
            }
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // At Maximum or Minimum the key is not handled and passes on unchanged.
            if (e.Key == Key.Up && Value < Maximum) { Value++; e.Handled = true; }
            else if (e.Key == Key.Down && Value > Minimum) { Value--; e.Handled = true; }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Text that is not a number or is out of range stays visible but leaves Value
            // unchanged. The inequality check stops a rewrite of Text when nothing changed.
            if (int.TryParse(Text, out int iValue) && iValue >= Minimum && iValue <= Maximum && iValue != Value)
                Value = iValue;
        }
    }
}
