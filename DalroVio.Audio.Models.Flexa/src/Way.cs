using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Grouping;
using DalroVio.Globalization.Extensions;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// One output channel of a Flexa amplifier: the output processing line (limiters, damping,
    /// pilot tone, meters) together with what the amplifier reports for the channel (alarms,
    /// protections, the capabilities the device declares for it) and the speaker it belongs to.
    /// A way can be bridged with the next one: the master then drives both channels and the
    /// slave is hidden.
    /// </summary>
    public class Way : OutputProcessingLine, ISpeakerable, IProvideImpedence, DalroVio.Entities.Interfaces.IProvideOverallMute
    {
        #region Fields

        private Speaker m_speaker;
        private Way m_bridgedWay;
        private bool m_isBridgeSlave;
        private bool m_isAssigned;
        private bool m_isImpedanceDiagnosisBusy;
        private ISpeakerWay m_linkedSpeakerWay;

        #endregion

        #region Constructors

        public Way(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }

        #endregion

        #region Components

        /// <summary>
        /// The way's state on the device (off, on, hidden...): IsVisible and IsOff follow it.
        /// </summary>
        public WayStateComponent State { get; private set; }

        /// <summary>
        /// Set when this way drives the next channel too (bridge master).
        /// </summary>
        public RemoteableComponent.WithCommand<bool> IsBridgeEnabled { get; private set; }

        public RemoteComponent<bool> ClipAlarm { get; private set; }
        public RemoteComponent<bool> IAuxAlarm { get; private set; }
        public RemoteComponent<bool> OtherAlarm { get; private set; }
        public RemoteComponent<bool> SoaThermalAlarm { get; private set; }
        public RemoteComponent<bool> TemperatureAlarm { get; private set; }
        public RemoteComponent<bool> VRailAlarm { get; private set; }
        public RemoteComponent<bool> LowLoadProtection { get; private set; }
        public RemoteComponent<bool> ThermalProtection { get; private set; }
        public RemoteComponent<bool> ProtectionUnrecoverable { get; private set; }

        /// <summary>
        /// The code the device gives for why the channel is muted (0: not muted by the device).
        /// </summary>
        public RemoteComponent<int> MuteAlarmCode { get; private set; }

        /// <summary>
        /// Whether the device can run an auto setup on this channel now.
        /// </summary>
        public RemoteComponent<bool> IsAutosetuppable { get; private set; }

        // What the device declares for this channel.
        public RemoteableComponent<bool> SupportsDamping { get; private set; }
        public RemoteableComponent<bool> SupportsCurrentLimiter { get; private set; }
        public RemoteableComponent<bool> SupportsTruePowerLimiter { get; private set; }
        public RemoteableComponent<bool> SupportsDiagnostic { get; private set; }
        public RemoteableComponent<bool> SupportsLiveImpedance { get; private set; }
        public RemoteableComponent<bool> SupportsClipLimiter { get; private set; }
        public RemoteableComponent<bool> SupportsNominalImpedanceDetection { get; private set; }
        public RemoteableComponent<bool> SupportsVPeakLimiter { get; private set; }
        public RemoteableComponent<bool> SupportsVRmsLimiter { get; private set; }
        public RemoteableComponent<bool> SupportsLoadMonitor { get; private set; }

        /// <summary>
        /// The dynamic equalizer of the way; null on models without one.
        /// </summary>
        public DynamicEQ DynamicEq { get; private set; }

        /// <summary>
        /// The name of the amplifier the way drives, as the speaker preset's routing layout names it.
        /// </summary>
        public EditableComponent<string> ConnectedAmplifier { get; private set; }

        /// <summary>
        /// The output configuration (connector, wiring) of the way, as the routing layout names it.
        /// </summary>
        public EditableComponent<string> OutputConfiguration { get; private set; }

        /// <summary>
        /// The position of the way within its speaker preset (0 for the first way of the preset,
        /// 999 and up for bridge slaves, as a routing layout numbers them).
        /// </summary>
        public EditableComponent<int> SpeakerPresetCustomIndex { get; private set; }

        /// <summary>
        /// The rated power (power, impedance and taps) of the speaker way this channel drives.
        /// </summary>
        public Blocks.RatedPower RatedPower { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// The speaker the way is assigned to by the internal routing; null while unassigned.
        /// </summary>
        public Speaker Speaker
        {
            get { return m_speaker; }
            internal set
            {
                if (ReferenceEquals(m_speaker, value))
                    return;

                m_speaker = value;
                OnPropertyChanged(nameof(Speaker));
                OnPropertyChanged(nameof(Groupable));
            }
        }

        /// <summary>
        /// The way this one is bridged with: the slave for a master, the master for a slave.
        /// </summary>
        public Way BridgedWay
        {
            get { return m_bridgedWay; }
            internal set
            {
                if (ReferenceEquals(m_bridgedWay, value))
                    return;

                m_bridgedWay = value;
                OnPropertyChanged(nameof(BridgedWay));
            }
        }

        /// <summary>
        /// True for the second channel of a bridged pair, which its master stands for.
        /// </summary>
        public bool IsBridgeSlave
        {
            get { return m_isBridgeSlave; }
            internal set
            {
                if (m_isBridgeSlave == value)
                    return;

                m_isBridgeSlave = value;
                OnPropertyChanged(nameof(IsBridgeSlave));
            }
        }

        /// <summary>
        /// Set while the device measures the load impedance of this channel.
        /// </summary>
        public bool IsImpedanceDiagnosisBusy
        {
            get { return m_isImpedanceDiagnosisBusy; }
            set
            {
                if (m_isImpedanceDiagnosisBusy == value)
                    return;

                m_isImpedanceDiagnosisBusy = value;
                OnPropertyChanged(nameof(IsImpedanceDiagnosisBusy));
            }
        }

        /// <summary>
        /// True when the channel works as a line output (its dip switch is set to line out).
        /// </summary>
        public bool ImLineOut
        {
            get { return ZDipSwitch != null && ZDipSwitch.RemoteState == DipSwitch.LineOut; }
        }

        /// <summary>
        /// A speaker preset loads on the way unless it works as a line output, whose fixed
        /// processing (a sub out) takes no speaker preset.
        /// </summary>
        public bool SupportsSpeakerPresetLoad
        {
            get { return !ImLineOut; }
        }

        /// <summary>
        /// Set when the user chose not to see the dynamic EQ warning of this way again; cleared
        /// when a dynamic EQ filter is shown again.
        /// </summary>
        public EditableComponent<bool> HideDynamicEqWarning { get; private set; }

        /// <summary>
        /// True when any of the diagnostic monitors of the channel (pilot tone, load monitor,
        /// load detection) is out of bound.
        /// </summary>
        public bool HasDiagnosticAlarm
        {
            get
            {
                return (PilotTone?.IsOutOfBound.RemoteState ?? false)
                    || (LoadMonitor?.IsOutOfBound.RemoteState ?? false)
                    || (LoadDetect?.IsOutOfBound.RemoteState ?? false);
            }
        }

        /// <summary>
        /// The speaker ways linked to this way (none while the way is not assigned in the system).
        /// </summary>
        public IReadOnlyObservableCollection<ISpeakerWay> LinkedSpeakerWays => m_readOnlyLinkedSpeakerWays ??= m_linkedSpeakerWays.AsReadOnlyObservable();

        private readonly ThreadSafeObservableCollection<ISpeakerWay> m_linkedSpeakerWays = new ThreadSafeObservableCollection<ISpeakerWay>();
        private SimpleReadOnlyObservableCollection<ISpeakerWay> m_readOnlyLinkedSpeakerWays;

        private readonly ThreadSafeObservableCollection<ISpeakerMate> m_speakerMates = new ThreadSafeObservableCollection<ISpeakerMate>();
        private SimpleReadOnlyObservableCollection<ISpeakerMate> m_readOnlySpeakerMates;

        /// <summary>
        /// The speaker modules mounted on the speaker of this way.
        /// </summary>
        public IReadOnlyObservableCollection<ISpeakerMate> SpeakerMates => m_readOnlySpeakerMates ??= m_speakerMates.AsReadOnlyObservable();

        /// <summary>
        /// Forgets (and disposes) the speaker modules found on this way.
        /// </summary>
        public void ClearSpeakerMates()
        {
            var mates = m_speakerMates.ToList();
            m_speakerMates.Clear();
            foreach (var mate in mates)
                (mate as IDisposable)?.Dispose();
        }

        #endregion

        /// <summary>
        /// The way is muted by its speaker's line: the line mute or its zone's.
        /// </summary>
        public bool OverallGroupMute
        {
            get { return Speaker?.InputProcessingLine?.OverallMute ?? false; }
        }

        #region IProvideImpedence

        RemoteComponent<double> IProvideImpedence.ProvideImpedence
        {
            get { return LoadDetect?.Amplitude; }
        }

        RemoteComponent<bool> IProvideImpedence.IsImpedanceNotValid
        {
            get { return LoadDetect?.IsNotValid; }
        }

        #endregion

        #region ISpeakerable

        public string SpeakerUniqueId
        {
            get { return $"{RootEntity?.Id}.{GlobalIndex}"; }
        }

        public bool IsAssigned
        {
            get { return m_isAssigned; }
            set
            {
                if (m_isAssigned == value)
                    return;

                m_isAssigned = value;
                OnPropertyChanged(nameof(IsAssigned));
            }
        }

        public int LinkedSpeakeableCount
        {
            get { return LinkedSpeakerWays.Count(); }
        }

        public ISpeakerableContainer SpeakerableContainer
        {
            get { return RootEntity as ISpeakerableContainer; }
        }

        /// <summary>
        /// A way is grouped through the input line of its speaker.
        /// </summary>
        public IGroupable Groupable
        {
            get { return Speaker?.InputProcessingLine; }
        }

        public IZoneable Zoneable
        {
            get { return Speaker?.InputProcessingLine; }
        }

        public ISpeakerWay LinkedSpeakerWay
        {
            get { return m_linkedSpeakerWay; }
            set
            {
                if (ReferenceEquals(m_linkedSpeakerWay, value))
                    return;

                m_linkedSpeakerWay = value;
                m_linkedSpeakerWays.Clear();
                if (value != null)
                    m_linkedSpeakerWays.Add(value);
                IsAssigned = value != null;
                OnPropertyChanged(nameof(LinkedSpeakerWay));
                OnPropertyChanged(nameof(LinkedSpeakeableCount));
            }
        }

        /// <summary>
        /// A bridge slave or a hidden way cannot take a speaker way of its own.
        /// </summary>
        public bool CanBeAssignedBy(ISpeakerWay speaker)
        {
            return speaker != null && !IsBridgeSlave && State.IsVisible;
        }

        public DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer GetSpeakerEq()
        {
            return DynamicEq;
        }

        #endregion

        #region Initialization

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            State = new WayStateComponent(this, new StateDetails<WayState>(WayState.Visible), SendState, nameof(State));
            AddComponent(State);

            HideDynamicEqWarning = new EditableComponent<bool>(this, new StateDetails<bool>(false))
            {
                Name = nameof(HideDynamicEqWarning)
            };
            AddComponent(HideDynamicEqWarning);

            IsBridgeEnabled = new RemoteableComponent.WithCommand<bool>(this, new StateDetails<bool>(false), SendBridgeEnabled, nameof(IsBridgeEnabled));
            AddComponent(IsBridgeEnabled);

            ConnectedAmplifier = new EditableComponent<string>(this, new StateDetails<string>(string.Empty)) { Name = nameof(ConnectedAmplifier) };
            AddComponent(ConnectedAmplifier);
            OutputConfiguration = new EditableComponent<string>(this, new StateDetails<string>(string.Empty)) { Name = nameof(OutputConfiguration) };
            AddComponent(OutputConfiguration);
            SpeakerPresetCustomIndex = new EditableComponent<int>(this, new StateDetails<int>(0)) { Name = nameof(SpeakerPresetCustomIndex) };
            AddComponent(SpeakerPresetCustomIndex);

            RatedPower = new Blocks.RatedPower(nameof(RatedPower), this);
            AddBlock(RatedPower);

            ClipAlarm = AddFlag(nameof(ClipAlarm));
            IAuxAlarm = AddFlag(nameof(IAuxAlarm));
            OtherAlarm = AddFlag(nameof(OtherAlarm));
            SoaThermalAlarm = AddFlag(nameof(SoaThermalAlarm));
            TemperatureAlarm = AddFlag(nameof(TemperatureAlarm));
            VRailAlarm = AddFlag(nameof(VRailAlarm));
            LowLoadProtection = AddFlag(nameof(LowLoadProtection));
            ThermalProtection = AddFlag(nameof(ThermalProtection));
            ProtectionUnrecoverable = AddFlag(nameof(ProtectionUnrecoverable));
            IsAutosetuppable = AddFlag(nameof(IsAutosetuppable));

            MuteAlarmCode = new RemoteComponent<int>(this, new StateDetails<int>(0), nameof(MuteAlarmCode));
            AddComponent(MuteAlarmCode);

            SupportsDamping = AddFlag(nameof(SupportsDamping));
            SupportsCurrentLimiter = AddFlag(nameof(SupportsCurrentLimiter));
            SupportsTruePowerLimiter = AddFlag(nameof(SupportsTruePowerLimiter));
            SupportsDiagnostic = AddFlag(nameof(SupportsDiagnostic));
            SupportsLiveImpedance = AddFlag(nameof(SupportsLiveImpedance));
            SupportsClipLimiter = AddFlag(nameof(SupportsClipLimiter));
            SupportsNominalImpedanceDetection = AddFlag(nameof(SupportsNominalImpedanceDetection));
            SupportsVPeakLimiter = AddFlag(nameof(SupportsVPeakLimiter));
            SupportsVRmsLimiter = AddFlag(nameof(SupportsVRmsLimiter));
            SupportsLoadMonitor = AddFlag(nameof(SupportsLoadMonitor));
        }

        private RemoteableComponent<bool> AddFlag(string name)
        {
            // Remoteable, so callers may read the flag's editable state as well as its remote state.
            var component = new RemoteableComponent<bool>(this, new StateDetails<bool>(false), name);
            AddComponent(component);
            return component;
        }

        /// <summary>
        /// Called by the amplifier when it builds the way, for models with a dynamic equalizer.
        /// </summary>
        internal void SetDynamicEq(DynamicEQ dynamicEq)
        {
            DynamicEq = dynamicEq;
            if (dynamicEq != null)
                AddBlock(dynamicEq);
        }

        #endregion

        #region Alarms

        /// <summary>
        /// The alarm sentries of the channel: clip, protection, hardware fault and low load.
        /// A way holds no other ways, so includeWays changes nothing here.
        /// </summary>
        public IEnumerable<AlarmSentry> GetAlarmsSentries(bool includeWays)
        {
            string channel = GlobalIndexForUser.ToString();

            yield return new AlarmSentry(ClipAlarm, new AlarmEvaluator<object>(AlarmSentry.BoolEvaluator),
                string.Format(TextKeyExtensions.GetString(TextKeysFlexa.ClipOnCh), channel));

            yield return new AlarmSentry(ProtectionUnrecoverable, new AlarmEvaluator<object>(AlarmSentry.BoolEvaluator),
                string.Format(TextKeyExtensions.GetString(TextKeysFlexa.ProtectionAlarmOnChannel), channel));

            yield return Flexa.CreateAlarmSentry(new List<(IRemoteComponent, AlarmSentry.Converter)>
                {
                    (IAuxAlarm, AlarmSentry.NoConvert),
                    (VRailAlarm, AlarmSentry.NoConvert),
                    (OtherAlarm, AlarmSentry.NoConvert),
                },
                string.Format(TextKeyExtensions.GetString(TextKeysFlexa.HwFaultAlarmOnChannel), channel));

            if (RootEntity?.Model is Interfaces.ISupportLowLoadProtectionAlarm)
            {
                yield return new AlarmSentry(LowLoadProtection, new AlarmEvaluator<object>(AlarmSentry.BoolEvaluator),
                    string.Format(TextKeyExtensions.GetString(TextKeysFlexa.LowLoadProt), channel));
            }
        }

        #endregion

        #region Commands

        private void SendState(WayState value)
        {
            InvokeCommand(new DalroVio.Audio.Common.Commands.SetEnumValue(value, GetBlockPath() + ".State"));
        }

        private void SendBridgeEnabled(bool value)
        {
            InvokeCommand(new DalroVio.Audio.Common.Commands.SetEnable(value, GetBlockPath() + ".Bridge"));
        }

        #endregion
    }
}
