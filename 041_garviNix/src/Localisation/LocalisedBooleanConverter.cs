using System.ComponentModel;
using System;
using System.Globalization;

namespace garviNix.Localisation
{
	/// <summary>
	/// Converts a bool to a localized string
	/// </summary>
	public class LocalisedBooleanConverter : BooleanConverter
	{
		// True and false text in the current culture
		private static string trueText = Localisation.Translate("|True|");
		/// <summary>
		/// Both texts are read once, when the type is first used, so a later change of language
		/// does not reach this converter.
		/// </summary>
		private static string falseText = Localisation.Translate("|False|");

		/// <summary>
		/// Determines whether the converter can convert an object of the given type to a bool
		/// </summary>
		/// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context</param>
		/// <param name="sourceType">A System.Type that represents the type you wish to convert from</param>
		/// <returns>true if this converter can perform the conversion; otherwise false</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(bool) || sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts the given value to the bool as the source type
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context</param>
		/// <param name="culture">The global culture</param>
		/// <param name="value">The value being converted</param>
		/// <returns>The converted value</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Converting from bool gives the translated text, not a bool; ConvertTo is the method
			// that returns a bool.
			if (value.GetType() == typeof(bool))
				return (bool)value ? trueText : falseText;
			if (value.GetType() == typeof(string))
				return (value.ToString() == trueText);
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Determines whether the converter can convert an object to the given destination type
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context</param>
		/// <param name="destinationType">A System.Type that represents the type you wish to convert to</param>
		/// <returns>true if this converter can conver</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string) || destinationType == typeof(bool))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value to the destination type
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context</param>
		/// <param name="culture">The global culture</param>
		/// <param name="value">The value being converted</param>
		/// <param name="destinationType">The type of the destination</param>
		/// <returns>The converted value</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(bool))
				return (value.ToString() == trueText);
			if (destinationType == typeof(string))
				return (bool)value ? trueText : falseText;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
