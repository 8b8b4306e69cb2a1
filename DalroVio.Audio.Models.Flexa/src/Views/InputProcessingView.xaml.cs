/*
 * Runs the GUI automation auto-test by selecting each tab of the lines tab control in turn, first
 * to last. Any other test type is logged as an error and returns false. Each selection runs on the
 * UI thread, while the calling thread sleeps two seconds per tab. A run over three tabs therefore
 * blocks the caller for about six seconds.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Common.Helpers;
using DalroVio.Audio.Common.Misc;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Controls.ResourceDictionaries;
using DalroVio.Diagnostics.Logging;
using Action = System.Action;


namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InputProcessingView.xaml
    /// </summary>
    public partial class InputProcessingView :  UserControl, ICanDoAutoTests
    {
        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            if (testType != AutoTestType.GuiAutomation)
            {
                IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Error);
                return false;
            }

            //execute first-to-last tab on single lines
            var tabs = FlexaGraphicsUtilities.GetTabItems(this.LinesTabControl);

            // Only a null tab list fails; an empty list skips the loop and reports success.
            if (tabs == null)
            {
                IoC.Get<IAutoTestLogger>().AddLog($"No tabs found for {nameof(InputProcessingView)}", LogMessageType.Error);
                return false;
            }

            foreach (var tabItem in tabs)
            {
                // Selection changes a UI element, so it is marshalled to the UI thread.
                Execute.OnUIThread(() => { tabItem.IsSelected = true; });
                Thread.Sleep(TimeSpan.FromSeconds(2));
            }

            return true;
        }
    }

    
}
