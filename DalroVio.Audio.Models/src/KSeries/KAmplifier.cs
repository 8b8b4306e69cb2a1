/*
 * Models a two-channel amplifier whose state mirrors a remote device. Device reports arrive as
 * operations routed to handlers registered in RegisterOperations, and each handler pushes values
 * into remote components. User edits go back as commands through InvokeCommandAndUpdateCounter,
 * which bumps a local modification counter. OnUpdateStatusOperation compares that counter with the
 * device's counter and ignores status reports that would overwrite edits not yet echoed. An
 * optional extension board object, KAESOP, is created in Initialize, bound in InitializeChildren,
 * and then receives link-down, realign and status calls forwarded from here. Firmware-version
 * properties decide which preset-locking, grouping and lock-status commands are used.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Localization;
using DalroVio.Diagnostics;
using DalroVio.Graphics;
using DalroVio.Controls.Converters;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.HistoryMonitor;
using DalroVio.Audio.Common.Windows.HistoryMonitor.Interfaces;
using DalroVio.Audio.Common.Windows.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Common.Operations.PresetLocking;
using ISupportOnOff = DalroVio.Entities.ISupportOnOff;
using AudioCommonTextKeys = DalroVio.Audio.Common.Localization.AudioCommonTextKeys;

#endregion

namespace DalroVio.Audio.Models.KSeries
{
	public partial class KAmplifier : Amplifier, ISupportImpedanceMonitor, IMonitorable, IEntityGeneratorQuerier, ISupportOnOff, ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport,
		IProvideMains, IProvideCurrentPresetInfo, ISupportPresetManagement, IProvideMainsLimit, IProvideMainOutputMeters, IProvideWaysCount, IProvideWsMutes, IProvideNetworkConfig,
		ISupportTuneSystemTest, ISupportWorkspaceMainsControl, IProvideMainsPhases, IProvideTemperature, IProvideTemperatureThresholds
	{
		/// <summary>
		/// Raised by TryGetGenerator to ask subscribers for an entity generator; a subscriber
		/// answers by setting Handled and Generator on the shared event args.
		/// </summary>
		public event EventHandler<EntityGeneratorNeededEventArgs> GeneratorNeeded;

		#region Fields
		/// <summary>
		/// Hub voltage floor. OnUpdateVoltagesOperation reports any external voltage at or below
		/// this as 0, and CanOnOff needs HubVoltage at or above it, so 5.5 itself gives 0 and
		/// CanOnOff false, while 12 is kept and allows on/off on an active link.
		/// </summary>
		private const double MIN_VOLTAGE = 5.5;

		/// <summary>
		/// Passed as the resetDeadline argument by the locking and lock-code setters; it has the
		/// same value as the default used by the one-argument InvokeCommandAndUpdateCounter
		/// overload.
		/// </summary>
		private const bool RESET_DEADLINE = false;
		/// <summary>
		/// Delay handed to InvokeCommand for user edits (200 ms), so that quick successive edits of
		/// one setting can be merged by the delayed-invoke mechanism instead of each being sent.
		/// </summary>
		private readonly static TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200);

		/// <summary>
		/// Mute wrappers, one per channel, filled by InitializeTestSysMutes during wrapper
		/// initialization and disposed and cleared in disposeComponentsWrappers; exposed read-only
		/// through TuneSystemTestMutes.
		/// </summary>
		private readonly List<MuteComponentWrapper> m_testSysMutes;

		/// <summary>
		/// Lock for counter of modifications done by user
		/// </summary>
		private readonly Object m_ModificationsSyncRoot;

		/// <summary>
		/// List of installed boards
		/// </summary>
		private List<Byte> m_InstalledBoards;

		/// <summary>
		/// Timestamp that keeps track of the last refresh time
		/// </summary>
		private DateTime m_LastRefresh;

		/// <summary>
		/// Counter of modifications done by user
		/// </summary>
		private UInt16? m_ModificationsCounter;
		/// <summary>
		/// Backing field for PlayingPresetName; written both from CurrentPresetName remote updates
		/// and from SetStatus, so whichever happens last wins.
		/// </summary>
		private String m_PlayingPresetName;
		#endregion

		#region Static Properties
		/// <summary>
		/// Minimum front-board firmware for general preset locking and for onboard groups; for
		/// example 3.26.4 enables both but not identification (4.0.1) or slot locking (5.0.0).
		/// </summary>
		public static Version SupportsLockingKFRNTFirmwareVersion { get { return new Version(3, 26, 4); } }
		public static Version SupportsIdentificationKFRNTFirmwareVersion { get { return new Version(4, 0, 1); } }
		public static Version SupportsAES3NoLinkKBehaviourKAESOPFirmwareVersion { get { return new Version(5, 0, 5); } }
		public static Version SupportsPresetSlotLockingKFRNTFirmwareVersion { get { return new Version(5, 0, 0); } }
		/// <summary>
		/// Exposed for callers; nothing in this class reads it.
		/// </summary>
		public static Byte SupportedGroupingVersion { get { return 3; } }

		/// <summary>
		/// Used only as the low threshold reported through IProvideTemperatureThresholds.
		/// </summary>
		public static double TemperatureMinThreshold { get { return 65; } }
		/// <summary>
		/// Lower edge of the warning band: the alarm sentry warns strictly above it, while
		/// TempProtection and TempState already react at exactly this value.
		/// </summary>
		public static double TemperatureLowThreshold { get { return 70; } }
		/// <summary>
		/// At or above this, both the alarm sentry and TempState report an alarm.
		/// </summary>
		public static double TemperatureHighThreshold { get { return 80; } }
		#endregion

		#region Constructors
		/// <summary>
		/// Supplies a default module holding two KChannel instances; the rest of the class assumes
		/// Modules[0] has Channels[0] and Channels[1] and casts them to KChannel.
		/// </summary>
		public KAmplifier(BaseKModel model, Guid? id)
			: this(model, id, new KModule(new KChannel(), new KChannel()))
		{ }
		#endregion

		/// <summary>
		/// When the device reports a new Touched remote state, the amplifier calls
		/// IdentifyMySelf(true).
		/// </summary>
		private void Touched_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				IdentifyMySelf(true);
			}
		}

		#region Methods
		/// <summary>
		/// Provide the maximum refresh delay.
		/// </summary>
		private static TimeSpan? GetMaximumRefreshDelay()
		{
			// Returning null disables the time-based clause in OnUpdateStatusOperation, so
			// acceptance of status reports rests only on CheckCanModify.
			return null;
		}

		/// <summary>
		/// Command predicate: true only for a KAmplifier producer that is neither initializing nor
		/// realigning and whose board check passes; note HasKAESOP is also true while the board
		/// list is still empty.
		/// </summary>
		public static Boolean CanInvokeGetKAESOPStatus(Command command, ICommandProducer producer)
		{
			// The as cast yields null for any other producer type, which makes the predicate
			// return false instead of throwing.
			KAmplifier amplifier = producer as KAmplifier;
			return amplifier != null && !amplifier.IsInitializing && !amplifier.IsRealigning && amplifier.HasKAESOP;
		}

		/// <summary>
		/// Same gating as the other predicates but without a hardware or firmware condition.
		/// </summary>
		public static Boolean CanInvokeGetName(Command command, ICommandProducer producer)
		{
			KAmplifier amplifier = producer as KAmplifier;
			return amplifier != null && !amplifier.IsInitializing && !amplifier.IsRealigning;
		}

		/// <summary>
		/// Adds the firmware check, so a device with unknown firmware still passes because
		/// SupportsPresetLocking treats null or empty versions as supported.
		/// </summary>
		public static Boolean CanInvokeGetPresetName(Command command, ICommandProducer producer)
		{
			KAmplifier amplifier = producer as KAmplifier;
			return amplifier != null && !amplifier.IsInitializing && !amplifier.IsRealigning && amplifier.SupportsPresetLocking;
		}
		#endregion

		#region Wrapped Properties
		/// <summary>
		/// Device-reported reading, read-only for the user; filled by OnUpdateVoltagesOperation and
		/// invalidated on link down.
		/// </summary>
		public RemoteComponent<Double> Auxiliary5Voltages
		{
			get;
			private set;
		}
		/// <summary>
		/// Mains voltage as last reported in a voltages status; also exposed through
		/// ISupportWorkspaceMainsControl.
		/// </summary>
		public RemoteComponent<Double> MainsVoltage
		{
			get;
			private set;
		}
		/// <summary>
		/// Mains current as last reported in a voltages status; also exposed through
		/// ISupportWorkspaceMainsControl.
		/// </summary>
		public RemoteComponent<Double> MainsCurrent
		{
			get;
			private set;
		}
		/// <summary>
		/// Holds the external voltage after clamping: values at or below MIN_VOLTAGE are stored as
		/// 0, which CanOnOff relies on.
		/// </summary>
		public RemoteComponent<Double> HubVoltage
		{
			get;
			private set;
		}
		/// <summary>
		/// Editable mains current limit; setting it sends a full SetKParameters command, because
		/// that command carries every per-channel parameter along with this limit.
		/// </summary>
		public RemoteableComponent.WithCommand<Double> MaxMainsCurrent
		{
			get;
			private set;
		}
		/// <summary>
		/// Editable flag sent with SetName together with the current Name, so changing visibility
		/// re-sends the name too.
		/// </summary>
		public RemoteableComponent.WithCommand<Boolean> ShowName
		{
			get;
			private set;
		}
		/// <summary>
		/// Reset to false and invalidated on link down; updated from HasBeenTouched in each
		/// accepted status report.
		/// </summary>
		public RemoteComponent<Boolean> Touched
		{
			get;
			private set;
		}
		/// <summary>
		/// Routing value guarded by GeneralLockCode; its editable locking part is sent as part of
		/// the general locking parameters, its value through SetInputRouting.
		/// </summary>
		public LockableRemoteableComponent.WithCommand<UInt16, InputRouting> InputRouting
		{
			get;
			private set;
		}
		/// <summary>
		/// Each of these three locking settings is sent by rebuilding the whole general locking
		/// collection and replacing just its own field.
		/// </summary>
		public RemoteableComponent.WithCommand<LockingType> InputGainLocking
		{
			get;
			private set;
		}
		public RemoteableComponent.WithCommand<LockingType> OutputLocking
		{
			get;
			private set;
		}
		public RemoteableComponent.WithCommand<LockingType> MiscellaneousLocking
		{
			get;
			private set;
		}

		/// <summary>
		/// Specifies whether the amplifier has (or potentially has) a KDSP board intalled or not.
		/// </summary>
		public virtual Boolean HasKDSP { get { return false; } }

		/// <summary>
		/// Specifies whether the amplifier has (or potentially has) a KAESOP board installed or not.
		/// </summary>
		public Boolean HasKAESOP { get { return m_InstalledBoards.Count <= 0 ? true : m_InstalledBoards.Contains(2); } }

		/// <summary>
		/// Derived members that return constants or other properties are overridable so subclasses
		/// with other boards can change them.
		/// </summary>
		public virtual Boolean HasRearAES3 { get { return HasKDSP || HasKAESOP; } }

		/// <summary>
		/// Board sub-entity created in Initialize and bound to this amplifier in
		/// InitializeChildren; it also appears among the children yielded by GetChildren.
		/// </summary>
		public Kaesop KAESOP { get; private set; }

		public IEnumerable<Byte> InstalledBoards
		{
			get
			{
				// Hands out a read-only view, so callers cannot alter the list that HasKAESOP and
				// OnUpdateStatusOperation depend on.
				return m_InstalledBoards.AsReadOnly();
			}
		}

		//kfront
		public Boolean IsGeneralPresetLocked { get { return GeneralLockCode.IsLocked; } }

		/// <summary>
		/// Lock code that other components, such as InputRouting, are bound to; setting it sends
		/// the full general locking collection with the new code.
		/// </summary>
		public RemoteableLockerComponent<UInt16> GeneralLockCode
		{
			get;
			private set;
		}

		public Boolean SupportsPresetLocking
		{
			get
			{
				// Unlike the other firmware checks, an unknown (null or empty) version counts as
				// supported here, so locking commands are still sent before the version is read.
				return FirmwareVersion == null || FirmwareVersion == DalroVio.Entities.Firmware.FirmwareVersion.Empty || (FirmwareVersion.Version >= SupportsLockingKFRNTFirmwareVersion);
			}
		}

		public Boolean SupportsPresetSlotLocking
		{
			get
			{
				// Unknown firmware counts as unsupported; 5.0.0 and later enable slot locking,
				// which adds GetLockStatus to initialization and enables PresetIsLocked.
				return FirmwareVersion != null && FirmwareVersion != DalroVio.Entities.Firmware.FirmwareVersion.Empty && (FirmwareVersion.Version >= SupportsPresetSlotLockingKFRNTFirmwareVersion);
			}
		}

		public Boolean SupportsIdentification
		{
			get
			{
				return FirmwareVersion != null && FirmwareVersion != DalroVio.Entities.Firmware.FirmwareVersion.Empty && (FirmwareVersion.Version >= SupportsIdentificationKFRNTFirmwareVersion);
			}
		}

		public Boolean SupportsGroupsOnboard
		{
			get
			{
				// Uses the same version threshold as SupportsPresetLocking, but an unknown version
				// counts as unsupported, so groups are only pushed once the version is known.
				return FirmwareVersion != null && FirmwareVersion != DalroVio.Entities.Firmware.FirmwareVersion.Empty && (FirmwareVersion.Version >= SupportsLockingKFRNTFirmwareVersion);
			}
		}

		public RemoteComponent<Boolean> KAESOPBackupSignalNeed
		{
			get;
			private set;
		}

		public RemoteComponent<Boolean> OnOffHardware
		{
			get;
			private set;
		}
		public RemoteComponent<String> CurrentPresetName
		{
			get;
			private set;
		}

		/// <summary>
		/// Shown preset name; the change notification fires only when the new string differs from
		/// the old by value.
		/// </summary>
		public String PlayingPresetName
		{
			get { return m_PlayingPresetName; }
			set
			{
				var oldValue = m_PlayingPresetName;
				m_PlayingPresetName = value;
				if(m_PlayingPresetName!=oldValue)
				{
					OnPropertyChanged("PlayingPresetName");
				}
			}
		}

		public RemoteComponent<Int32> CurrentPresetNumber
		{
			// This property does not track a preset number and always returns null.
			get { return null; }
		}

		public RemoteComponent<Boolean> CurrentPresetModified
		{
			get;
			private set;
		}

		/// <summary>
		/// Number of leading preset slots reported as locked; set from the lock-status operation
		/// and read by PresetIsLocked.
		/// </summary>
		public Int32 LockedPresets
		{
			get;
			private set;
		}
		#endregion

		#region Override Methods
		/// <summary>
		/// Resets per-connection state: the counter set to null means "device counter not yet
		/// known", which lets the first status report through CheckCanModify.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			m_LastRefresh = DateTime.MinValue;
			m_ModificationsCounter = null;
			m_InstalledBoards = new List<Byte>();
			LockedPresets=0;
			KAESOP = new Kaesop();
		}

		/// <summary>
		/// Each operation type reported by the device is routed here to a private handler that
		/// casts it and calls an overridable hook.
		/// </summary>
		protected override void RegisterOperations()
		{
			base.RegisterOperations();

			// KBase
			Register(typeof(UpdateName), UpdateNameOperationHandler);

			// KAESOP board
			Register(typeof(Common.Operations.KAESOP.UpdateStatus), UpdateKAESOPStatusOperationHandler);
			Register(typeof(Common.Operations.KAESOP.UpdateParameters), UpdateKAESOPParametersOperationHandler);

			// KFRONT
			Register(typeof(UpdateGeneralLocking), UpdateGeneralLockingOperationHandler);
			Register(typeof(DalroVio.Audio.Common.Operations.Grouping.UpdateGroupsData), UpdateGroupsDataOperationHandler);
			Register(typeof(DalroVio.Audio.Common.Operations.Grouping.UpdateBaseGroupData), UpdateBaseGroupDataOperationHandler);
			Register(typeof(DalroVio.Audio.Common.Operations.KFRONT.UpdatePresetName), UpdatePresetNameOperationHandler);
			Register(typeof(DalroVio.Audio.Common.Operations.KFRONT.GetLockStatus), UpdateLockStatusOperationHandler);
		}

		/// <summary>
		/// Builds every remote component from the model's state details. GeneralLockCode is built
		/// before InputRouting because the routing component takes the lock code as its locker.
		/// </summary>
		protected override void InitializeComponents()
		{
			base.InitializeComponents();
			IComponentAwareEntityModel componentAwareModel = (IComponentAwareEntityModel)Model;

			// Setters built from GetGeneralLockingParameters send a snapshot of all editable
			// locking fields with one field replaced, because SetGeneralLocking carries the whole
			// collection.
			GeneralLockCode = new RemoteableLockerComponent<UInt16>(this, componentAwareModel.GetStateDetails<StateDetails<UInt16>>(GeneralLockCodeStateDescriptor.Instance), value =>
			{
				DalroVio.Audio.Common.GeneralLockingParametersCollection baseCollection = GetGeneralLockingParameters();
				baseCollection.GeneralLockCode = value;
				InvokeCommandAndUpdateCounter(new SetGeneralLocking(baseCollection), m_InvokeDelay, RESET_DEADLINE);
			}, IsNotInitializing, "General lock code");

			Auxiliary5Voltages = new RemoteComponent<Double>(this, componentAwareModel.GetStateDetails<NumericalStateDetails>(Auxiliary5VoltagesStateDescriptor.Instance), "Auxiliary5Voltages");
			HubVoltage = new RemoteComponent<Double>(this, componentAwareModel.GetStateDetails<NumericalStateDetails>(HubVoltageStateDescriptor.Instance), "HubVoltage");
			InputRouting = new LockableRemoteableComponent.WithCommand<UInt16, InputRouting>(GeneralLockCode, this, componentAwareModel.GetStateDetails<EnumerableStateDetails<DalroVio.Audio.Common.InputRouting>>(InputRoutingStateDescriptor.Instance),
				OnResynchronizeInputRouting, value =>
				{
					DalroVio.Audio.Common.GeneralLockingParametersCollection baseCollection = GetGeneralLockingParameters();
					baseCollection.InputRouting = value;
					InvokeCommandAndUpdateCounter(new SetGeneralLocking(baseCollection));
				});
			MainsCurrent = new RemoteComponent<Double>(this, componentAwareModel.GetStateDetails<NumericalStateDetails>(MainsCurrentStateDescriptor.Instance), "MainsCurrent");
			MainsVoltage = new RemoteComponent<Double>(this, componentAwareModel.GetStateDetails<NumericalStateDetails>(MainsVoltageStateDescriptor.Instance), "MainsVoltage");
			// Gain reduction is a local constant component whose state details always evaluate to
			// 0; nothing in this class updates it.
			MainsCurrentGainReduction = new RemoteComponent<Double>(this, new StateDetails<Double>(0, (d, o) => 0), "MainsCurrentGainReduction");
			// Phase count is driven by OnUpdateStatusOperation, which writes 1 when mains are
			// present and -1 otherwise.
			MainsPhases = new RemoteComponent<Int32>(this, new DiscreteStateDetails(-1, -1, 1), "MainsPhases");
			MaxMainsCurrent = new RemoteableComponent.WithCommand<Double>(this, componentAwareModel.GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance), value =>
			{
				// Channels[0] is treated as right and Channels[1] as left; the command takes both
				// channels' input gain, clip limiter, gate and max output voltage, then this limit
				// and the module idle time, all from editable states cast to the byte or ushort
				// fields the command expects.
				KChannel rightChannel = (KChannel)Modules[0].Channels[0], leftChannel = (KChannel)Modules[0].Channels[1];

				InvokeCommandAndUpdateCounter(new SetKParameters(
					(Byte)rightChannel.InputGain.EditableState,
					(Byte)leftChannel.InputGain.EditableState,
					rightChannel.ClipLimiterEnable.EditableState,
					leftChannel.ClipLimiterEnable.EditableState,
					rightChannel.GateEnable.EditableState,
					leftChannel.GateEnable.EditableState,
					(Byte)rightChannel.MaxOutputVoltage.EditableState,
					(Byte)leftChannel.MaxOutputVoltage.EditableState,
					(Byte)value,
					(UInt16)((KModule)Modules[0]).IdleTime.EditableState));
			});
			// Editable changes may trigger a resynchronization request only while the amplifier is
			// not initializing.
			MaxMainsCurrent.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			// Unlike the locking setters this uses plain InvokeCommand, so the modification
			// counter is not bumped by name visibility edits.
			ShowName = new RemoteableComponent.WithCommand<Boolean>(this, componentAwareModel.GetStateDetails<BooleanStateDetails>(ShowNameStateDescriptor.Instance), value => InvokeCommand(new SetName(Name, value), m_InvokeDelay), IsNotInitializing, "ShowName");
			InputGainLocking = new RemoteableComponent.WithCommand<LockingType>(this, componentAwareModel.GetStateDetails<EnumerableStateDetails<LockingType>>(InputGainLockingStateDescriptor.Instance), value =>
			{
				DalroVio.Audio.Common.GeneralLockingParametersCollection baseCollection = GetGeneralLockingParameters();
				baseCollection.InputGain = value;
				InvokeCommandAndUpdateCounter(new SetGeneralLocking(baseCollection), m_InvokeDelay, RESET_DEADLINE);
			}, IsNotInitializing, "InputGainLocking");
			OutputLocking = new RemoteableComponent.WithCommand<LockingType>(this, componentAwareModel.GetStateDetails<EnumerableStateDetails<LockingType>>(OutputLockingStateDescriptor.Instance), value =>
			{
				DalroVio.Audio.Common.GeneralLockingParametersCollection baseCollection = GetGeneralLockingParameters();
				baseCollection.OutputSettings = value;
				InvokeCommandAndUpdateCounter(new SetGeneralLocking(baseCollection), m_InvokeDelay, RESET_DEADLINE);
			}, IsNotInitializing, "OutputLocking");
			MiscellaneousLocking = new RemoteableComponent.WithCommand<LockingType>(this, componentAwareModel.GetStateDetails<EnumerableStateDetails<LockingType>>(MiscellaneousLockingStateDescriptor.Instance), value =>
			{
				DalroVio.Audio.Common.GeneralLockingParametersCollection baseCollection = GetGeneralLockingParameters();
				baseCollection.MiscellaneousSettings = value;
				InvokeCommandAndUpdateCounter(new SetGeneralLocking(baseCollection), m_InvokeDelay, RESET_DEADLINE);
			}, IsNotInitializing, "MiscellaneousLocking");
			KAESOPBackupSignalNeed = new RemoteComponent<Boolean>(this, componentAwareModel.GetStateDetails<BooleanStateDetails>(KAESOPNeedsBackupStateDescriptor.Instance), "KAESOPBackupSignalNeed");
			Touched = new RemoteComponent<Boolean>(this, componentAwareModel.GetStateDetails<BooleanStateDetails>(TouchedStateDescriptor.Instance), "Touched");
			OnOffHardware = new RemoteComponent<Boolean>(this, componentAwareModel.GetStateDetails<BooleanStateDetails>(OnOffHardwareStateDescriptor.Instance), "OnOffHardware");
			CurrentPresetName = new RemoteComponent<String>(this, componentAwareModel.GetStateDetails<StateDetails<String>>(ActivePresetNameStateDescriptor.Instance), "CurrentPresetName");
			// Copies each new remote preset name into PlayingPresetName.
			CurrentPresetName.PropertyChanged += CurrentPresetName_PropertyChanged;
			CurrentPresetModified = new RemoteComponent<bool>(this, componentAwareModel.GetStateDetails<BooleanStateDetails>(CurrentPresetModifiedStateDescriptor.Instance), "CurrentPresetModified");
			// These calls come after component creation because they need InputRouting and
			// RemoteableName to exist.
			this.InputRouting.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			this.RemoteableName.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			GeneralLockCode.PropertyChanged += OnGeneralLockCodePropertyChanged;
			// Watches IsLinkActive on this object so that CanOnOff, which depends on the link
			// state, re-notifies.
			base.PropertyChanged += OnKAmplifierPropertyChanged;
		}
		/// <summary>
		/// Keeps the amplifier temperature at the highest remote temperature among all modules, for
		/// example 62 and 71 give 71.
		/// </summary>
		private void ModuleTemperature_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				Temperature.UpdateRemoteState(Modules.Max(x => x.Temperature.RemoteState));
			}
		}
		private void CurrentPresetName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				PlayingPresetName = CurrentPresetName.RemoteState;
			}
		}
		/// <summary>
		/// Name edits are sent as SetName after the standard delay and are suppressed while
		/// initializing.
		/// </summary>
		protected override RemoteableComponent.WithCommand<String> CreateNameComponent()
		{
			IComponentAwareEntityModel componentAwareModel = (IComponentAwareEntityModel)Model;

			return new RemoteableComponent.WithCommand<String>(this, componentAwareModel.GetStateDetails<StateDetails<String>>(DalroVio.Audio.Common.Components.Descriptors.DeviceNameStateDescriptor.Instance), value => InvokeCommand(new SetName(value), m_InvokeDelay), IsNotInitializing, "Current device name");
		}

		private void OnKAmplifierPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsLinkActive")
			{
				OnPropertyChanged("CanOnOff");
			}
		}
		/// <summary>
		/// Yields alarm sentries lazily, so the module cast and the HasKAESOP check are evaluated
		/// when the caller enumerates.
		/// </summary>
		public override IEnumerable<AlarmSentry> GetAlarmsSentries()
		{
			KModule module = (KModule)Modules[0];
			if (module != null)
			{
				// NotBoolEvaluator is used for the health flags, which by its name raises an alarm
				// when the flag is false.
				yield return new AlarmSentry(module.ClockActive, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.Clock));
				yield return new AlarmSentry(module.BoostOk, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.Boost));
				yield return new AlarmSentry(module.VAuxOk, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.VAux));
				yield return new AlarmSentry(module.IGBTOk, AlarmSentry.NotBoolEvaluator, LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.IGBT));
				// Temperature bands: 70 gives None, 75 gives Warning and 80 or more gives Alarm; a
				// value exactly at 70 is not a warning here even though TempState already reports
				// Med there.
				yield return new AlarmSentry(module.Temperature, value =>
				{
					var temperature = (Double)value;

					if (temperature > TemperatureLowThreshold && temperature < TemperatureHighThreshold)
					{
						return AlarmSeverity.Warning;
					}
					else if (temperature >= TemperatureHighThreshold)
					{
						return AlarmSeverity.Alarm;
					}
					return AlarmSeverity.None;
				}, LocalizationManager.GetResource<String>(AudioCommonTextKeys.Temperature.LocalizationSource, AudioCommonTextKeys.Temperature.Key));
				// Any protection value other than NoProtection raises an alarm for that channel.
				yield return new AlarmSentry(module.Channels[0].Protection, value => (ProtectionType)value == ProtectionType.NoProtection ? AlarmSeverity.None : AlarmSeverity.Alarm, LocalizationManager.GetResource<String>(AudioCommonTextKeys.Protection.LocalizationSource, AudioCommonTextKeys.Protection.Key));
				yield return new AlarmSentry(module.Channels[1].Protection, value => (ProtectionType)value == ProtectionType.NoProtection ? AlarmSeverity.None : AlarmSeverity.Alarm, LocalizationManager.GetResource<String>(AudioCommonTextKeys.Protection.LocalizationSource, AudioCommonTextKeys.Protection.Key));

				if (HasKAESOP)
				{
					// The five watched properties reach AES3Alarm as an object array in this
					// order, with EditableState read from the two routings and RemoteState from
					// the three signal-presence flags.
					yield return new AlarmSentry(new System.ComponentModel.INotifyPropertyChanged[] { InputRouting, KAESOP.InputRouting, KAESOP.AES3StreamRear.SignalPresence, KAESOP.AES3Stream1.SignalPresence, KAESOP.AES3Stream2.SignalPresence }, new[] { "EditableState", "EditableState", "RemoteState", "RemoteState", "RemoteState" }, AES3Alarm, LocalizationManager.GetResource<String>(Helper.LocalizationSource, TextKeys.AES3));
				}
			}
		}

		/// <summary>
		/// Evaluates the AES3 input: indexes 0 and 1 are the amplifier and board routings, and
		/// indexes 3 and 4 are the signal presence of streams 1 and 2.
		/// </summary>
		private static AlarmSeverity AES3Alarm(Object value)
		{
			Object[] values = value as Object[];
			AlarmSeverity severity = AlarmSeverity.None;
			if (values != null)
			{
				InputRouting inputRouting = (InputRouting)values[0];
				// Only Stereo routing can alarm: with board routing AES3A and no signal on stream
				// 1, or AES3B and no signal on stream 2, severity becomes Alarm; Standard and any
				// other routing stay None.
				switch (inputRouting)
				{
					case DalroVio.Audio.Common.InputRouting.Stereo:
						{
							DalroVio.Audio.Common.KAESOP.AES3InputRouting aes3InputRouting = (DalroVio.Audio.Common.KAESOP.AES3InputRouting)values[1];
							if ((aes3InputRouting == DalroVio.Audio.Common.KAESOP.AES3InputRouting.AES3A && !(Boolean)values[3]) || (aes3InputRouting == DalroVio.Audio.Common.KAESOP.AES3InputRouting.AES3B && !(Boolean)values[4]))
							{
								severity = AlarmSeverity.Alarm;
							}
							break;
						}
					case DalroVio.Audio.Common.InputRouting.Standard:
						break;
				}
			}
			return severity;
		}

		/// <summary>
		/// Builds one LED measure per channel, each watching mute, signal presence, output level
		/// and the level's state details.
		/// </summary>
		public override IEnumerable<MeasureSentry> GetMeasuresSentries()
		{
			KModule module = (KModule)Modules[0];
			if (module != null)
			{
				// OutputVoltageLevel is listed twice so that MeasureLedBehavior receives both its
				// RemoteState value and its StateDetails object.
				yield return new MeasureSentry(new System.ComponentModel.INotifyPropertyChanged[] { module.Channels[0].Mute, module.Channels[0].SignalPresence, module.Channels[0].OutputVoltageLevel, module.Channels[0].OutputVoltageLevel }, new[] { "RemoteState", "RemoteState", "RemoteState", "StateDetails" }, MeasureLedBehavior, 0);
				yield return new MeasureSentry(new System.ComponentModel.INotifyPropertyChanged[] { module.Channels[1].Mute, module.Channels[1].SignalPresence, module.Channels[1].OutputVoltageLevel, module.Channels[1].OutputVoltageLevel }, new[] { "RemoteState", "RemoteState", "RemoteState", "StateDetails" }, MeasureLedBehavior, 0);
			}
		}
		/// <summary>
		/// Decides the LED state in priority order: muted, then level at or above the discrete
		/// maximum (OverLevel), then limiter, then signal, else NoSignal; for example unmuted,
		/// level 10 with maximum 10 gives OverLevel.
		/// </summary>
		public static Pair<MeasureState, Boolean> MeasureLedBehavior(Object value)
		{
			Object[] values = value as Object[];

			if (values != null)
			{
				Boolean isMuted = (Boolean)values[0];
				Boolean isSignalPresence = (Boolean)values[1];
				Int32 voltageOutputLevel = (Int32)values[2];
				DiscreteStateDetails voltageLevelStateDetails = (DiscreteStateDetails)values[3];

				if (isMuted)
				{
					return new Pair<MeasureState, Boolean>(MeasureState.Muted, true);
				}

				if (voltageLevelStateDetails != null &&
					voltageOutputLevel >= voltageLevelStateDetails.Maximum)
				{
					return new Pair<MeasureState, Boolean>(MeasureState.OverLevel, true);
				}

				// The limiter case needs a six-item array with index 5 true and index 4 at least
				// 0.1; the sentries built in this class pass four items, so for them it is never
				// taken.
				if (values.Length == 6 && (Boolean)values[5] && (Double)values[4] >= 0.1)
				{
					return new Pair<MeasureState, Boolean>(MeasureState.Limiter, true);
				}

				if (isSignalPresence)
				{
					return new Pair<MeasureState, Boolean>(MeasureState.Signal, true);
				}
			}

			// Also the result when the input is not an object array, and the only case whose
			// second value is false.
			return new Pair<MeasureState, Boolean>(MeasureState.NoSignal, false);
		}

		protected internal Boolean IsNotInitializing()
		{
			return !IsInitializing;
		}

		protected override void InitializeChildren()
		{
			base.InitializeChildren();
			// Binds the board object after the base children are initialized.
			KAESOP._Initialize(this);
		}

		protected override void OnUnlinked()
		{
			base.OnUnlinked();
			// Clearing the board list makes HasKAESOP fall back to true until a new status report
			// lists the boards again.
			m_InstalledBoards.Clear();
			OnPropertyChanged("InstalledBoards");
		}

		/// <summary>
		/// Clears the counter first so that the first status after reconnection is accepted, then
		/// invalidates remote states so stale values are not shown as current.
		/// </summary>
		protected override void OnLinkDown()
		{
			base.OnLinkDown();

			AllowRemoteStatesRefresh();

			Auxiliary5Voltages.InvalidateRemoteState();
			HubVoltage.InvalidateRemoteState();
			this.InputRouting.InvalidateRemoteState();
			MainsCurrent.InvalidateRemoteState();
			MainsVoltage.InvalidateRemoteState();
			MaxMainsCurrent.InvalidateRemoteState();
			ShowName.InvalidateRemoteState();
			InputGainLocking.InvalidateRemoteState();
			OutputLocking.InvalidateRemoteState();
			MiscellaneousLocking.InvalidateRemoteState();
			GeneralLockCode.InvalidateRemoteState();
			KAESOPBackupSignalNeed.InvalidateRemoteState();
			// Touched is forced to false before invalidation so the last known value reads as not
			// touched.
			Touched.UpdateRemoteState(false);
			Touched.InvalidateRemoteState();
			OnOffHardware.InvalidateRemoteState();

			KAESOP._OnLinkDown();
		}

		/// <summary>
		/// The firmware-derived support flags have no setters, so their change notifications are
		/// raised here.
		/// </summary>
		protected override void OnFirmwareVersionChanged()
		{
			base.OnFirmwareVersionChanged();
			OnPropertyChanged("SupportsPresetLocking");
			OnPropertyChanged("SupportsIdentification");
			OnPropertyChanged("SupportsGroupsOnboard");
		}

		protected override Command GetInitializationCommand()
		{
			return new KAmplifierInitializationCommand(this, GetInitializationSubCommands().ToArray());
		}

		/// <summary>
		/// Reads the device name and the preset name (slot 255, the same id that
		/// OnUpdatePresetNameOperation accepts for CurrentPresetName) before the base commands;
		/// lock status is only queried when slot locking is supported, which needs a known firmware
		/// version.
		/// </summary>
		protected override IEnumerable<Command> GetInitializationSubCommands()
		{
			yield return new GetName();
			yield return new GetPresetName(MemoryTypeEnum.Flash, 255);
			foreach (var command in GetBaseInitializationSubCommands())
			{
				yield return command;
			}
			if (SupportsPresetSlotLocking == true)
			{
				yield return new GetLockStatus();
			}
		}
		/// <summary>
		/// Exposes the base sequence to the iterator above.
		/// </summary>
		private IEnumerable<Command> GetBaseInitializationSubCommands()
		{
			return base.GetInitializationSubCommands();
		}

		/// <summary>
		/// Re-sends the editable configuration to the device: K parameters, name and visibility,
		/// input routing, base commands, board commands when the board is assumed present, then the
		/// locking collection followed by a read-back of it.
		/// </summary>
		protected override IEnumerable<Command> GetRealignSubCommands()
		{
			KChannel rightChannel = (KChannel)Modules[0].Channels[0], leftChannel = (KChannel)Modules[0].Channels[1];

			yield return new SetKParameters(
					(Byte)rightChannel.InputGain.EditableState,
					(Byte)leftChannel.InputGain.EditableState,
					rightChannel.ClipLimiterEnable.EditableState,
					leftChannel.ClipLimiterEnable.EditableState,
					rightChannel.GateEnable.EditableState,
					leftChannel.GateEnable.EditableState,
					(Byte)rightChannel.MaxOutputVoltage.EditableState,
					(Byte)leftChannel.MaxOutputVoltage.EditableState,
					(Byte)MaxMainsCurrent.EditableState,
					(UInt16)((KModule)Modules[0]).IdleTime.EditableState);
			yield return new SetName(RemoteableName.EditableState, ShowName.EditableState);
			yield return GetInputRoutingCommand();
			foreach (var command in GetBaseRealignSubCommands())
			{
				yield return command;
			}
			if (HasKAESOP == true)
			{
				foreach (var command in KAESOP._GetRealignSubCommands())
				{
					yield return command;
				}
			}
			if (SupportsPresetLocking == true)
			{
				yield return new DalroVio.Audio.Common.Commands.PresetLocking.SetGeneralLocking(GetGeneralLockingParameters());
				yield return new DalroVio.Audio.Common.Commands.PresetLocking.GetGeneralLocking();
			}
		}

		/// <summary>
		/// Exposes the base realign sequence to the iterator above.
		/// </summary>
		private IEnumerable<Command> GetBaseRealignSubCommands()
		{
			return base.GetRealignSubCommands();
		}

		/// <summary>
		/// Overridable so subclasses can send a different routing command during realignment.
		/// </summary>
		protected virtual Command GetInputRoutingCommand()
		{
			return new SetInputRouting(this.InputRouting.EditableState, false);
		}

		/// <summary>
		/// Internal access point to the overridable collection builder, for use outside this class
		/// within the assembly.
		/// </summary>
		internal DalroVio.Audio.Common.GeneralLockingParametersCollection _GetGeneralLockingParameters()
		{
			return GetGeneralLockingParameters();
		}
		/// <summary>
		/// Snapshot of all editable locking values; InputRouting contributes its editable lock
		/// level, not its routing value.
		/// </summary>
		protected virtual DalroVio.Audio.Common.GeneralLockingParametersCollection GetGeneralLockingParameters()
		{
			DalroVio.Audio.Common.GeneralLockingParametersCollection baseCollection = new DalroVio.Audio.Common.GeneralLockingParametersCollection
			{
				InputGain = InputGainLocking.EditableState,
				InputRouting = this.InputRouting.EditableLocking,
				OutputSettings = OutputLocking.EditableState,
				GeneralLockCode = GeneralLockCode.EditableState,
				MiscellaneousSettings = MiscellaneousLocking.EditableState
			};
			return baseCollection;
		}

		/// <summary>
		/// Sets the modifications counter.
		/// </summary>
		private void SetModificationsCounter(UInt16? counter)
		{
			lock (m_ModificationsSyncRoot)
			{
				if (m_ModificationsCounter == null || counter == null || m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) < 0)
				{
					m_ModificationsCounter = counter;
				}
			}
		}

		/// <summary>
		/// Updates the modifications counter.
		/// </summary>
		private void UpdateModificationCounter()
		{
			lock (m_ModificationsSyncRoot)
			{
				if (m_ModificationsCounter != null)
				{
					m_ModificationsCounter = m_ModificationsCounter.Value.WraparoundIncrement();
				}
			}
		}

		/// <summary>
		/// Allows remote states refresh. That implies resetting modification counters.
		/// Called on command without answer.
		/// </summary>
		protected virtual void AllowRemoteStatesRefresh()
		{
			SetModificationsCounter(null);
			KAESOP._AllowRemoteStatesRefresh();
		}

		/// <summary>
		/// Uses the standard delay and does not reset the deadline.
		/// </summary>
		public DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command)
		{
			return InvokeCommandAndUpdateCounter(command, m_InvokeDelay, false);
		}

		/// <summary>
		/// Sends the command and counts it as a pending local edit only when the result is Sent or
		/// Changed; any other result leaves the counter as it was.
		/// </summary>
		public DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command, TimeSpan delay, Boolean resetDeadline)
		{
			DelayedInvokeResult result = InvokeCommand(command, delay, resetDeadline);
			if (result == DelayedInvokeResult.Sent || result == DelayedInvokeResult.Changed)
			{
				UpdateModificationCounter();
			}
			return result;
		}

		/// <summary>
		/// Compares against the editable lock code, so a code typed locally but not yet confirmed
		/// by the device already counts.
		/// </summary>
		public Boolean CheckGeneralLockCode(UInt16 lockCode)
		{
			return lockCode == GeneralLockCode.EditableState;
		}

		/// <summary>
		/// Copies the delegate to a local before invoking so it cannot become null between the
		/// check and the call.
		/// </summary>
		public Boolean TryGetGenerator(out IEntityGenerator generator)
		{
			var h = GeneratorNeeded;
			if (h != null)
			{
				var args = new EntityGeneratorNeededEventArgs();

				h(this, args);

				// Every subscriber receives the same args, so the result is whatever Handled and
				// Generator hold after the last one runs; both must be set for success.
				if (args.Handled && args.Generator != null)
				{
					generator = args.Generator;

					return true;
				}
			}

			generator = null;

			return false;
		}
		/// <summary>
		/// After a successful initialization, pushes each channel's groups to the device when the
		/// firmware supports onboard groups.
		/// </summary>
		protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, Boolean wasDesynchronized)
		{
			base.OnInitializationSucceeded(args, wasDesynchronized);

			if (SupportsGroupsOnboard == true)
			{
				((KChannel)Modules[0].Channels[0]).SaveGroupsOnBoard(true);
				((KChannel)Modules[0].Channels[1]).SaveGroupsOnBoard(true);
			}
		}

		/// <summary>
		/// Sends group data only outside initialization, with onboard groups supported and the
		/// hardware reported on; the one-second delay lets repeated saves be merged.
		/// </summary>
		public void SaveGroupsOnBoard(ChannelIdentifier channel, DalroVio.Audio.Common.Grouping.GroupsParametersCollection parameters)
		{
			if (!IsInitializing && SupportsGroupsOnboard && OnOffHardware.RemoteState == true)
			{
				InvokeCommand(new DalroVio.Audio.Common.Commands.Grouping.SetGroupsData(channel, parameters), TimeSpan.FromSeconds(1));
			}
		}

		/// <summary>
		/// Same conditions as SaveGroupsOnBoard, for a single slot.
		/// </summary>
		public void SaveGroupOnBoard(ChannelIdentifier channel, UInt16 slot, DalroVio.Audio.Common.Grouping.GroupParametersCollection parameters)
		{
			if (!IsInitializing && SupportsGroupsOnboard && OnOffHardware.RemoteState == true)
			{
				InvokeCommand(new DalroVio.Audio.Common.Commands.Grouping.SetBaseGroupData(channel, slot, parameters), true, TimeSpan.FromSeconds(1));
			}
		}

		/// <summary>
		/// Both resync hooks use the counter-updating path, so the sent state is protected from
		/// being overwritten by older status reports.
		/// </summary>
		protected override void OnResynchronizeOnOff(Boolean value)
		{
			InvokeCommandAndUpdateCounter(new DalroVio.Audio.Common.Commands.SetOnOff(value));
		}

		protected virtual void OnResynchronizeInputRouting(InputRouting value)
		{
			InvokeCommandAndUpdateCounter(new SetInputRouting(value, false));
		}

		/// <summary>
		/// Keeps IsGeneralPresetLocked notifications in step with local lock code edits.
		/// </summary>
		private void OnGeneralLockCodePropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
				OnPropertyChanged("IsGeneralPresetLocked");
			}
		}


		/// <summary>
		/// Applies a status report. Touched and hardware on/off are always taken, but the rest is
		/// applied only when CheckCanModify accepts the device counter stored under key 0; a
		/// missing key gives null, which always passes.
		/// </summary>
		protected override Boolean OnUpdateStatusOperation(UpdateStatus operation)
		{
			AdvancedAudioDeviceStatus status = (AdvancedAudioDeviceStatus)operation.Status;

			Touched.UpdateRemoteState(status.HasBeenTouched);
			OnOffHardware.UpdateRemoteState(status.IsHardwareOn);

			UInt16 counter;
			UInt16? deviceModificationCounter = status.Counters.TryGetValue(0, out counter) ? counter : null;
			TimeSpan? maximumRefreshDelay = GetMaximumRefreshDelay();

			// If the stored counter is 5 after a local edit and the device still reports 4, the
			// report is skipped so the edit is not undone; once the device reports 5 the report is
			// applied.
			if ((maximumRefreshDelay.HasValue && DateTime.Now - m_LastRefresh > maximumRefreshDelay) || CheckCanModify(deviceModificationCounter))
			{
				SetModificationsCounter(deviceModificationCounter);

				m_LastRefresh = DateTime.Now;
				if (base.OnUpdateStatusOperation(operation))
				{
					this.InputRouting.UpdateRemoteState(status.InputRouting);
					// The board list is replaced when it is empty or its size changed, and
					// listeners are told InstalledBoards changed.
					if (m_InstalledBoards.Count == 0 || m_InstalledBoards.Count != status.Components.Count)
					{
						m_InstalledBoards.Clear();
						m_InstalledBoards.AddRange(status.Components);
						OnPropertyChanged("InstalledBoards");
					}
					MainsPhases.UpdateRemoteState(MainsPresence.RemoteState == true ? 1 : -1);
					MaxMainsCurrent.UpdateRemoteState(status.MaxMainsCurrent);
					KAESOPBackupSignalNeed.UpdateRemoteState(status.IsKAESOPBackupSignalNeeded);
					// The board object's handler is consulted only when the board is assumed
					// present; without it the result is true.
					return !HasKAESOP || KAESOP._UpdateStatusOperationHandler(operation);
				}
			}

			return false;
		}

		/// <summary>
		/// Internal access point to the counter check for use outside this class within the
		/// assembly.
		/// </summary>
		internal Boolean _CheckCanModify(UInt16? counter)
		{
			return CheckCanModify(counter);
		}

		/// <summary>
		/// Accepts a device counter when either side is unknown or the stored counter does not
		/// compare after it; this is the inclusive counterpart of the strict test in
		/// SetModificationsCounter.
		/// </summary>
		protected Boolean CheckCanModify(UInt16? counter)
		{
			lock (m_ModificationsSyncRoot)
			{
				return m_ModificationsCounter == null || counter == null || m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) <= 0;
			}
		}

		/// <summary>
		/// A rejected command will not be echoed by the device, so pending edits are dropped from
		/// the counter before the base handles the reject.
		/// </summary>
		protected override Boolean OnReportRejectOperation(ReportReject operation)
		{
			AllowRemoteStatesRefresh();
			return base.OnReportRejectOperation(operation);
		}


		#region Operation handlers

		private Boolean UpdateNameOperationHandler(DalroVio.Entities.Operation operation)
		{
			UpdateName updateName = (UpdateName)operation;

			return OnUpdateNameOperation(updateName);
		}

		/// <summary>
		/// An empty reported name is not accepted: the editable name is reset to Name instead of
		/// taking an empty remote value.
		/// </summary>
		protected virtual Boolean OnUpdateNameOperation(UpdateName operation)
		{
			if (String.IsNullOrEmpty(operation.Name))
			{
				RemoteableName.EditableState = Name;
			}
			else
			{
				RemoteableName.UpdateRemoteState(operation.Name);
			}

			ShowName.UpdateRemoteState(operation.IsShown);

			return true;
		}
		/// <summary>
		/// The amplifier hook runs first; the board handler runs only if the hook returns true.
		/// </summary>
		private Boolean UpdateKAESOPStatusOperationHandler(DalroVio.Entities.Operation operation)
		{
			var updateStatus = (Common.Operations.KAESOP.UpdateStatus)operation;

			return OnUpdateKAESOPStatusOperation(updateStatus) && KAESOP._UpdateKAESOPStatusOperationHandler(updateStatus);
		}

		protected virtual Boolean OnUpdateKAESOPStatusOperation(Common.Operations.KAESOP.UpdateStatus operation)
		{
			return true;
		}

		private Boolean UpdateKAESOPParametersOperationHandler(DalroVio.Entities.Operation operation)
		{
			var updateParameters = (Common.Operations.KAESOP.UpdateParameters)operation;

			// Same order as the status handler: the board handler only runs if the overridable
			// hook accepts.
			return OnUpdateKAESOPParametersOperation(updateParameters) && KAESOP._UpdateBoardParametersOperationHandler(updateParameters);
		}

		protected virtual Boolean OnUpdateKAESOPParametersOperation(Common.Operations.KAESOP.UpdateParameters operation)
		{
			return true;
		}

		/// <summary>
		/// Extends the base voltage handling with the extra readings and returns false without
		/// touching them when the base rejects the report.
		/// </summary>
		protected override Boolean OnUpdateVoltagesOperation(UpdateVoltages operation)
		{
			if (base.OnUpdateVoltagesOperation(operation) == true)
			{
				AdvancedVoltagesStatus status = (AdvancedVoltagesStatus)operation.Status;

				Auxiliary5Voltages.UpdateRemoteState(status.Auxiliary5Voltages);
				MainsVoltage.UpdateRemoteState(status.MainsVoltage);
				MainsCurrent.UpdateRemoteState(status.MainsCurrent);

				Double externalVoltage = status.ExternalVoltage;
				if (externalVoltage <= MIN_VOLTAGE)
				{
					externalVoltage = 0;
				}

				HubVoltage.UpdateRemoteState(externalVoltage);
				// CanOnOff depends on HubVoltage, so it is re-notified after every accepted
				// voltage report.
				OnPropertyChanged("CanOnOff");

				return true;
			}

			return false;
		}
		private Boolean UpdateGeneralLockingOperationHandler(DalroVio.Entities.Operation operation)
		{
			var updateGeneralLockingOperation = (UpdateGeneralLocking)operation;

			// The non-short-circuit | inside Aggregate makes every module handle the operation;
			// the result is true if at least one module accepts and the amplifier hook returned
			// true.
			return OnUpdateGeneralLockingOperation(updateGeneralLockingOperation) &&
				Modules.Aggregate(false, (current, module) => current | ((KModule)module)._UpdateGeneralLockingOperationHandler(updateGeneralLockingOperation));
		}

		/// <summary>
		/// Protected virtual handler of the update general locking operation, called by the <see cref="UpdateGeneralLockingOperationHandler"/> method.
		/// </summary>
		/// <param name="operation">The update general locking operation.</param>
		/// <returns>Wether the command was accepted or not</returns>
		protected virtual Boolean OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation)
		{
			InputGainLocking.UpdateRemoteState(operation.Parameters.InputGain);
			OutputLocking.UpdateRemoteState(operation.Parameters.OutputSettings);
			MiscellaneousLocking.UpdateRemoteState(operation.Parameters.MiscellaneousSettings);
			this.InputRouting.UpdateRemoteLocking(operation.Parameters.InputRouting);

			// The old zero test uses the editable code and the new one the remote code; the XOR is
			// true only when exactly one is zero, for example 0 then 1234 raises the notification
			// while 1234 then 4321 does not.
			Boolean isOldGeneralLockCodeZero = GeneralLockCode.EditableState == 0;
			GeneralLockCode.UpdateRemoteState(operation.Parameters.GeneralLockCode);

			if ((GeneralLockCode.RemoteState == 0) ^ isOldGeneralLockCodeZero)
			{
				OnPropertyChanged("IsGeneralPresetLocked");
			}

			return true;
		}

		private Boolean UpdateLockStatusOperationHandler(DalroVio.Entities.Operation operation)
		{
			var getLockStatus = (DalroVio.Audio.Common.Operations.KFRONT.GetLockStatus)operation;
			if (getLockStatus != null)
			{
				// A lock state of 1 takes the reported locked section size; any other state means
				// no slots are locked.
				LockedPresets= getLockStatus.LockState == 1 ? getLockStatus.LockedSectionSize : 0;
				return true;
			}
			return false;
		}

		private Boolean UpdateGroupsDataOperationHandler(DalroVio.Entities.Operation operation)
		{
			var updateGroupsDataOperation = (DalroVio.Audio.Common.Operations.Grouping.UpdateGroupsData)operation;

			return OnUpdateGroupsDataOperation(updateGroupsDataOperation);
		}

		protected virtual Boolean OnUpdateGroupsDataOperation(DalroVio.Audio.Common.Operations.Grouping.UpdateGroupsData operation)
		{
			return true;
		}

		private Boolean UpdateBaseGroupDataOperationHandler(DalroVio.Entities.Operation operation)
		{
			var updateBaseGroupDataOperation = (DalroVio.Audio.Common.Operations.Grouping.UpdateBaseGroupData)operation;

			return OnUpdateBaseGroupDataOperation(updateBaseGroupDataOperation);
		}

		protected virtual Boolean OnUpdateBaseGroupDataOperation(DalroVio.Audio.Common.Operations.Grouping.UpdateBaseGroupData operation)
		{
			return true;
		}

		//KFront currentPresetNameUpdate
		private Boolean UpdatePresetNameOperationHandler(DalroVio.Entities.Operation operation)
		{
			var updatePresetNameOperation = (DalroVio.Audio.Common.Operations.KFRONT.UpdatePresetName)operation;

			return OnUpdatePresetNameOperation(updatePresetNameOperation);
		}

		/// <summary>
		/// Only slot 255 updates the current preset name; the modified flag is taken from any
		/// report.
		/// </summary>
		protected virtual Boolean OnUpdatePresetNameOperation(DalroVio.Audio.Common.Operations.KFRONT.UpdatePresetName operation)
		{
			if (operation.Id == 255)
			{
				CurrentPresetName.UpdateRemoteState(operation.Name);
			}
			CurrentPresetModified.UpdateRemoteState(operation.IsCurrentPresetModified);
			return true;
		}

		#endregion

		private IEnumerable<IComponentContainer> GetBaseChildren()
		{
			return base.GetChildren();
		}

		/// <summary>
		/// Base children first, then the board object, so the board takes part in whatever walks
		/// the child containers.
		/// </summary>
		protected override IEnumerable<IComponentContainer> GetChildren()
		{
			foreach (var child in GetBaseChildren())
			{
				yield return child;
			}
			yield return KAESOP;
		}

		private IEnumerable<IComponent> GetBaseComponents()
		{
			return base.GetComponents();
		}

		/// <summary>
		/// The order here is the order in which callers see the components after the base ones;
		/// Touched is not listed.
		/// </summary>
		protected override IEnumerable<IComponent> GetComponents()
		{
			foreach (var component in GetBaseComponents())
			{
				yield return component;
			}

			yield return Auxiliary5Voltages;
			yield return HubVoltage;
			yield return InputRouting;
			yield return MainsCurrent;
			yield return MainsVoltage;
			yield return MaxMainsCurrent;
			yield return ShowName;
			yield return InputGainLocking;
			yield return OutputLocking;
			yield return MiscellaneousLocking;
			yield return GeneralLockCode;
			yield return KAESOPBackupSignalNeed;
			yield return OnOffHardware;
			yield return CurrentPresetName;
			yield return CurrentPresetModified;
		}
		#endregion

		#region Associated Methods

		/// <summary>
		/// Same component as OnOff, exposed under another name.
		/// </summary>
		public RemoteableComponent<Boolean> IsTurnedOn
		{
			get
			{
				return OnOff;
			}
		}

		public Boolean CanOnOff
		{
			get
			{
				// Needs an active link and a hub voltage of at least 5.5; since
				// OnUpdateVoltagesOperation stores 0 for values at or below 5.5, any value that
				// passes is above it.
				return LinkState == LinkState.Active && HubVoltage.RemoteState >= MIN_VOLTAGE;
			}
		}
		#endregion Associated Methods

		#region ISupportPresetLoad Members
		/// <summary>
		/// The number is cast to a byte, so it must fit in 0 to 255; the empty name is not used by
		/// the load command.
		/// </summary>
		public void PresetLoad(Int32 presetNumber)
		{
			PresetEntry preset = new PresetEntry(MemoryTypeEnum.Flash, (Byte)presetNumber, String.Empty);
			PresetLoad(preset);
		}

		public void PresetLoad(PresetEntry preset)
		{
			// Loads the preset and reads base values in one command; the second argument is passed
			// to InvokeCommand as is.
			InvokeCommand(new LoadPresetAndReadBaseValues(preset.MemoryType, preset.Id), true);
		}

		public Boolean CanPresetLoad(Int32 presetNumber)
		{
			// Only the upper bound against the family's preset count is checked, together with the
			// link state.
			Int32 maxNumberOfPresets = Model.DeviceFamily.GetMaxNumberOfPresets();
			return presetNumber <= maxNumberOfPresets && IsLinkActive;
		}

		public void OnPresetLoading(PresetEntry preset) { }

		public void OnPresetLoading(int presetNumber) { }

		public void OnPresetLoaded(PresetEntry preset, Boolean result) { }
		#endregion

		#region ISupportPresetSave Members
		public Boolean CanPresetSave(Int32 presetNumber, Int32 moduleId = 0)
		{
			Int32 maxNumberOfPresets = Model.DeviceFamily.GetMaxNumberOfPresets();
			return presetNumber <= maxNumberOfPresets && IsLinkActive;
		}

		/// <summary>
		/// Saves into flash under the current PlayingPresetName, and does nothing when
		/// CanPresetSave rejects the number.
		/// </summary>
		public void PresetSave(Int32 presetNumber)
		{
			if (CanPresetSave(presetNumber))
			{
				PresetEntry preset = new PresetEntry(MemoryTypeEnum.Flash, (Byte)presetNumber, String.Empty);
				preset.Name = PlayingPresetName;
				PresetSave(preset);
			}
		}
		/// <summary>
		/// <see cref="EnhancedSaveCurrentPreset"/>
		/// </summary>
		public void PresetSave(PresetEntry preset)
		{
			// Attenuations are negated into shorts, so an attenuation of 6 is saved as -6; both
			// channels' base mute states go with it.
			InvokeCommand(new EnhancedSaveCurrentPreset(preset.MemoryType, preset.Id, preset.Name,
					(short)-((KChannel)Modules[0].Channels[0]).OutputAttenuation.BaseEditableState,
					Modules[0].Channels[0].Mute.BaseEditableState,
					(short)-((KChannel)Modules[0].Channels[1]).OutputAttenuation.BaseEditableState,
					Modules[0].Channels[1].Mute.BaseEditableState
			),
					m_InvokeDelay);
		}

		public void OnPresetSaving(PresetEntry preset) { }

		public void OnPresetSaving(int presetNumber) { }

		public void OnPresetSaved(PresetEntry preset, Boolean result) { }

		#endregion

		/// <summary>
		/// Without the board, input routing and any entry whose description contains KAESOP are set
		/// to resync and removed before the base sees the list; looping over a copy allows removal
		/// from the live list.
		/// </summary>
		protected override void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
		{
			foreach (DesynchronizationEntry deSyncEntry in desynchronizedEntries.ToArray())
			{
				if (!HasKAESOP)
				{
					if (deSyncEntry.Description.EndsWith(InputRoutingStateDescriptor.Instance.Name) ||
						deSyncEntry.Description.ToUpper().Contains("KAESOP"))
					{
						deSyncEntry.Component.SetSynchronization(StateSynchronization.Resync);
						desynchronizedEntries.Remove(deSyncEntry);
					}
				}

			}
			base.DesynchronizedComponentConfirmation(desynchronizedEntries);
		}

		public Boolean CanPresetLock()
		{
			return true;
		}

		/// <summary>
		/// Slots are numbered from 0, so with LockedPresets 3, ids 0, 1 and 2 are locked and 3 is
		/// not; without slot-locking firmware nothing is reported locked.
		/// </summary>
		public Boolean PresetIsLocked(Int32 moduleId, Int32 presetId)
		{
			if(SupportsPresetSlotLocking && (presetId+1)<=LockedPresets)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Import is not available through this interface: both PresetImport overloads throw
		/// NotImplementedException, although the CanPresetImport overloads return true.
		/// </summary>
		public void PresetImport(PresetEntry preset)
		{
			throw new NotImplementedException("KSeries must be converted into IPresetManageable");
		}

		public Boolean CanPresetImport()
		{
			return true;
		}
		public Boolean CanPresetImport(int moduleIndex)
		{
			return true;
		}

		public Boolean CanPresetImport(int moduleIndex, int slotIndex)
		{
			return true;
		}

		public void PresetImport(PresetEntry preset, String presetUnlockingPassword)
		{
			throw new NotImplementedException("KSeries must be converted into IPresetManageable");
		}
		/// <summary>
		/// After the base applies the status, a stored device name makes the playing name "Copy of
		/// X" for a SetCopy operation and "Imported from X" for any other operation.
		/// </summary>
		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			base.SetStatus(status, operation);
			if(status.Registry.ContainsKey("Amplifier_Currentdevicename"))
			{
				PlayingPresetName = String.Format("{1} {0}", status.Registry["Amplifier_Currentdevicename"],
					(operation == StatusOperation.SetCopy) ? "Copy of" : "Imported from");
			}
		}

		public Boolean IsPresetManagementAvailable
		{
			get
			{
				// Preset management needs the software on/off state, the hardware on state and an
				// active link all at once.
				return OnOff.RemoteState && OnOffHardware.RemoteState && IsLinkActive;
			}
		}

		#region IProvideMainsLimit Members

		public IRemoteableComponent<Double> MainsCurrentLimit
		{
			// The limit exposed to mains-limit consumers is the same editable component as
			// MaxMainsCurrent.
			get { return MaxMainsCurrent; }
		}

		#endregion

		#region ISupportTuneSystemTest Members

		#region IProvideWsMutes Members

		IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes
		{
			// Collects every channel of every module that implements ISupportWsMute; channels that
			// do not are skipped.
			get { return Modules.SelectMany(module => module.Channels.OfType<ISupportWsMute>()); }
		}
		public IHaveNetworkConfig NetworkConfig
		{
			get
			{
				// The board object serves as network configuration only when it is assumed present
				// and the amplifier is addressed over Ethernet.
				if (HasKAESOP && CommunicationAddress != null && CommunicationAddress.AddressType == CommunicationAddressType.Ethernet)
				{
					return KAESOP;
				}
				return null;
			}
		}
		#endregion

		#region Mains

		protected override void disposeComponentsWrappers()
		{
			base.disposeComponentsWrappers();
			m_testSysMutes.DisposeAllThenClear();
		}

		/// <summary>
		/// Fills the mute list before raising TuneSystemTestMutes so listeners read the new
		/// contents.
		/// </summary>
		protected override void initializeComponentsWrappers()
		{
			base.initializeComponentsWrappers();
			InitializeTestSysMutes(m_testSysMutes);
			OnPropertyChanged("TuneSystemTestMutes");
		}

		/// <summary>
		/// Adds one wrapper per channel for every module, keyed by the channel's global index and
		/// selectable and groupable as that channel.
		/// </summary>
		protected virtual void InitializeTestSysMutes(List<MuteComponentWrapper> wrapperList)
		{
			foreach (var module in this.Modules)
			{
				wrapperList.AddRange(
					module.Channels.Select(channel => new MuteComponentWrapper(channel.Mute, channel, channel.GlobalIndex)
					{
						ItemToSelect = channel,
						Groupable = channel
					})
				);
			}
		}

		public IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes
		{
			get { return m_testSysMutes.AsReadOnly(); }
		}

		public Int32 TuneSystemTestMutesCount
		{
			get { return m_testSysMutes.Count; }
		}
		#endregion
		/// <summary>
		/// The signal generator members do nothing, matching SupportSignalGenerator being false.
		/// </summary>
		public void EnableSignalGenerator()
		{
		}

		public void DisableSignalGenerator()
		{
		}
		public void SetSignalGain(double value)
		{
		}
		public Boolean SupportSignalGenerator
		{
			get { return false; }
		}
		#endregion


		#region Workspace Mains


		IRemoteComponent<Double> ISupportWorkspaceMainsControl.MainsCurrent { get { return MainsCurrent; } }

		IRemoteComponent<Double> ISupportWorkspaceMainsControl.MainsVoltage { get { return MainsVoltage; } }

		/// <summary>
		/// No power component is provided for workspace mains control.
		/// </summary>
		IRemoteComponent<Double> ISupportWorkspaceMainsControl.Power { get { return null; } }

		/// <summary>
		/// Detaches the temperature and touched handlers before the base disposes the components
		/// they point to.
		/// </summary>
		protected override void DisposeComponents()
		{
			if (Modules != null)
			{
				foreach (Module module in Modules)
				{
					module.Temperature.PropertyChanged -= ModuleTemperature_PropertyChanged;
				}
			}
			Touched.PropertyChanged -= Touched_PropertyChanged;
			base.DisposeComponents();
		}
		#endregion

		#region ISupportMainOutputMeters Members
		/// <summary>
		/// One voltage meter wrapper per channel of every module, tagged with the channel's global
		/// index.
		/// </summary>
		protected override void InitializeMainOutputMeters(List<MeterComponentWrapper> wrapperList)
		{
			foreach (Module mod in this.Modules)
			{
				wrapperList.AddRange(mod.Channels.Select(channel => new MeterComponentWrapper(((KChannel)channel).VoltageMeter, channel.GlobalIndex)));
			}
		}
		#endregion

		public IRemoteComponent<Double> MainsCurrentGainReduction
		{
			get;
			private set;
		}
		public IRemoteComponent<int> MainsPhases
		{
			get;
			private set;
		}

		/// <summary>
		/// Builds one plot panel per module, titled from the user-facing channel indexes joined by
		/// a dash, for example "CH 1-2", with a temperature group and one group per channel.
		/// </summary>
		public IList<PlotWrapper> GeneratePlotWrappers()
		{
			List<PlotWrapper> plotWrappers = new List<PlotWrapper>();
			foreach (Module module in Modules)
			{
				PlotWrapper plotWrapper = new PlotWrapper("CH " + String.Join("-", module.Channels.Select(c => c.GlobalIndexForUser)));
				PlotGroup temperatureGroup = new PlotGroup("", Colors.White);
				temperatureGroup.Add(new PlotItem(LocalizationManager.GetResource<String>(AudioCommonTextKeys.Temperature.LocalizationSource, AudioCommonTextKeys.Temperature.Key), module.Temperature, Color.FromRgb(222, 182, 0)));

				plotWrapper.Add(temperatureGroup);

				foreach (KChannel ch in module.Channels)
				{
					// The channel colour is picked from the primary channel colours by the
					// channel's global index.
					Color channelColor = (Color)IndexToElementAtConverter.Default.Convert(ch.GlobalIndex, typeof(Color), Common.Windows.Resources.ChannelColors.ChannelPrimaryColors, System.Globalization.CultureInfo.InvariantCulture);

					PlotGroup channelGroup = new PlotGroup(LocalizationManager.GetResource<String>(AudioCommonTextKeys.Channel.LocalizationSource, AudioCommonTextKeys.Channel.Key) + " " + ch.GlobalIndexForUser.ToString(), channelColor);

					PlotItem voltagePlotItem = new PlotItem(LocalizationManager.GetResource<String>(AudioCommonTextKeys.OutputVoltage.LocalizationSource, AudioCommonTextKeys.OutputVoltage.Key), ch.OutputVoltage, Colors.CornflowerBlue);
					channelGroup.Add(voltagePlotItem);
					channelGroup.Add(new PlotItem(LocalizationManager.GetResource<String>(AudioCommonTextKeys.OutputCurrent.LocalizationSource, AudioCommonTextKeys.OutputCurrent.Key), ch.OutputCurrent, Colors.Magenta));

					// Power axis maximum from the voltage generator's maximum: for a maximum of
					// 141, 141 / 1.41 = 100, squared 10000, halved 5000, divided by 1000 gives 5
					// kW.
					Double maxPower = Math.Round(Math.Pow(voltagePlotItem.Generator.Max / 1.41, 2) / 2 / 1000);

					// Power is computed per sample as 0.5 x current x voltage / 1000, so 10 A at
					// 200 V plots as 1 kW.
					channelGroup.Add(new PlotItem(LocalizationManager.GetResource<String>(AudioCommonTextKeys.OutputPower.LocalizationSource, AudioCommonTextKeys.OutputPower.Key), new AdvancedHistoryGenerator(ch.OutputCurrent, ch.OutputVoltage, (a, b) => 0.5 * a * b / 1000, 0, maxPower, UnitMeasure.KiloWatt),
						Colors.SteelBlue));
					// Impedance history is plotted on a fixed 0 to 25 range.
					channelGroup.Add(new PlotItem(LocalizationManager.GetResource<String>(AudioCommonTextKeys.AvgLoadImpendance.LocalizationSource, AudioCommonTextKeys.AvgLoadImpendance.Key), new HistoryGenerator<Double>(ch.LoadImpedance, 0, 25),
						Colors.DarkCyan));
					plotWrapper.Add(channelGroup);
				}

				plotWrappers.Add(plotWrapper);
			}

			return plotWrappers;
		}

		public PlotGroup GenerateCommonPlotGroup()
		{
			// This amplifier supplies no shared plot group.
			return null;
		}
		public RemoteComponent<Double> Temperature
		{
			get;
			private set;
		}
		bool IProvideTemperature.TempProtection
		{
			get
			{
				// Protection is reported from 70 upward, the same point where TempState turns Med.
				return Temperature.RemoteState >= KAmplifier.TemperatureLowThreshold;
			}
		}
		TemperatureState IProvideTemperature.TempState
		{
			get
			{
				// 80 and above maps to Alarm, 70 up to 80 maps to Med (the warning band), and
				// anything lower is Low, as for the modules.
				if (Temperature.RemoteState >= KAmplifier.TemperatureHighThreshold)
					return TemperatureState.Alarm;
				else if (Temperature.RemoteState >= KAmplifier.TemperatureLowThreshold)
					return TemperatureState.Med;
				else
					return TemperatureState.Low;
			}
		}
		/// <summary>
		/// The interface's warning threshold is the class's Low value (70), its low threshold the
		/// Min value (65) and its alarm threshold the High value (80).
		/// </summary>
		double IProvideTemperatureThresholds.TemperatureWarningThreshold
		{
			get
			{
				return KAmplifier.TemperatureLowThreshold;
			}
		}
		double IProvideTemperatureThresholds.TemperatureLowThreshold
		{
			get
			{
				return KAmplifier.TemperatureMinThreshold;
			}
		}
		double IProvideTemperatureThresholds.TemperatureAlarmThreshold
		{
			get
			{
				return KAmplifier.TemperatureHighThreshold;
			}
		}
	}
}
