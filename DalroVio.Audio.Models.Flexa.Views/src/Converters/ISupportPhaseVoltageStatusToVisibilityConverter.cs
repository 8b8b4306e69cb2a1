/*
 * Shows or collapses a control depending on whether the Flexa model behind a bound view model
 * supports phase voltage status. The Visible instance shows the control for models that implement
 * ISupportPhaseVoltageStatus. The Hidden instance shows it for models that do not. Two elements
 * bound to the same view model through the two instances therefore always take opposite states.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class ISupportPhaseVoltageStatusToVisibilityConverter : IValueConverter
    {
        public static ISupportPhaseVoltageStatusToVisibilityConverter Visible { get { return Instancer._Visible; } }
        public static ISupportPhaseVoltageStatusToVisibilityConverter Hidden { get { return Instancer._Hidden; } }

        private static class Instancer
        {
            internal static readonly ISupportPhaseVoltageStatusToVisibilityConverter _Visible = new ISupportPhaseVoltageStatusToVisibilityConverter(true);
            internal static readonly ISupportPhaseVoltageStatusToVisibilityConverter _Hidden = new ISupportPhaseVoltageStatusToVisibilityConverter(false);
        }

        /// <summary>
        /// Set once by the constructor; it is the answer that maps to Visible.
        /// </summary>
        private bool m_isVisible;
        private ISupportPhaseVoltageStatusToVisibilityConverter(bool visible = false)
        {
            m_isVisible = visible;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputSelectionViewModel = value as IHaveRootEntity<Audio.Models.Flexa.Flexa>;

            // A missing value, root entity or model leaves the visibility untouched instead of
            // collapsing the control.
            if (inputSelectionViewModel == null || inputSelectionViewModel.RootEntity == null || inputSelectionViewModel.RootEntity.Model == null)
                return Binding.DoNothing;

            // Example: a model implementing the interface yields true. With m_isVisible true that
            // gives Visible, and with false it gives Collapsed.
            return (inputSelectionViewModel.RootEntity.Model is ISupportPhaseVoltageStatus) == m_isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
