/*
 * Maps a value that exposes a Flexa root entity to a Visibility, depending on whether that
 * entity's model implements ISupportPhaseVoltageStatus. The Visible instance shows the element for
 * supporting models. The Hidden instance shows it for models without that support. The other case
 * gives Collapsed rather than Hidden, so it takes no layout space. A value that is not an
 * IHaveRootEntity<Flexa>, or that has no root entity or model, gives Binding.DoNothing and leaves
 * the target as it was.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Audio.Models.Flexa.Converters;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class ISupportPhaseVoltageStatusToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region Instance

        /// <summary>
        /// The support state that makes the target visible: true for the Visible instance, false
        /// for the Hidden one.
        /// </summary>
        bool m_isVisible;

        public static ISupportPhaseVoltageStatusToVisibilityConverter Visible { get { return Instancer._Visible; } }
        public static ISupportPhaseVoltageStatusToVisibilityConverter Hidden { get { return Instancer._Hidden; } }

        private ISupportPhaseVoltageStatusToVisibilityConverter(bool visible = false)
        {
            this.m_isVisible = visible;
        }
        #endregion Instance

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var generalControlView = value as IHaveRootEntity<Flexa>;
            if(generalControlView == null || generalControlView.RootEntity == null || generalControlView.RootEntity.Model ==null)
                return Binding.DoNothing;
            
            // Example: the Hidden instance (false) with a model lacking phase-voltage support
            // gives false == false, so Visible; the same model under the Visible instance gives
            // Collapsed.
            return ((generalControlView.RootEntity.Model is ISupportPhaseVoltageStatus) == m_isVisible) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion IValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly ISupportPhaseVoltageStatusToVisibilityConverter _Visible = new ISupportPhaseVoltageStatusToVisibilityConverter(true);
            internal static readonly ISupportPhaseVoltageStatusToVisibilityConverter _Hidden = new ISupportPhaseVoltageStatusToVisibilityConverter(false);
        }

        #endregion Instancer
    }
}
