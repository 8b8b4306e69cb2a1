using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Extensions;
using DalroVio.Globalization;

namespace DalroVio.Audio.Controls.Converters
{
	public class DelayToLengthConverter : IValueConverter
	{
		/// <summary>
		///     Defines a static structure to guarantee a lazy inizialization as singleton
		/// </summary>
		private static class Instancer
		{
			/// <summary>
			///     The singleton intance
			/// </summary>
			internal static readonly DelayToLengthConverter _Instance = new DelayToLengthConverter();
		}

		/// <summary>
		///     Gets the default instance of this class
		/// </summary>
		public static DelayToLengthConverter Default
		{
			get { return Instancer._Instance; }
		}

		/// <summary>
		///     Converts a delay time (double) to length with <see cref="DelayToLengthConverterParameter"/>
		/// </summary>
		/// <param name="value"> </param>
		/// <param name="targetType"> </param>
		/// <param name="parameter"></param>
		/// <param name="culture"> </param>
		/// <returns> </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{ 
					DelayToLengthConverterParameter delayToLengthConvertParameter = parameter as DelayToLengthConverterParameter;

					// With no parameter the input is taken to be in seconds, at 343 m/s, and the
					// result is in meters; for example 0.01 s gives 3.43 m.
					double input = value.ConvertTo<double>();
					
					UnitMeasure measureUnit = UnitMeasure.Meter;
					double soundSpeed = 343.0;
					if (delayToLengthConvertParameter != null)
					{
						var lengthUnitMeasure = DelayControl.RetrieveLengthUnitMeasure(delayToLengthConvertParameter.System);
						// A system with no length unit falls back to meters.
						measureUnit = lengthUnitMeasure ?? UnitMeasure.Meter;
						soundSpeed = delayToLengthConvertParameter.SoundSpeed;
						// The delay is first converted to seconds so that it can be multiplied by
						// a speed in m/s.
						input = delayToLengthConvertParameter.CurrentUnitMeasure
																 .ConvertTo(input, UnitMeasure.Second);
					}

					// It's in seconds so multiply it for the soundSpeed value
					return measureUnit.ConvertFromSI(soundSpeed * input);
			}
			return Binding.DoNothing;
		}

		/// <summary>
		///     Converts back the value to a delay time
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				DelayToLengthConverterParameter delayToLengthConvertParameter = parameter as DelayToLengthConverterParameter;

				double input = value.ConvertTo<double>();
				
				UnitMeasure measureUnit = UnitMeasure.Meter, delayMeasureUnit = UnitMeasure.Second;
				double soundSpeed = 343;
				if (delayToLengthConvertParameter != null)
				{
					var lengthUnitMeasure = DelayControl.RetrieveLengthUnitMeasure(delayToLengthConvertParameter.System);
					measureUnit = lengthUnitMeasure ?? UnitMeasure.Meter;
					soundSpeed = delayToLengthConvertParameter.SoundSpeed;
					delayMeasureUnit = delayToLengthConvertParameter.CurrentUnitMeasure;
				}
				
				// Convert back to a SI value with the actual measuruement unit
				double convertedValue = measureUnit.ConvertToSI(input);

				return UnitMeasure.Second.ConvertTo(
					(double) (convertedValue / soundSpeed), delayMeasureUnit);
			}
			return Binding.DoNothing;
		}
	}
}
