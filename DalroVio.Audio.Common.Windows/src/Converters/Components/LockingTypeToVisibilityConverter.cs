/*
 * Maps a LockingType to a Visibility for WPF bindings, using two shared instances that differ only
 * in whether the result is inverted. Convert turns the state into a bool, flips it for the
 * inverting instance, then returns Visible for true or the visibility chosen by the parameter for
 * false.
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
	public class LockingTypeToVisibilityConverter : IValueConverter
	{
		#region INSTANCING
		public static LockingTypeToVisibilityConverter Default { get => Instancer._Instance; }
		public static LockingTypeToVisibilityConverter Not { get => Instancer._Not; }
		/// <summary>
		/// The nested class builds both shared instances on first read; the constructor is private,
		/// so markup must use Default or Not.
		/// </summary>
		private static class Instancer
		{
			internal static readonly LockingTypeToVisibilityConverter _Instance =
				new LockingTypeToVisibilityConverter(false);

			internal static readonly LockingTypeToVisibilityConverter _Not =
				new LockingTypeToVisibilityConverter(true);
		}
		private LockingTypeToVisibilityConverter(bool not) { m_not = not; }
		#endregion

		/// <summary>
		/// Set once by the constructor; true only for the Not instance.
		/// </summary>
		private bool m_not;

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			LockingType lt;
			// Null or any other type leaves the target unchanged.
			if (value is LockingType)
			{
				lt = (LockingType)value;
			}
			else
				return Binding.DoNothing;

			bool b;
			// Unlike the boolean converter, LockedByChild counts as true here, and unknown states
			// leave the target unchanged.
			switch (lt)
			{
				case LockingType.Locked:
					b = false;
					break;
				case LockingType.Unlocked:
				case LockingType.LockedByChild:
				case LockingType.LockedChildrensWaitScanningEvent:
					b = true;
					break;
				default:
					return Binding.DoNothing;
			}
			// Example: Not with Locked gives false, flipped to true, so Visible.
			if (m_not)
				b = !b;

			Visibility vis;
			// The parameter picks the visibility for false, either as a Visibility or as its name;
			// a missing or unparsable one means Hidden.
			if (parameter != null)
			{
				if (parameter is Visibility)
					vis = (Visibility)parameter;
				else if (!Enum.TryParse(parameter.ToString(), out vis))
					vis = Visibility.Hidden;
			}
			else
			{
				vis = Visibility.Hidden;
			}

			return b ? Visibility.Visible : vis;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only one-way bindings work; writing back throws.
			throw new NotSupportedException();
		}
	}
}
