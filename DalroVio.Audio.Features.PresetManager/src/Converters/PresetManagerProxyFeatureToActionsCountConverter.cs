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
    /// Converts a collection of <see cref="Feature"/> instances to the number of actions stored in the internal <see cref="Armonia.Common.Macros.Macro"/> instance of a <see cref="PresetManagerProxyFeature"/> instance if such an instance is found, so the UI gets updated accordingly.
    /// </summary>
    public class PresetManagerProxyFeatureToActionsCountConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetManagerProxyFeatureToActionsCountConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetManagerProxyFeatureToActionsCountConverter Default
        {
            get { return PresetManagerProxyFeatureToActionsCountConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the action count of the first PresetManagerProxyFeature in the collection. Any
        /// other input, or a collection without such a feature, leaves the target unchanged through
        /// Binding.DoNothing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is FeatureCollection)
            {
                FeatureCollection inFeatureCollection = (FeatureCollection)value;
                PresetManagerProxyFeature inPresetManagerProxyFeature = inFeatureCollection.FirstOrDefault(f => f is PresetManagerProxyFeature) as PresetManagerProxyFeature;
                if (inPresetManagerProxyFeature != null)
                {
                    // The count is read once per conversion, so the target shows later changes to
                    // the actions only when the binding runs again.
                    return inPresetManagerProxyFeature.Macro.Actions.Count;
                }
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter; writing back never changes the source.
            return Binding.DoNothing;
        }

        #endregion

        #region Private Static Classes

        /// <summary>
        /// The runtime initializes this nested type once and thread-safely, so every binding shares
        /// one converter instance.
        /// </summary>
        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetManagerProxyFeatureToActionsCountConverter _Instance = new PresetManagerProxyFeatureToActionsCountConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
