using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Extensions;
using DalroVio.Generic;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Controls.Converters
{
	public class ComponentToDbuValueChangerConverter: IValueConverter
	{
		/// <summary>
		/// Step changer for values in dBu: a step that moves the linear value by less than
		/// SmallChange is widened to exactly SmallChange in linear units, where the result stays above zero.
		/// </summary>
		private class dbuValueChanger : IValueChanger<double>
		{
			private readonly IComponentViewModel<double> m_component;

			public dbuValueChanger(IComponentViewModel<double> component)
			{
				m_component = component;
			}

			public double ApplyChange(double value, double change)
			{
				// Calculate linear value
				double originalLinearValue = ConversionHelper.DbuVToLinear(value);

				// Check if minimum change is reached
				double changedValue = value + change;

				// Use small changes if the transition to the next value will try to move less than this value
				if (Math.Abs(ConversionHelper.DbuVToLinear(changedValue) - originalLinearValue) <
				    m_component.SmallChange)
				{
					// The direction follows the sign of change; a change of zero is treated as a
					// step downwards.
					if (change > 0)
					{
						changedValue = ConversionHelper.LinearVToDbu(originalLinearValue + m_component.SmallChange);
						
						// Round to not display something like 21.0000000000001
						changedValue = changedValue.RoundCeiling(1);
					}
					else if (originalLinearValue - m_component.SmallChange > 0)
					{
						changedValue = ConversionHelper.LinearVToDbu(originalLinearValue - m_component.SmallChange);
						// Round to not display something like -50.99999999999
						changedValue = changedValue.RoundFloor(1);
					}
				}

				// return
				return changedValue;
			}
		}

		/// <summary>
		/// Hidden constructor
		/// </summary>
		private ComponentToDbuValueChangerConverter()
		{
		}

		/// <summary>
		/// Gets the default instance
		/// </summary>
		public static ComponentToDbuValueChangerConverter Default
		{
			get { return instanceBuilder.DefaultInstance; }
		}

		/// <summary>
		/// Internal singleton class instantiator
		/// </summary>
		private static class instanceBuilder
		{
			/// <summary>
			/// The default global instance
			/// </summary>
			internal static readonly ComponentToDbuValueChangerConverter DefaultInstance =
				new ComponentToDbuValueChangerConverter();
		}

		/// <summary>
		/// Converts a <see cref="IComponentViewModel"/> to a <see cref="IValueChanger{double}"/>
		/// </summary>
		/// <param name="value">Must be a <see cref="IComponentViewModel"/></param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns><see cref="IValueChanger{double}"/> which wil operautes jumps in dbValue</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var convertedValue = value as IComponentViewModel<double>;

			if (convertedValue == null)
			{
				return Binding.DoNothing;
			}

			// A new changer is made for each conversion and holds a reference to the component, so
			// SmallChange is read when each step is applied.
			return new dbuValueChanger(convertedValue);
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException("Not implemented");
		}
	}
}
