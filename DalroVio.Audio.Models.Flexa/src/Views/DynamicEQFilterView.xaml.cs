/*
 * Registers the bound view model's block path with its equalizer's monitor manager while the view
 * is loaded and visible, and unregisters it otherwise. Loading, visibility changes and data
 * context changes all lead to updateMonitor, which picks start or stop from the current state.
 * Unloading and a replaced data context unregister the affected view model directly. The view also
 * swaps the cursor during move drags.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common.Windows.Views;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.Generic;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for DynamicEQFilterView.xaml
    /// </summary>
    public partial class DynamicEQFilterView : Border
    {
        public DynamicEQFilterView()
        {
            this.InitializeComponent();

            this.Loaded += this.DynamicEQFilterView_Loaded;
            this.Unloaded += this.DynamicEQFilterView_Unloaded;
            this.DataContextChanged += this.DynamicEQFilterView_DataContextChanged;
            this.IsVisibleChanged += (s, e) => this.updateMonitor();
        }

        private void DynamicEQFilterView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // updateMonitor only sees the new DataContext, so the previous view model is
            // unregistered here, or its block would stay registered.
            this.stopMonitor(e.OldValue as DynamicEQFilterViewModel);
            this.updateMonitor();
        }

        private void startMonitor(DynamicEQFilterViewModel vm)
        {
            var dynEq = vm?.Model?.Equalizer;

            // A missing view model, model or equalizer (for example a null DataContext) registers
            // nothing.
            if (dynEq == null) 
                return;

            // The block path is the registration key; stopMonitor unregisters with the path from
            // the same call on the model.
            dynEq.MonitorManager.RegisterMonitor(vm.Model.GetBlockPath());            
        }

        private void stopMonitor(DynamicEQFilterViewModel vm)
        {
            var dynEq = vm?.Model?.Equalizer;

            if (dynEq == null) 
                return;

            dynEq.MonitorManager.UnregisterMonitor(vm.Model.GetBlockPath());
        }

        private void updateMonitor()
        {
            // Both conditions are needed: a view that is visible but not yet loaded stops
            // monitoring rather than starting it.
            if (!this.IsLoaded || !this.IsVisible)
            {
                this.stopMonitor(this.DataContext as DynamicEQFilterViewModel);
                return;
            }

            this.startMonitor(this.DataContext as DynamicEQFilterViewModel);
        }

        private void DynamicEQFilterView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.stopMonitor(this.DataContext as DynamicEQFilterViewModel);
        }

        private void DynamicEQFilterView_Loaded(object sender, RoutedEventArgs e)
        {
            this.updateMonitor();
        }

        /// <summary>
        /// Changes the cursor when drag and drop is executed
        /// </summary>
        private void UIElement_OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effects == DragDropEffects.Move)
            {
                var element = sender as FrameworkElement;

                if (element == null)
                    return;

                // Default cursors are turned off so the cursor from the element's DynamicCursor
                // setting is shown instead.
                e.UseDefaultCursors = false;

                Mouse.OverrideCursor = DynamicCursor.GetCursor(element);
            }

            // Feedback is marked handled for every effect, but only Move replaces the cursor.
            e.Handled = true;
        }
    }
}
