/*
 * Finds the first PresetManagerProxyFeature in a FeatureCollection for a WPF binding. Convert
 * accepts only a FeatureCollection and scans it in order. It returns Binding.DoNothing when the
 * value is another type or holds no such feature, so the target keeps its previous value.
 * ConvertBack does not rebuild a collection: it passes any IFeatureable value through unchanged
 * and returns DoNothing for everything else.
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
    /// Convert a collection of features to the first <see cref="PresetManagerProxyFeature"/> instance found.
    /// </summary>
    public class FeaturesToPresetManagerProxyFeatureConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="FeaturesToPresetManagerProxyFeatureConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static FeaturesToPresetManagerProxyFeatureConverter Default
        {
            get { return FeaturesToPresetManagerProxyFeatureConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The is test rejects null as well as other types, so the cast below cannot fail.
            if (value is FeatureCollection)
            {
                FeatureCollection inFeatureCollection = (FeatureCollection)value;
                PresetManagerProxyFeature inPresetManagerProxyFeature =  inFeatureCollection.FirstOrDefault(f => f is PresetManagerProxyFeature) as PresetManagerProxyFeature;
                if (inPresetManagerProxyFeature != null)
                {
                    return inPresetManagerProxyFeature;
                }
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Pass-through: the written value itself is returned if it implements IFeatureable,
            // whatever targetType asks for.
            IFeatureable inFeaatureable = value as IFeatureable;
            if (inFeaatureable != null)
            {
                return inFeaatureable;
            }
            return Binding.DoNothing;
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            /// <summary>
            /// One converter instance serves every binding, and because it keeps no fields, sharing
            /// it carries no per-binding state.
            /// </summary>
            internal static readonly FeaturesToPresetManagerProxyFeatureConverter _Instance = new FeaturesToPresetManagerProxyFeatureConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
