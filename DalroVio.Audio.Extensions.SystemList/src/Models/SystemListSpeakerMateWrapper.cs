/*
 * Adapts an ISpeakerMate to the system-list wrapper by overriding each Evaluate method to read
 * from the mate instead of the remote entity. It listens to the mate and to its amplifier, and
 * maps their property names to the matching Update calls. InitializeWrapper subscribes and seeds
 * all values, and DetachEventsWrapper removes both handlers before the base handlers.
 */
using System;
using System.ComponentModel;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Entities.Communication;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Versioning;

namespace DalroVio.Audio.Extensions.SystemList.Models;

public class SystemListSpeakerMateWrapper : SystemListBaseWrapper
{
	private readonly ISpeakerMate m_mate;

	public override string FirmwareModelIdentifier => ((IProvideFirmwareModelId)m_mate.Model).FirmwareModelIdentifier;

	/// <summary>
	/// Reported as supported for every mate, whatever its model.
	/// </summary>
	public override bool IsFirmwareUpdateSupported => true;

	public SystemListSpeakerMateWrapper(ISpeakerMate mate)
	{
		m_mate = mate;
	}

	/// <summary>
	/// The address embeds the amplifier name, so renaming the amplifier changes it.
	/// </summary>
	private void amplifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
		case "Name":
			UpdateCommunicationAddress();
			break;
		}
	}

	private void m_mate_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
		case "ModelName":
			UpdateModelName();
			break;
		case "Name":
			UpdateName();
			break;
		case "IsLost":
			UpdateIsConnected();
			UpdateCanBeUpdated();
			break;
		case "IsUpdating":
			UpdateCanBeUpdated();
			UpdateIsUpdateInProgress();
			UpdateFirmwareVersion();
			break;
		case "UpdateProgress":
			UpdateFirmwareVersion();
			break;
		case "SerialNumber":
		case "SpeakerSerialNumber":
			UpdateSerial();
			break;
		case "FirmwareVersion":
			UpdateFirmwareVersion();
			UpdateIsTooOldToUpdate();
			UpdateIsFirmwareOutOfDate();
			UpdateCanBeUpdated();
			break;
		}
	}

	/// <summary>
	/// Checks run in order. A lost or updating mate cannot update. Unless VersionHandler.IsAny
	/// reports FirmwareSpecial or FirmwareStable, a mate already at the latest version cannot
	/// update. The firmware file must be downloaded, and the mate must not be too old.
	/// </summary>
	protected override bool EvaluateCanBeUpdated()
	{
		if (m_mate.IsLost || m_mate.IsUpdating)
		{
			return false;
		}
		if (!VersionHandler.IsAny(VersionType.FirmwareSpecial, VersionType.FirmwareStable) && m_mate.FirmwareVersion.Version == LastAvailableFirmwareVersion)
		{
			return false;
		}
		if (!IsFileDownloadCompleted())
		{
			return false;
		}
		return !IsTooOldToUpdate;
	}

	protected override CommunicationAddress EvaluateCommunicationAddress()
	{
		// The channel is shown one-based: an amplifier named Amp1 with GlobalIndex 0 gives "Amp1 -
		// CH1".
		return new CommunicationAddress($"{((IEntity)m_mate.Amplifier).Name} - CH{m_mate.Channel.GlobalIndex + 1}");
	}

	protected override string EvaluateFirmwareVersion()
	{
		if (!m_mate.IsUpdating)
		{
			return m_mate.FirmwareVersion.ToString();
		}
		// For example, a progress of 37 is shown as "Updating 37.0%".
		return $"Updating {m_mate.UpdateProgress:0.0}%";
	}

	protected override bool EvaluateIsConnected()
	{
		return !m_mate.IsLost;
	}

	/// <summary>
	/// With no known latest version, the mate is never reported as out of date.
	/// </summary>
	protected override bool EvaluateIsFirmwareOutOfDate()
	{
		if (LastAvailableFirmwareVersion != null)
		{
			return m_mate.FirmwareVersion.Version < LastAvailableFirmwareVersion;
		}
		return false;
	}

	protected override bool EvaluateIsTooOldToUpdate()
	{
		if (!(m_mate.Model is ISupportUpdateRestriction supportUpdateRestriction))
		{
			return false;
		}
		return m_mate.FirmwareVersion.Version < supportUpdateRestriction.MinFwVersionUpdateable;
	}

	protected override bool EvaluateIsUpdateInProgress()
	{
		return m_mate.IsUpdating;
	}

	protected override string EvaluateModelName()
	{
		if (string.IsNullOrEmpty(m_mate.ModelName))
		{
			return m_mate.Model.Name;
		}
		return $"{m_mate.Model.Name} - {m_mate.ModelName}";
	}

	protected override string EvaluateName()
	{
		return m_mate.Name;
	}

	/// <summary>
	/// The speaker serial wins when non-empty. Then comes a serial that is not blank, and finally
	/// the Id in hexadecimal, so an integer Id of 255 gives "FF".
	/// </summary>
	protected override string EvaluateSerial()
	{
		if (!string.IsNullOrEmpty(m_mate.SpeakerSerialNumber))
		{
			return m_mate.SpeakerSerialNumber;
		}
		if (!string.IsNullOrWhiteSpace(m_mate.SerialNumber))
		{
			return m_mate.SerialNumber;
		}
		return m_mate.Id.ToString("X");
	}

	public override void DetachEventsWrapper()
	{
		m_mate.PropertyChanged -= m_mate_PropertyChanged;
		m_mate.Amplifier.PropertyChanged -= amplifier_PropertyChanged;
		base.DetachEventsWrapper();
	}

	public ISpeakerMate GetMate()
	{
		return m_mate;
	}

	/// <summary>
	/// CanBeUpdated is computed before IsTooOldToUpdate. If the too-old flag then changes, its
	/// setter re-evaluates CanBeUpdated. The base call attaches the remote events and fills the
	/// display properties.
	/// </summary>
	public override void InitializeWrapper()
	{
		m_mate.PropertyChanged += m_mate_PropertyChanged;
		m_mate.Amplifier.PropertyChanged += amplifier_PropertyChanged;
		UpdateCanBeUpdated();
		UpdateFirmwareVersion();
		UpdateIsFirmwareOutOfDate();
		UpdateIsTooOldToUpdate();
		UpdateIsUpdateInProgress();
		base.InitializeWrapper();
	}
}
