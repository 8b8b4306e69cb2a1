/*
 * Narrows an array of channels to those whose ChannelVisibility editable state is Unlocked. In the
 * back direction, it inverts a nullable bool.
 */
using DalroVio.Entities.Components;
using System;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    internal class ChannelVisibilityConverter : IValueConverter
    {
        public static ChannelVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The value must be a DSP4Channel[]; any other type throws on the cast. A null
                // value is passed back as null.
                return ((DSP4Channel[])value).Where(c => c.ChannelVisibility.EditableState == LockingType.Unlocked).ToArray();
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as cast gives null for a value that is not a bool. GetValueOrDefault then yields
            // false, so a non-null value that is not a bool returns true.
            var nullable_bool = value as Nullable<bool>;

            if (value != null)
            {
                if (nullable_bool.GetValueOrDefault())
                    return false;
                else
                    return true;
            }

            return Binding.DoNothing;
        }

        #region INSTANCER

        private static class Instancer
        {
            internal static readonly ChannelVisibilityConverter _Instance;

            static Instancer()
            {
                _Instance = new ChannelVisibilityConverter();
            }
        }

        #endregion
    }
}
