/*
 * Passes only when the bound value is a Region, including a subtype. A null value or any other
 * type fails with a translated request to select a region.
 */
using System.Globalization;
using System.Windows.Controls;
using zenraVio.Localization;
using GALVATECLocalization = garviNix.Localisation.Localisation;

namespace dalvoFen.ValidationRules
{
    public class RegionSelectedValRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!(value is Region))
                return new ValidationResult(false, GALVATECLocalization.Translate("|Select a Region|"));

            return ValidationResult.ValidResult;
        }
    }
}
