/*
 * Provides one shared view model over the CloudProjectsManager singleton. It builds the root and
 * bin folder trees with no parent and relays the manager's online and refreshing notifications.
 * Disposal detaches that handler and disposes both folder trees.
 */
using System.ComponentModel;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Windows.ViewModels
{
	public class CloudProjectsManagerViewModel : DisposablePropertyChangedBase
	{
		#region Private fields

		private readonly CloudProjectsManager m_manager;

		#endregion

		#region Public static properties

		/// <summary>
		/// Created on first access from CloudProjectsManager.Istance. The constructor is private,
		/// so this property is the only way to get an instance.
		/// </summary>
		public static CloudProjectsManagerViewModel Instance => m_instance ?? (m_instance = new CloudProjectsManagerViewModel(CloudProjectsManager.Istance));
		private static CloudProjectsManagerViewModel m_instance;

		#endregion

		#region Public properties

		public CloudFolderViewModel BinFolder { get; }
		public bool IsOnline => m_manager.IsOnline;
		public bool IsRefreshing => m_manager.IsRefreshing;
		public CloudFolderViewModel RootFolder { get; }

		#endregion

		#region Ctor

		private CloudProjectsManagerViewModel(CloudProjectsManager manager)
		{
			m_manager = manager;

			BinFolder = new CloudFolderViewModel(null, manager.BinFolder);
			RootFolder = new CloudFolderViewModel(null, manager.RootFolder);

			manager.PropertyChanged += manager_PropertyChanged;
		}

		#endregion

		#region Private methods

		private void manager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only IsOnline and IsRefreshing are forwarded, under this view model's property
			// names; all other manager property changes are ignored.
			if (e.PropertyName == nameof(CloudProjectsManager.IsOnline))
				OnPropertyChanged(nameof(CloudProjectsManagerViewModel.IsOnline));
			else if (e.PropertyName == nameof(CloudProjectsManager.IsRefreshing))
				OnPropertyChanged(nameof(CloudProjectsManagerViewModel.IsRefreshing));
		}

		#endregion

		#region Protected methods

		protected override void DisposeManagedResources()
		{
			// Unsubscribing stops the manager's event from invoking this handler and from keeping
			// this instance reachable after disposal.
			m_manager.PropertyChanged -= manager_PropertyChanged;

			BinFolder.Dispose();
			RootFolder.Dispose();

			base.DisposeManagedResources();
		}

		#endregion
	}
}
