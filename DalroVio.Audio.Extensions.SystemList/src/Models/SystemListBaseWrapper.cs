/*
 * Presents one remote device as change-notifying properties for a system list: name, communication
 * address, model, serial, connection state and firmware-update state. Each property has a virtual
 * Evaluate method that computes the value and an Update method that assigns it through a private
 * setter, so subclasses change only the Evaluate step. InitializeWrapper subscribes to the remote
 * entity and pulls every display property, and DetachEventsWrapper unsubscribes. When the remote
 * is set, a FirmwareUpdatableEntity is built into RemoteWrap, and its property changes are mapped
 * onto the firmware properties here. The latest available version comes from
 * FirmwareDownloadManager and feeds the out-of-date and can-be-updated flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.SystemList.FWUpdaterModel;
using DalroVio.Audio.Windows.Wrappers;
using DalroVio.Audio.Windows;
using DalroVio.Entities.Communication;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Firmware;
using DalroVio.FirmwareUpdate;
using DalroVio.FirmwareUpdate.Model;
using DalroVio.Network;

namespace DalroVio.Audio.Extensions.SystemList.Models;

public class SystemListBaseWrapper : BaseRemoteRemoteableEntityWrapper
{
	private CommunicationAddress m_communicationAddress;

	private bool m_isConnected;

	private string m_modelName;

	private string m_name;

	private string m_serial;

	private bool m_canBeUpdated;

	private string m_firmwareVersion;

	private bool m_isFirmwareOutOfDate;

	private bool m_isTooOldToUpdate;

	private bool m_isUpdateInProgress;

	private Version m_lastAvailableFwVersion;

	private FirmwareUpdatableEntity m_remoteWrap;

	public CommunicationAddress CommunicationAddress
	{
		get
		{
			return m_communicationAddress;
		}
		private set
		{
			// Every setter in this class raises PropertyChanged only when the value really
			// changes, so calling an Update method again with the same result is silent.
			if (!(m_communicationAddress == value))
			{
				m_communicationAddress = value;
				OnPropertyChanged("CommunicationAddress");
			}
		}
	}

	public bool IsConnected
	{
		get
		{
			return m_isConnected;
		}
		private set
		{
			if (m_isConnected != value)
			{
				m_isConnected = value;
				OnPropertyChanged("IsConnected");
			}
		}
	}

	public string ModelName
	{
		get
		{
			return m_modelName;
		}
		private set
		{
			if (!(m_modelName == value))
			{
				m_modelName = value;
				OnPropertyChanged("ModelName");
			}
		}
	}

	public string Name
	{
		get
		{
			return m_name;
		}
		private set
		{
			if (!(m_name == value))
			{
				m_name = value;
				OnPropertyChanged("Name");
			}
		}
	}

	public string Serial
	{
		get
		{
			return m_serial;
		}
		private set
		{
			if (!(m_serial == value))
			{
				m_serial = value;
				OnPropertyChanged("Serial");
			}
		}
	}

	/// <summary>
	/// Only Name and IsConnected are tracked live. The address, model and serial are read again
	/// only by InitializeWrapper or Refresh.
	/// </summary>
	private void remote_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
		case "Name":
			UpdateName();
			break;
		case "IsConnected":
			UpdateIsConnected();
			break;
		}
	}

	private void attachEventsRemote()
	{
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null)
		{
			// Removing before adding keeps repeated attach calls from subscribing the handler
			// twice. Removing a handler that is not attached does nothing.
			remoteEntity.PropertyChanged -= remote_PropertyChanged;
			remoteEntity.PropertyChanged += remote_PropertyChanged;
		}
	}

	private void detachEventsRemote()
	{
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null)
		{
			remoteEntity.PropertyChanged -= remote_PropertyChanged;
		}
	}

	private void updateRemoteProperties()
	{
		UpdateName();
		UpdateCommunicationAddress();
		UpdateModelName();
		UpdateSerial();
		UpdateIsConnected();
	}

	/// <summary>
	/// Prefers the address of the remoteable entity, then the remote entity's address, and falls
	/// back to CommunicationAddress.Empty rather than null.
	/// </summary>
	protected virtual CommunicationAddress EvaluateCommunicationAddress()
	{
		IRemoteableEntity remoteableEntity = base.RemoteableEntity;
		if (remoteableEntity != null && ((IProvideCommunicationAddress)remoteableEntity).CommunicationAddress != null)
		{
			return ((IProvideCommunicationAddress)remoteableEntity).CommunicationAddress;
		}
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null && remoteEntity.CommunicationAddress != null)
		{
			return remoteEntity.CommunicationAddress;
		}
		return CommunicationAddress.Empty;
	}

	protected virtual bool EvaluateIsConnected()
	{
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null)
		{
			return remoteEntity.IsConnected;
		}
		return false;
	}

	/// <summary>
	/// With only a remote entity whose Model is null, this yields "Unknown Model". With neither
	/// entity, it yields an empty string.
	/// </summary>
	protected virtual string EvaluateModelName()
	{
		IRemoteableEntity remoteableEntity = base.RemoteableEntity;
		if (remoteableEntity != null)
		{
			return remoteableEntity.Model.Name;
		}
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null)
		{
			return remoteEntity.Model?.Name ?? "Unknown Model";
		}
		return string.Empty;
	}

	/// <summary>
	/// A non-empty edited name from RemoteableName wins over the entity's own Name. With only a
	/// remote entity, the model name is used as the name.
	/// </summary>
	protected virtual string EvaluateName()
	{
		IRemoteableEntity remoteableEntity = base.RemoteableEntity;
		if (remoteableEntity != null)
		{
			RemoteableComponent.WithCommand<string> remoteableName = remoteableEntity.RemoteableName;
			if (remoteableName != null && !string.IsNullOrEmpty(remoteableName.EditableState))
			{
				return remoteableName.EditableState;
			}
			return remoteableEntity.Name;
		}
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null)
		{
			return remoteEntity.Model?.Name ?? "Unknown Model";
		}
		return string.Empty;
	}

	protected virtual string EvaluateSerial()
	{
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity == null)
		{
			return string.Empty;
		}
		return remoteEntity.Serial;
	}

	/// <summary>
	/// After the base class has taken the new remote, RemoteWrap is rebuilt so the firmware state
	/// follows the new device.
	/// </summary>
	protected override void OnRemoteSetted()
	{
		base.OnRemoteSetted();
		evaluateRemoteWrap();
	}

	protected void UpdateCommunicationAddress()
	{
		CommunicationAddress = EvaluateCommunicationAddress();
	}

	protected void UpdateIsConnected()
	{
		IsConnected = EvaluateIsConnected();
	}

	protected void UpdateModelName()
	{
		ModelName = EvaluateModelName();
	}

	protected void UpdateName()
	{
		Name = EvaluateName();
	}

	protected void UpdateSerial()
	{
		Serial = EvaluateSerial();
	}

	public virtual void DetachEventsWrapper()
	{
		detachEventsRemote();
	}

	public virtual void InitializeWrapper()
	{
		attachEventsRemote();
		updateRemoteProperties();
	}

	/// <summary>
	/// For a disconnected device, a background task fetches its RemoteEntity by UniqueId and runs
	/// discovery on just that entity. The property update below does not wait for the task, so it
	/// shows the state from before discovery; later changes arrive through PropertyChanged.
	/// </summary>
	public virtual void Refresh(AudioSystem audioSystem)
	{
		Task.Factory.StartNew(delegate
		{
			RemoteEntityWrapper remoteEntity = base.RemoteEntity;
			if (remoteEntity != null && !remoteEntity.IsConnected)
			{
				RemoteEntity entity2;
				bool found = audioSystem.CommunicationManager.GetRemoteEntity(remoteEntity.UniqueId, out entity2);
				if (found)
				{
					IList<RemoteEntity> entities = new RemoteEntity[1] { entity2 };
					audioSystem.CommunicationManager.Discovery(entities);
				}
			}
		});
		updateRemoteProperties();
	}

	public bool CanBeUpdated
	{
		get
		{
			return m_canBeUpdated;
		}
		private set
		{
			if (m_canBeUpdated != value)
			{
				m_canBeUpdated = value;
				OnPropertyChanged("CanBeUpdated");
			}
		}
	}

	/// <summary>
	/// Null when there is no remote entity or its model is not an IFirmwareUpdatableModel.
	/// </summary>
	public virtual string FirmwareModelIdentifier
	{
		get
		{
			if (base.RemoteEntity != null)
			{
				return (base.RemoteEntity.Model as IFirmwareUpdatableModel)?.FirmwareModelIdentifier;
			}
			return null;
		}
	}

	public string FirmwareVersion
	{
		get
		{
			return m_firmwareVersion;
		}
		private set
		{
			if (!(m_firmwareVersion == value))
			{
				m_firmwareVersion = value;
				OnPropertyChanged("FirmwareVersion");
			}
		}
	}

	public bool IsFirmwareOutOfDate
	{
		get
		{
			return m_isFirmwareOutOfDate;
		}
		private set
		{
			if (m_isFirmwareOutOfDate != value)
			{
				m_isFirmwareOutOfDate = value;
				OnPropertyChanged("IsFirmwareOutOfDate");
			}
		}
	}

	public virtual bool IsFirmwareUpdateSupported
	{
		get
		{
			if (base.RemoteEntity != null)
			{
				return base.RemoteEntity.Model is IFirmwareUpdatableModel;
			}
			return false;
		}
	}

	public bool IsTooOldToUpdate
	{
		get
		{
			return m_isTooOldToUpdate;
		}
		private set
		{
			if (m_isTooOldToUpdate != value)
			{
				m_isTooOldToUpdate = value;
				OnPropertyChanged("IsTooOldToUpdate");
				// CanBeUpdated is re-evaluated here because an override of EvaluateCanBeUpdated
				// may read IsTooOldToUpdate.
				UpdateCanBeUpdated();
			}
		}
	}

	public bool IsUpdateInProgress
	{
		get
		{
			return m_isUpdateInProgress;
		}
		private set
		{
			if (value != m_isUpdateInProgress)
			{
				m_isUpdateInProgress = value;
				OnPropertyChanged("IsUpdateInProgress");
			}
		}
	}

	public Version LastAvailableFirmwareVersion
	{
		get
		{
			return m_lastAvailableFwVersion;
		}
		// Version equality is by value. On a change, RemoteWrap recomputes its own
		// HasLatestFwVersion and CanBeUpdated first, because the base EvaluateIsFirmwareOutOfDate
		// reads RemoteWrap.HasLatestFwVersion.
		private set
		{
			if (!(value == m_lastAvailableFwVersion))
			{
				m_lastAvailableFwVersion = value;
				OnPropertyChanged("LastAvailableFirmwareVersion");
				if (RemoteWrap != null)
				{
					RemoteWrap.UpdateHasLatestFwVersion();
					RemoteWrap.EvaluateCanBeUpdated();
				}
				UpdateIsFirmwareOutOfDate();
			}
		}
	}

	/// <summary>
	/// True only when the download manager has info for this model, the download has finished and a
	/// local file path is set.
	/// </summary>
	public bool IsFileDownloadCompleted()
	{
		DownloadableFwInfo firmwareInfo = FirmwareDownloadManager.Istance.GetFirmwareInfo(FirmwareModelIdentifier);
		if (firmwareInfo != null && firmwareInfo.IsDownloadFinished)
		{
			return !string.IsNullOrEmpty(firmwareInfo.FilePathLocal);
		}
		return false;
	}

	public Version MinFwVersionUpdateable
	{
		get
		{
			if (base.RemoteEntity == null)
			{
				return null;
			}
			return (base.RemoteEntity.Model as ISupportUpdateRestriction)?.MinFwVersionUpdateable;
		}
	}

	public FirmwareUpdatableEntity RemoteWrap
	{
		get
		{
			return m_remoteWrap;
		}
		// Swaps the event subscription from the old wrap to the new one and seeds the latest
		// version from the download manager. It then recomputes every firmware property from the
		// new wrap. With a null wrap, those properties fall to false or empty.
		private set
		{
			if (m_remoteWrap == value)
			{
				return;
			}
			if (m_remoteWrap != null)
			{
				m_remoteWrap.PropertyChanged -= RemoteWrap_PropertyChanged;
			}
			m_remoteWrap = value;
			if (m_remoteWrap != null)
			{
				// m_remoteWrap is already assigned, so the TrySignalFirmwareUpToDateOrNotUpdated
				// call inside UpdateLatestFwInfo reaches the new wrap.
				UpdateLatestFwInfo(FirmwareDownloadManager.Istance.GetFirmwareInfo(m_remoteWrap.Model.FirmwareModelIdentifier));
				m_remoteWrap.PropertyChanged -= RemoteWrap_PropertyChanged;
				m_remoteWrap.PropertyChanged += RemoteWrap_PropertyChanged;
			}
			UpdateIsUpdateInProgress();
			UpdateCanBeUpdated();
			UpdateFirmwareVersion();
			UpdateIsFirmwareOutOfDate();
			UpdateIsTooOldToUpdate();
			OnPropertyChanged("RemoteWrap");
		}
	}

	/// <summary>
	/// Maps each changed wrap property to the derived properties that read it. IsUpdateInProgress
	/// touches all of them, because during an update the version shows status text and the other
	/// flags report false.
	/// </summary>
	protected virtual void RemoteWrap_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == null)
		{
			return;
		}
		if (e.PropertyName.Equals("FirmwareVersion"))
		{
			UpdateFirmwareVersion();
			UpdateIsTooOldToUpdate();
		}
		else if (e.PropertyName.Equals("UpdateStatus"))
		{
			UpdateFirmwareVersion();
		}
		else if (e.PropertyName.Equals("HasLatestFwVersion"))
		{
			UpdateIsFirmwareOutOfDate();
		}
		else if (e.PropertyName.Equals("IsUpdateInProgress"))
		{
			UpdateIsUpdateInProgress();
			UpdateIsFirmwareOutOfDate();
			UpdateCanBeUpdated();
			UpdateFirmwareVersion();
		}
		else if (e.PropertyName.Equals("CanBeUpdated"))
		{
			UpdateCanBeUpdated();
		}
	}

	/// <summary>
	/// A new wrap is built only when the model supports firmware update and CommunicationManager
	/// finds the entity by UniqueId; otherwise RemoteWrap becomes null. The old wrap is replaced
	/// before it is disposed, so its handler has already been removed.
	/// </summary>
	private void evaluateRemoteWrap()
	{
		FirmwareUpdatableEntity firmwareUpdatableEntity = null;
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity != null && remoteEntity.Model is IFirmwareUpdatableModel firmwareUpdatableModel)
		{
			RemoteEntity entity2;
			bool successfulGetRemoteEntity = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem.CommunicationManager.GetRemoteEntity(remoteEntity.UniqueId, out entity2);
			firmwareUpdatableEntity = ((!successfulGetRemoteEntity) ? null : new FirmwareUpdatableEntity(this, entity2, firmwareUpdatableModel));
		}
		FirmwareUpdatableEntity remoteWrap = RemoteWrap;
		RemoteWrap = firmwareUpdatableEntity;
		remoteWrap?.Dispose();
	}

	protected virtual bool EvaluateCanBeUpdated()
	{
		if (RemoteWrap != null && !RemoteWrap.IsUpdateInProgress)
		{
			return RemoteWrap.CanBeUpdated;
		}
		return false;
	}

	/// <summary>
	/// While an update runs, the wrap's UpdateStatus text is shown in place of the version number.
	/// </summary>
	protected virtual string EvaluateFirmwareVersion()
	{
		if (RemoteWrap == null)
		{
			return string.Empty;
		}
		if (!RemoteWrap.IsUpdateInProgress)
		{
			FirmwareVersion firmwareVersion = RemoteWrap.FirmwareVersion;
			return firmwareVersion.ToString();
		}
		return RemoteWrap.UpdateStatus;
	}

	/// <summary>
	/// An unknown HasLatestFwVersion counts as up to date: null becomes true through
	/// GetValueOrDefault, and negating it gives false.
	/// </summary>
	protected virtual bool EvaluateIsFirmwareOutOfDate()
	{
		if (RemoteWrap != null && !RemoteWrap.IsUpdateInProgress)
		{
			return !RemoteWrap.HasLatestFwVersion.GetValueOrDefault(defaultValue: true);
		}
		return false;
	}

	/// <summary>
	/// For example, a device at 1.2 with MinFwVersionUpdateable 2.0 is too old. Models without
	/// ISupportUpdateRestriction never are.
	/// </summary>
	protected virtual bool EvaluateIsTooOldToUpdate()
	{
		RemoteEntityWrapper remoteEntity = base.RemoteEntity;
		if (remoteEntity == null)
		{
			return false;
		}
		if (!(remoteEntity.Model is ISupportUpdateRestriction supportUpdateRestriction))
		{
			return false;
		}
		return remoteEntity.FirmwareVersion.Version < supportUpdateRestriction.MinFwVersionUpdateable;
	}

	protected virtual bool EvaluateIsUpdateInProgress()
	{
		return RemoteWrap?.IsUpdateInProgress == true;
	}

	protected void UpdateCanBeUpdated()
	{
		CanBeUpdated = EvaluateCanBeUpdated();
	}

	protected void UpdateFirmwareVersion()
	{
		FirmwareVersion = EvaluateFirmwareVersion();
	}

	protected void UpdateIsFirmwareOutOfDate()
	{
		IsFirmwareOutOfDate = EvaluateIsFirmwareOutOfDate();
	}

	protected void UpdateIsTooOldToUpdate()
	{
		IsTooOldToUpdate = EvaluateIsTooOldToUpdate();
	}

	protected void UpdateIsUpdateInProgress()
	{
		IsUpdateInProgress = EvaluateIsUpdateInProgress();
	}

	/// <summary>
	/// Reports true when there is no wrap or its model does not implement
	/// ICantFirmwareUpdateWithWeakPoE. Otherwise the model decides for the wrapped entity.
	/// </summary>
	public bool HasEnoughPoEToBeUpdated()
	{
		FirmwareUpdatableEntity remoteWrap = RemoteWrap;
		ICantFirmwareUpdateWithWeakPoE cantFirmwareUpdateWithWeakPoE = remoteWrap?.Model as ICantFirmwareUpdateWithWeakPoE;
		return cantFirmwareUpdateWithWeakPoE?.HasEnoughPoEToDoFirmwareUpdate(remoteWrap.Entity) ?? true;
	}

	/// <summary>
	/// A null fwInfo leaves the previously known latest version in place.
	/// </summary>
	public void UpdateLatestFwInfo(DownloadableFwInfo fwInfo)
	{
		if (fwInfo != null)
		{
			LastAvailableFirmwareVersion = fwInfo.FwDetails.FwVersion;
			RemoteWrap?.TrySignalFirmwareUpToDateOrNotUpdated();
		}
	}
}
