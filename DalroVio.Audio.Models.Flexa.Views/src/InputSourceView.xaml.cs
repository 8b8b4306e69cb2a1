/*
 * Code-behind that loads the view's markup and runs a channel-processor display test. The test
 * walks through every tab of LinesTabControl, and the method returns true once all tabs have been
 * shown.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using DalroVio.Diagnostics.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InputSourceView.xaml
    /// </summary>
    public partial class InputSourceView : ICanDoAutoTests
    {
        #region Constructors

        public InputSourceView()
        {
            InitializeComponent();
        }
        #endregion

        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            switch (testType)
            {
                case AutoTestType.DisplayChannelProcessor:
                    // A null result means no tab list could be read; the method logs that and
                    // returns false without selecting anything.
                    List<TabItem> tabItems = FlexaGraphicsUtilities.GetTabItems(LinesTabControl);
                    if (tabItems == null)
                    {
                        IoC.Get<IAutoTestLogger>().AddLog("No tabs found for InputSourceView", LogMessageType.Warning);
                        return false;
                    }

                    foreach (TabItem item in tabItems)
                    {
                        // Only the IsSelected change runs on the UI thread; the two-second sleep
                        // holds the caller, so three tabs take about six seconds.
                        Execute.OnUIThread(() =>
                        {
                            item.IsSelected = true;
                        });
                        Thread.Sleep(TimeSpan.FromSeconds(2));
                    }

                    return true;

                default:
                    // Any test type other than DisplayChannelProcessor is logged as unsupported
                    // and reported as false.
                    IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Warning);
                    return false;
            }
        }
    }
}
