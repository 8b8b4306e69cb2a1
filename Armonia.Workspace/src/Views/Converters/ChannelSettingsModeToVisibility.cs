/*
 * Turns a ChannelSettingsMode binding value into a Visibility, or into a bool, by comparing it
 * with the mode given as the converter parameter. The constructor is private, so the only
 * instances are the two shared ones: Default yields Visible or Collapsed, and ToBoolean yields
 * true or false. Conversion is one-way.
 */
using System;
using System.Globalization;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Converter For ChannelSettingsMode to Visibility
    /// </summary>
    public class ChannelSettingsModeToVisibility : IValueConverter
    {
        public static ChannelSettingsModeToVisibility Default { get { return Instancer._Instance; } }

        public static ChannelSettingsModeToVisibility ToBoolean { get { return Instancer._ToBoolean; } }

        /// <summary>
        /// Picks the result type: true gives a bool, false gives a Visibility.
        /// </summary>
        private bool m_toBoolean;

        private ChannelSettingsModeToVisibility(bool toBoolean)
        {
            m_toBoolean = toBoolean;
        }

        #region IValueConverter Members

        /// <summary>
        /// Converts ChannelSettingsModeToVisibility
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the bound value and the parameter must be ChannelSettingsMode; otherwise
            // Binding.DoNothing leaves the target's current value in place.
            if (value is ChannelSettingsMode && parameter is ChannelSettingsMode)
            {
                var valueMode = (ChannelSettingsMode)value;
                var parameterMode = (ChannelSettingsMode)parameter;
                // Example: value equal to the parameter gives true from ToBoolean and Visible from
                // Default; any other mode gives false or Collapsed.
                return m_toBoolean ? valueMode == parameterMode : (valueMode == parameterMode ? Visibility.Visible : Visibility.Collapsed);
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts ChannelSettingsModeToVisibilityBack
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
        #region Private Classes

        /// <summary>
        /// Holds the two shared instances that the static properties return, so XAML can refer to
        /// one object instead of creating a new converter.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ChannelSettingsModeToVisibility _Instance = new ChannelSettingsModeToVisibility(false);
            internal static readonly ChannelSettingsModeToVisibility _ToBoolean = new ChannelSettingsModeToVisibility(true);
        }
        #endregion
    }
}
