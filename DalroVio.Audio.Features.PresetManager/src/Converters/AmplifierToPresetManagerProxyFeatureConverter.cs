/*
 * Lets WPF bindings go from an object exposing features to its first PresetManagerProxyFeature and
 * back. Convert searches the object's Features for that type, and ConvertBack hands out the
 * feature's Target. Both directions return Binding.DoNothing when the input is not of the expected
 * type, so the bound property keeps its current value instead of being cleared. One shared
 * instance is reached through Default.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Features;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Convert a amplifier instance to the first <see cref="PresetManagerProxyFeature"/> instance found.
    /// </summary>
    public class AmplifierToPresetManagerProxyFeatureConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="AmplifierToPresetManagerProxyFeatureConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static AmplifierToPresetManagerProxyFeatureConverter Default
        {
            get { return AmplifierToPresetManagerProxyFeatureConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IFeatureable inFeatureable = value as IFeatureable;
            if (inFeatureable != null)
            {
                // FirstOrDefault with a type test picks the earliest matching feature in
                // collection order. The as cast yields null when none matches, which falls through
                // to DoNothing.
                PresetManagerProxyFeature inPresetManagerProxyFeature = inFeatureable.Features.FirstOrDefault(f => f is PresetManagerProxyFeature) as PresetManagerProxyFeature;
                if (inPresetManagerProxyFeature != null)
                {
                    return inPresetManagerProxyFeature;
                }
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PresetManagerProxyFeature inPresetManagerProxyFeature = value as PresetManagerProxyFeature;
            if (inPresetManagerProxyFeature != null)
            {
                // The value written back is the feature's Target, not the feature itself, so a
                // two-way binding stores that object in its source.
                return inPresetManagerProxyFeature.Target;
            }
            return Binding.DoNothing;
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly AmplifierToPresetManagerProxyFeatureConverter _Instance = new AmplifierToPresetManagerProxyFeatureConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
