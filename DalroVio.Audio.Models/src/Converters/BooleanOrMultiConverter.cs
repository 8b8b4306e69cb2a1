namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Controls;

	/// <summary>
	/// Converts multiple input booleans to a single output boolean by applying a boolean OR operation and vice versa.
	/// </summary>
	public class BooleanOrMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// Lazily created shared instance behind Default.
		/// </summary>
		private static class Instancer
		{
			internal static readonly BooleanOrMultiConverter _Instance = new BooleanOrMultiConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static BooleanOrMultiConverter Default { get { return Instancer._Instance; } }

		#region IMultiValueConverter Members

		/// <summary>
		/// Converts multiple input booleans to a single output boolean by applying a boolean OR operation.
		/// </summary>
		/// <param name="values">The values produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				// Null or empty input yields false.
				if (values != null)
				{
					for (Int32 i = 0; i < values.Length; i++)
					{
						// Returns on the first true, so later values are never converted.
						if (System.Convert.ToBoolean(values[i]))
							return true;
					}
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Expected a not supported exception.
		/// </summary>
		/// <param name="value">The value that the binding target produces.</param>
		/// <param name="targetTypes">The types to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// Expected a not supported exception.<br />
		/// If the method returns null, the valid null value is used.
		/// </returns>
		public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	/// <summary>
	/// Converts multiple input booleans to a single output visibility by applying a boolean OR operation, and vice versa.
	/// </summary>
	public class BooleanOrToVisibilityMultiConverter : BooleanOrMultiConverter
	{
		/// <summary>
		/// Converts multiple input booleans to a single output visibility by applying a boolean OR operation.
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
			// False maps to Collapsed, dropping the element from layout.
			return (Boolean)base.Convert(values, targetType, parameter, culture) ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
