/*
 * Describes a family of non-DSP multichannel amplifier models. A shared static table gives each
 * state the device reports its starting value and details. The constructor gates the basic read
 * commands on the device being ready, and a periodic setup polls general, on/off and call status
 * every second. Concrete subclasses fix the channel counts, the output-voltage limit and extra
 * polled reads, while the version and name suffix passed to the constructor shape the unique id
 * and short name. The class also supplies the firmware update settings, including a feed address
 * chosen by release channel, and builds the update handler for an entity.
 */
using DalroVio.Audio.Models.Components.Descriptors;
using System.Collections.Generic;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write;
using DalroVio.Audio.Components;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System.Net;
using System;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Entities.Interfaces;
using Command = DalroVio.Entities.Command;
using DeviceNameStateDescriptor = DalroVio.Audio.Models.Components.Descriptors.DeviceNameStateDescriptor;
using DalroVio.Network;
using DalroVio.Globalization;
using DalroVio.Generic;
using DalroVio.FirmwareUpdate;
using DalroVio.Versioning;


namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models
{
    public abstract class BaseNcanaliNoDspModel : BaseRemoteableEntityModel, IFirmwareUpdatableModel, IProvideNumberOfOutputChannels
    {
        #region Constants

        /// <summary>
        /// Meter polling period: at 40 ms a meter read is queued about 25 times per second, against
        /// one read per second for the rails and status intervals below.
        /// </summary>
        internal readonly TimeSpan GETMETERS_TIMESPAN = TimeSpan.FromMilliseconds(40);
        internal readonly TimeSpan GETRAILS_TIMESPAN = TimeSpan.FromSeconds(1);
        internal readonly TimeSpan GETSTATUS_TIMESPAN = TimeSpan.FromSeconds(1);

        #endregion

        #region Fields

        /// <summary>
        /// Shared by every instance whatever its channel count, and read only through
        /// TryExtractStateDetails; a descriptor missing from this table makes that lookup return
        /// false. The IP address, subnet mask and gateway entries start at IPAddress.Any. The
        /// addressing-mode entry starts at Static and accepts every NetworkMode value, since its
        /// coercer is built from Enum.GetValues.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetails = new Dictionary
            <StateDescriptor, IStateDetails>
        {
            {
                DeviceNameStateDescriptor.Instance,
                new StateDetails<string>(DeviceNameStateDescriptor.Instance, "None")
            },
            {
                Descriptors.ChannelMeterVOutStateDescriptor.Instance,
                new NumericalStateDetails(Descriptors.ChannelMeterVOutStateDescriptor.Instance, 0, 0, 150,
                    2, UnitMeasure.Volt)
            },
            {
                Descriptors.ChannelMeterIOutStateDescriptor.Instance,
                new NumericalStateDetails(Descriptors.ChannelMeterIOutStateDescriptor.Instance,
                    0, 0, 50, 2, UnitMeasure.Ampere)
            },
            {
                Descriptors.ChannelMeterPOutStateDescriptor.Instance,
                new NumericalStateDetails(Descriptors.ChannelMeterPOutStateDescriptor.Instance,
                    0, 0, 3000, 2, UnitMeasure.Watt)
            },
            {
                Descriptors.ChannelAttenuationStateDescriptor.Instance,
                new NumericalChangeableStateDetails(Descriptors.ChannelAttenuationStateDescriptor.Instance, 0, -26,
                    0, 0.1, 1, UnitMeasure.Decibel)
            },
            {
                Descriptors.ChannelMeterGainReductionStateDescriptor.Instance,
                new NumericalStateDetails(Descriptors.ChannelMeterGainReductionStateDescriptor.Instance, 0, 0,
                    18, UnitMeasure.GainReduction)
            },
            {
                ChannelMuteStateDescriptor.Instance,
                new BooleanStateDetails(ChannelMuteStateDescriptor.Instance)
            },
            {
                Descriptors.ChannelMeterMaxOutputVoltageDescriptor.Instance,
                new NumericalStateDetails(
                    Descriptors.ChannelMeterMaxOutputVoltageDescriptor.Instance, 150d, 20d, 150d , 2, UnitMeasure.Volt)
            },
            {
                Descriptors.ChannelRailsStateDescriptor.Instance,
                new NumericalStateDetails(Descriptors.ChannelRailsStateDescriptor.Instance, 0, 0, 180, 2, UnitMeasure.Volt)
            },
            {
                CurrentIPAddressStateDescriptor.Instance,
                new IPAddressStateDetails(
                    CurrentIPAddressStateDescriptor.Instance, IPAddress.Any)
            },
            {
                CurrentSubnetMaskStateDescriptor.Instance,
                new IPAddressStateDetails(
                    CurrentSubnetMaskStateDescriptor.Instance, IPAddress.Any)
            },
            {
                CurrentGatewayStateDescriptor.Instance,
                new IPAddressStateDetails(
                    CurrentGatewayStateDescriptor.Instance, IPAddress.Any)
            },
            {
                AddressingModeStateDescriptor.Instance,
                new EnumerableStateDetails<NetworkMode>(
                    AddressingModeStateDescriptor.Instance,
                    NetworkMode.Static,
                    new EnumerableValueCoercer<NetworkMode>(Enum.GetValues(typeof (NetworkMode))
                        .OfType<NetworkMode>())
                )
            }
        };

        /// <summary>
        /// Set once by the constructor; it forms the UniqueId and is exposed through Version.
        /// </summary>
        private readonly string m_version;
        /// <summary>
        /// Set once by the constructor; it ends ShortName and, in the two-channel subclass, the
        /// display Name.
        /// </summary>
        private readonly string m_nameSuffix;
        #endregion

        #region Properties


        /// <summary>
        /// Set by each subclass and placed at the front of ShortName, so 2 with suffix "S" gives
        /// "2CH-S".
        /// </summary>
        public abstract int HowManyChannels { get; }

        /// <summary>
        /// Holds the same text as FirmwareModelIdentifier, so compatibility and the firmware feed
        /// path use matching keys for every subclass.
        /// </summary>
        public override string CompatibilityId
        {
            get { return "4CHNDSP"; }
        }

        /// <summary>
        /// Each subclass works out its own limit from impedance level, clip level and two-ohm mode.
        /// </summary>
        public abstract double GetMaxOutputVoltage(ImpedanceLevel impedanceLevel, VoltageClipLevel voltageClipLevel,
            bool modeTwoOhmEnableStatus);

        public override int IdentificationTimeOut
        {
            get { return 10; }
        }

        /// <summary>
        /// A new blink command is built on each read, so no two callers share one instance.
        /// </summary>
        public override Command IdentificationCommand
        {
            get { return new BlinkCommand(); }
        }

        public override string Manufacturer
        {
            get { return "Garsalin"; }
        }

        public override string ShortName {
            get { return $"{HowManyChannels.ToString()}CH-{m_nameSuffix}"; }
        }
        public string Version
        {
            get { return m_version; }
        }

        public string NameSuffix
        {
            get { return m_nameSuffix; }
        }

        public override string UniqueId
        {
            // Prefixes the version with "QN", so a version "X" gives "QNX"; the name suffix plays
            // no part.
            get { return "QN" + m_version; }
        }

        public override IDeviceFamily DeviceFamily
        {
            get { return new QuattrocanaliNoDspModelFamily(); }
        }
        #endregion

        #region Constructor
        protected BaseNcanaliNoDspModel(string version, string nameSuffix)
        {
            m_version = version;
            m_nameSuffix = nameSuffix;

            AddInvokePredicate(typeof(GetNameCommand), CanInvokeCommand);
            AddInvokePredicate(typeof(GetOnOffCommand), CanInvokeCommand);
            AddInvokePredicate(typeof(GetCallStatusCommand), CanInvokeCommand);

            ReferenceFwVersion = new FirmwareReference("1.2.4.0", this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Every model creates the same entity class, passing this model and the optional id
        /// through.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new QuattroCanaliNonDSP(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(QuattroCanaliNonDSP);
        }

        /// <summary>
        /// Polls general, on/off and call status every second with the default predicate; subclass
        /// overrides call this first and then add their own reads.
        /// </summary>
        protected override void InitializePeriodicInvokes()
        {
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetGenericStatusCommand(),
                RemoteableEntity.DefaultCanInvokePredicate, GETSTATUS_TIMESPAN));
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetOnOffCommand(),
                RemoteableEntity.DefaultCanInvokePredicate,
                GETSTATUS_TIMESPAN));
            AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetCallStatusCommand(),
                RemoteableEntity.DefaultCanInvokePredicate,
                GETSTATUS_TIMESPAN));
        }

        /// <summary>
        /// True only for a QuattroCanaliNonDSP producer that is neither initializing nor realigning
        /// and whose link state is Initialized. Any other producer type, or null, fails the cast
        /// and gives false.
        /// </summary>
        public static bool CanInvokeCommand(Command command, ICommandProducer producer)
        {
            var ncanali = producer as QuattroCanaliNonDSP;
            return ncanali != null && !ncanali.IsInitializing && !ncanali.IsRealigning && ncanali.LinkState == LinkState.Initialized;
        }
        #endregion

        #region BaseUpdatableEntityModelInterface

        public bool IsFirmwareFileEncrypt { get { return true; } }

        public int MaximumUpdateTime
        {
            get { return 120000; }
        }

        public bool IsScpUpload { get { return false; } }

        public FirmwareUpdateType FirmwareUpdateType { get { return FirmwareUpdateType.UdpXPort; } }

        /// <summary>
        /// The release channel on the download manager picks the base address: alpha and beta share
        /// one lab address, release candidates use a second, and any other channel falls to the
        /// public one. The model identifier fills both placeholders, so the result is
        /// "&lt;domain&gt;/4CHNDSP/4CHNDSP.xml".
        /// </summary>
        public string FirmwareUpdateFeedUrl
        {
            get
            {
                string domain;
                switch (FirmwareDownloadManager.Istance.FirmwareUpdateVersionType)
                {
                    case VersionType.Alpha:
                    case VersionType.Beta:
                        domain = "https://download.vendor.example/lab/fwUpdate";
                        break;
                    case VersionType.ReleaseCandidate:
                        domain = "https://download.vendor.example/lab/fwUpdateRc";
                        break;
                    default:
                        domain = "https://www.vendor.example/0/fwUpdate";
                        break;
                }
                return String.Format("{0}/{1}/{1}.xml", domain, FirmwareModelIdentifier);
            }
        }

        public bool WaitOthersUploadsToFinalizeFw
        {
            get { return false; }
        }

        /// <summary>
        /// Makes a new handler on each call, bound to the given entity.
        /// </summary>
        public IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
        {
            return new NcanaliFirmwareUpdateHandler(entity);
        }

        public string FirmwareModelIdentifier
        {
            get { return "4CHNDSP"; }
        }
        #endregion

        #region IProvideModelId Members

        /// <summary>
        /// TryGetValue leaves details null and returns false when the descriptor is not in the
        /// table.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetails.TryGetValue(descriptor, out details);
        }

        #endregion

        #region IProvideFirmwareReferences

        public FirmwareReference ReferenceFwVersion { get; private set; }

        #endregion

        #region IProvideFwVersionParse

        /// <summary>
        /// An unparsable string gives FirmwareVersion.Empty instead of throwing, so callers get a
        /// value back for any input.
        /// </summary>
        public FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
        {
            FirmwareVersion firmwareVersion;

            if (!FirmwareVersion.TryParse(firmwareVersionString, out firmwareVersion))
            {
                return FirmwareVersion.Empty;
            }
            return firmwareVersion;
        }
        #endregion

        #region IProvideFirmwareFeedInfo

        /// <summary>
        /// Ignores the count of entities being updated and returns 10000 every time.
        /// </summary>
        public int GetStartCheckFwUpdateDelay(int numUpdatingEntities)
        {
            return 10000;
        }
        #endregion

        /// <summary>
        /// Defaults to four, and is kept apart from HowManyChannels, so a subclass with a different
        /// count must override both, as the two-channel subclass does.
        /// </summary>
        public virtual int NumberOfOutputChannels
        {
            get { return 4; }
        }
    }
}
