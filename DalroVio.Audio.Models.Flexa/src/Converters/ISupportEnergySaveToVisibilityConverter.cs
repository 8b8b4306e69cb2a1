/*
 * Decides whether an element is shown, based on the model of the bound view model's root entity.
 * Only models that support energy save get a visibility. Each of the two shared instances compares
 * whether the model also supports the multi-module energy-save interface against its own flag. A
 * match gives Visible and a mismatch gives Collapsed. Models without energy-save support produce
 * Binding.DoNothing, and conversion back throws.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Entities;
using DalroVio.Audio.Models.Flexa.Converters;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ISupportEnergySaveToVisibilityConverter : IValueConverter
    {
        #region Instance

        /// <summary>
        /// True for the VisibileIfMulti instance and false for VisibileIfOne; set once in the
        /// constructor.
        /// </summary>
        bool m_multiModules;

        public static ISupportEnergySaveToVisibilityConverter VisibileIfMulti { get { return Instancer._VisibileIfMulti; } }
        public static ISupportEnergySaveToVisibilityConverter VisibileIfOne { get { return Instancer._VisibileIfOne; } }

        private ISupportEnergySaveToVisibilityConverter(bool m_multiModules = false)
        {
            this.m_multiModules = m_multiModules;
        }

        #endregion Instance
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is no view model, or one without a root entity or model, leaves
            // visibility unchanged.
            var _model = (value as EntityViewModelBase)?.RootEntity?.Model;
           
            if (_model is ISupportEnergySave)
            {
                // The condition reduces to (model is ISupportMultiEnergySave) == m_multiModules;
                // for example, VisibileIfOne bound to a multi-module model gives false == false?
                // no: true != false, so Collapsed.
                if ((m_multiModules && _model is ISupportMultiEnergySave) || ((!m_multiModules) && (!(_model is ISupportMultiEnergySave))))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion IValueConverter Members

        #region Instancer

        /// <summary>
        /// The nested static class holds the two shared instances, so each is created once and
        /// reused by every binding.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ISupportEnergySaveToVisibilityConverter _VisibileIfOne = new ISupportEnergySaveToVisibilityConverter(false);
            internal static readonly ISupportEnergySaveToVisibilityConverter _VisibileIfMulti = new ISupportEnergySaveToVisibilityConverter(true);
        }

        #endregion Instancer
    }
}
