/*
 * Follows one remote entity through a firmware update and decides whether the new firmware was
 * installed. It mirrors the entity's firmware string into FirmwareVersion and watches its
 * connection. During an update, a drop marks IsRebooting, and a reconnect marks IsRebootComplete
 * and requests a discovery. StartCheckIfNewFirmwareIsInstalled arms a one-shot timer, and each
 * tick calls CheckIfFirmwareIsUpdatedAndShowStatus. That check either ends the update, stopping
 * the timer and raising InstallationCompleted or InstallationFailed, or re-arms the timer until
 * the retry budget runs out. A new version string from the entity runs the same check without
 * using up a retry.
 */
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Network;
using System.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Firmware;
using DalroVio.Utilities;
using DalroVio.Network.EventArguments;
using System.Diagnostics.CodeAnalysis;
using Timer = System.Threading.Timer;

namespace DalroVio.FirmwareUpdate.Model;

public class BaseFirmwareUpdateableEntity : DisposablePropertyChangedBase
{
	/// <summary>
	/// Milliseconds between timer-driven checks; also the divisor that turns
	/// Model.MaximumUpdateTime into the retry budget.
	/// </summary>
	public const int DEFAULT_INTERVAL_BETWEEN_CHECK = 15000;
	/// <summary>
	/// Lower bound, in ms, for the first check delay passed to StartCheckIfNewFirmwareIsInstalled.
	/// </summary>
	public const int MIN_START_CHECK_DELAY = 7000;
	public event EventHandler<EventArgs>? InstallationCompleted;
	public event EventHandler<EventArgs>? InstallationFailed;

	public RemoteEntity Entity { get; }
	private FirmwareVersion m_firmwareVersion;
	private bool m_isUpdateInProgress;
	private readonly Timer m_checkIfInstallationIsSuccessfulTimer;
	private int m_maxCheckRetry;
	private int m_actualCheckRetry;
	/// <summary>
	/// Version taken at construction and taken again by OnFirmwareUpdateQueued, so it holds the
	/// firmware from before the update.
	/// </summary>
	private FirmwareVersion m_beforeUpdateFwVersion;

	public FirmwareVersion FirmwareVersion
	{
		get => m_firmwareVersion;
		set
		{
			// The property notification and the OnFirmwareVersionChanged hook fire only when the
			// value really changes.
			if (m_firmwareVersion != value)
			{
				m_firmwareVersion = value;
				OnPropertyChanged(nameof(FirmwareVersion));
				OnFirmwareVersionChanged();
			}
		}
	}

	public bool IsInError { get; set; }

	public bool IsRebootComplete { get; set; }

	public bool IsRebooting { get; set; }

	public bool IsUpdateInProgress
	{
		get => m_isUpdateInProgress;
		set
		{
			if (value != m_isUpdateInProgress)
			{
				m_isUpdateInProgress = value;
				OnPropertyChanged(nameof(IsUpdateInProgress));
			}
		}
	}

	public IFirmwareUpdatableModel Model { get; }

	[SuppressMessage("CodeQuality", "IDE0051:Rimuovi i membri privati inutilizzati",
		Justification = "ToString is called at least in every log trace")]
	[SuppressMessage("Style", "IDE0060:Rimuovi il parametro non utilizzato", Justification = "<In sospeso>")]
	private void onCheckIfInstallationIsSuccessfulTimerTick(object? userState)
	{
		// Runs on the timer's callback thread. It requests a fresh discovery and checks at once,
		// so it sees the state known now; a version string that arrives later runs the check again
		// through RemoteEntity_PropertyChanged.
		PIoC.Get<ILogWriterManager>().Write(LogMessageType.Information,
			$"Device {Entity} requested discovery to verify its fw");
		PIoC.Get<CommunicationManager>().Discovery(new List<RemoteEntity> { Entity });

		CheckIfFirmwareIsUpdatedAndShowStatus();
	}

	public BaseFirmwareUpdateableEntity(RemoteEntity entity, IFirmwareUpdatableModel model)
	{
		Entity = entity;
		Model = model;
		// Sets the field directly, so no change notification or hook runs during construction.
		m_firmwareVersion = FirmwareVersionHelper.GetFirmwareVersion(Entity.FirmwareVersionString, Model);
		m_beforeUpdateFwVersion = m_firmwareVersion;
		// No due time is given, so the timer stays idle until StartCheckIfNewFirmwareIsInstalled
		// sets one.
		m_checkIfInstallationIsSuccessfulTimer = new Timer(onCheckIfInstallationIsSuccessfulTimerTick);
		m_maxCheckRetry = 0;
		m_actualCheckRetry = 0;

		IsRebooting = false;
		IsRebootComplete = false;

		// Removed again in DisposeManagedResources.
		Entity.PropertyChanged += RemoteEntity_PropertyChanged;
	}

	protected virtual void RemoteEntity_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			case nameof(RemoteEntity.FirmwareVersionString):
			{
				FirmwareVersion = FirmwareVersionHelper.GetFirmwareVersion(Entity.FirmwareVersionString, Model);
				// If the new version already counts as updated, both reboot flags are forced on.
				// The check that follows can then report success even though no connection drop
				// was seen.
				if (FirmwareUpdateHelper.IsFirmwareUpdated(this))
				{
					IsRebooting = true; //this is a workaround because I don't see entity deaf/reconnect in the same discovery
					IsRebootComplete = true;
				}

				// Passing true leaves the retry counter alone and stops this check from re-arming
				// the timer.
				CheckIfFirmwareIsUpdatedAndShowStatus(true);
				break;
			}

			case nameof(RemoteEntity.IsConnected):
			{
				OnIsConnectedChange();
				break;
			}
		}
	}

	protected override void DisposeManagedResources()
	{
		Entity.PropertyChanged -= RemoteEntity_PropertyChanged;
		m_checkIfInstallationIsSuccessfulTimer.Dispose();
		base.DisposeManagedResources();
	}

	protected virtual void OnFirmwareVersionChanged()
	{
	}

	protected virtual void OnIsConnectedChange()
	{
		var isConnected = Entity.IsConnected;
		// Connection changes outside an update are ignored.
		if (!isConnected && IsUpdateInProgress)
		{
			PIoC.Get<ILogWriterManager>()
				.Write(LogMessageType.Information, $"Entity {Entity} connection down for fw update");
			IsRebooting = true;
		}
		else
		if (isConnected && IsUpdateInProgress)
		{
			PIoC.Get<ILogWriterManager>()
				.Write(LogMessageType.Information, $"Entity {Entity} connection up for fw update");
			IsRebootComplete = true;

			// The discovery brings back the firmware string, whose change then runs the final
			// check.
			PIoC.Get<CommunicationManager>().Discovery(new List<RemoteEntity> { Entity });
		}
	}

	/// <summary>Notify update not started</summary>
	protected virtual void SignalFirmwareNotUpdated()
	{
	}

	/// <summary>
	/// Notify update not needed.
	/// </summary>
	protected virtual void SignalFirmwareUpToDate()
	{
	}

	protected virtual void SignalInstallationFailed(string logMessage)
	{
		if (!Disposed && !Disposing)
		{
			// Change(-1, -1) stops the timer; this is skipped once disposal has begun, because the
			// timer is disposed there.
			m_checkIfInstallationIsSuccessfulTimer.Change(-1, -1);
		}

		// All update flags are cleared, so a later update starts from a clean state.
		IsUpdateInProgress = false;
		IsRebooting = false;
		IsRebootComplete = false;
		PIoC.Get<ILogWriterManager>().Write(LogMessageType.Information, logMessage);

		InstallationFailed?.Invoke(this, EventArgs.Empty);
	}

	protected virtual void SignalInstallationSucceeded(string logMessage)
	{
		if (!Disposed && !Disposing)
		{
			m_checkIfInstallationIsSuccessfulTimer.Change(-1, -1);
		}

		IsUpdateInProgress = false;
		IsRebooting = false;
		IsRebootComplete = false;
		PIoC.Get<ILogWriterManager>().Write(LogMessageType.Information, logMessage);
		// The tracked firmware-update event (DalroVio.DataMining's ITrackedEventHandler.SignalTrackedEvent with a
		// FirmwareUpdateEventData of Entity.UniqueId, Model.UniqueId, m_beforeUpdateFwVersion and
		// FirmwareVersion) is not sent: those telemetry types stay out of the build (they wait for
		// DalroVio.DataMining's hidden string table).

		InstallationCompleted?.Invoke(this, EventArgs.Empty);
	}

	/// <param name="updateStartedFromOutside">If we are in updating status and the fw update didn't started by this update entity</param>
	/// <returns>Wheter the new firmware is installed or not. NULL if we are updating and we are still waiting.</returns>
	public bool? CheckIfFirmwareIsUpdatedAndShowStatus(
		// ReSharper disable once OptionalParameterHasDifferentOutcome //Both the cases are considered
		bool updateStartedFromOutside = false)
	{
		// Outside an update, the method only reports the current state; it counts no retry and
		// does not touch the timer.
		if (!IsUpdateInProgress)
		{
			if (FirmwareUpdateHelper.IsFirmwareUpdated(this))
			{
				SignalFirmwareUpToDate();
				return true;
			}

			SignalFirmwareNotUpdated(); // No update needed, I don't show in table any feedback
			return false;
		}

		if (!updateStartedFromOutside)
		{
			// Only timer-driven checks use up a retry.
			m_actualCheckRetry++;
		}

		//The update reboot has started and updated fw is reported
		if (Entity.IsConnected && IsRebootComplete)
		{
			if (FirmwareUpdateHelper.IsFirmwareUpdated(this))
			{
				SignalInstallationSucceeded($"Correctly updated fw of device {Entity}");
				return true;
			}

			SignalInstallationFailed(
				$"Fw update error for {Entity} because is connected and has completed the reboot but the firmware is not updated.");
			return false;
		}

		// Example: MaximumUpdateTime 60000 gives a budget of 4. Ticks 1 to 3 re-arm the timer for
		// 15000 ms, and tick 4 reports failure. A MaximumUpdateTime below 15000 gives 0, so the
		// first tick fails unless the reboot is already complete.
		if (m_actualCheckRetry < m_maxCheckRetry)
		{
			// Checks started from outside only log, and the timer keeps its current schedule.
			if (updateStartedFromOutside)
			{
				PIoC.Get<ILogWriterManager>()
					.Write(LogMessageType.Information, $"Unsuccessful side-retry to get updated fw from {Entity}");
			}
			else
			{
				if (!Disposed && !Disposing)
				{
					m_checkIfInstallationIsSuccessfulTimer.Change(DEFAULT_INTERVAL_BETWEEN_CHECK, -1);
				}

				PIoC.Get<ILogWriterManager>().Write(LogMessageType.Information,
					$"{m_actualCheckRetry}° unsuccessful retry to get updated fw from {Entity}");
			}

			return null;
		}

		SignalInstallationFailed($"Fw update error after max retries limit for {Entity}");
		return false;
	}

	public virtual void OnFirmwareUpdateError(FirmwareUpdatingErrorEventArgs args)
	{
	}

	/// <summary>Update finalization logic (the sequence it should flow on all updating entities at end)</summary>
	public virtual void OnFirmwareUpdateFinalizing()
	{
	}

	public virtual void OnFirmwareUpdateProgress(FirmwareUpdatingEventArgs args)
	{
	}

	public virtual void OnFirmwareUpdateQueued()
	{
		m_beforeUpdateFwVersion = FirmwareVersion;
	}

	public void StartCheckIfNewFirmwareIsInstalled(int delay)
	{
		// Integer division drops the remainder, e.g. 70000 / 15000 = 4.
		m_maxCheckRetry = Model.MaximumUpdateTime / DEFAULT_INTERVAL_BETWEEN_CHECK;
		m_actualCheckRetry = 0;

		if (!Disposed && !Disposing)
		{
			// Example: a delay of 5000 becomes 7000. A period of -1 makes the timer fire once;
			// later ticks come only from re-arming.
			m_checkIfInstallationIsSuccessfulTimer.Change(Math.Max(delay, MIN_START_CHECK_DELAY), -1);
		}
	}
}
