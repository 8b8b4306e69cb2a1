using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Controls.Converters
{
	/// <summary>
	/// Defines a converter to retrieve a <see cref="Layer"/> identifier
	/// </summary>
	[ValueConversion(typeof(Layer), typeof(string))]
	public class LayerToIdConverter: IValueConverter
	{
		///<summary>
		///     Defines a static structure to guarantee a lazy inizialization as singleton
		///</summary>
		private static class Instancer
		{
			///<summary>
			///     The singleton intance
			///</summary>
			internal static readonly LayerToIdConverter _Instance = new LayerToIdConverter();
		}

		///<summary>
		///     Gets the default instance of this class
		///</summary>
		public static LayerToIdConverter Default
		{
			get { return Instancer._Instance; }
		}
		
		/// <summary>
		/// Converts a <see cref="Layer"/> to its <see cref="Layer.Id"/> 
		/// </summary>
		/// <param name="value">Defines a Layer to convert</param>
		/// <param name="targetType">Not used!</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>Converted value</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{ 
			if (value is Layer layer)
			{
				// The displayed id is one-based; a layer missing from its equalizer gives IndexOf
				// -1 and so shows "0".
				int layerId = 0;
				if (layer is ReadOnlyLayer readOnlyLayer)
				{
					// A read-only layer is numbered by where its reference layer sits in that
					// layer's equalizer.
					if (readOnlyLayer.ReferenceLayer.Equalizer != null)
					{
						layerId = readOnlyLayer.ReferenceLayer.Equalizer.Layers.IndexOf(readOnlyLayer.ReferenceLayer);
					}
					else
					{ 
						// Without an equalizer, the reference layer must be a BlockBase or this
						// cast throws.
						layerId = readOnlyLayer.ReferenceLayer.Index;
					}
				}
				else
				{
					// Assumes that a plain layer always has an equalizer; a null Equalizer throws
					// here.
					layerId = layer.Equalizer.Layers.IndexOf(layer);
				}

				return (layerId + 1).ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Not supported!!
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <exception cref="NotSupportedException">Is not possibile to convert this type supported</exception>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a layer id to a layer instance");
		}
	}
}
