/*
 * Checks that a product component is selected. An attached bool property, false by default, can be
 * set on any element to hold that state. The rule accepts a bound value only when it is the
 * boolean true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using GALVATECLocalization = garviNix.Localisation.Localisation;

namespace dalvoFen.ValidationRules
{
    public class ProductComponentsSelValRule : ValidationRule
    {
        public static readonly DependencyProperty IsThereAnyProComponentSelectedProperty =
            DependencyProperty.RegisterAttached("IsThereAnyProComponentSelected",
                                                typeof(bool),
                                                typeof(ProductComponentsSelValRule),
                                                new PropertyMetadata(false));

        public static void SetIsThereAnyProComponentSelected(DependencyObject element, bool value)
        {
            element.SetValue(IsThereAnyProComponentSelectedProperty, value);
        }

        public static bool GetIsThereAnyProComponentSelected(DependencyObject element)
        {
            return (bool)element.GetValue(IsThereAnyProComponentSelectedProperty);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The message is translated before the checks run, even when the input turns out to be
            // valid.
            string errorMessage = GALVATECLocalization.Translate("|Select any product components|");
            // A null or non-bool value fails with the same message as false.
            if (!(value is bool))
                return new ValidationResult(false, errorMessage);

            if (!(bool)value)
                return new ValidationResult(false, errorMessage);

            return ValidationResult.ValidResult;
        }
    }
}
