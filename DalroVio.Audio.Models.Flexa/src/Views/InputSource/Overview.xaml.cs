/*
 * Lists input sources, and a button on each item selects the Flexa tab for this control, unless
 * the item's signal processing line reports that detail cannot be shown.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Base;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.InputSource
{
    /// <summary>
    /// Logica di interazione per Overview.xaml
    /// </summary>
    public partial class Overview : ItemsControl
    {
        #region ctor

        public Overview()
        {
            InitializeComponent();
        }

        #endregion ctor

        #region handlers

        private void Button_Click(Object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement fe)) return;

            // Items whose DataContext is not an ISignalProcessingLineViewModel still open the tab;
            // only a line with CanShowDatil false blocks it.
            if (fe.DataContext is ISignalProcessingLineViewModel vm)
                if (!vm.CanShowDatil) return;

            FlexaGraphicsUtilities.SelectFlexaTab(fe, this);
        }

        #endregion handlers
    }
}
