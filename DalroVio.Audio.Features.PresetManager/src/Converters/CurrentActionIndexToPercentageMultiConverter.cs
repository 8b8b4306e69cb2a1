/*
 * Multi-value converter that reports the completion ratio of the macro held by a
 * PresetManagerProxyFeature. It expects at least four bound values in order: the feature, an
 * integer current index, an integer action total and a MacroState. Fewer values, a missing feature
 * or any value that fails its check returns Binding.DoNothing. Only the feature's macro produces
 * the result, through GetCompletionRatio.
 */
using System;
using DalroVio.Macroing;
using System.Windows.Data;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;
using Caliburn.Micro;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Calculates the completion ratio of the current macro
    /// </summary>
    public class CurrentActionIndexToPercentageMultiConverter : IMultiValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="CurrentActionIndexToPercentageMultiConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static CurrentActionIndexToPercentageMultiConverter Default
        {
            get { return CurrentActionIndexToPercentageMultiConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 4)
                return System.Windows.Data.Binding.DoNothing;

            PresetManagerProxyFeature managerFeature = values[0] as PresetManagerProxyFeature;
            // index and totalActions are filled only to prove that values[1] and values[2] convert
            // to integers, and the result never reads them. Because they are bound, a change in
            // either one makes WPF call Convert again, which refreshes the ratio. values[3] must
            // also be a named MacroState member.
            int index;
            int totalActions;

            //if all types were correctly converted
            if (managerFeature != null && values[1] != null && values[1].TryConvertTo(out index) && values[2] != null && values[2].TryConvertTo(out totalActions)
                && values[3] != null && values[3] is MacroState && Enum.IsDefined(typeof(MacroState), (MacroState)values[3]))
            {
                return managerFeature.Macro.GetCompletionRatio();
            }

            return System.Windows.Data.Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way use is supported, so a binding that tries to write back gets
            // NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly CurrentActionIndexToPercentageMultiConverter _Instance = new CurrentActionIndexToPercentageMultiConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
