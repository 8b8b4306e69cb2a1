/*
 * Code-behind for the pre-output processing view, used by automated tests to visit every tab of
 * LinesTabControl. For the Select test type, ExecuteAutoTest selects each tab on the UI thread and
 * pauses between tabs. It returns false and logs an error when no tab list is found or the test
 * type is not supported.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for PreOutputProcessingView.xaml
    /// </summary>
    public partial class PreOutputProcessingView : ICanDoAutoTests
    {
        public PreOutputProcessingView()
        {
            InitializeComponent();
        }

        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            if (testType == AutoTestType.Select)
            {
                var tabItems = FlexaGraphicsUtilities.GetTabItems(LinesTabControl);
                if (tabItems == null)
                {
                    IoC.Get<IAutoTestLogger>().AddLog($"No tabs found for {nameof(PreOutputProcessingView)}",
                                                      LogMessageType.Error);
                    return false;
                }

                // Three tabs take about six seconds here, because the calling thread sleeps two
                // seconds after each selection.
                foreach (var tabItem in tabItems)
                {
                    Execute.OnUIThread(() => { tabItem.IsSelected = true; });
                    System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(2));
                }

                return true;
            }

            // Every test type other than Select ends up here.
            IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Error);

            return false;
        }
    }
}
