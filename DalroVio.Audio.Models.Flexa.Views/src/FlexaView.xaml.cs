/*
 * Main Flexa view: hosts RootTabControl, lets the selected tab's view model block tab switches,
 * and runs an automated test across all tabs. On load, a preview mouse handler is attached to the
 * tab header panel, and it is detached on unload. When the current tab's view model implements
 * ISupportCheckChangeTab, the handler swallows header clicks and selects the clicked tab itself
 * only if CanChangeTab allows it. ExecuteAutoTest supports only the dynamic matrix mixer test,
 * visiting each tab in turn and delegating to whatever auto-testable element that tab shows.
 */
using DalroVio.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Controls;
using System.Threading;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Windows;
using System.Linq;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using WPFUIElement = System.Windows.UIElement;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Common.Flexa.Entities;
using UserControlWPF = System.Windows.Controls.UserControl;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>Interaction logic for MainView.xaml</summary>
    public partial class FlexaView : RemoteableEntityDetailsControl, IMainAutoTesets
    {
        #region Construction...
        public FlexaView()
        {
            this.InitializeComponent();

            this.Loaded += FlexaView_Loaded;
            this.Unloaded += FlexaView_Unloaded;
        }
        #endregion

        #region Auxiliary Methods...
        void FlexaView_Unloaded(object sender, RoutedEventArgs e)
        {
            var panel = this.RootTabControl.FindChild<TabPanel>();

            panel.PreviewMouseLeftButtonDown -= this.HeaderPanel_OnPreviewMouseLeftButtonDown;
        }

        void FlexaView_Loaded(object sender, RoutedEventArgs e)
        {
            var panel = this.RootTabControl.FindChild<TabPanel>();

            // Removing before adding keeps a single subscription even if Loaded is raised more
            // than once.
            panel.PreviewMouseLeftButtonDown -= this.HeaderPanel_OnPreviewMouseLeftButtonDown;
            panel.PreviewMouseLeftButtonDown += this.HeaderPanel_OnPreviewMouseLeftButtonDown;
        }

        void HeaderPanel_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(sender is TabPanel panel))
                return;

            var selectedItem = panel.Children.OfType<TabItem>().FirstOrDefault(x => x.IsSelected);
            if (selectedItem == null)
                return;

            if (!(selectedItem.Content is Pair<IFlexaTabViewModel, Object> pair))
                return;

            if (!(pair.First is ISupportCheckChangeTab checker))
                return;

            // The click is swallowed before the checker is asked, so the TabControl never changes
            // selection on its own; a refusal leaves the current tab selected.
            e.Handled = true;

            if (!checker.CanChangeTab())
                return;

            if (!(e.OriginalSource is WPFUIElement item))
                return;

            // Walks up from the clicked element to its tab header; a press on empty panel space
            // finds none and does nothing.
            var tabItem = item.FindParent<TabItem>();
            if (tabItem == null)
                return;

            tabItem.IsSelected = true;
        }
        #endregion

        #region IMainAutotests Members...
        public Boolean ExecuteAutoTest(AutoTestType testType, Object parameter)
        {
            switch (testType)
            {
                case AutoTestType.DynamicMatrixMixerTest:
                    var items = FlexaGraphicsUtilities.GetTabItems(this.RootTabControl);
                    if (items == null)
                        return false;

                    foreach (var tabItem in items)
                    {
                        // Selection and lookup are marshalled with Execute.OnUIThread while the
                        // sleeps block the calling thread, giving each tab time to build its
                        // content.
                        Execute.OnUIThread(() => tabItem.IsSelected = true);

                        Thread.Sleep(TimeSpan.FromSeconds(2));

                        ICanDoAutoTests tests = null;

                        Execute.OnUIThread(() => tests = this.RootTabControl.FindChild<FrameworkElement>(x => x is ICanDoAutoTests, 10) as ICanDoAutoTests);

                        if (tests != null)
                        {
                            // The first failing tab ends the run with false, so later tabs go
                            // untested; tabs showing no ICanDoAutoTests element are skipped. With
                            // three tabs of which two are testable, a full pass waits at least 2×3
                            // + 2×2 = 10 seconds.
                            if (!tests.ExecuteAutoTest(testType, parameter))
                                return false;

                            Thread.Sleep(TimeSpan.FromSeconds(2));
                        }
                    }

                    return true;

                default:
                    IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", Diagnostics.Logging.LogMessageType.Warning);
                    return false;
            }
        }
        #endregion
    }
}
