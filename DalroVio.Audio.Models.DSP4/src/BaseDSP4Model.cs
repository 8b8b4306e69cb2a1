/*
 * Base model for DSP4-family devices, defining how their entities are created, polled and
 * identified. The constructor gates nine command types behind CanInvokeCommand, loads a default
 * preset keyed by UniqueId and sets the reference firmware. InitializePeriodicInvokes then
 * schedules recurring queries at the intervals held in the TimeSpan fields. State details are
 * resolved by descriptor from a static register, and firmware strings are parsed by taking the
 * lower of two decoded versions.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PeakLimiter;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Windows.Helpers;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.FirmwareUpdate;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Graphics.Enums;
using DalroVio.Network;
using DalroVio.Versioning;

using GetStatus = DalroVio.Audio.Common.DSP4.Commands.GetStatus;
namespace DalroVio.Audio.Models.DSP4
{
    public abstract partial class BaseDSP4Model : BaseRemoteableEntityModel, IComponentAwareEntityModel, IEventDefinitionProvider, IProvideFirmwareReferences, IProvideFwVersionParse, IActiveSpeakerModel, ICanHaveDefaultPreset
    {
        /// <summary>
        /// These intervals are used only by InitializePeriodicInvokes. Meters are polled every 85
        /// ms, impedance every 500 ms, status every second, settings every 1.3 s and accelerometer
        /// data every 5 s.
        /// </summary>
        private readonly TimeSpan DSP4_SETTINGS_TIMESPAN = TimeSpan.FromMilliseconds(1300);
        private readonly TimeSpan DSP4_STATUS_TIMESPAN = TimeSpan.FromMilliseconds(1000);
        private readonly TimeSpan METERS_TIMESPAN = TimeSpan.FromMilliseconds(85);
        private readonly TimeSpan STATUS_TIMESPAN = TimeSpan.FromMilliseconds(500);
        private readonly TimeSpan ACCELEROMETER_TIMESPAN = TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// Shared by all instances. TryExtractStateDetails looks descriptors up here and returns
        /// false for any descriptor not registered.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        private readonly string m_Version;
        public virtual Orientation Orientation => Orientation.Rear;
        public AudioSystemStatusEntity DefaultPreset { get; private set; }

        #region Model

        public override string CompatibilityId => "DSP4";
        public override string Category => "DSP-4 Series";
        public override string Description => "A DSP4-based model";
        public override string Manufacturer => "Garsalin";
        public override string Name => "DSP4";
        public override string ShortName => Name;
        /// <summary>
        /// Appends the constructor's version string to the fixed prefix, so version "X" yields
        /// "DSP4X".
        /// </summary>
        public override string UniqueId => "DSP4" + m_Version;
        public override IDeviceFamily DeviceFamily => new DSP4ModelFamily();
        public FirmwareReference ReferenceFwVersion { get; private set; }
        protected BaseDSP4Model(string version)
        {
            // The version is stored first, so UniqueId is complete when it keys the default preset
            // load below.
            m_Version = version;
            // Each registered command type may be invoked only when CanInvokeCommand allows it,
            // that is, on a DSP4 that is linked up and neither initializing nor realigning.
            this.AddInvokePredicate(typeof(GetMeters), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetMeanImpedance), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetStatus), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetChannels), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetAccelerometerData), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetPowerLimiter), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetPeakLimiter), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetSettings), BaseDSP4Model.CanInvokeCommand);
            this.AddInvokePredicate(typeof(GetOutputDampingValues), BaseDSP4Model.CanInvokeCommand);

            // Any failure while loading the default preset is swallowed and leaves DefaultPreset
            // null, so users of this property must allow for a model without one.
            try
            {
                DefaultPreset = PamHelper.LoadDefaultPamPreset(this.UniqueId);
            } catch { }

            ReferenceFwVersion = new FirmwareReference("1.6.20.0", this, FirmwareReference.CompareMode.Minor);
        }

        protected override void InitializePeriodicInvokes()
        {
            this.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetMeters(), RemoteableEntity.DefaultCanInvokePredicate, METERS_TIMESPAN));
            this.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetStatus(), RemoteableEntity.DefaultCanInvokePredicate, DSP4_STATUS_TIMESPAN));

            // Queues one mean-impedance query per channel identifier 0 to 3, each on the 500 ms
            // interval.
            for (int index = 0; index < 4; ++index)
                this.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetMeanImpedance((DSPChannelIdentifier)index), RemoteableEntity.DefaultCanInvokePredicate, STATUS_TIMESPAN));

            this.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetSettings(), RemoteableEntity.DefaultCanInvokePredicate, DSP4_SETTINGS_TIMESPAN));
            this.AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetAccelerometerData(), RemoteableEntity.DefaultCanInvokePredicate, ACCELEROMETER_TIMESPAN));
        }

        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new DSP4(this, id);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            throw new NotImplementedException();
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_StateDetailsRegister.TryGetValue(descriptor, out details);
        }

        public static bool CanInvokeCommand(Command command, ICommandProducer producer)
        {
            DSP4 device = producer as DSP4;
            // Any producer that is not a DSP4, including null, is refused.
            return device != null && !device.IsInitializing && !device.IsRealigning && device.LinkState == LinkState.Up;
        }

        #endregion

        public override Type GetCreateEntityType()
        {
            return typeof(DSP4);
        }

        public virtual IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new Dsp4FirmwareUpdateHandler(entity);
        }

        public virtual bool IsCompatibleWith(string analogueModelId)
        {
            // This is a case-sensitive substring match, and a null id throws
            // NullReferenceException.
            if (analogueModelId.Contains("KH6"))
                return true;
            return false;
        }

        #region Events
        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            return DSP4EventsPlugin.GetEventDefinitions();
        }
        #endregion

        #region Firmware Update

        public virtual bool IsFirmwareFileEncrypt => false;
        public virtual int MaximumUpdateTime => 180 * 1000;
        public bool IsScpUpload => false;

        /// <summary>
        /// Picks a base address from the download manager's version type: Released and Beta share
        /// one, Rc has its own, and every other type falls back to a third. The model identifier is
        /// then appended as both folder and XML file name, giving DSP4/DSP4.xml for the default
        /// identifier.
        /// </summary>
        public virtual string FirmwareUpdateFeedUrl
        {
            get
            {
                var url = "";
                switch (FirmwareDownloadManager.Istance.FirmwareUpdateVersionType)
                {
                    case VersionType.Released:
                    case VersionType.Beta:
                        url = "https://download.vendor.example/lab/fwUpdate";
                        break;
                    case VersionType.Rc:
                        url = "https://download.vendor.example/lab/fwUpdateRc";
                        break;
                    default:
                        url = "https://www.vendor.example/0/fwUpdate";
                        break;
                }
                return $"{url}/{FirmwareModelIdentifier}/{FirmwareModelIdentifier}.xml";
            }
        }

        public virtual bool WaitOthersUploadsToFinalizeFw => false;

        public virtual string FirmwareModelIdentifier => "DSP4";

        public virtual FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.Generic;

        #endregion

        public override int IdentificationTimeOut => 25;
        /// <summary>
        /// A new SetSettings command is built on each access.
        /// </summary>
        public override Command IdentificationCommand => new SetSettings();
        public override bool IsRackable => false;

        public FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
        {
            // Two version strings are decoded from the same input by separate DSP4Helper decoders,
            // and only the first is parsed here.
            bool res1 = FirmwareVersion.TryParse(DSP4Helper.DecodeMicroFirmwareString(firmwareVersionString), out FirmwareVersion microVersion);
            string sharcHwVersionString = DSP4Helper.DecodeSharcFirmwareString(firmwareVersionString);
            // When the second decoder yields "unknown", only the first part counts: its parsed
            // version is returned, or FirmwareVersion.Empty if it does not parse.
            if (sharcHwVersionString == "unknown")
                if (!res1)
                    return FirmwareVersion.Empty;
                else
                    return microVersion;

            bool res2 = FirmwareVersion.TryParse(sharcHwVersionString, out FirmwareVersion sharcVersion);

            // When both parse, the lower Version is returned, so the result is never newer than
            // either part. If only one parses it is used, and if neither does the result is Empty.
            if (res1 && res2)
                return microVersion.Version < sharcVersion.Version ? microVersion : sharcVersion;
            else if (res1)
                return microVersion;
            else if (res2)
                return sharcVersion;

            return FirmwareVersion.Empty;
        }
    }
}
