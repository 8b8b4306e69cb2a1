/*
 * Produces the description text for a selected signal source from two bound values: a source
 * object and a channel index. Channel indexes 9 and 10 return fixed audio player labels before the
 * source is looked at. Otherwise the source's description is returned, or a localized None text
 * when there is no source, and any exception yields DoNothing.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    internal class SourceToDescriptionConverter : IMultiValueConverter
    {
        #region Singleton

        public static SourceToDescriptionConverter Default => Instancer._Instance;

        private SourceToDescriptionConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly SourceToDescriptionConverter _Instance = new SourceToDescriptionConverter();
        }

        #endregion

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2)
                return Binding.DoNothing;

            try
            {
                #region Check if it's a player beat

                int channelIndex = -1;
                // An unset or null channel keeps -1, which matches neither special index;
                // Convert.ToInt32 also accepts numeric strings, while unconvertible types throw
                // and are caught below.
                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                {
                    channelIndex = System.Convert.ToInt32(values[1]);
                }

                if (channelIndex == 9)
                    return "Audio player left";

                if (channelIndex == 10)
                    return "Audio player right";

                #endregion

                #region Check if it's input source

                ISignalSource source = values[0] as ISignalSource;
                if (source != null)
                    return ((IComponentContainer)source).Description;
                #endregion

                return LocalizationManager.GetResource<string>(TextKeys.Instance.None);
            }
            catch (Exception)
            {
            }

            return Binding.DoNothing;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
