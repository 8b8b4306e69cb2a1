/*
 * Shows an element only when a LockingType is Locked; for any other state, or for a null value, it
 * returns the Visibility given by the parameter, which defaults to Hidden.
 */
using DalroVio.Entities.Components;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Audio.Common.Windows.Converters.Components
{
	[ValueConversion(typeof(LockingType), typeof(Visibility))]
	public class NotLockingTypeToVisibilityConverter : IValueConverter
	{
		#region INSTANCING
		public static NotLockingTypeToVisibilityConverter Default { get => Instancer._Instance; }
		private static class Instancer
		{ internal static readonly NotLockingTypeToVisibilityConverter _Instance = new(); }
		private NotLockingTypeToVisibilityConverter() { }
		#endregion

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Visibility vis;
			// The parameter may be a Visibility or its name as text, such as "Collapsed"; text
			// that fails to parse falls back to Hidden.
			if (parameter != null)
			{
				if (parameter is Visibility)
					vis = (Visibility)parameter;
				else if (!Enum.TryParse(parameter.ToString(), out vis))
					vis = Visibility.Hidden;
			}
			else
				vis = Visibility.Hidden;

			if (value == null)
				return vis;
			// A non-null value must be a LockingType, or this cast throws.
			return ((LockingType)value) == LockingType.Locked ? Visibility.Visible : vis;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
