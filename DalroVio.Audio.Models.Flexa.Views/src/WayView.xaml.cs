/*
 * Code-behind for a tabbed way view. When loaded, it keeps the shared selected tab index within
 * range. It forwards selection changes from its own tab control to the WayViewModel, and it
 * supports one automated test that steps through every tab. The selected index lives in
 * WayViewModel.SharedProperties, so an index left by a way with more tabs could point past this
 * view's items.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for WayView.xaml
    /// </summary>
    public partial class WayView : UserControl, ICanDoAutoTests
    {
        #region Constructor
        public WayView()
        {
            InitializeComponent();
            Loaded += WayView_Loaded;
        }
        #endregion Constructor

        #region EventHandlers
        private void WayView_Loaded(object sender, RoutedEventArgs e)
        {
            var wayViewModel = this.DataContext as WayViewModel;
            //reset the selected tab if it's out of bound
            if (wayViewModel == null)
                return;

            // For example, with SelectedItem 4 and three items, the index is reset to 0.
            if (WayViewModel.SharedProperties.SelectedItem >= wayViewModel.Items.Count)
                WayViewModel.SharedProperties.SelectedItem = 0;
        }

        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            if (testType == AutoTestType.ChangeUIPage)
            {
                var items = FlexaGraphicsUtilities.GetTabItems(this.tabsControl);
                if (items == null)
                {
                    IoC.Get<IAutoTestLogger>().AddLog("No tabs found for WayView", DalroVio.Diagnostics.Logging.LogMessageType.Error);
                    return false;
                }

                foreach (var tabItem in items)
                {
                    // Each selection runs through Execute.OnUIThread, and then the calling thread
                    // sleeps for two seconds so the page can show. Five tabs therefore take about
                    // ten seconds.
                    Execute.OnUIThread(() =>
                    {
                        tabItem.IsSelected = true;
                    });

                    Thread.Sleep(TimeSpan.FromSeconds(2));
                }

                return true;
            }

            // Any test type other than ChangeUIPage is logged as an error and reported as a
            // failure.
            IoC.Get<IAutoTestLogger>().AddLog($"Test { testType } not supported!", DalroVio.Diagnostics.Logging.LogMessageType.Error);
            return false;
        }
        #endregion EventHandlers

        private void TabsControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var view = DataContext as WayViewModel;
            // Without a WayViewModel, or for changes bubbled up from nested selectors,
            // OnTabChanged is not called.
            if (view == null || e.OriginalSource != sender)
            {
                e.Handled = true;           // events can come up here from other tab controls
                return;
            }

            view.OnTabChanged(e);
        }
    }
}
