/*
 * Turns a double hertz value into a unit-suffixed frequency label, and hands itself out as the
 * custom formatter so that composite formatting sends values through Format.
 */
using System;
using System.Windows;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
	public class FrequencyValuesFormatProvider : IFormatProvider, ICustomFormatter
	{
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			double doubleValue = (double)arg;
			// For example, 2500.0 gives "2.5kHz" and 999.0 gives "999Hz".
			if (doubleValue >= 1000.0)
			{
				return (doubleValue / 1000) + "kHz";
			}
			
			return doubleValue + "Hz";
		}

		public object GetFormat(Type formatType)
		{
			if (formatType == typeof(ICustomFormatter))
			{
				return this;
			}
			return null;
		}
	}
}
