/*
 * Maps a LockingType to a boolean through two shared instances. Default gives true for Unlocked
 * and LockedChildrensWaitScanningEvent, and NotBoolean negates that result. ConvertBack maps a
 * boolean only to Unlocked or Locked, so LockedByChild and LockedChildrensWaitScanningEvent never
 * come back from the target.
 */
using DalroVio.Entities.Components;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace DalroVio.Audio.Common.Windows.Converters.Components
{
	[ValueConversion(typeof(LockingType), typeof(bool))]
	public class LockingTypeToBooleanConverter : IValueConverter
	{
		#region INSTANCING
		public static LockingTypeToBooleanConverter Default { get => Instancer._defaultInstance; }
		public static LockingTypeToBooleanConverter NotBoolean { get => Instancer._isNotInstance; }
		private static class Instancer
		{
			internal static readonly LockingTypeToBooleanConverter _defaultInstance
				= new LockingTypeToBooleanConverter();
			internal static readonly LockingTypeToBooleanConverter _isNotInstance
				= new LockingTypeToBooleanConverter(true);
		}
		private LockingTypeToBooleanConverter() { m_isNot = false; }
		private LockingTypeToBooleanConverter(bool isNot) { m_isNot = isNot; }
		#endregion

		/// <summary>
		/// Set once by the private constructors; when it is true, Convert negates its result and
		/// ConvertBack negates its input before mapping.
		/// </summary>
		private readonly bool m_isNot;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is LockingType lt))
				return Binding.DoNothing;

			bool b;
			switch (lt)
			{
				case LockingType.Locked:
				case LockingType.LockedByChild:
					b = false;
					break;
				case LockingType.Unlocked:
				case LockingType.LockedChildrensWaitScanningEvent:
					b = true;
					break;
				// Any other enum value, including an undefined numeric one, counts as false before
				// the inversion.
				default:
					b = false;
					break;
			}

			return m_isNot ? !b : b;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null from the target returns false, which is a boolean and not a LockingType.
			if (value == null)
				return false;

			// The inversion is undone first, so true with the default instance gives Unlocked, and
			// with NotBoolean gives Locked, as Convert maps them.
			var b = m_isNot ? !((bool)value) : ((bool)value);
			return Equals(b, true) ? LockingType.Unlocked : LockingType.Locked;
		}
	}
}
