using Caliburn.Micro;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.ProjectProperties
{
	/// <summary>
	/// The project's own information (name, company, location, coordinates, notes): Refresh reads it
	/// from the open project, Save writes the edits back.
	/// </summary>
	public class ProjectInfos : LocalizableScreen
	{
		private string m_ProjectName;
		private string m_ProjectCompany;
		private string m_ProjectLocation;
		private string m_ProjectLatLon;
		private string m_ProjectNotes;

		public string ProjectName
		{
			get { return m_ProjectName; }
			set { if (m_ProjectName != value) { m_ProjectName = value; NotifyOfPropertyChange(() => ProjectName); } }
		}

		public string ProjectCompany
		{
			get { return m_ProjectCompany; }
			set { if (m_ProjectCompany != value) { m_ProjectCompany = value; NotifyOfPropertyChange(() => ProjectCompany); } }
		}

		public string ProjectLocation
		{
			get { return m_ProjectLocation; }
			set { if (m_ProjectLocation != value) { m_ProjectLocation = value; NotifyOfPropertyChange(() => ProjectLocation); } }
		}

		public string ProjectLatLon
		{
			get { return m_ProjectLatLon; }
			set { if (m_ProjectLatLon != value) { m_ProjectLatLon = value; NotifyOfPropertyChange(() => ProjectLatLon); } }
		}

		public string ProjectNotes
		{
			get { return m_ProjectNotes; }
			set { if (m_ProjectNotes != value) { m_ProjectNotes = value; NotifyOfPropertyChange(() => ProjectNotes); } }
		}

		public void Refresh()
		{
			var service = IoC.Get<IAudioSystemManagementService>();
			ProjectName = service.ProjectName;
			ProjectCompany = service.ProjectCompany;
			ProjectLocation = service.ProjectLocation;
			ProjectLatLon = service.ProjectLatLon;
			ProjectNotes = service.ProjectNotes;
		}

		public void Save()
		{
			var service = IoC.Get<IAudioSystemManagementService>();
			service.ProjectName = ProjectName;
			service.ProjectCompany = ProjectCompany;
			service.ProjectLocation = ProjectLocation;
			service.ProjectLatLon = ProjectLatLon;
			service.ProjectNotes = ProjectNotes;
		}
	}
}
