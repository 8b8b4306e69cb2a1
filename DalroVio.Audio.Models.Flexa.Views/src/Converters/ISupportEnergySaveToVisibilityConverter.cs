/*
 * Decides whether an energy-save control shows for the model behind a bound entity view model.
 * There are two shared instances. VisibileIfOne shows the control for models that support energy
 * save but not multi-module energy save. VisibileIfMulti shows it for models that support both.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ISupportEnergySaveToVisibilityConverter : IValueConverter
    {
        public static ISupportEnergySaveToVisibilityConverter VisibileIfOne { get { return Instancer._VisibileIfOne; } }
        public static ISupportEnergySaveToVisibilityConverter VisibileIfMulti { get { return Instancer._VisibileIfMulti; } }

        private static class Instancer
        {
            internal static readonly ISupportEnergySaveToVisibilityConverter _VisibileIfOne = new ISupportEnergySaveToVisibilityConverter(false);
            internal static readonly ISupportEnergySaveToVisibilityConverter _VisibileIfMulti = new ISupportEnergySaveToVisibilityConverter(true);
        }

        /// <summary>
        /// Set once by the constructor; true selects the multi-module test.
        /// </summary>
        private bool m_multiModules;
        private ISupportEnergySaveToVisibilityConverter(bool m_multiModules = false)
        {
            this.m_multiModules = m_multiModules;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            EntityViewModelBase viewModel = value as EntityViewModelBase;
            FlexaBasedModel model = viewModel?.RootEntity?.Model;

            // A value that is no view model, one without a root entity or model, and models
            // without energy-save support leave visibility unchanged.
            if(!(model is ISupportEnergySave))
                return Binding.DoNothing;

            // && binds tighter than ||, so this reads as (multi and the model is multi) or (not
            // multi and the model is not multi). Example: a model that implements only
            // ISupportEnergySave is Visible with VisibileIfOne and Collapsed with VisibileIfMulti.
            if(m_multiModules && model is ISupportMultiEnergySave || !m_multiModules && !(model is ISupportMultiEnergySave))
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
