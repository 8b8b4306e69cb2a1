/*
 * Keeps equalizer monitoring in step with the view: the block path from Model.GetBlockPath is
 * registered with the equalizer's MonitorManager while the view is loaded and visible, and
 * unregistered otherwise. Loaded, visibility changes and data-context changes all go through
 * updateMonitor, which chooses start or stop from the current state, and Unloaded always stops.
 * When the data context changes, the old view model is unregistered first, so its path does not
 * stay registered after the view switches to a new one.
 */
using Caliburn.Micro;
using DalroVio.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Common.Equalizers;
using System.Windows;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>Interaction logic for DynamicEQFilterView.xaml</summary>
    public partial class DynamicEQFilterView
    {
        #region Construction...
        public DynamicEQFilterView()
        {
            this.InitializeComponent();

            this.Loaded += DynamicEQFilterView_Loaded;
            this.Unloaded += DynamicEQFilterView_Unloaded;
            this.DataContextChanged += DynamicEQFilterView_DataContextChanged;
            this.IsVisibleChanged += (s, e) => updateMonitor();
        }
        #endregion

        #region Auxiliary Methods...
        void DynamicEQFilterView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            stopMonitor(e.OldValue as DynamicEQFilterViewModel);
            updateMonitor();
        }

        void startMonitor(DynamicEQFilterViewModel vm)
        {
            // A missing view model, model or equalizer makes this a no-op; the same guard is used
            // when stopping.
            var eqModel = vm?.Model?.Equalizer;
            if (eqModel == null)
                return;

            eqModel.MonitorManager.RegisterMonitor(vm.Model.GetBlockPath());
        }

        void stopMonitor(DynamicEQFilterViewModel vm)
        {
            var eqModel = vm?.Model?.Equalizer;
            if (eqModel == null)
                return;

            eqModel.MonitorManager.UnregisterMonitor(vm.Model.GetBlockPath());
        }

        void updateMonitor()
        {
            // Either condition failing unregisters, so a loaded but hidden view stops monitoring
            // until it becomes visible again.
            if (!this.IsLoaded || !this.IsVisible)
            {
                stopMonitor(this.DataContext as DynamicEQFilterViewModel);
                return;
            }

            startMonitor(this.DataContext as DynamicEQFilterViewModel);
        }
        #endregion

        #region Event Handlers...
        void DynamicEQFilterView_Unloaded(object sender, RoutedEventArgs e)
        {
            stopMonitor(this.DataContext as DynamicEQFilterViewModel);
        }

        void DynamicEQFilterView_Loaded(object sender, RoutedEventArgs e)
        {
            updateMonitor();
        }

        void UIElement_OnGiveFeedback(object sender, System.Windows.GiveFeedbackEventArgs e)
        {
            if (e.Effects == System.Windows.DragDropEffects.Move)
            {
                if (!(sender is FrameworkElement element))
                    return;

                e.UseDefaultCursors = false;
                System.Windows.Input.Mouse.OverrideCursor = DalroVio.Controls.AttachedProperties.Generic.DynamicCursor.GetCursor(element);
            }

            e.Handled = true;
        }
        #endregion
    }
}
