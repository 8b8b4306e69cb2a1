using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using Armonia.UI.ViewModels.Localization;
using Armonia.UI.ViewModels.Workspace;
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows.Interfaces;

namespace Armonia.UI.ViewModels.Shell
{
	/// <summary>
	/// The shell's entity jobs: details panes in the workspace, adding and removing entities, and the
	/// discovered (remote) devices: add and link, link, unlink.
	/// </summary>
	public partial class Shell
	{
		private AudioSystem AudioSystem => AudioHost?.AudioSystem;

		/// <summary>
		/// The audio workspace among the panes.
		/// </summary>
		private IWorkspace Workspace => Panes.OfType<IWorkspace>().FirstOrDefault();

		#region Details

		public bool CanShowDetails(IEntity entity) => entity != null && Workspace is IConductor;

		/// <summary>
		/// Widgets open details only while the user may interact with the program.
		/// </summary>
		public bool CanShowDetailsFromWidget(IEntity entity) => CanShowDetails(entity) && !LockUserInteraction;

		/// <summary>
		/// Shows the entity's details pane in the workspace (creating it the first time) and brings the
		/// workspace in front.
		/// </summary>
		public IShellPane ShowDetails(IEntity entity)
		{
			var workspace = Workspace;
			if (entity == null || !(workspace is IConductor conductor))
				return null;

			var pane = FindDetailsPane(workspace, entity.Id) ?? new EntityDetailsWrapperWorkspacePane(entity);
			pane.IsVisible = true;
			conductor.ActivateItem(pane);

			ActivateItem(workspace, true);
			return workspace;
		}

		public void HideDetails(IEntity entity)
		{
			var workspace = Workspace;
			if (entity == null || !(workspace is IConductor conductor))
				return;

			var pane = FindDetailsPane(workspace, entity.Id);
			if (pane != null)
				conductor.DeactivateItem(pane, true);
		}

		public void ShowAllDetails()
		{
			foreach (var pane in DetailsPanes(Workspace))
				pane.IsVisible = true;
		}

		public void HideAllDetails()
		{
			foreach (var pane in DetailsPanes(Workspace))
				pane.IsVisible = false;
		}

		public bool CanShowSystemStatus() => Panes.OfType<ISystemStatus>().Any();

		public void ShowSystemStatus(bool readyForUpdate)
		{
			var systemStatus = Panes.OfType<ISystemStatus>().FirstOrDefault();
			if (systemStatus == null)
				return;

			if (systemStatus is IShellPane pane)
				ActivateItem(pane, true);

			systemStatus.Show(readyForUpdate);
		}

		private static IEnumerable<IWorkspacePane> DetailsPanes(IWorkspace workspace)
		{
			if (!(workspace is IParent parent))
				return Enumerable.Empty<IWorkspacePane>();

			return parent.GetChildren().OfType<IWorkspacePane>().Where(p => p.Position == WorkspacePanePosition.Right).ToList();
		}

		private static IWorkspacePane FindDetailsPane(IWorkspace workspace, Guid entityId)
		{
			return DetailsPanes(workspace).FirstOrDefault(p => p.Guid == entityId);
		}

		#endregion

		#region Add and remove entities

		public void AddEntity(IEntityModel model, Func<IEntity, bool> beforeAdd = null)
		{
			AddEntity(model, null, out _, beforeAdd);
		}

		public void AddEntity(IEntityModel model, Guid? id, Func<IEntity, bool> beforeAdd = null)
		{
			AddEntity(model, id, out _, beforeAdd);
		}

		public bool AddEntity(IEntityModel model, out IEntity entity, Func<IEntity, bool> beforeAdd = null)
		{
			return AddEntity(model, null, out entity, beforeAdd);
		}

		/// <summary>
		/// Adds an entity of the model to the system; a model the system cannot generate is refused
		/// with a message.
		/// </summary>
		public bool AddEntity(IEntityModel model, Guid? id, out IEntity entity, Func<IEntity, bool> beforeAdd = null)
		{
			entity = null;
			var audioSystem = AudioSystem;
			if (model == null || audioSystem == null)
				return false;

			if (!audioSystem.CanGenerateEntity(model) ||
				!audioSystem.AddEntity(model.UniqueId, id, out entity, StatusOperation.None, null, beforeAdd))
			{
				IoC.Get<IWindowManagerEx>().ShowMessageBox(null, TextKeysArmoniaVm.DeviceCannotBeAdded.GetString(), null,
					MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, (object)null);
				return false;
			}

			return true;
		}

		public bool CanRemoveEntities(IEnumerable<IEntity> entities)
		{
			var audioSystem = AudioSystem;
			return audioSystem != null && entities != null && entities.Any() && entities.All(e => audioSystem.Entities.Contains(e));
		}

		public void RemoveEntities(IEnumerable<IEntity> entities)
		{
			if (!CanRemoveEntities(entities))
				return;

			var list = entities.ToList();
			foreach (var entity in list)
				HideDetails(entity);

			AudioSystem.RemoveEntities(list);
		}

		#endregion

		#region Remote entities

		/// <summary>
		/// Asks the network for the devices it holds; the answers reach the system's remote entities.
		/// </summary>
		public void DiscoveryRemoteEntities()
		{
			AudioSystem?.CommunicationManager.Discovery();
		}

		public bool CanAddAndLink(RemoteEntityWrapper remoteEntity)
		{
			return remoteEntity != null && AudioSystem != null && !remoteEntity.IsLinked && remoteEntity.IsFirmwareSupported;
		}

		public Task AddAndLink(RemoteEntityWrapper remoteEntity)
		{
			return AddAndLink(remoteEntity, false);
		}

		public Task AddAndLink(IEnumerable<RemoteEntityWrapper> remoteEntities)
		{
			return AddAndLink(remoteEntities, false);
		}

		public Task AddAndLink(RemoteEntityWrapper remoteEntity, bool speakerSide)
		{
			return AddAndLink(new[] { remoteEntity }, speakerSide);
		}

		/// <summary>
		/// Adds an entity for each device that can be added and links it to the device, once the
		/// project runs in emulation (or the user chose to go on offline).
		/// </summary>
		public async Task AddAndLink(IEnumerable<RemoteEntityWrapper> remoteEntities, bool speakerSide)
		{
			var wrappers = (remoteEntities ?? Enumerable.Empty<RemoteEntityWrapper>()).Where(CanAddAndLink).ToList();
			if (wrappers.Count == 0)
				return;

			await EnsureEmulation(true);

			foreach (var wrapper in wrappers)
				AudioSystem.AddAndLinkEntity(wrapper.UniqueId, out _, speakerSide);
		}

		public void AddAndLinkAll(RemoteEntitySortBy sortBy = RemoteEntitySortBy.ModelSerial)
		{
			var audioSystem = AudioSystem;
			if (audioSystem == null)
				return;

			_ = AddAndLink(SortRemoteEntities(audioSystem.RemoteEntities, sortBy));
		}

		/// <summary>
		/// The discovered devices in the order <paramref name="sortBy"/> names.
		/// </summary>
		public static IEnumerable<RemoteEntityWrapper> SortRemoteEntities(IEnumerable<RemoteEntityWrapper> wrappers, RemoteEntitySortBy sortBy)
		{
			string model(RemoteEntityWrapper w) => w.Model?.UniqueId ?? string.Empty;
			string address(RemoteEntityWrapper w) => w.CommunicationAddress?.ToString() ?? string.Empty;
			string serial(RemoteEntityWrapper w) => w.Serial ?? string.Empty;

			switch (sortBy)
			{
				case RemoteEntitySortBy.Name:
					return wrappers.OrderBy(w => w.Entity?.Name ?? w.UniqueId, StringComparer.CurrentCultureIgnoreCase);
				case RemoteEntitySortBy.IP:
					return wrappers.OrderBy(address, StringComparer.Ordinal);
				case RemoteEntitySortBy.Serial:
					return wrappers.OrderBy(serial, StringComparer.Ordinal);
				case RemoteEntitySortBy.ModelAndIp:
					return wrappers.OrderBy(model, StringComparer.Ordinal).ThenBy(address, StringComparer.Ordinal);
				default:
					return wrappers.OrderBy(model, StringComparer.Ordinal).ThenBy(serial, StringComparer.Ordinal);
			}
		}

		public void RemoveAndUnlink(RemoteEntityWrapper remoteEntity)
		{
			RemoveAndUnlink(new[] { remoteEntity });
		}

		/// <summary>
		/// Unlinks the devices and removes the entities they were linked to.
		/// </summary>
		public void RemoveAndUnlink(IEnumerable<RemoteEntityWrapper> remoteEntities)
		{
			var audioSystem = AudioSystem;
			if (audioSystem == null || remoteEntities == null)
				return;

			var entities = new List<IEntity>();
			foreach (var wrapper in remoteEntities.Where(w => w != null && w.IsLinked).ToList())
			{
				foreach (var entity in wrapper.Entities.ToList())
				{
					audioSystem.Unlink(entity);
					entities.Add(entity);
				}
			}

			RemoveEntities(entities.Distinct().Where(e => audioSystem.Entities.Contains(e)).ToList());
		}

		public void RemoveAndUnlinkAll()
		{
			var audioSystem = AudioSystem;
			if (audioSystem != null)
				RemoveAndUnlink(audioSystem.RemoteEntities.ToList());
		}

		public bool CanLink(RemoteableEntity remoteableEntity, RemoteEntityWrapper remoteEntity)
		{
			return remoteableEntity != null && remoteEntity != null && AudioSystem != null && !string.IsNullOrEmpty(remoteEntity.UniqueId)
				&& AudioSystem.CanBeLinked(remoteableEntity, remoteEntity);
		}

		/// <summary>
		/// Brings the project into emulation, where devices are linked. With no active network the user
		/// is told; with <paramref name="allowWorkingOffline"/> the user may go on offline.
		/// </summary>
		public async Task<bool> EnsureEmulation(bool allowWorkingOffline)
		{
			var systemMode = IoC.Get<IProvideSystemMode>();
			if (systemMode.SystemMode != SystemMode.Offline)
				return true;

			if (!HasActiveNetwork())
			{
				var windowManager = IoC.Get<IWindowManagerEx>();
				if (allowWorkingOffline)
				{
					windowManager.ShowMessageBox(null, TextKeysArmoniaVm.NoActiveNetworksQuestion.GetString(), null,
						MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, (object)null);
				}
				else
				{
					windowManager.ShowMessageBox(null, TextKeysArmoniaVm.NoActiveNetworks.GetString(), null,
						MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, (object)null);
				}
				return false;
			}

			return await systemMode.TrySetSystemMode(SystemMode.Emulation);
		}

		public async Task Link(RemoteableEntity remoteableEntity, RemoteEntityWrapper remoteEntity)
		{
			if (!CanLink(remoteableEntity, remoteEntity))
				return;

			await EnsureEmulation(true);
			AudioSystem.Link(remoteableEntity, remoteEntity.UniqueId);
		}

		public bool TryLink(RemoteableEntity remoteableEntity, RemoteEntityWrapper remoteEntity)
		{
			if (!CanLink(remoteableEntity, remoteEntity))
				return false;

			if (!EnsureEmulation(false).GetAwaiter().GetResult())
				return false;

			return AudioSystem.Link(remoteableEntity, remoteEntity.UniqueId);
		}

		public void Unlink(RemoteEntityWrapper remoteEntity)
		{
			TryUnlink(remoteEntity);
		}

		/// <summary>
		/// Unlinks the device's entities; once no device stays linked the project leaves emulation.
		/// </summary>
		public bool TryUnlink(RemoteEntityWrapper remoteEntity)
		{
			var audioSystem = AudioSystem;
			if (audioSystem == null || remoteEntity == null || !remoteEntity.IsLinked)
				return false;

			var result = true;
			foreach (var entity in remoteEntity.Entities.ToList())
				result &= audioSystem.Unlink(entity);

			var systemMode = IoC.Get<IProvideSystemMode>();
			if (systemMode.SystemMode == SystemMode.Emulation && !audioSystem.RemoteEntities.Any(w => w.IsLinked))
				_ = systemMode.TrySetSystemMode(SystemMode.Offline);

			return result;
		}

		private static bool HasActiveNetwork()
		{
			return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up &&
				n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
		}

		#endregion
	}
}
