/*
 * Combines the bool inputs of a WPF multi-binding into one bool, using AND by default or OR when
 * the converter parameter names it. Any input it cannot evaluate yields
 * DependencyProperty.UnsetValue, so the binding falls back instead of failing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Converters
{
	/// <summary> Converter that receives multiple Boolean values and evaluate result (and/or) based on provided parameter </summary>
	public class BooleanToBooleanMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// Only these exact spellings are accepted, so a parameter such as "And" makes Convert
		/// return UnsetValue.
		/// </summary>
		static string[] operators = new string[] { "&&", "AND", "and", "||", "OR", "or" };

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if ((values != null) && (values.Any()))
			{
				if (values.All(val => val is bool))
				{
					if ((parameter == null) || 
						(operators.Contains(parameter.ToString())))
					{
						parameter = parameter ?? "&&";
						bool result = true;
						switch (parameter.ToString())
						{
							case ("&&") : 
							case ("AND") :
							case ("and") :
								{
									values.ToList().ForEach ( v => result = result && (bool) v);
									break;
								}
							case ("||") :
							case ("OR") :
							case ("or") :
								{
									// OR has to start from false, because starting from true would
									// always give true; for inputs false, true the result is false
									// || false || true = true.
									result = false;
									values.ToList().ForEach(v => result = result || (bool)v);
									break;
								}
						} // switch
						return result;
					}
				} // if
			}
			return DependencyProperty.UnsetValue;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException("BooleanToBooleanMultiConverter: ConvertBack is not supported");
		}
	}
}
