/*
 * Adds an automated UI test to this partial view. For the channel-processor display test it
 * selects each tab of LinesTabControl in turn and pauses on each one. Any other test type, or a
 * null tab list, logs a warning and returns false.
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
    /// Interaction logic for InputProcessingView.xaml
    /// </summary>
    public partial class InputProcessingView : ICanDoAutoTests
    {
        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            switch (testType)
            {
                case AutoTestType.DisplayChannelProcessor:
                    List<TabItem> tabItems = FlexaGraphicsUtilities.GetTabItems(LinesTabControl);
                    if (tabItems == null)
                    {
                        IoC.Get<IAutoTestLogger>().AddLog("No tabs found for InputProcessingView", LogMessageType.Warning);
                        return false;
                    }

                    foreach (TabItem item in tabItems)
                    {
                        // The selection is marshalled to the UI thread, but the sleep blocks the
                        // calling thread. Four tabs take about eight seconds, and on the UI thread
                        // the view would freeze for that whole time.
                        Execute.OnUIThread(() =>
                        {
                            item.IsSelected = true;
                        });
                        Thread.Sleep(TimeSpan.FromSeconds(2));
                    }

                    return true;

                default:
                    IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Warning);
                    return false;
            }
        }
    }
}
