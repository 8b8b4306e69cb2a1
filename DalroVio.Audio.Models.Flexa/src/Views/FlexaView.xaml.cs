/*
 * Code-behind for the main tabbed view, which lets the selected tab's view model veto a tab switch
 * and runs an automated enable/disable-output test across every tab. The tab-header click handler
 * is attached to the TabPanel inside RootTabControl on Loaded and detached on Unloaded. The test
 * sleeps between steps and marshals each tab selection and visual-tree search onto the UI thread
 * through Execute.OnUIThread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.Configurator.Properties;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModel;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.MVVM;
using DalroVio.Windows;
using Caliburn.Micro;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class FlexaView: RemoteableEntityDetailsControl, IMainAutoTesets, ICanDoAutoTests
    {
        public FlexaView()
        {
            InitializeComponent();
            Loaded += FlexaView_Loaded;
            Unloaded += FlexaView_Unloaded;
        }

        private void FlexaView_Unloaded(object sender, RoutedEventArgs e)
        {
            VisualTreeHelper.FindChild<TabPanel>(RootTabControl).PreviewMouseLeftButtonDown-= HeaderPanel_OnPreviewMouseLeftButtonDown;

        }

        private void FlexaView_Loaded(object sender, RoutedEventArgs e)
        {
            UIElement panel= VisualTreeHelper.FindChild<TabPanel>(RootTabControl);
            // Removing the handler before adding it keeps a single subscription if Loaded fires
            // more than once.
            panel.PreviewMouseLeftButtonDown -= HeaderPanel_OnPreviewMouseLeftButtonDown;
            panel.PreviewMouseLeftButtonDown += HeaderPanel_OnPreviewMouseLeftButtonDown;
        }

        private void HeaderPanel_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TabPanel panel)) return;

            TabItem tabItem = panel.Children.OfType<TabItem>().FirstOrDefault(x => x.IsSelected);
            if (tabItem is null) return;

            if (!(tabItem.Content is Pair<IFlexaTabViewModel, object> content)) return;

            if (!(content.First is ISupportCheckChangeTab check)) return;

            // The click is swallowed before the veto check, so the TabControl never switches tabs
            // by itself here; a switch happens only below, after CanChangeTab returns true.
            e.Handled = true;

            if (!check.CanChangeTab()) return;

            var originaSource = e.OriginalSource as UIElement;
            if (originaSource is null) return;

            // The sender is the whole header panel, so the clicked header is found by walking up
            // the tree from the element that was actually hit.
            TabItem originalTabItem = VisualTreeHelper.FindParent<TabItem>(originaSource);
            if (originalTabItem is null) return;

            originalTabItem.IsSelected = true;
        }

        #region Implementation of IMainAutoTesets

        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            switch (testType)
            {
                case AutoTestType.EnableDisableOutput:

                    var items = RootTabControl.GetTabItems();
                    if (items is null) return false;

                    foreach (var tabItem in items)
                    {
                        Execute.OnUIThread(() => { tabItem.IsSelected = true; });

                        // Each tab gets two seconds after selection to build its content before
                        // its visual tree is searched.
                        Thread.Sleep(TimeSpan.FromSeconds(2));
                        ICanDoAutoTests canDoAutoTest = null;

                        Execute.OnUIThread(() =>
                        {
                            // This finds the first element in RootTabControl's tree that
                            // implements ICanDoAutoTests. A tab where none is found is skipped
                            // rather than failed.
                            canDoAutoTest = VisualTreeHelper.FindChild<FrameworkElement>(this.RootTabControl, x => x is ICanDoAutoTests, 10)
                                as ICanDoAutoTests;
                        });

                        if (canDoAutoTest is null) continue;

                        // The first tab whose own test fails ends the run with false. A run in
                        // which no tab has a tester still returns true.
                        if (!canDoAutoTest.ExecuteAutoTest(testType, parameter)) return false;

                        Thread.Sleep(TimeSpan.FromSeconds(2));
                    }

                    return true;

                default:
                    // Any other test type is logged as an error through the IoC-resolved logger
                    // and reported as a failure.
                    IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Error);
                    return false;
            }
        }

        #endregion
    }
}
