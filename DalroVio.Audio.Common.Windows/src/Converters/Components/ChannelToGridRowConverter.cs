/*
 * Turns an object exposing a global index into a grid row number for a WPF binding, and leaves the
 * target unchanged through Binding.DoNothing for any other value. Indexes 1 and 2 swap places
 * before doubling, so index 0 gives row 0, 1 gives row 4, 2 gives row 2 and 3 gives row 6.
 */
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Audio.Common.Windows.Converters.Components
{
	[ValueConversion(typeof(ISupportGlobalIndex), typeof(int))]
	public class ChannelToGridRowConverter : IValueConverter
	{
		#region INSTANCING
		/// <summary>
		/// A single shared instance, held in a nested static class, lets XAML reference the
		/// converter without declaring it as a resource.
		/// </summary>
		public static ChannelToGridRowConverter Default { get => Instancer._Instance; }
		private static class Instancer
		{ internal static readonly ChannelToGridRowConverter _Instance = new ChannelToGridRowConverter(); }
		#endregion

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null
				|| !(value is DalroVio.Entities.ISupportGlobalIndex chnl)
				)
				return Binding.DoNothing;

			var id = chnl.GlobalIndex;
			// Only 1 and 2 are swapped; every other index, including 0 and negative ones, keeps
			// its own value before doubling.
			switch (id)
			{
				case 1: id = 2; break;
				case 2: id = 1; break;
			}
			// times 2 (id * 2) perche ogni channel ha due grid row,
			// una per lo slider e l'altra per i numeri sottostanti 
			return id * 2;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
		}
	}
}
