/*
 * Models a two-channel amplifier with onboard DSP, layered on the base amplifier: it adds DSP
 * enable, a common preset lock code and a backup-signal flag, and firmware-gated feature flags.
 * Initialization and realignment extend the base command lists with status reads and writes for
 * the common block and channels A and B. Incoming operations from the device are routed by channel
 * index to the first module's KDSPChannel objects, or to the modules in turn. A 16-bit
 * modification counter, shared under a lock, decides when device status may overwrite the DSP
 * states. Local edits move that counter ahead, so older status reports are ignored until the
 * device catches up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.Grouping;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Commands.KDSP;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Common.Operations.Grouping;
using DalroVio.Audio.Common.Operations.IEC60849;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Models.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Network;
using DalroVio.Threading;
using DalroVio.Utilities;
using IComponent = DalroVio.Entities.Components.IComponent;
using GetMeters = DalroVio.Audio.Common.Commands.KDSP.GetMeters;
using GetStatus = DalroVio.Audio.Common.Commands.KDSP.GetStatus;
using UpdateMeters = DalroVio.Audio.Common.Operations.KDSP.UpdateMeters;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class KDSPAmplifier : KAmplifier, 
        ISupportBypassInputEq,
        ILogMeasures,
		IGroupableEntity
	{
	    private const bool RESET_DEADLINE = false;
	    /// <summary>
	    /// Guards m_KSDPModificationsCounter; every read, write, increment and comparison of the
	    /// counter takes this lock, because status handlers and command invocations can touch it
	    /// from different threads.
	    /// </summary>
	    private readonly object m_KDSPModificationSyncRoot;
	    /// <summary>
	    /// Last accepted DSP modification counter; null means no counter is known, and in that
	    /// state any incoming status is accepted.
	    /// </summary>
	    private ushort? m_KSDPModificationsCounter;
	    /// <summary>
	    /// Time the DSP states were last taken from a status report; it matters only when
	    /// GetMaximumRefreshDelay returns a value.
	    /// </summary>
	    private DateTime m_LastKDSPRefresh;
		/// <summary>
		/// Default delay for the counter-updating invoke overloads and the lock code setter.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);

		#region [Entities' Properties]

		/// <summary>
		/// Follows CommonLockCode.IsLocked; OnCommonLockCodePropertyChanged and
		/// OnUpdateGeneralLockingOperation raise change notifications for it.
		/// </summary>
		public bool IsCommonPresetLocked => CommonLockCode.IsLocked;
		public RemoteableLockerComponent<ushort> CommonLockCode { get; private set; }

		public override bool HasKDSP => true;

		// KDSP Component
		public RemoteableComponent<bool> DSPEnable { get; private set; }

		/// <summary>
		/// While the firmware version is null or Empty, the feature is reported as available; once
		/// a version is known, it is compared against the static threshold further down. For
		/// example, firmware 3.26.3 gives false and 3.26.4 gives true.
		/// </summary>
		public bool HasInputEqualizer
		{
			get
			{
				return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty ||
				       FirmwareVersion.Version >= SupportsInputEqualizerKDSPFirmwareVersion;
			}
		}

		public bool SupportsCustomFIR
		{
			get
			{
				return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty ||
				       FirmwareVersion.Version >= SupportsCustomFIRFilterKDSPFirmwareVersion;
			}
		}

		/// <summary>
		/// Same rule with threshold 4.3.2: firmware 4.3.1 gives false, so
		/// DesynchronizedComponentConfirmation drops GPO desynchronizations and
		/// CanInvokeGetIEC60849 refuses the command.
		/// </summary>
		public bool SupportsIEC60849AndGlobalDelay
		{
			get
			{
				return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty ||
				       FirmwareVersion.Version >= SupportsIEC60849AndGlobalDelayKDSPFirmwareVersion;
			}
		}

		public bool SupportsEnhancedPowerLimiterFeatures
		{
			get
			{
				return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty ||
				       FirmwareVersion.Version >= SupportsEnhancedPowerLimiterFeaturesKDSPFirmwareVersion;
			}
		}

		/// <summary>
		/// Threshold comes from SupportsEnhancedChannelSourceModesKDSPFirmwareVersion, which is the
		/// same 5.0.0 used for the enhanced custom FIR features.
		/// </summary>
		public bool SupportsEnhancedChannelSourceModes
		{
			get
			{
				return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty ||
				       FirmwareVersion.Version >= SupportsEnhancedChannelSourceModesKDSPFirmwareVersion;
			}
		}

		public bool SupportsEnhancedCustomFIRFeatures
		{
			get
			{
				return FirmwareVersion == null || FirmwareVersion == FirmwareVersion.Empty ||
				       FirmwareVersion.Version >= SupportsEnhancedCustomFIRFeaturesKDSPFirmwareVersion;
			}
		}

		public RemoteComponent<bool> KDSPBackupSignalNeed { get; private set; }

		/// <summary>
		/// Returns null, so the elapsed-time branch in OnUpdateStatusOperation never applies and
		/// only CheckKDSPCanModify decides whether DSP states are refreshed.
		/// </summary>
		private static TimeSpan? GetMaximumRefreshDelay()
		{
			return null;
		}

		#endregion


		#region [Entities' Properties: Interfaces]


		#region [Entities' Properties: ISupportBypassInputEq]

		/// <summary>
		/// Both bypass members cast Modules[0] to KDSPModule, relying on the first module being the
		/// one built by the constructor.
		/// </summary>
		public RemoteableComponent<bool> SupportBypassInputEq => ((KDSPModule)Modules[0]).InputProcessingEnable;

		public bool CanBypassInputEq => ((KDSPModule)Modules[0]).InputProcessingEnable.EditableLocking ==
		                                LockingType.Unlocked;

		#endregion


		#region [Entities' Properties: DSP Status]

		public IRemoteComponent<bool> IsDspEnabled => DSPEnable;

		#endregion


        #endregion


        #region [Constructors]	

        /// <summary>
        /// Builds exactly one KDSPModule with two KDSPChannel objects; code throughout this class
        /// indexes Modules[0] and Channels[0] and [1] on the basis of this layout.
        /// </summary>
        public KDSPAmplifier(BaseKDSPModel model, Guid? id)
			: this(model, id, 
				    new[] 
					{ 
						new KDSPModule(new[]
						{
							new KDSPChannel(),
							new KDSPChannel()
						}) 
					})
		{ }

        #endregion


        #region [Entities' Methods]

        private IEnumerable<IComponent> GetBaseComponents() { return base.GetComponents(); }
        /// <summary>
        /// Lazily yields all base components and then the three components added here, so anything
        /// enumerating components also covers DSPEnable, CommonLockCode and KDSPBackupSignalNeed.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
		{
			foreach (IComponent component in GetBaseComponents())
				yield return component;

			// KDSP Component
			yield return DSPEnable;
			yield return CommonLockCode;
			yield return KDSPBackupSignalNeed;
		}

        private IEnumerable<AlarmSentry> GetBaseAlarmsSentries() { return base.GetAlarmsSentries(); }
        /// <summary>
        /// For each KDSPChannel in any module, adds four alarm sentries over its GPO alarm flags,
        /// all carrying the same localized GPIO alarm text. With the two channels built by the
        /// constructor, this adds eight sentries after the base ones.
        /// </summary>
        public sealed override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            foreach (AlarmSentry alarmSentry in GetBaseAlarmsSentries())
            {
                yield return alarmSentry;
            }

            foreach (KDSPChannel channel in Modules.SelectMany(x => x.Channels).OfType<KDSPChannel>())
            {
                yield return new AlarmSentry(channel.Gpo.ToneInVoltageAlarm, AlarmSentry.BoolEvaluator, LocalizationManager.GetResource<string>(TextKeysAudioModels.GpioAlarm));
                yield return new AlarmSentry(channel.Gpo.ToneOutCurrentAlarm, AlarmSentry.BoolEvaluator, LocalizationManager.GetResource<string>(TextKeysAudioModels.GpioAlarm));
                yield return new AlarmSentry(channel.Gpo.ToneOutVoltageAlarm, AlarmSentry.BoolEvaluator, LocalizationManager.GetResource<string>(TextKeysAudioModels.GpioAlarm));
                yield return new AlarmSentry(channel.Gpo.LoadImpedanceAlarm, AlarmSentry.BoolEvaluator, LocalizationManager.GetResource<string>(TextKeysAudioModels.GpioAlarm));
            }
        }

        /// <summary>
        /// The base components must exist first, because OnOff and OnOffHardware are subscribed to
        /// at the end of this method.
        /// </summary>
        protected override void InitializeComponents()
		{
			base.InitializeComponents();

			IComponentAwareEntityModel model = (IComponentAwareEntityModel)Model;

			// Edits to DSPEnable are sent through OnResynchronizeDSPEnable, which resends the
			// input routing together with the new enable value.
			DSPEnable = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<BooleanStateDetails>(DSPEnableStateDescriptor.Instance), OnResynchronizeDSPEnable);

            // The setter rebuilds the complete general locking parameter set and then overwrites
            // the common code with the incoming value, so the command carries that value whatever
            // EditableState holds at that moment.
            CommonLockCode = new RemoteableLockerComponent<ushort>(this, model.GetStateDetails<StateDetails<ushort>>(CommonLockCodeStateDescriptor.Instance),
                value =>
                {
                    GeneralLockingParametersCollection parameters = GetGeneralLockingParameters();
                    parameters.CommonLockCode = value;
                    
                    InvokeCommandAndUpdateCounter(new SetGeneralLocking(parameters), m_InvokeDelay, false);
                });

		    
		    KDSPBackupSignalNeed = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(
                KDSPNeedsBackupStateDescriptor.Instance));
            
		    // Forcing option to synchronize
			DSPEnable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		    // Both components request a synchronization on editable-state changes only when
		    // IsNotInitializing allows it, so values loaded during initialization do not trigger
		    // sends.
		    CommonLockCode.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

		    CommonLockCode.PropertyChanged += OnCommonLockCodePropertyChanged;
		    // Both power handlers react to PropertyChanging, so they see the new value before it
		    // is applied.
		    OnOff.PropertyChanging += OnOnOffPropertyChanging;
		    OnOffHardware.PropertyChanging += OnOnOffHardwarePropertyChanging;
        }

	    /// <summary>
	    /// Passes false to the base rather than the caller's showMessageBox. It then replays the
	    /// cached remote data of each channel's custom FIR layer and input equalizer, which the
	    /// base resynchronization does not cover.
	    /// </summary>
	    protected override void OnForceSynchronizeFromRemote(bool showMessageBox = false)
		{
			base.OnForceSynchronizeFromRemote(false);

			foreach (KDSPChannel channel in Modules.SelectMany(x => x.Channels).OfType<KDSPChannel>())
			{
				channel.OutputEqualizer.Layer.CustomFIR._ForceSynchronizeFromCachedRemote();
				channel.InputEqualizer._ForceSynchronizeFromCachedRemote();
			}
		}

        /// <summary>
        /// The custom FIR and input equalizer sync caches are cleared when a realign begins, so
        /// values cached before the realign are not replayed by OnForceSynchronizeFromRemote
        /// afterwards.
        /// </summary>
        protected override void OnRealignStarted(RealignStartedEventArgs args)
        {
            base.OnRealignStarted(args);

            foreach (KDSPChannel channel in Modules.SelectMany(x => x.Channels).OfType<KDSPChannel>())
            {
                channel.OutputEqualizer.Layer.CustomFIR._ClearSynchronizeCache();
                channel.InputEqualizer._ClearSynchronizeCache();
            }
        }

        /// <summary>
        /// Acts only when the remote power state is about to become true while the link is active
        /// and initialization is not running. The cast assumes the event carries typed boolean
        /// arguments whenever RemoteState is the property changing.
        /// </summary>
        private void OnOnOffPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
	    {
	        if (e.PropertyName.Equals(nameof(IRemoteComponent<bool>.RemoteState)))
	        {
	            var args = (PropertyChangingEventArgs<bool>) e;
	            if (IsLinkActive && !IsInitializing && args.NewValue)
	            {
	                RestartCommunicationLink();
                }
	        }
	    }

	    private void OnOnOffHardwarePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
	    {
	        if (e.PropertyName.Equals(nameof(IRemoteComponent<bool>.RemoteState)))
	        {
	            var args = (PropertyChangingEventArgs<bool>) e;
                if (IsLinkActive && !IsInitializing && args.NewValue)
                {
                    RestartCommunicationLink();
                }
            }
        }

	    /// <summary>
	    /// Pauses the link at once and resumes it on a delayed call 15 seconds later, giving the
	    /// unit time after power-on before traffic resumes.
	    /// </summary>
	    private void RestartCommunicationLink()
	    {
	        PauseCommunicationLink();
	        DelayedCall.Invoke(new ThreadStart(() => ResumeCommunicationLink(false, true)), TimeSpan.FromSeconds(15));
	    }

        /// <summary>
        /// All six feature flags are derived from FirmwareVersion, so each one gets a change
        /// notification here.
        /// </summary>
        protected override void OnFirmwareVersionChanged()
	    {
	        base.OnFirmwareVersionChanged();

	        OnPropertyChanged(nameof(HasInputEqualizer));
	        OnPropertyChanged(nameof(SupportsCustomFIR));
	        OnPropertyChanged(nameof(SupportsIEC60849AndGlobalDelay));
	        OnPropertyChanged(nameof(SupportsEnhancedPowerLimiterFeatures));
	        OnPropertyChanged(nameof(SupportsEnhancedCustomFIRFeatures));
	        OnPropertyChanged(nameof(SupportsEnhancedChannelSourceModes));
	    }

	    /// <summary>
	    /// Any DSPCommand is refused while the hardware power remote state is off; every other
	    /// command goes to the base check.
	    /// </summary>
	    public override bool CanInvokeCommand(Command command, out string reason)
		{
			if (command is DSPCommand && !OnOffHardware.RemoteState)
			{
				reason = "Command is a dsp command and the hw is off";
				return false;
			}

			return base.CanInvokeCommand(command, out reason);
		}

		/// <summary>
		/// Returning true without calling the base marks the aggregated operation as handled here.
		/// </summary>
		protected override bool OnAggregatedOperation(AggregatedOperation operation)
		{
			if (operation.Command != null)
			{
				// Commands that have to be handled as part of an aggregated operation
				if (operation.Command is GetGroupData || operation.Command is GetFilters || operation.Command is GetFilterCRC)
				{
					return true;
				}

				// Command, when failed, mustn't print a warning to the console
				if (operation.Command is GetCustomFilterTapsCRC)
				{
					return true;
				}

				// Commands that have to invoke an aggregated operation, with confirmation of each sub invocation, not considering only the main operation
				if (operation.Command is SetGroupData || operation.Command is GetReadings || operation.Command is GetMeters)
				{
					// Runs every sub-operation and stops at the first one that reports false; a
					// null result counts as not failed, so a sequence of null and true results
					// ends in true.
					foreach (Operation handledOperation in operation.Operations)
					{
						bool? result = Execute(handledOperation);
						if (result.HasValue && !result.Value)
							return false;
					}

					return true;
				}

				// Handle Set Custom Filter
				if (operation.Command is SetCustomFilter setOutputEquaFilter)
				{
					// Casts the command's channel to an index into the first module's channels,
					// lets that channel's custom FIR track the aggregated set, then falls through
					// to the base handling.
					int chIdx = (int)setOutputEquaFilter.Channel;
					KDSPChannel channel = (KDSPChannel)Modules[0].Channels[chIdx];
					channel.OutputEqualizer.Layer.CustomFIR._ReportFilterSet(operation);
				}
			}

			return base.OnAggregatedOperation(operation);
		}

		/// <summary>
		/// Iterates over a ToArray snapshot because entries are removed from the live list inside
		/// the loop.
		/// </summary>
		protected override void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
		{
			// If we are working on an amplifier that doesn't support this feature, we forcedly remove the desyncronization that causes the module info invalidation
			foreach (DesynchronizationEntry entry in desynchronizedEntries.ToArray())
			{
				// Only on firmware without IEC60849 support, entries whose descriptor is one of
				// the five GPO descriptor types are marked synchronized and removed before the
				// base sees the list.
				if (!SupportsIEC60849AndGlobalDelay && entry.Component != null &&
				    (entry.Component.StateDetails.Descriptor is GpoBooleanStateDescriptor ||
				     entry.Component.StateDetails.Descriptor is GpoVoltageStateDescriptor ||
				     entry.Component.StateDetails.Descriptor is GpoFrequencyStateDescriptor ||
				     entry.Component.StateDetails.Descriptor is GpoImpedanceStateDescriptor ||
				     entry.Component.StateDetails.Descriptor is GpoSpeedStateDescriptor))
				{
					entry.Component.SetSynchronization(StateSynchronization.Synchronized);
					desynchronizedEntries.Remove(entry);
				}
			}

			base.DesynchronizedComponentConfirmation(desynchronizedEntries);
		}

		private IEnumerable<Command> GetBaseRealignSubCommands() { return base.GetRealignSubCommands(); }

		/// <summary>
		/// Realignment writes, in this order, the base commands, then the common parameter block,
		/// then channel A from Channels[0] and channel B from Channels[1].
		/// </summary>
		protected override IEnumerable<Command> GetRealignSubCommands()
		{
			foreach (Command command in GetBaseRealignSubCommands())
				yield return command;

			yield return new SetStatus(ParametersSubset.Common, GetCommonParameters());
			yield return new SetStatus(ParametersSubset.ModuleChannelA, ((KDSPChannel)Modules[0].Channels[0])._GetChannelPresetParameters());
			yield return new SetStatus(ParametersSubset.ModuleChannelB, ((KDSPChannel)Modules[0].Channels[1])._GetChannelPresetParameters());
		}

		/// <summary>
		/// HasInputEqualizer depends on the firmware version, which can change when the link is set
		/// up or torn down, so bindings are notified in both cases.
		/// </summary>
		protected override void OnLinked(string entityId, string communicationId, string protocolId, bool linkActive)
		{
			base.OnLinked(entityId, communicationId, protocolId, linkActive);

            OnPropertyChanged(nameof(HasInputEqualizer));
		}

		protected override void OnUnlinked()
		{
			base.OnUnlinked();

            OnPropertyChanged(nameof(HasInputEqualizer));
		}

		/// <summary>
		/// Starts from the base locking set, adds the editable common lock code, and lets each
		/// KDSPModule add its own locking fields to the same collection.
		/// </summary>
		protected override GeneralLockingParametersCollection GetGeneralLockingParameters()
	    {
	        GeneralLockingParametersCollection parameters = base.GetGeneralLockingParameters();
	        parameters.CommonLockCode = CommonLockCode.EditableState;

	        foreach (KDSPModule module in Modules.OfType<KDSPModule>())
	        {
	            module._PopulateGeneralLockingParameters(parameters);
	        }

	        return parameters;
	    }

	    internal CommonParametersCollection _GetCommonParameters()
	    {
	        return GetCommonParameters();
	    }

	    /// <summary>
	    /// Takes the first module's preset parameters and adds the DSP input derived from the
	    /// editable input routing. IsDSPBypassed is the negation of DSPEnable, so an enabled DSP is
	    /// written as not bypassed.
	    /// </summary>
	    private CommonParametersCollection GetCommonParameters()
	    {
	        CommonParametersCollection parameters = ((KDSPModule)Modules[0])._GetModulePresetParameters();
			parameters.DSPInput = InputRouting.EditableState.AsDSPInput();
			parameters.IsDSPBypassed = !DSPEnable.EditableState;
			
			return parameters;
	    }

		internal CommonLockingParametersCollection _GetCommonLockingParameters()
		{
			return ((KDSPModule)Modules[0])._GetModuleLockingParameters();
		}

		/// <summary>
		/// Input routing and DSP enable always travel together in SetInputRouting; the two
		/// resynchronization handlers below build the same command, whichever of the two values
		/// changed.
		/// </summary>
		protected override Command GetInputRoutingCommand()
		{
			return new SetInputRouting(InputRouting.EditableState, DSPEnable.EditableState);
		}
		
		/// <summary>
		/// Channel input equalizers are told about the link before the base handler runs, while
		/// OnLinkDown runs the base handler first and then invalidates the DSP states.
		/// </summary>
		protected override void OnLinkUp()
		{
			foreach (KDSPChannel channel in Modules.SelectMany(x => x.Channels).OfType<KDSPChannel>())
			{
				channel.InputEqualizer._OnLinkUp();
			}

			base.OnLinkUp();
		}

		protected override void OnLinkDown()
		{
			base.OnLinkDown();

			DSPEnable.InvalidateRemoteState();
			CommonLockCode.InvalidateRemoteState();
			KDSPBackupSignalNeed.InvalidateRemoteState();
		}

		protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
		{
			base.OnInitializationSucceeded(args, wasDesynchronized);

			foreach (KDSPChannel channel in Modules.SelectMany(x => x.Channels).OfType<KDSPChannel>())
			{
				channel.OutputEqualizer.Layer.CustomFIR._InitializationCompleted();
			}
		}

		/// <summary>
		/// Wraps the full sub-command list, materialized with ToArray, in a single
		/// amplifier-specific initialization command.
		/// </summary>
		protected override Command GetInitializationCommand()
		{
			return new KDSPAmplifierInitializationCommand(this, GetInitializationSubCommands().ToArray());
		}

		private IEnumerable<Command> GetBaseInitializationSubCommands()	{ return base.GetInitializationSubCommands(); }

		/// <summary>
		/// After the base reads, status is fetched for the common block and channels A and B,
		/// matching the three blocks written during realignment.
		/// </summary>
		protected override IEnumerable<Command> GetInitializationSubCommands()
		{
			foreach (Command command in GetBaseInitializationSubCommands()) 
				yield return command;

			yield return new GetStatus(ParametersSubset.Common);
			yield return new GetStatus(ParametersSubset.ModuleChannelA);
			yield return new GetStatus(ParametersSubset.ModuleChannelB);
		}

		#region [Entities Methods: ISupportKDSP]
		
		private ushort? GetKDSPModificationsCounter()
		{
			lock (m_KDSPModificationSyncRoot)
			{
				return m_KSDPModificationsCounter;
			}
		}

        internal ushort? _GetKDSPModificationsCounter()
        {
            return GetKDSPModificationsCounter();
        }

		/// <summary>
		/// A non-null counter replaces the stored one only if the stored value compares strictly
		/// older, using WraparoundCompareTo rather than a plain comparison. A null stored value is
		/// always replaced, and passing null always clears the stored value.
		/// </summary>
		private void SetKDSPModificationsCounter(ushort? counter)
		{
			lock (m_KDSPModificationSyncRoot)
			{
				// The new counter is set only if
				// it is a newer one than the currently set
				// Since it is comparing UInt16 values
				// there is the wrap around problem
                if (!m_KSDPModificationsCounter.HasValue || !counter.HasValue ||
					m_KSDPModificationsCounter.Value.WraparoundCompareTo(counter.Value) < 0)
				{
					m_KSDPModificationsCounter = counter;
				}
			}
		}

		/// <summary>
		/// Advances the stored counter by one with wraparound after a local change is sent, putting
		/// it ahead of the device's last report. Status reports still carrying the older counter
		/// then fail CheckKDSPCanModify. Nothing happens while no counter is known.
		/// </summary>
		private void UpdateKDSPModificationCounter()
		{
			lock (m_KDSPModificationSyncRoot)
			{
				if (m_KSDPModificationsCounter.HasValue)
					m_KSDPModificationsCounter = m_KSDPModificationsCounter.Value.WraparoundIncrement();
			}
		}

        /// <summary>
        /// Clearing the counter to null makes the next status report pass CheckKDSPCanModify
        /// whatever counter it carries.
        /// </summary>
        protected override void AllowRemoteStatesRefresh()
        {
            base.AllowRemoteStatesRefresh();

            SetKDSPModificationsCounter(null);

            foreach (KDSPModule module in Modules.OfType<KDSPModule>())
            {
                module._AllowRemoteStatesRefresh();
            }
        }

        public DelayedInvokeResult InvokeCommandAndUpdateKDSPCounter(Command command)
		{
			return InvokeCommandAndUpdateKDSPCounter(command, m_InvokeDelay, false);
		}

		/// <summary>
		/// The counter is advanced only when the invoke result is Changed or Sent; any other result
		/// leaves it alone, so status reports keep refreshing the DSP states.
		/// </summary>
		public DelayedInvokeResult InvokeCommandAndUpdateKDSPCounter(Command command, TimeSpan delay, bool resetDeadline)
		{
			DelayedInvokeResult result = InvokeCommand(command, delay, resetDeadline);
			if (result == DelayedInvokeResult.Changed || result == DelayedInvokeResult.Sent)
				UpdateKDSPModificationCounter();

			return result;
		}
		#endregion

	    /// <summary>
	    /// Compares against the editable code, not the remote one, so a code typed locally but not
	    /// yet confirmed by the device already counts.
	    /// </summary>
	    public bool CheckCommonLockCode(ushort lockCode)
	    {
            return CommonLockCode.EditableState == lockCode;
	    }

	    /// <summary>
	    /// Skipped during initialization or when onboard groups are unsupported; otherwise the
	    /// command is sent with a one-second delay.
	    /// </summary>
	    public void SaveGroupOnBoard(ChannelIdentifier channel, ushort slot, GroupParametersCollection parameters, GroupFiltersParametersCollection filters)
	    {
	        if (!IsInitializing && SupportsGroupsOnboard)
            {
                InvokeCommand(new SetGroupData(channel, slot, parameters, filters), TimeSpan.FromSeconds(1), false, true);
            }
	    }

        #endregion


        #region [Entities' Methods: Resynchronization]

        protected override void OnResynchronizeInputRouting(InputRouting value)
        {
            InvokeCommandAndUpdateCounter(new SetInputRouting(value, DSPEnable.EditableState));
        }

        private void OnResynchronizeDSPEnable(bool value)
        {
            InvokeCommandAndUpdateCounter(new SetInputRouting(InputRouting.EditableState, value));
        }

	    /// <summary>
	    /// Only EditableState changes matter here, because IsCommonPresetLocked is derived from the
	    /// lock code's state.
	    /// </summary>
	    private void OnCommonLockCodePropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
	        if (e.PropertyName.Equals(nameof(IRemoteableComponent<ushort>.EditableState)))
	            OnPropertyChanged(nameof(IsCommonPresetLocked));
	    }

        #endregion


        #region [Operations' Handlers]

        /// <summary>
        /// Does nothing if the base rejects the status. Otherwise the DSP enable and backup-signal
        /// states are applied only when the reported counter is accepted; a status without that
        /// counter yields null, which is always accepted and clears the stored counter.
        /// </summary>
        protected override bool OnUpdateStatusOperation(UpdateStatus operation)
		{
			if (base.OnUpdateStatusOperation(operation))
			{
				AdvancedAudioDeviceStatus status = (AdvancedAudioDeviceStatus)operation.Status;

				ushort? newCounter = status.Counters.TryGetValue((byte)StatusCounters.KDSPModificationsCounter, out var counter) ? counter : null;

				TimeSpan? maximumRefreshDelay = GetMaximumRefreshDelay();

				// Update KDSPModificationsCounter when the "last refresh"-time delay exceeds the maximum refresh-time delay or the KDSPModificationsCounter can be modified
				if ((maximumRefreshDelay.HasValue && DateTime.Now - m_LastKDSPRefresh > maximumRefreshDelay.Value) || CheckKDSPCanModify(newCounter))
				{
					SetKDSPModificationsCounter(newCounter);

					m_LastKDSPRefresh = DateTime.Now;

					DSPEnable.UpdateRemoteState(status.IsDSPEnabled);
					KDSPBackupSignalNeed.UpdateRemoteState(status.IsKDSPBackupSignalNeeded);
				}

				// Returns true even when the DSP states were skipped because the counter was
				// stale, since the base part of the status was still handled.
				return true;
			}

			return false;
		}

        internal bool _CheckKDSPCanModify(ushort? counter)
        {
            return CheckKDSPCanModify(counter);
        }

        /// <summary>
        /// Same rule as SetKDSPModificationsCounter, except that it uses &lt;= instead of &lt;. A
        /// report whose counter compares equal to the stored one passes this check, yet does not
        /// replace the stored value.
        /// </summary>
        protected bool CheckKDSPCanModify(ushort? counter)
        {
            lock (m_KDSPModificationSyncRoot)
            {
                return !m_KSDPModificationsCounter.HasValue || !counter.HasValue || m_KSDPModificationsCounter.Value.WraparoundCompareTo(counter.Value) <= 0;
            }
        }

        /// <summary>
        /// Uses |= rather than || so that every KDSPModule handles the status, even after one of
        /// them has already asked for a report.
        /// </summary>
        private bool UpdateCommonStatusOperationHandler(Operation operation)
        {
            UpdateCommonStatus updateStatus = (UpdateCommonStatus)operation;

            if (OnUpdateCommonStatusOperation(updateStatus))
            {
                bool needReport = false;

                foreach (KDSPModule module in Modules.OfType<KDSPModule>())
                {
                    needReport |= module._UpdateCommonStatusOperationHandler(updateStatus);
                }

                return needReport;
            }

            return false;
        }

        /// <summary>
        /// Returning false from an override stops the common status from reaching the modules.
        /// </summary>
        protected virtual bool OnUpdateCommonStatusOperation(UpdateCommonStatus operation)
        {
            return true;
        }

        private bool UpdateChannelStatusOperationHandler(Operation operation)
        {
            UpdateChannelStatus updateStatus = (UpdateChannelStatus)operation;

            if (OnUpdateChannelStatusOperation(updateStatus))
            {
                bool needReport = false;

                foreach (KDSPModule module in Modules.OfType<KDSPModule>())
                {
                    needReport |= module._UpdateChannelStatusOperationHandler(updateStatus);
                }

                return needReport;
            }

            return false;
        }

        protected virtual bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
        {
            return true;
        }

        #endregion


        #region [Input Equalizer's Operations Handlers]

        /// <summary>
        /// AsIndex can give a value outside the first module's channel array; such operations are
        /// rejected with false before any cast or indexing.
        /// </summary>
        private bool UpdateInputEqualizerFilterOperationHandler(Operation operation)
        {
            UpdateFilter updateFilter = (UpdateFilter)operation;

            int channelIndex = updateFilter.Channel.AsIndex();

            if (channelIndex < 0 || channelIndex >= Modules[0].Channels.Length)
                return false;
            
	        KDSPChannel channel = (KDSPChannel) Modules[0].Channels[channelIndex];
            return channel.InputEqualizer._UpdateInputEqualizerFilterOperationHandler(updateFilter);
        }

        private bool UpdateInputEqualizerEnabledFiltersOperationHandler(Operation operation)
        {
            UpdateEnabledFilters updateEnabledFilters = (UpdateEnabledFilters)operation;

            int channelIndex = updateEnabledFilters.Channel.AsIndex();

            if (channelIndex < 0 || channelIndex >= Modules[0].Channels.Length)
                return false;
            
	        KDSPChannel channel = (KDSPChannel) Modules[0].Channels[channelIndex];
            return channel.InputEqualizer._UpdateInputEqualizerEnabledFiltersOperationHandler(updateEnabledFilters);
        }

        private bool UpdateInputEqualizerGainOperationHandler(Operation operation)
        {
            UpdateGain updateGain = (UpdateGain)operation;

            int channelIndex = updateGain.Channel.AsIndex();

            if (channelIndex < 0 || channelIndex >= Modules[0].Channels.Length)
                return false;
            
	        KDSPChannel channel = (KDSPChannel) Modules[0].Channels[channelIndex];
            return channel.InputEqualizer._UpdateInputEqualizerGainOperationHandler(updateGain);
        }

        private bool UpdateInputEqualizerDelayOperationHandler(Operation operation)
        {
            UpdateDelay updateDelay = (UpdateDelay)operation;

            int channelIndex = updateDelay.Channel.AsIndex();

            if (channelIndex < 0 || channelIndex >= Modules[0].Channels.Length)
                return false;

            KDSPChannel channel = (KDSPChannel) Modules[0].Channels[channelIndex];
            return channel.InputEqualizer._UpdateInputEqualizerDelayOperationHandler(updateDelay);
        }

        private bool UpdateInputEqualizerLayersModesOperationHandler(Operation operation)
        {
            UpdateLayersModes updateLayersModes = (UpdateLayersModes)operation;

            int channelIndex = updateLayersModes.Channel.AsIndex();

            if (channelIndex < 0 || channelIndex >= Modules[0].Channels.Length)
                return false;

            KDSPChannel channel = (KDSPChannel) Modules[0].Channels[channelIndex];
            return channel.InputEqualizer._UpdateInputEqualizerLayersModesOperationHandler(updateLayersModes);
        }

        #endregion


        #region [Locking Handlers]

        /// <summary>
        /// The result of the base handler is ignored and this method always returns true.
        /// </summary>
        protected override bool OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation)
	    {
	        base.OnUpdateGeneralLockingOperation(operation);

	        // Records whether the editable code was unlocked (zero) before the remote update. The
	        // XOR below then raises a notification when the new remote code's locked state differs
	        // from it. For example, editable 0 with remote becoming 1234 gives true XOR false, so
	        // a notification is raised.
	        bool unlocked = CommonLockCode.EditableState == 0;

	        CommonLockCode.UpdateRemoteState(operation.Parameters.CommonLockCode);

            if ((CommonLockCode.RemoteState == 0) ^ unlocked)
                OnPropertyChanged(nameof(IsCommonPresetLocked));

            return true;
        }

        #endregion


        #region [Meters' Handlers]

        /// <summary>
        /// Casts the command's channel directly to an index into the first module's channels and
        /// hands the meter update to that channel.
        /// </summary>
        private bool UpdateDSPMetersOperationHandler(Operation operation)
        {
            UpdateMeters updateMeters = (UpdateMeters)operation;

            KDSPChannel channel = (KDSPChannel) Modules[0].Channels[(int) updateMeters.Channel];
            return channel._UpdateDSPMetersOperationHandler(updateMeters);
        }

        #endregion


        #region [Custom Filters' Handlers]

        private bool UpdateCustomFilterParametersOperationHandler(Operation operation)
        {
            UpdateCustomFilterParameters updateCustomFilterParameters = (UpdateCustomFilterParameters)operation;

            KDSPChannel channel = (KDSPChannel)Modules[0].Channels[(int)updateCustomFilterParameters.Channel];
            return channel.OutputEqualizer.Layer._UpdateCustomFilterParametersOperationHandler(updateCustomFilterParameters);
        }

        private bool UpdateCustomFilterTapsOperationHandler(Operation operation)
        {
            UpdateCustomFilterTaps updateCustomFilterTaps = (UpdateCustomFilterTaps)operation;

            KDSPChannel channel = (KDSPChannel)Modules[0].Channels[(int)updateCustomFilterTaps.Channel];
            return channel.OutputEqualizer.Layer._UpdateCustomFilterTapsOperationHandler(updateCustomFilterTaps);
        }

	    /// <summary>
	    /// Always succeeds. Handling the operation lets the aggregated GetCustomFilterTapsCRC and
	    /// SetCustomFilter paths tell which command failed.
	    /// </summary>
	    private static bool UpdateCustomFiltersTapsCRCOperationHandler(Operation operation)
	    {
            // This needs to be handled in order to allow us to know which command had failed in a GetCustomFilterTapsCRC/SetCustomFilter
            return true;
        }

        #endregion


        #region [Grouping Filters Handlers]

        private bool UpdateGroupFiltersDataOperationHandler(Operation operation)
        {
            UpdateGroupFiltersData updateGroupFiltersData = (UpdateGroupFiltersData)operation;

            return OnUpdateGroupFiltersDataOperation(updateGroupFiltersData);
        }

	    /// <summary>
	    /// Default accepts group filter data without acting on it; derived classes can override
	    /// this.
	    /// </summary>
	    protected virtual bool OnUpdateGroupFiltersDataOperation(UpdateGroupFiltersData operation)
	    {
	        return true;
	    }

	    #endregion


        #region [IEC60849 Handlers]

        private bool UpdateParametersCRCOperationHandler(Operation operation)
	    {
	        UpdateParametersCRC crc = (UpdateParametersCRC) operation;
	        return ((KDSPChannel) Modules[0].Channels[crc.Channel.AsIndex()]).Gpo._UpdateParametersCRCOperationHandler(crc);
	    }

	    private bool UpdateParametersOperationHandler(Operation operation)
	    {
	        UpdateParameters updateParameters = (UpdateParameters) operation;
	        return
	            ((KDSPChannel) Modules[0].Channels[updateParameters.Channel.AsIndex()])._UpdateIEC60849ParametersOperationHandler(updateParameters);
	    }
	    
		/// <summary>
		/// Searches the channels of every module for the one whose DSP identifier matches the
		/// reading's channel. Because Select is lazy, FirstOrDefault runs the handler only for the
		/// first match, and the result is false if no channel matches.
		/// </summary>
		private bool UpdateReadingsOperationHandler(Operation operation)
		{
            UpdateReadings updateReadings = (UpdateReadings)operation;
            return Modules.SelectMany(module => module.Channels.OfType<KDSPChannel>().Where(channel => channel._GetDSPIdentifier() == updateReadings.Channel)).Select(channel => channel.Gpo._UpdateReadingsOperationHandler(updateReadings)).FirstOrDefault();
        }

        #endregion


        #region [Deprecation Control Helpers]

        /// <summary>
        /// Static gate for the DSP meters command. It passes only for a KDSPAmplifier that is
        /// neither initializing nor realigning and that has at least one ready module with a
        /// channel reporting signal presence.
        /// </summary>
        public static bool CanInvokeGetDSPMeters(Command command, ICommandProducer producer)
	    {
			// To verify the Update Meter command was not suppressed due to the need to update the firmware
			if (producer is KDSPAmplifier amp && !amp.IsInitializing && !amp.IsRealigning)
			{
				foreach (Module module in amp.Modules)
				{
					if (module.Ready.RemoteState && module.Channels.Any(channel => channel.SignalPresence.RemoteState))
						return true;
				}
			}

			return false;
        }

		/// <summary>
		/// Static gate for IEC60849 reads. It requires firmware support and the amplifier to be on
		/// in its editable state, its remote state and its hardware remote state, as well as not
		/// initializing or realigning.
		/// </summary>
		public static bool CanInvokeGetIEC60849(Command command, ICommandProducer producer)
		{
			// To verify the command was not suppressed due to the need to update the firmware
			return producer is KDSPAmplifier amp && !amp.IsInitializing && !amp.IsRealigning && amp.SupportsIEC60849AndGlobalDelay && amp.OnOff.EditableState && amp.OnOff.RemoteState && amp.OnOffHardware.RemoteState;
		}

		#endregion

		/// <summary>
		/// The custom FIR threshold reuses the base identification threshold, so both features
		/// switch on at the same firmware version.
		/// </summary>
		public static Version SupportsCustomFIRFilterKDSPFirmwareVersion => SupportsIdentificationKFRNTFirmwareVersion;

	    public static Version SupportsInputEqualizerKDSPFirmwareVersion => new Version(3, 26, 4);

        public static Version SupportsIEC60849AndGlobalDelayKDSPFirmwareVersion => new Version(4, 3, 2);

        public static Version SupportsEnhancedPowerLimiterFeaturesKDSPFirmwareVersion => new Version(5, 0, 0);

        public static Version SupportsEnhancedCustomFIRFeaturesKDSPFirmwareVersion => new Version(5, 0, 0);

        public static Version SupportsEnhancedChannelSourceModesKDSPFirmwareVersion => SupportsEnhancedCustomFIRFeaturesKDSPFirmwareVersion;


        #region [IGroupableEntity implementation]

        /// <summary>
        /// Only the first module's channels are exposed as groupables, and the count matches that
        /// same array.
        /// </summary>
        public IEnumerable<IGroupable> Groupables => Modules.First().Channels.AsEnumerable();
	    public int GroupablesCount => Modules.First().Channels.Length;

		public bool IsLoadingPreset { get; set; }
		#endregion

		/// <summary>
		/// Yields nothing, so no extra remote string components are added to the measure log.
		/// </summary>
		public IEnumerable<RemoteComponent<string>> GetLogMeasuresInfo()
	    {
	        yield break;
	    }

	    /// <summary>
	    /// Seven fixed headings plus six per KDSPChannel of the first module. With two channels
	    /// that is 19 headings, numbered Ch 1 and Ch 2 from the zero-based Index.
	    /// </summary>
	    public IEnumerable<string> GetLogMeasuresDescriptions()
	    {
	        yield return "Timestamp (yyyy-MM-ddTHH:mm:ss.fffZ)";
	        
            yield return "Amplifier name";
            yield return "Current preset";
            yield return "Temperature (°C)";
            yield return "Mains Current (Arms)";
            yield return "Mains Voltage (Vrms)";
            yield return "Protection (T/F)";

	        foreach (KDSPChannel channel in Modules[0].Channels.OfType<KDSPChannel>())
	        {
                yield return $"Output Voltage (VPeak) Ch {channel.Index + 1}";
                yield return $"Output Current (IPeak) Ch {channel.Index + 1}";
                yield return $"Output Power (VA) Ch {channel.Index + 1}";
	            yield return $"Real Power (W) Ch {channel.Index + 1}";
	            yield return $"Gain Reduction (dB) Ch {channel.Index + 1}";
	            yield return $"Load Impedance (Ohm) Ch {channel.Index + 1}";
	        }
	    }

	    /// <summary>
	    /// Yields no timestamp, so its values line up with the headings from "Amplifier name"
	    /// onward; with two channels that is 18 values.
	    /// </summary>
	    public IEnumerable<object> GetLogMeasures()
	    {
	        yield return RemoteableName.RemoteState;
	        yield return CurrentPresetName.RemoteState;
	        yield return Modules[0].Temperature.RemoteState;
	        yield return MainsCurrent.RemoteState;
	        yield return MainsVoltage.RemoteState;
            yield return IsProtectionActive();

	        foreach (KDSPChannel channel in Modules[0].Channels.OfType<KDSPChannel>())
	        {
                yield return channel.OutputVoltage.RemoteState;
                yield return channel.OutputCurrent.RemoteState;
                // Apparent power from peak values: peak voltage times peak current, halved, which
                // equals Vrms times Irms for a sine wave. For example, 100 V peak and 10 A peak
                // give 500 VA.
                yield return (channel.OutputVoltage.RemoteState * channel.OutputCurrent.RemoteState) / 2;
                yield return channel.Power.RemoteState;
	            yield return channel.GainReduction.RemoteState;
	            yield return channel.LoadImpedance.RemoteState;
            }
	    }

	    /// <summary>
	    /// Protection is active when any channel of the first module reports a protection.
	    /// </summary>
	    private bool IsProtectionActive()
	    {
	        return Modules[0].Channels.Any(ch => ch.Protection.RemoteState != ProtectionType.NoProtection);
	    }
    }
}
