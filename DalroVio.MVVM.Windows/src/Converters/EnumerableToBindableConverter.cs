/*
 * Turns a bound collection into a read-only bindable view for the UI, picking the
 * ReadOnlyBindableCollection constructor that fits the value's type. Other sequences are copied,
 * and anything else leaves the binding target as it is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Collections.ObjectModel;
using System.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Converters
{
	public class EnumerableToBindableConverter<T> : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var list = value as IBindableList<T>;
			object newVal;
			// Checks run in order and the first match wins. An IBindableList is used without a
			// wrapper. A plain IEnumerable<T> becomes a List snapshot that won't follow later
			// changes. Null matches no case and yields Binding.DoNothing.
			if (list != null)
				newVal = new Collections.ReadOnlyBindableCollection<T>(list);
			else if (value is Caliburn.Micro.BindableCollection<T>)
                newVal = new Collections.ReadOnlyBindableCollection<T>((Caliburn.Micro.BindableCollection<T>)value);
			else if (value is IObservableCollection<T>)
                newVal = new Collections.ReadOnlyBindableCollection<T>((IObservableCollection<T>)value);
			else if (value is ObservableCollection<T>)
                newVal = new Collections.ReadOnlyBindableCollection<T>((ObservableCollection<T>)value);
			else if (value is IReadOnlyObservableCollection<T>)
                newVal = new Collections.ReadOnlyBindableCollection<T>((IReadOnlyObservableCollection<T>)value);
			else if (value is IEnumerable<T>)
                newVal = ((IEnumerable<T>)value).ToList();
			else
                newVal = Binding.DoNothing;

			return newVal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            throw new NotImplementedException("Not implemented");
		}

		#endregion
    }
}
