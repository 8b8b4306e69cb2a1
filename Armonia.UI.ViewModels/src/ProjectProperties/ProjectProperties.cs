using System.ComponentModel.Composition;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.ProjectProperties
{
	/// <summary>
	/// The project properties window (IShell.ShowProjectProperties): the project and support
	/// information tabs, read when the window is loaded and saved when it closes.
	/// </summary>
	[Export(typeof(IProjectProperties))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ProjectProperties : LocalizableScreen, IProjectProperties
	{
		public ProjectInfos ProjectInfos { get; } = new ProjectInfos();

		public SupportInfos SupportInfos { get; } = new SupportInfos();

		/// <summary>
		/// Called by the view once it is shown with this view model.
		/// </summary>
		public void Loaded()
		{
			ProjectInfos.Activate();
			SupportInfos.Activate();

			ProjectInfos.Refresh();
			SupportInfos.Refresh();
		}

		protected override void OnDeactivate(bool close)
		{
			ProjectInfos.Save();
			SupportInfos.Save();

			ProjectInfos.Deactivate(close);
			SupportInfos.Deactivate(close);

			base.OnDeactivate(close);
		}
	}
}
