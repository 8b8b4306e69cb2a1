/*
 * Code-behind for a tabbed speakers view. It forwards tab selection changes to its view model and
 * runs an advanced equalizer auto test across every tab. The test selects each tab on the UI
 * thread and finds the WayView shown inside it. It then hands the test to that view and stops at
 * the first failure.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using DalroVio.Diagnostics.Logging;
using DalroVio.Windows;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
  /// <summary>
  /// View to display speakers for flexa devices
  /// </summary>
  public partial class SpeakersView : UserControl, ICanDoAutoTests
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public SpeakersView()
    {
      InitializeComponent();
    }

    #region Event handlers

    private void TabsControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var viewModel = (DataContext as SpeakersViewModel);
      // SelectionChanged bubbles up from selectors nested inside the tabs. Only the tab control's
      // own changes are forwarded. Every other case, including a missing view model, is marked
      // handled.
      if (viewModel != null && e.OriginalSource == sender)
      {
        viewModel.ItemChanged(e);
      }
      else
      {
        e.Handled = true;
      }
    }

    #endregion //Event handlers

    #region ICanDoAutoTests

    /// <inheritdoc/>
    public bool ExecuteAutoTest(AutoTestType testType, object parameter)
    {
      switch (testType)
      {
        // To test Advanced on a given way
        case AutoTestType.EqualizerAdvanced:
          var tabs = FlexaGraphicsUtilities.GetTabItems(LinesTabControl);
          if (tabs == null)
          {
            IoC.Get<IAutoTestLogger>().AddLog("No tabs found for SpeakersView", LogMessageType.Warning);
            return false;
          }
          foreach (var tab in tabs)
          {
            Execute.OnUIThread(() => tab.IsSelected = true);
            // The wait gives the newly selected tab time to build its content before the search
            // runs. It blocks the calling thread.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
            WayView way = null;
            // Execute.OnUIThread runs synchronously, so way is assigned before the null check.
            Execute.OnUIThread(() => way = LinesTabControl.FindChild<WayView>());
            if (way == null)
            {
              IoC.Get<IAutoTestLogger>().AddLog("Way not found", LogMessageType.Warning);
              return false;
            }
            if (!way.ExecuteAutoTest(testType, parameter))
              return false;

            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
          }
          return true;

        // Unsupported test types are logged and then fall through to return false.
        default:
          IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", LogMessageType.Warning);
          break;
      }
      return false;
    }

    #endregion //ICanDoAutoTests

  }
}
