/*
 * Exposes a cloud project's collaborators and flags by reading them from the Project model on each
 * get. GetModel narrows the base model to Project.
 */
using System.Collections.Generic;
using DalroVio.Audio.Projects.Cloud.Models;

namespace DalroVio.Audio.Windows.ViewModels
{
	public class CloudProjectViewModel : CloudBaseItemViewModel
	{
		#region Public properties

		public List<Collaborator> Collaborators => GetModel().Collaborators;
		public bool IsCurrentlyOpened => GetModel().IsCurrentlyOpened;
		public bool IsInstallationMode => GetModel().IsInstallationMode;
		public bool IsUniversoEnabled => GetModel().IsUniversoEnabled;

		#endregion

		public CloudProjectViewModel(CloudFolderViewModel parent, Project project) : base(parent, project)
		{ }

		public new Project GetModel()
		{
			return (Project)base.GetModel();
		}
	}
}
