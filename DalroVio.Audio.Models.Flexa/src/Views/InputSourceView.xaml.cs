/*
 * Code-behind for the input source view that lets an automated test step through its line tabs.
 * ExecuteAutoTest handles only the Select test type. It gets the tab items of LinesTabControl and
 * selects each one in turn. Any other test type, or a missing tab list, is logged as an error and
 * returns false.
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
    /// Interaction logic for InputSourceView.xaml
    /// </summary>
    public partial class InputSourceView : ICanDoAutoTests
    {
        public InputSourceView()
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
                    IoC.Get<IAutoTestLogger>().AddLog($"No tabs found for {nameof(InputSourceView)}",
                                                      LogMessageType.Error);
                    return false;
                }

                // Each selection is marshalled to the UI thread. The calling thread then sleeps
                // two seconds, so four tabs take about eight seconds before true is returned.
                foreach (var tabItem in tabItems)
                {
                    Execute.OnUIThread(() => { tabItem.IsSelected = true; });
                    System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(2));
                }

                return true;
            }

            IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Error);

            return false;
        }
    }
}
