namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Controls;

	/// <summary>
	/// Converts multiple input booleans to a single output boolean by applying a boolean AND operation and vice versa.
	/// </summary>
	public class BooleanAndMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// Lazily created shared instance, shared by every binding that uses Default.
		/// </summary>
		private static class Instancer
		{
			internal static readonly BooleanAndMultiConverter _Instance = new BooleanAndMultiConverter();
		}

		/// <summary>
		/// Gets the default instance of the converter.
		/// </summary>
		/// <value>The default instance.</value>
		public static BooleanAndMultiConverter Default { get { return Instancer._Instance; } }

		#region IMultiValueConverter Members

		/// <summary>
		/// Converts multiple input booleans to a single output boolean by applying a boolean AND operation.
		/// </summary>
		/// <param name="values">The values produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use..</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Starts true so the AND loop only ever clears it; a single false input makes the
			// result false.
			Boolean result = true;

			try
			{
				// Null or empty input yields false, not the vacuous true an empty AND would
				// otherwise give.
				if (values != null && values.Length > 0)
				{
					for (Int32 i = 0; i < values.Length; i++)
						result &= System.Convert.ToBoolean(values[i]);
				}
				else
				{
					result = false;
				}
			}
			catch { result = false; }

			return result;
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
			throw new System.NotSupportedException();
		}

		#endregion
	}

	/// <summary>
	/// Converts multiple input booleans to a single output visibility by applying a boolean AND operation, and vice versa.
	/// </summary>
	public class BooleanAndToVisibilityMultiConverter : BooleanAndMultiConverter
	{
		/// <summary>
		/// Converts multiple input booleans to a single output visibility by applying a boolean AND operation.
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
			// False maps to Collapsed, so the element also gives up its layout space.
			return (Boolean)base.Convert(values, targetType, parameter, culture) ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
