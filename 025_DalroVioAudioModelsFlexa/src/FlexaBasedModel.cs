using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Restrictions;
using DalroVio.FirmwareUpdate;
using DalroVio.Network;
using DalroVio.Versioning;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Base of every Flexa amplifier model (the 4- and 8-channel series, the T and X series, DC
    /// Rider, Nota, ...). A model is identified by the version string the device reports; it
    /// creates a <see cref="FlexaRackAmplifier"/> entity, updates its firmware over HTTP and gives
    /// the limits the entity's blocks and readings use. Subclasses give names, channel counts,
    /// firmware file details and their state-detail registers.
    /// </summary>
    public abstract class FlexaBasedModel : BaseRemoteableEntityModel, IFirmwareUpdatableModel, IProvideRestrictions
    {
        #region Fields

        /// <summary>
        /// The version string the device reports for this model (e.g. "Q4804-4804").
        /// </summary>
        protected readonly string m_Version;

        /// <summary>
        /// Shell commands sent to the device once a firmware file has been uploaded (move it to
        /// <see cref="DestinationPath"/>, schedule the reboot); the placeholders are filled by the
        /// update.
        /// </summary>
        protected string[] m_FwCommandToSend;

        #endregion

        #region Constructors

        protected FlexaBasedModel(string version)
        {
            m_Version = version;
        }

        #endregion

        #region Identity

        public override string Manufacturer => "Garsalin";

        /// <summary>
        /// The reported version string identifies the model.
        /// </summary>
        public override string UniqueId => m_Version;

        public string Version => m_Version;

        public override IDeviceFamily DeviceFamily => new FlexaModelFamily();

        /// <summary>
        /// The manufacturer id of the model's device family (speaker presets and snapshots carry it).
        /// </summary>
        public string ManufacturerId => DeviceFamily.ManufacturerId;

        #endregion

        #region Channels and limits

        public virtual int NumberOfInputChannels => 4;

        public virtual int NumberOfOutputChannels => 4;

        public virtual int NumberOfNetworkPorts => 1;

        public virtual int NumberOfDanteOuts => 0;

        /// <summary>
        /// The power modules the energy save of the model drives (one unless a model says more).
        /// </summary>
        public virtual int NumberOfEnergySaveModules => 1;

        /// <summary>
        /// Whether the system test mutes whole speakers (true) or single ways (false).
        /// </summary>
        public virtual bool TestSystemBySpeaker => false;

        /// <summary>
        /// The network port mode a device of this model starts in; models with split ports override it.
        /// </summary>
        public virtual string GetDefaultPortMode() => "Switched";

        /// <summary>
        /// Impedance (ohm) above which a load counts as high-impedance (open).
        /// </summary>
        public virtual double ImpedanceHizThreshold => 400d;

        /// <summary>
        /// Time (ms) a preset recall may take before the command counts as failed.
        /// </summary>
        public virtual int PresetPlayCommandTimeout => 30;

        /// <summary>
        /// Interval (ms) between two probes of a device of this model.
        /// </summary>
        public virtual int ProbeIntervall => 5000;

        /// <summary>
        /// Shortest time (ms) a device of this model stays offline while it reboots.
        /// </summary>
        public virtual int MinimumRebootOfflineTime => 30000;

        /// <summary>
        /// Whether the mains supply is present, from a slow readings reply: the mains peak
        /// voltage reading is above zero.
        /// </summary>
        public virtual bool GetMainsPresenceStatus(ReadingsSlowOperation operation)
        {
            return operation.Ali.VMainsPeak > 0;
        }

        #endregion

        #region Snapshots

        /// <summary>
        /// Model tag written into (and checked when reading) a snapshot file.
        /// </summary>
        public virtual string SnapshotModel => m_Version;

        /// <summary>
        /// Whether a device parameter path belongs in a snapshot: the live preset tree, with the
        /// group extras only when groups are allowed.
        /// </summary>
        public virtual bool IsValidPathForSnapshot(string ampliPath, bool groupsAllowed)
        {
            if (!ampliPath.StartsWith("/Device/Audio/Presets/Live/", StringComparison.Ordinal))
                return false;

            return groupsAllowed || !ampliPath.StartsWith("/Device/Audio/Presets/Live/Extra/", StringComparison.Ordinal);
        }

        #endregion

        #region Firmware update

        /// <summary>
        /// Code of the product family in firmware file names.
        /// </summary>
        public virtual string FirmwareModelFamilyCode => "F";

        /// <inheritdoc />
        public virtual string FirmwareModelIdentifier => FirmwareModelFamilyCode;

        /// <inheritdoc />
        public virtual string FirmwareUpdateFeedUrl
        {
            get
            {
                string serverPath;
                switch (FirmwareDownloadManager.Istance.FirmwareUpdateVersionType)
                {
                    case VersionType.Stable:
                    case VersionType.Latest:
                        serverPath = "https://download.example/lab/fwUpdate";
                        break;
                    case VersionType.Test:
                        serverPath = "https://download.example/lab/fwUpdateRc";
                        break;
                    default:
                        serverPath = "https://www.audio-vendor.example/0/" + "fwUpdate";
                        break;
                }
                return $"{serverPath}/{FirmwareModelIdentifier}/{FirmwareModelIdentifier}.xml";
            }
        }

        /// <summary>
        /// Where the uploaded firmware file is moved on the device.
        /// </summary>
        public virtual string DestinationPath => "/tmp/update.zip";

        /// <summary>
        /// File whose presence makes the device's controller power down before a reboot; none
        /// by default.
        /// </summary>
        public virtual string FullpathForTivaReboot => null;

        public virtual bool IsScpUpload => false;

        public virtual bool WaitOthersUploadsToFinalizeFw => false;

        public virtual FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.FileFlexa;

        public virtual bool IsFirmwareFileEncrypt => true;

        /// <summary>
        /// Longest time (ms) a firmware update may take.
        /// </summary>
        public virtual int MaximumUpdateTime => 600000;

        /// <summary>
        /// Oldest firmware version this software can drive.
        /// </summary>
        protected virtual string MinimumSupportedFwVersion => "0.0.0.0";

        public virtual IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new FlexaHttpFirmwareUpdateHandler(entity, WaitOthersUploadsToFinalizeFw);
        }

        #endregion

        #region Entities

        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new FlexaRackAmplifier(this, id);
        }

        public override Type GetCreateEntityType() => typeof(FlexaRackAmplifier);

        /// <summary>
        /// A new entity of this model holding the default values a speaker preset is compared
        /// against.
        /// </summary>
        public virtual Flexa CreateEntityForSpeakerPresetDefault()
        {
            return (Flexa)CreateEntity(Guid.NewGuid());
        }

        /// <summary>
        /// Whether entities of this model may join the group.
        /// </summary>
        public virtual bool CanBeGroupedBy(IGroup group)
        {
            return group != null;
        }

        #endregion

        #region Identification and polling

        /// <summary>
        /// Flexa devices are found by the protocol's discovery, not by an identification command.
        /// </summary>
        public override int IdentificationTimeOut => 0;

        public override Command IdentificationCommand => null;

        protected override void InitializePeriodicInvokes()
        {
        }

        #endregion

        #region State details

        /// <summary>
        /// Whether this model gives state details to a container of the type; all by default.
        /// </summary>
        protected virtual bool IsStateDetailsTypeSupported(Type type)
        {
            return true;
        }

        /// <summary>
        /// State details for a container of the given type: none when the model does not serve
        /// that type, else the model's own register.
        /// </summary>
        protected virtual bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            if (forType != null && !IsStateDetailsTypeSupported(forType))
            {
                details = null;
                return false;
            }

            return TryExtractStateDetails(stateDetailsId, out details);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            details = null;
            return false;
        }

        #endregion

        #region IProvideRestrictions

        /// <summary>
        /// The restrictions this model puts on a block; a Flexa model has none of its own.
        /// </summary>
        public virtual bool TryGetBlockRestrictions(string restrictionId, out IList<Restriction> restrictions)
        {
            restrictions = null;
            return false;
        }

        #endregion
    }
}
