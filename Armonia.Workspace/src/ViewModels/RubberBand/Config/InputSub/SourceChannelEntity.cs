/*
 * Provides one in-memory audio entity that owns a set of default signal sources and answers
 * value-range queries from a fixed table. Apart from reading Dante device names, it does not talk
 * to a device. Instance builds it lazily through a private constructor. The constructor fills the
 * state-detail table, creates the default sources and the Dante and PTP components, and then reads
 * the first Dante device name. GetStateDetails serves ranges from that table and falls back to a
 * fresh default-valued detail for unknown ids. A nested model class supplies the entity type and
 * descriptive strings that the base entity is constructed with.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Components.Generic;
using DalroVio.Graphics;
using DalroVio.Generic;
using System.Windows;
using DalroVio.Events;
using DalroVio.Network;
using DalroVio.Events.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Globalization;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Components.Base;
using DalroVio.Wrapper.Audinate;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    /// <summary>
    /// Implements the PTP-domain and enum-state-detail provider interfaces; most of its members are
    /// auto-properties or fixed values with no device traffic behind them.
    /// </summary>
    public class SourceChannelEntity : DalroVio.Entities.Entity, DalroVio.Entities.Interfaces.IProvidePtpDomain, DalroVio.Audio.Common.Interfaces.IProvideEnumStateDetails
    {
        #region Fields

        /// <summary>
        /// Keyed by boxed enum values drawn from several component types; it is filled once in the
        /// constructor and afterwards only read by GetStateDetails.
        /// </summary>
        private readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister;
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static SourceChannelEntity m_instance = null;

        #endregion

        #region Events 

        public event System.EventHandler<CommandDiscardedEventArgs> CommandDiscarded;
        public event System.EventHandler<CommandFailedEventArgs> CommandFailed;
        public event System.EventHandler<CommandInvokedEventArgs> CommandInvoked;
        public event System.EventHandler<InitializationAbortedEventArgs> InitializationAborted;
        public event System.EventHandler<InitializationFailedEventArgs> InitializationFailed;
        public event System.EventHandler<InitializationStartedEventArgs> InitializationStarted;
        public event System.EventHandler<InitializationSucceededEventArgs> InitializationSucceeded;
        public event System.EventHandler<LinkDownEventArgs> LinkDown;
        public event System.EventHandler<LinkStateChangedEventArgs> LinkStateChanged;
        public event System.EventHandler<LinkUpEventArgs> LinkUp;
        #endregion

        #region BAse Musk Methods Properties
        /// <summary>
        /// Overrides the base Name with a plain settable auto-property, so it holds whatever a
        /// caller last assigned.
        /// </summary>
        public override string Name { get; set; }

        public System.Net.IPAddress GetLocalCommunicationAddress()
        {
            // The address is resolved again on every call from the current CommunicationId, so
            // changing that property changes the result.
            return BaseEntitySystem.ResolveLocalCommunicationAddress(CommunicationId);
        }
        /// <summary>
        /// Independent of GetLocalCommunicationAddress, which resolves from CommunicationId and
        /// never reads this property.
        /// </summary>
        public DalroVio.Entities.Communication.CommunicationAddress CommunicationAddress { get; set; }

        #endregion

        #region Properties
        /// <summary>
        /// These getter-only components are created once in the constructor, where AES67 enable
        /// starts false, latency 2000, sample rate 48000 and the name empty until the refresh at
        /// the end.
        /// </summary>
        public DalroVio.Entities.Components.Generic.IRemoteComponent<bool> DanteAes67Enable { get; }

        public DalroVio.Entities.Components.Generic.IRemoteComponent<int> DanteLatency { get; }

        public DalroVio.Entities.Components.Generic.IRemoteComponent<string> DanteName { get; }

        public DalroVio.Entities.Components.Generic.IRemoteComponent<int> DanteSampleRate { get; }

        public DalroVio.Entities.Components.Generic.IRemoteComponent<bool> DisableDanteTx => null;

        public static SourceChannelEntity Instance
        {
            get
            {
                // The instance is created on first read and then reused; this lazy check has no
                // lock, so two threads reading it at the same moment could each build one.
                return m_instance ?? (m_instance = new SourceChannelEntity(new SourceChannelEntityModel(), Guid.NewGuid()));
            }
        }


        /// <summary>
        /// Neither flag has a setter or is assigned in the constructor, so both are always false.
        /// </summary>
        public bool IsAes67 { get; }

        public bool IsSupportingDanteOrAes67 { get; }

        /// <summary>
        /// Always FirmwareVersion.Empty, the same value the nested model reports as the minimum for
        /// AES67 raw patching over Dante.
        /// </summary>
        public DalroVio.Entities.Firmware.FirmwareVersion FirmwareVersion => DalroVio.Entities.Firmware.FirmwareVersion.Empty;

        public bool CanChangePtpDomain { get; set; }

        /// <summary>
        /// The three PTP components are created in the constructor with a starting value of 0 each.
        /// </summary>
        public DalroVio.Entities.Components.Base.RemoteComponent<int> PtpDomain { get; }

        public DalroVio.Entities.Components.Base.RemoteComponent<int> PtpPriority1 { get; }

        public DalroVio.Entities.Components.Base.RemoteComponent<int> PtpPriority2 { get; }

        public bool AlwaysProbe => false;
        /// <summary>
        /// Read by GetLocalCommunicationAddress; it is null until a caller assigns it.
        /// </summary>
        public string CommunicationId { get; set; }

        /// <summary>
        /// These link and state flags are plain auto-properties that nothing in this class changes,
        /// so they reflect only what callers set.
        /// </summary>
        public bool IsBusy { get; set; }

        public bool IsCommunicationLinkPaused { get; set; }

        public bool IsEditable { get; set; }

        public bool IsInitializing { get; set; }

        public bool IsLinkActive { get; set; }

        public bool IsLinked { get; set; }


        public bool IsRealigning { get; set; }

        public bool IsWaitingForForcedDelayedInit { get; set; }

        public string LinkId { get; set; }

        public DalroVio.Entities.LinkState LinkState { get; set; }

        public string ProtocolId { get; set; }

        /// <summary>
        /// Never assigned here, so it stays null until set from outside; the Dante name lives
        /// separately in DanteName.
        /// </summary>
        public DalroVio.Entities.Components.Base.RemoteableComponent.WithCommand<string> RemoteableName { get; set; }

        public string Serial { get; set; }

        /// <summary>
        /// The private setters mean these sources are assigned only in the constructor and cannot
        /// be replaced later.
        /// </summary>
        public DefaultAes1_8SignalSource DefaultAes18Source { get; private set; }
        public DefaultAes67_1_8SignalSource DefaultAes6718SignalSource { get; private set; }
        public DefaultAnalog1_8SignalSource DefaultAnalog18SignalSource { get; private set; }
        public DefaultDante1_8SignalSource DefaultDante18SignalSource { get; private set; }
        public DefaultDante9_16SignalSource DefaultDante916SignalSource { get; private set; }

        public GenericSignalSource DefaultUnknownSource { get; private set; }
        public DefaultUSB1_8SignalSource DefaultUsb18Source { get; private set; }


        #endregion


        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain this entity.
        /// </summary>
        private SourceChannelEntity(IEntityModel model, Guid? id) : base(model, id)
        {
            // The entity answers range and step queries from this table and not from a real
            // device. Gain and volume entries appear to pass the default value first and then min,
            // max, step and a coarser step, so Gain starts at -60 dB within -60..18.
            m_stateDetailsRegister = new Dictionary<System.Enum, DalroVio.Entities.Components.IStateDetails>()
            {
                { BaseSignalInput.StateDetailsEnum.Gain, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-60, -60, 18, 0.01, 5, UnitMeasure.DecibelUnspecified) },
                { BaseSignalOutput.StateDetailsEnum.Gain, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-60, -60, 18, 0.01, 5, UnitMeasure.DecibelUnspecified) },
                { BaseSignalOutput.StateDetailsEnum.MasterGain, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-60, -60, 18, 0.01, 5, UnitMeasure.DecibelUnspecified) },
                { BaseSignalOutput.StateDetailsEnum.VoltageRms, new DalroVio.Audio.Components.Details.NumericalStateDetails(0, 0, 100, 2, UnitMeasure.Ampere) },
                { BaseSignalOutput.StateDetailsEnum.Level, new DalroVio.Audio.Components.Details.NumericalStateDetails(0, 0, 100, 2, UnitMeasure.Ampere) },

                { DalroVio.Audio.Common.Components.Alarm.StateDetailsEnum.AcousticSeverity, new DalroVio.Audio.Components.Details.ThresholdStateDetails<AlarmSeverity>(default(AlarmSeverity),
                    new DalroVio.Generic.ThresholdValueCoercer<AlarmSeverity>(new AlarmSeverity[] { default(AlarmSeverity), AlarmSeverity.Minor, AlarmSeverity.Major })) },

                { DalroVio.Audio.Common.Components.Alarm.StateDetailsEnum.GenericInstabilitySeverity, new DalroVio.Audio.Components.Details.ThresholdStateDetails<AlarmSeverity>(default(AlarmSeverity),
                    new DalroVio.Generic.ThresholdValueCoercer<AlarmSeverity>(new AlarmSeverity[] { default(AlarmSeverity), AlarmSeverity.Major })) },

                // The stand-alone source blocks' signal-detect threshold, with the range the Flexa model gives it.
                { SourceBlock.StateDetailsEnum.CustomThresholdSignalDetect, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-60, -100, 0, 0.1, 1, UnitMeasure.Decibel) },
                { SourceBlock.StateDetailsEnum.ReferenceVoltage, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 4, 0.01, 1, UnitMeasure.Volt) },

                { DalroVio.Audio.Common.Equalizers.Filters.CustomFIRFilter.StateDetailsEnum.SamplingRate, new DalroVio.Audio.Components.Details.EnumerableStateDetails<SamplingRate>(SamplingRate.Sr48kHz,
                    new DalroVio.Generic.EnumerableValueCoercer<SamplingRate>(new SamplingRate[] { SamplingRate.Sr48kHz })) },

                { BaseLimiterProcessingBlock.StateDetailsEnum.Attack, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 30, 0.0001, 0.5, UnitMeasure.Second) },
                { BaseLimiterProcessingBlock.StateDetailsEnum.Hold, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 30, 0.0001, 0.5, UnitMeasure.Second) },
                { BaseLimiterProcessingBlock.StateDetailsEnum.Release, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 30, 0.0001, 0.5, UnitMeasure.Second) },
                { SoftKnee.StateDetailsEnum.ActiveState, new DalroVio.Audio.Components.Details.BooleanStateDetails(false) },
                { SoftKnee.StateDetailsEnum.Width, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-3, -6, 0, 0.1, 1, UnitMeasure.Decibel) },
                { SourceBlock.StateDetailsEnum.Volume, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-50, -50, 15, 0.1, 5, UnitMeasure.DecibelUnspecified) }
            };

            // The fallback source is created with id 99 and AbsoluteId 99, values the other
            // default sources are not given here.
            DefaultUnknownSource = new GenericSignalSource("defUnk",this,99) { AbsoluteId = 99 };
            // The table above is already populated when each of these sources receives this entity
            // as its owner. In that table, Volume starts at -50 within -50..15 in 0.1 steps, and
            // the limiter times start at 0 within 0..30 s.
            DefaultAes18Source = new DefaultAes1_8SignalSource(this);
            DefaultUsb18Source = new DefaultUSB1_8SignalSource(this);
            DefaultAes6718SignalSource = new DefaultAes67_1_8SignalSource(this);
            DefaultDante18SignalSource = new DefaultDante1_8SignalSource(this);
            DefaultDante916SignalSource = new DefaultDante9_16SignalSource(this);
            DefaultAnalog18SignalSource = new DefaultAnalog1_8SignalSource(this);
            // The empty starting name is overwritten by RefreshDanteInfo at the end of this
            // constructor, with the first device name or with null.
            DanteName = new DalroVio.Entities.Components.Base.RemoteComponent<string>(this, new DalroVio.Entities.Components.Base.StateDetails<string>(string.Empty),null);
            DanteAes67Enable = new DalroVio.Entities.Components.Base.RemoteComponent<bool>(this, new DalroVio.Entities.Components.Base.StateDetails<bool>(false), null);
            // A latency of 2000 and a sample rate of 48000 line up with the single 48 kHz value
            // the table allows for the FIR filter sampling rate.
            DanteLatency = new DalroVio.Entities.Components.Base.RemoteComponent<int>(this, new DalroVio.Entities.Components.Base.StateDetails<int>(2000),  null);
            DanteSampleRate = new DalroVio.Entities.Components.Base.RemoteComponent<int>(this, new DalroVio.Entities.Components.Base.StateDetails<int>(48000), null);
            PtpDomain = new DalroVio.Entities.Components.Base.RemoteComponent<int>(this, new DalroVio.Entities.Components.Base.StateDetails<int>(0),null);
            PtpPriority1 = new DalroVio.Entities.Components.Base.RemoteComponent<int>(this, new DalroVio.Entities.Components.Base.StateDetails<int>(0),null);
            PtpPriority2 = new DalroVio.Entities.Components.Base.RemoteComponent<int>(this, new DalroVio.Entities.Components.Base.StateDetails<int>(0),  null);

            // This runs from the constructor, so creating the instance queries the Dante manager
            // once, and a slow or failing query delays or breaks Instance.
            RefreshDanteInfo();
        }

        /// <summary>
        /// Returns a fixed string, so every instance created from this class reports the same
        /// container name.
        /// </summary>
        protected override string GetContainerName()
        {
            return "SrcCh_Entity";
        }

        /// <summary>
        /// Refreshes only the name; latency, sample rate, AES67 enable and the PTP values keep
        /// their constructor values.
        /// </summary>
        public void RefreshDanteInfo()
        {
            RefreshDanteName();
        }

        public bool RefreshDanteName()
        {
            // Only the first device name is kept. When the manager returns no names,
            // FirstOrDefault yields null and DanteName is set to null.
            DanteName.UpdateRemoteState(DanteApiManager.Instance.GetDevicesName(string.Empty).FirstOrDefault());
            // Returns true whether or not a name was found, so the result cannot tell a caller
            // that the device list was empty.
            return true;
        }

        /// <summary>
        /// Always returns false, whatever the Dante state.
        /// </summary>
        public bool ShouldUpdateDanteFw()
        {
            return false;   
        }

        /// <summary>
        /// The predicate is ignored, and each call returns a new empty list, so a caller may modify
        /// the list without touching the entity.
        /// </summary>
        public IList<Command> GetWaitingResponseCommands(Func<Command, bool> matchingPredicate = null)
        {
            return new List<Command>();
        }

        /// <summary>
        /// Unregistered ids never return null; they get a fresh detail holding default(T). A
        /// registered id asked for with the wrong T gives null through the as cast.
        /// </summary>
        public DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetails<T>(System.Enum stateDetailsId)
        {
            // The lookup compares the boxed enum, so two enum types that share a numeric value
            // still count as different keys.
            if (m_stateDetailsRegister.ContainsKey(stateDetailsId))
                return (m_stateDetailsRegister[stateDetailsId] as IStateDetails<T>);
            else
                return new DalroVio.Entities.Components.Base.StateDetails<T> (default(T));
        }

        /// <summary>
        /// The model only supplies the entity type and placeholder "n/d" strings, so the base
        /// constructor has something to describe.
        /// </summary>
        private class SourceChannelEntityModel : BaseEntityModel, DalroVio.Entities.Interfaces.ISupportAes67RawPatchingOverDante
        {
            /// <summary>
            /// Every member of the model returns a fixed value and none reads any state.
            /// </summary>
            public FirmwareVersion MinFwVersionForAes67RawPatchingOverDante => FirmwareVersion.Empty;

            public override string Category => "n/d";

            public override string CompatibilityId => "n/d";

            public override string Description => "n/d";

            /// <summary>
            /// DeviceFamily is null, while the string members use "n/d".
            /// </summary>
            public override DalroVio.Entities.IDeviceFamily DeviceFamily => null;

            public override string Manufacturer => "n/d";

            public override string Name => "n/d";

            public override string ShortName => "n/d";

            public override string UniqueId => "n/d";

            /// <summary>
            /// Both this method and InternalCreateEntity point back to SourceChannelEntity, so
            /// creating an entity through the model yields a separate entity from Instance.
            /// </summary>
            public override Type GetCreateEntityType()
            {
                return typeof(SourceChannelEntity);
            }

            protected override IEntity InternalCreateEntity(Guid? id)
            {
                // The nested class can reach the private constructor, so each call here builds a
                // full new entity. That includes a new state-detail table, new default sources and
                // another Dante name query.
                return new SourceChannelEntity(this, id);
            }
        }
    }
}
