/*
 * Picks one of two WPF styles from a multi-binding. The first value is a bool expanded flag, the
 * second is the style for the expanded state and the third is the style for the collapsed state.
 * It returns null when fewer than three values arrive or any of them has the wrong type.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace selneLix.Converters
{
    public class DetailsButtonStyleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 3)
                return null;

            if (!(values[0] is bool expanded) ||
                !(values[1] is Style styleExpanded) ||
                !(values[2] is Style styleCollapsed))
                return null;

            return expanded ? styleExpanded : styleCollapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Wraps the value in a one-element array whatever the target types are.
            return new object[] { value };
        }
    }
}
