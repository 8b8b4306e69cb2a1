/*
 * Code-behind whose handlers forward edit and cancel actions to the SystemInfoViewModel held in
 * DataContext, passing either the clicked element's item or null. It also answers auto-test
 * requests: for the input/output change test it steps through every view-model item, calling
 * EditSettings on each with a two-second pause. It logs an error and returns false when the view
 * model is missing or the test type is unsupported.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BaseViewModel = DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel;
using CM = Caliburn.Micro;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SystemInfoView.xaml
    /// </summary>
    public partial class SystemInfoView : ICanDoAutoTests
    {
        #region Public Constructors

        public SystemInfoView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as SystemInfoViewModel)?.EditSettings(null);
        }

        private void EditButton_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            (sender as FrameworkElement)?.Let(_ => _.DataContext as BaseViewModel.IItem)
                ?.Let(_ => DataContext as SystemInfoViewModel, (vm, _2) => vm.EditSettings(_2));
        }

        #endregion Private Methods

        #region Public Methods

        public bool ExecuteAutoTest(AutoTestType testType, object parameter)
        {
            if (testType is AutoTestType.InputOutputChange)
            {
                SystemInfoViewModel? viewModel = null;
                // DataContext is a dependency property, so it is read through the UI thread.
                CM.Execute.OnUIThread(() => viewModel = DataContext as SystemInfoViewModel);

                if (viewModel is null)
                {
                    CM.IoC.Get<IAutoTestLogger>().AddLog("System info view model not found", DalroVio.Diagnostics.Logging.LogMessageType.Error);
                    return false;
                }

                for (var i = 0; i < viewModel.Items.Count; i++)
                {
                    // The cast yields null for items that are not IItem, which EditSettings then
                    // receives as null.
                    viewModel.EditSettings(viewModel.Items[i] as BaseViewModel.IItem);
                    Thread.Sleep(TimeSpan.FromSeconds(2));

                }
                return true;
            }

            CM.IoC.Get<IAutoTestLogger>().AddLog($"Test {testType} not supported!", DalroVio.Diagnostics.Logging.LogMessageType.Error);

            return false;
        }

        #endregion Public Methods

    }

}
