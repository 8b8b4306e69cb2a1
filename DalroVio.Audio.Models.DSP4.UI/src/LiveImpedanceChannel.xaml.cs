/*
 * Hosts the live impedance view for a LiveImpedanceController data context and attaches chart
 * tooltips to the frequency, magnitude and phase rulers. The controller's status is refreshed and
 * its graph refresh timer started when it becomes the data context or when the control becomes
 * visible. The timer is stopped when the control is hidden. Four button handlers let the user load
 * a custom curve from a chosen file, hide it, export the live curves to a chosen path, or clear
 * them.
 */
using Caliburn.Micro;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
	public partial class LiveImpedanceChannel : UserControl
	{
		public LiveImpedanceChannel()
		{
			this.InitializeComponent();
			this.DataContextChanged += OnDataContextChanged;

			ChartInfoTooltip.RegisterChartInfoProvider(freqRuler, "Freq.: {{X}}Hz", 0);
			ChartInfoTooltip.RegisterChartInfoProvider(magRuler, "Mag.: {{Y}}Ω", 1);
			ChartInfoTooltip.RegisterChartInfoProvider(phaseRuler,"Phase: {{Y}}°", 0);
		}

		private void OnDataContextChanged(object sender,DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is LiveImpedanceController controller)
			{
				controller.RefreshStatus();
				controller.StartTimerForGraphRefresh();
			}
		}

		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (DataContext is not LiveImpedanceController controller)
				return;

			// NewValue is the boxed new IsVisible value; a hidden control skips the status refresh
			// and stops the timer.
			if (!(bool)e.NewValue)
			{
				controller.StopTimerForGraphRefresh();
				return;
			}
			controller.RefreshStatus();
			controller.StartTimerForGraphRefresh();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (DataContext is null)
				return;

			if (DataContext is LiveImpedanceController controller)
			{
				var dialogOptions = new SelectPathDialogOptions(SelectPathDialogMode.SelectFile)
				{
					Filter = "Text file|*.txt|XML file|*.xml"
				};

				// The dialog is a ShowSelectPathDialog delegate resolved from the Caliburn.Micro
				// IoC container; cancelling leaves the controller untouched.
				var result = IoC.Get<ShowSelectPathDialog>().Invoke(dialogOptions);

				if (result.WasCanceled)
					return;

				controller.LoadCustomCurve(result.SelectedPath);
			}
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			if (DataContext is null)
				return;

			if (DataContext is LiveImpedanceController controller)
			{
				controller.HideCustomCurve();
			}
		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			if (DataContext is null)
				return;

			if (DataContext is LiveImpedanceController controller)
			{
				var dialogOptions = new SelectPathDialogOptions(SelectPathDialogMode.Save)
				{
					Filter = "Text file|*.txt|XML file|*.xml"
				};

				var result = IoC.Get<ShowSelectPathDialog>().Invoke(dialogOptions);

				if (result.WasCanceled)
					return;

				// The index of the filter chosen in the dialog is passed along with the path.
				controller.ExportLiveCurves(result.SelectedPath, result.SelectedFilterIndex);
			}
		}

		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			if (DataContext is null)
				return;

			if (DataContext is LiveImpedanceController controller)
			{
				controller.ClearLiveCurves();
			}
		}
	}
}
