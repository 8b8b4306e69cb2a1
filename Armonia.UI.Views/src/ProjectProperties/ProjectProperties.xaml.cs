/*
 * Code-behind for the project properties window: it passes its Loaded event on to the project
 * properties view model and, on each tab change, updates an attached property on every tab item so
 * those items refresh.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.AttachedProperties.Generic;

namespace Armonia.UI.Views.ProjectProperties
{
	/// <summary>
	/// Project properties window.
	/// </summary>
	public partial class ProjectProperties
	{
		public ProjectProperties()
		{
			InitializeComponent();
			Loaded += ProjectProperties_Loaded;
		}

		void ProjectProperties_Loaded(object sender, RoutedEventArgs e)
		{
			if (!(DataContext is ViewModels.ProjectProperties.ProjectProperties viewModel))
				return;

			viewModel.Loaded();
		}

		#region ========== Events ==========

		private void TabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!(sender is TabControl tabControl))
				return;

			foreach (var item in tabControl.Items)
			{
				if (!(item is DependencyObject dependencyObject))
					continue;

				// Flipping the current value guarantees a real change each time, so the attached
				// property's change handling runs on every selection; items that are not
				// DependencyObjects are skipped.
				DinamicTabPanel.SetToggleForceUpdateUI(dependencyObject, !DinamicTabPanel.GetToggleForceUpdateUI(dependencyObject));
			}
		}

		#endregion
	}
}
