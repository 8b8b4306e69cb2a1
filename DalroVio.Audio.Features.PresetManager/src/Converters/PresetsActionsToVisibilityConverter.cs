using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converter to decide if the control should be visibile or not
    /// </summary>
    [ValueConversion(typeof(PresetsActions), typeof(Visibility))]
    public class PresetsActionsToVisibilityConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetsActionsToVisibilityConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetsActionsToVisibilityConverter Default
        {
            get { return PresetsActionsToVisibilityConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only Push shows the control; every other action hides it. Hidden, unlike Collapsed,
        /// keeps the control's layout space, so the items around it do not move. A value that does
        /// not convert to PresetsActions leaves the target unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            PresetsActions inPresetsActions;

            if (value.TryConvertTo(out inPresetsActions))
            {
                return inPresetsActions == PresetsActions.Push ? Visibility.Visible : Visibility.Hidden;
            }
            else
                return Binding.DoNothing;
        }

        /// <summary>
        /// One-way converter; writing back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets actions");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetsActionsToVisibilityConverter _Instance = new PresetsActionsToVisibilityConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
