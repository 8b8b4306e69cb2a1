using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Entities;
using DalroVio.Audio.Models.Flexa.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Converters
{
	/// <summary>
	/// Converter for the visibility of the dante info
	/// <para>(IsOnline and model supports Dante settings or routing) to Visible</para>
	/// <para>(otherwise) to Collapsed</para>
	/// </summary>
	public class DeviceToDanteInfoVisibilityMultiConverter : IMultiValueConverter
	{
		private static DeviceToDanteInfoVisibilityMultiConverter m_instance;
		public static DeviceToDanteInfoVisibilityMultiConverter Default
		{
			// Created lazily without a lock; concurrent first reads may create more than one
			// instance, which is harmless because the class holds no state.
			get { return m_instance ?? (m_instance = new DeviceToDanteInfoVisibilityMultiConverter()); }
		}

		private DeviceToDanteInfoVisibilityMultiConverter()
		{
		}

		public Object Convert(Object[] values , Type targetType , Object parameter , CultureInfo culture)
		{
			// Expects the link state at index 0 and the entity at index 1; any other count leaves
			// the target unchanged.
			if (values == null || values.Length != 2)
			{
				return Binding.DoNothing;
			}

			IEntity entity = values[1] as IEntity;
			LinkState? linkstate = values[0] as LinkState?;

			// Missing entity, model or link state leaves the current visibility unchanged instead
			// of collapsing it.
			if (entity == null || entity.Model == null || !linkstate.HasValue)
			{
				return Binding.DoNothing;
			}

			//Check if device currently supports Dante settings
			if (linkstate.Value != LinkState.Online ||
				((!(entity.Model is ISupportDanteSettings)) && (!(entity.Model is DalroVio.Entities.ISupportDanteRoute))))
			{
				// Collapsed, not Hidden, so the panel takes no space when the device is not online
				// or its model implements neither ISupportDanteSettings nor ISupportDanteRoute.
				return Visibility.Collapsed;
			}

			return Visibility.Visible;
		}

		public Object[] ConvertBack(Object value , Type[] targetTypes , Object parameter , CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
