using System;
using DalroVio.Macroing;
using System.Windows.Data;
using DalroVio.Audio.Windows;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Multiconverter between a macro state and its action
    /// </summary>
    public class MacroActionToStateMultiConverter : IMultiValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="MacroActionToStateMultiConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static MacroActionToStateMultiConverter Default
        {
            get { return MacroActionToStateMultiConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Needs four values: the feature, the action, an int and a MacroState. Only the feature
        /// and the action feed the result; the other two are only validated. Because WPF re-runs a
        /// MultiBinding whenever any bound value changes, changes to those two still refresh the
        /// shown state.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 4)
                return System.Windows.Data.Binding.DoNothing;

            PresetManagerProxyFeature managerFeature = values[0] as PresetManagerProxyFeature;
            MacroAction action = values[1] as MacroAction;
            int state;

            //checks if values exist and if can be converted
            if (managerFeature != null && action != null && values[2] != null && values[2].TryConvertTo(out state) && values[3] != null && values[3] is MacroState &&
               Enum.IsDefined(typeof(MacroState), (MacroState)values[3]))
            {
                // Enum.IsDefined has already rejected MacroState values cast from numbers outside
                // the declared members, so undefined states give DoNothing.
                return managerFeature.Macro.GetActionState(action);
            }

            return System.Windows.Data.Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly MacroActionToStateMultiConverter _Instance = new MacroActionToStateMultiConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
