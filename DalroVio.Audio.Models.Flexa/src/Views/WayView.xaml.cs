/*
 * Code-behind for the way view. On load it resets the shared selected item index to zero when it
 * is past the view model's item count. It forwards only its own tab control's selection changes to
 * the view model, and it supports a full auto test that cycles through every tab.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class WayView : UserControl, ICanDoAutoTests
    {
        public WayView()
        {
            InitializeComponent();
            Loaded += WayView_Loaded;
        }

        private void WayView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is WayViewModel wayModel))
                return;

            // SelectedItem is held in static shared properties, so an index left by another way
            // with more items could be out of range here. With 3 items, an index of 3 or more
            // becomes 0.
            if (WayViewModel.SharedProperties.SelectedItem >= wayModel.Items.Count)
                WayViewModel.SharedProperties.SelectedItem = 0;
        }

        /// <summary>
        /// Only AutoTestType.Full is supported; other types log a warning and return false. Each
        /// tab is selected on the UI thread, and then the calling thread sleeps two seconds, so the
        /// call blocks about two seconds per tab.
        /// </summary>
        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            if (testType == AutoTestType.Full)
            {
                var tabs = tabsControl.GetTabItems();
                if (tabs == null)
                {
                    IoC.Get<IAutoTestLogger>().AddLog("No tabs found for WayView",LogMessageType.Warning);
                    return false;
                }

                foreach (TabItem tabItem in tabs)
                {
                    Execute.OnUIThread(() => { tabItem.IsSelected = true; });
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                }

                return true;
            }

            IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Warning);
            return false;
        }

        private void TabsControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes bubbling up from nested selectors have a different original
            // source. They are marked handled without reaching the view model, as are all changes
            // while the data context is not a WayViewModel.
            if (!(DataContext is WayViewModel wayViewModel) || !ReferenceEquals(e.OriginalSource, sender))
            {
                e.Handled = true;
                return;
            }

            wayViewModel.OnTabChanged(e);
        }
    }
}
