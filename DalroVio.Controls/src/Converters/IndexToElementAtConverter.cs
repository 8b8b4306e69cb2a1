/*
 * Picks one element out of a collection by index for WPF bindings. The single-value form takes the
 * index from the bound value and the collection from the converter parameter. The multi-value form
 * takes both from the first two bound values. Both paths accept only int or uint indices, copy a
 * non-list sequence into a list, and send any out-of-range index to the last element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class IndexToElementAtConverter : IValueConverter, IMultiValueConverter
    {
        public static IndexToElementAtConverter Default { get { return Instancer._Instance; } }

        private IndexToElementAtConverter() { }

        //Get the element at a position with getting the index from the value converter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index;
            // A uint above int.MaxValue becomes a negative int in the default unchecked cast, so
            // it falls to the last element below.
            if (value is int)
                index = (int)value;
            else if (value is uint)
                index = (int)(uint)value;
            else
                return Binding.DoNothing;
     
            IList collection = parameter as IList;
            if (collection == null)
            {
                IEnumerable enumerable = parameter as IEnumerable;
                if (enumerable == null)
                    return Binding.DoNothing;

                // The sequence is copied into a List so that Count and indexing work;
                // OfType<object> drops null items, so the index then counts only the non-null
                // elements.
                collection = enumerable.OfType<object>().ToList();
            }

            if (collection.Count == 0)
                return Binding.DoNothing;

            // For example, index 7 or -1 on a 3-element collection both return collection[2].
            if (index < 0 || index >= collection.Count)
                index = collection.Count - 1;

            return collection[index];
        }
        //Unused
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        //Get the element at a position with multiple source values
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int index;
            // values[0] and values[1] are read without a length check, so the binding must supply
            // at least two values.
            if (values[0] is int)
                index = (int)values[0];
            else if (values[0] is uint)
                index = (int)(uint)values[0];
            else
                return Binding.DoNothing;

            IList collection = values[1] as IList;
            if (collection == null)
            {
                IEnumerable enumerable = values[1] as IEnumerable;
                if (enumerable == null)
                    return Binding.DoNothing;

                collection = enumerable.OfType<object>().ToList();
            }

            if (collection.Count == 0)
                return Binding.DoNothing;

            if (index < 0 || index >= collection.Count)
                index = collection.Count - 1;

            return collection[index];
        }

        //Unused
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        //Singleton implementation
        private static class Instancer { internal static readonly IndexToElementAtConverter _Instance = new IndexToElementAtConverter(); }
    }
}
