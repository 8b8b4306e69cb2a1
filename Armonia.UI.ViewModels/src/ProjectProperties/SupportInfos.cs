using Caliburn.Micro;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.ProjectProperties
{
	/// <summary>
	/// The project's support contact (company, e-mail, name, phone): Refresh reads it from the open
	/// project, Save writes the edits back.
	/// </summary>
	public class SupportInfos : LocalizableScreen
	{
		private string m_ContactCompany;
		private string m_ContactEmail;
		private string m_ContactName;
		private string m_ContactPhone;

		public string ContactCompany
		{
			get { return m_ContactCompany; }
			set { if (m_ContactCompany != value) { m_ContactCompany = value; NotifyOfPropertyChange(() => ContactCompany); } }
		}

		public string ContactEmail
		{
			get { return m_ContactEmail; }
			set { if (m_ContactEmail != value) { m_ContactEmail = value; NotifyOfPropertyChange(() => ContactEmail); } }
		}

		public string ContactName
		{
			get { return m_ContactName; }
			set { if (m_ContactName != value) { m_ContactName = value; NotifyOfPropertyChange(() => ContactName); } }
		}

		public string ContactPhone
		{
			get { return m_ContactPhone; }
			set { if (m_ContactPhone != value) { m_ContactPhone = value; NotifyOfPropertyChange(() => ContactPhone); } }
		}

		public void Refresh()
		{
			var service = IoC.Get<IAudioSystemManagementService>();
			ContactCompany = service.ContactCompany;
			ContactEmail = service.ContactEmail;
			ContactName = service.ContactName;
			ContactPhone = service.ContactPhone;
		}

		public void Save()
		{
			var service = IoC.Get<IAudioSystemManagementService>();
			service.ContactCompany = ContactCompany;
			service.ContactEmail = ContactEmail;
			service.ContactName = ContactName;
			service.ContactPhone = ContactPhone;
		}
	}
}
