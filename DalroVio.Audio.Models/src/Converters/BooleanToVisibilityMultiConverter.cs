namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Converts multiple input booleans to a single output visibility (Hidden if false) by applying a boolean OR operation, and vice versa.
	/// </summary>
	public class BooleanToVisibilityMultiConverter : BooleanOrMultiConverter
	{
		/// <summary>
		/// Converts multiple input booleans to a single output visibility (Hidden if false) by applying a boolean OR operation.
		/// </summary>
		/// <param name="values">The values produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// False maps to Hidden, so the element keeps its layout space, unlike the
			// OR-to-visibility variant.
			return (Boolean)base.Convert(values, targetType, parameter, culture) ? Visibility.Visible : Visibility.Hidden;
		}

		/// <summary>
		/// Converts a visibility to an array of booleans of the same count of the target types.<br />
		/// For example:<br />
		/// target types: String, Boolean, Int<br />
		/// result: false, true, true
		/// </summary>
		/// <param name="value">The value that the binding target produces.</param>
		/// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted array.
		/// </returns>
		public override object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Every target gets the same boolean whatever its type, one entry per target type.
			Object[] results = new Object[targetTypes.Length];

			Visibility visibility = (Visibility)value;
			// Only Visible gives true; both Hidden and Collapsed give false.
			if (visibility == Visibility.Visible)
			{
				for (Int32 i = 0; i < results.Length; i++)
					results[i] = true;
			}
			else
			{
				for (Int32 i = 0; i < results.Length; i++)
					results[i] = false;
			}

			return results;
		}
	}
}
