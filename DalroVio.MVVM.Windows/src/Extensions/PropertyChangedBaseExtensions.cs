/*
 * Stores a new property value and raises change notification only when the value differs by
 * Equals; null to null returns false, and the caller's member name is used when no name is given.
 */
using Caliburn.Micro;
using System.Runtime.CompilerServices;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class PropertyChangedBaseExtensions
	{
		public static bool SetPropertyValueWithPropertyEvents<T>(this PropertyChangedBase me, T newValue, ref T propertyField, [CallerMemberName] string propertyName = null)
		{
			if (propertyField == null && newValue == null)
			{
				return false;
			};

			if (propertyField != null && propertyField.Equals(newValue))
			{
				return false;
			};

			propertyField = newValue;
			me.NotifyOfPropertyChange(propertyName ?? string.Empty);

			return true;
		}
	}
}
