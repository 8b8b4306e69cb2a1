/*
 * Code-behind that lets an automated test step through the line tabs of this view. For the
 * AutoTest type it selects each tab in turn with a pause after each one. Any other test type, or
 * finding no tabs, logs an error and returns false.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Controls;

    using Caliburn.Micro;
    using Entities.AutoTests;
    using Diagnostics.Logging;
    using Audio.Models.Flexa.Views.Helpers;



    /// <summary>
    ///     Interaction logic for PreOutputProcessingView
    /// </summary>
    public partial class PreOutputProcessingView : UserControl, ICanDoAutoTests
    {
        #region Constructors

        public PreOutputProcessingView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Implementation of ICanDoAutoTests
         
        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            // -> select each tab in turn
            if (testType == AutoTestType.AutoTest)
            {
                List<TabItem> linesTabItems = FlexaGraphicsUtilities.GetTabItems(LinesTabControl);
                // Only null counts as missing tabs; an empty list skips the loop and still returns
                // true.
                if (linesTabItems == null)
                {
                    IoC.Get<IAutoTestLogger>().AddLog("No tabs found for PreOutputProcessingView", LogMessageType.Error);
                    return false;
                }
                foreach (TabItem linesTabItem in linesTabItems)
                {
                    // Selection is marshalled to the UI thread, while the two-second sleep blocks
                    // the calling thread, so four tabs take about eight seconds.
                    Execute.OnUIThread(() => linesTabItem.IsSelected = true);                    
                    Thread.Sleep(TimeSpan.FromSeconds(2.0));
                }

                return true;

            }

            // Every test type other than AutoTest ends here as a logged failure.
            IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Error);
            return false;
        }

        #endregion
    }
}
