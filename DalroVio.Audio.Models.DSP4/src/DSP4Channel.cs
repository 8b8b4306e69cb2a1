/*
 * Represents one output channel of a four-channel DSP4 board: it holds remote-state components for
 * meters, protection, load impedance, mute and visibility, plus child containers for the limiters,
 * output equalizer, live impedance and damping. The parent passed in is a DSP4Module whose own
 * parent is the DSP4 board, and the board supplies initialization state, mutes and command
 * sending. Device operations reach the channel through the Update*Handler methods, which act only
 * when the operation's channel matches Index and then write values into remote state. Meter
 * updates also drive a smoothed VOut RMS, the gain reduction history and a derived Headroom value.
 * The overall mute is recomputed whenever the board's mute properties or the channel's own Mute
 * change, and link-down or reset calls cascade to the children.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.DSP4.Operations.Locking;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using DalroVio.Entities.Components;
using IComponent = DalroVio.Entities.Components.IComponent;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities;
using DalroVio.Audio.Models.KDSPSeries;
using IProvideOverallMute = DalroVio.Audio.Common.Interfaces.IProvideOverallMute;

#endregion

namespace DalroVio.Audio.Models.DSP4
{
    public class DSP4Channel : FeatureableComponentContainer, IProvideGainReduction, ISupportChannelVisibility,
        IProvideMeters
        , ISupportGlobalIndex, ISupportWsMute
        , IProvideOutputMute, IProvideId
        , IActivableItem, IProvideOverallMute, IProvideHeadroom, DalroVio.Entities.Interfaces.IProvideOverallMute
    {
        /// <summary>
        /// Passed as the delay argument to DSP4Board.InvokeCommand each time the Mute command sends
        /// SetMuteAndPolarity.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        public bool IsItemActive
        {
            get
            {
                var ch = this as IComponentContainer;
                // A missing parent chain or a root that is not a RemoteableEntity makes the
                // channel inactive, whatever its Index.
                var rootEntity = ch?.RootElement() as RemoteableEntity;
                if (rootEntity == null)
                    return false;
                // Models that are not single-output treat every channel as active; single-output
                // models activate only the channel with Index 0.
                if (!(rootEntity.Model is IUseSingleOutput))
                {
                    return true;
                }
                else
                {
                    return (this.Index == 0);
                }

            }

        }
        private const bool RESET_DEADLINE = false;
        private const double FLEXA_HEADROOM_MAX = 10;
        private const double FLEXA_HEADROOM_MIN = -48;
        /// <summary>
        /// Weight that UpdateVOutRMS gives to the previous smoothed value; the new sample gets the
        /// remaining 0.3.
        /// </summary>
        public static readonly double RMS_ALPHA = 0.7;
        /// <summary>
        /// Both smoothing fields start at VOutMinValue rather than 0, so the first smoothed
        /// readings begin from that floor.
        /// </summary>
        private double m_ActualVOutRMS = VOutMinValue;
        private double m_PreviousVOutRMS = VOutMinValue;

        /// <summary>
        /// Threshold for SignalPresence: a VOut reading must be strictly greater than 3 to count as
        /// signal, so exactly 3 reports no signal.
        /// </summary>
        public static readonly double VOutMinValue = 3;

        public DSP4Channel(IComponentContainer parent, int index)
        {
            {
                if (parent == null)
                    throw new ArgumentOutOfRangeException("parent");

                // Parent and Index must be set before the two Initialize calls, because they reach
                // the board through Parent.Parent and use Index in commands and names.
                Parent = parent;
                Index = index;
                this.GainReductionHistory = new GainReductionHistory(120);
                // Components are built before children; OutputEqualizer is only created in
                // InitializeChildren, which is fine because the Mute command reads its
                // PhaseReverse only when the command runs later.
                InitializeComponents();
                InitializeChildren();
            }
        }

        private void DSP4Board_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relays board mute changes: input and group mute changes recompute OverallMute, and
            // group mute and description changes are re-raised under the same names so bindings on
            // the channel refresh.
            if (e.PropertyName.Equals("OverallInputMute"))
            {
                UpdateOverallMute();
            }
            else if (e.PropertyName.Equals("OverallGroupMute"))
            {
                UpdateOverallMute();
                OnPropertyChanged("OverallGroupMute");
            }
            else if (e.PropertyName.Equals("OverallMuteDescription"))
            {
                OnPropertyChanged("OverallMuteDescription");
            }
        }

        private void Mute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the edited mute value matter here, since UpdateOverallMute reads
            // Mute.EditableState rather than the remote state.
            if (e.PropertyName == nameof(RemoteableComponent<bool>.EditableState))
            {
                UpdateOverallMute();
            }
        }

        private double ComputeHeadRoom(double pwrLimThreshold, double avgPower, double peakLimThreshold, double avgTension)
        {
            var headroomPower = Math.Log10(pwrLimThreshold / avgPower);
            var headroomTension = Math.Log10(peakLimThreshold / avgTension);
            return 0;
        }

        private void InitializeChildren()
        {
            PeakLimiter = new PeakLimiter(this);
            PowerLimiter = new PowerLimiter(this);
            // GlobalIndex is read from this channel's getter, which needs DSP4Board and so a fully
            // set Parent chain.
            OutputEqualizer = new DSP4OutputEqualizer()
            {
                GlobalIndex = GlobalIndex
            };
            OutputEqualizer.Initialize(this);
            LiveImpedanceController = new LiveImpedanceController(this);
            DampingController = new DampingController(this);
        }


        private void InitializeComponents()
        {
            // Walks up the parent chain to the first container that is an IEntity; its model
            // supplies the state details for every descriptor-based component below.
            var entity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;

            if (entity == null)
                throw new InvalidOperationException("The Channel requires a parent entity");

            var entityModel = entity.Model as IComponentAwareEntityModel;
            if (entityModel == null)
                throw new InvalidOperationException("The model does not support components");

            // Channel visibility is a command-backed component whose command does nothing itself;
            // IsNotInitializing is passed as its condition, as it is for Mute.
            ChannelVisibility = new RemoteableComponent.WithCommand<LockingType>(this,
                entityModel.GetStateDetails<EnumerableStateDetails<LockingType>>(
                    DSP4ChannelVisibilityStateDescriptor.Instance),
                value =>
                {
                }, IsNotInitializing, "channelVisibility");

            Protection = new RemoteComponent<bool>(this,
                entityModel.GetStateDetails<BooleanStateDetails>(OutputChannelProtectionStateDescriptor.Instance),
                "Protection");
            LoadImpedance = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(LoadImpedanceStateDescriptor.Instance),
                "LoadImpedance");

            AveragePower = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(ChannelMeterAveragePowerStateDescriptor.Instance),
                "AveragePower");
            IOut = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(ChannelMeterIOutStateDescriptor.Instance), "IOut");

            PeakPower = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(ChannelMeterPeakPowerStateDescriptor.Instance),
                "PeakPower");
            PowerLimiterGainReduction = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(
                    ChannelMeterPowerLimiterGainReductionStateDescriptor.Instance), "PowerLimiterGainReduction");
            PeakLimiterGainReduction = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(
                    ChannelMeterPeakLimiterGainReductionStateDescriptor.Instance), "PeakLimiterGainReduction");
            TotalLimiterGainReduction = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(
                    ChannelMeterTotalLimiterGainReductionStateDescriptor.Instance), "TotalLimiterGainReduction");
            VOut = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(ChannelMeterVOutStateDescriptor.Instance), "VOut");
            // VOutRMS shares the VOut descriptor's state details, but its value comes from
            // UpdateVOutRMS rather than straight from the meter frame.
            VOutRMS = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(ChannelMeterVOutStateDescriptor.Instance),
                "VOutRMS");
            SignalPresence = new RemoteComponent<bool>(this,
                entityModel.GetStateDetails<BooleanStateDetails>(DSP4SignalPresenceStateDescriptor.Instance),
                "SignalPresence");

            TotalHeadroom = new RemoteComponent<double>(this,
                entityModel.GetStateDetails<NumericalStateDetails>(DSP4TotalHeadRoomStateDescriptor.Instance),
                "TotalHeadroom");

            // Headroom is the one component whose details are built here instead of from the
            // entity model, using the -48 to 10 dB limits that updateFlexaHeadroom also clamps to.
            Headroom = new RemoteComponent<double>(this,
                new NumericalChangeableStateDetails(FLEXA_HEADROOM_MIN, FLEXA_HEADROOM_MIN, FLEXA_HEADROOM_MAX, 0.1, 5,
                    UnitMeasure.Decibel),
                "Headroom");

            // Changing the edited mute sends a single SetMuteAndPolarity for Preset0, carrying the
            // channel's Index as the channel identifier, the new mute value and the current edited
            // PhaseReverse, so polarity is sent again with every mute change.
            Mute = new RemoteableComponent.WithCommand<bool>(this,
                entityModel.GetStateDetails<BooleanStateDetails>(OutputEqualizerMuteStateDescriptor.Instance),
                value =>
                {
                    DSP4Board.InvokeCommand(
                        new SetMuteAndPolarity(PresetNumberEnum.Preset0, (DSPChannelIdentifier) (byte) Index, value,
                            OutputEqualizer.PhaseReverse.EditableState), m_InvokeDelay, false);
                },
                IsNotInitializing, "mute");

            Mute.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            Mute.PropertyChanged += Mute_PropertyChanged;

            // Both link multipliers default to 1.0; nothing in this class changes them later.
            PowerLimiterLinkMultiplier = 1.0;
            PeakLimiterLinkMultiplier = 1.0;

            // Removing the handler before adding it keeps a single subscription even if this runs
            // more than once for the same board; DisposeComponents removes it again.
            DSP4Board.PropertyChanged -= DSP4Board_PropertyChanged;
            DSP4Board.PropertyChanged += DSP4Board_PropertyChanged;
        }


        /// <summary>
        /// Handed to components as a delegate, so it is checked against the board's IsInitializing
        /// state at call time rather than once at construction.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !DSP4Board.IsInitializing;
        }

        /// <summary>
        /// Uses the limiter gain reduction when it exceeds 0.01 dB, otherwise the negated
        /// TotalHeadroom, then clamps to -48..10. With 3 dB reduction Headroom is 3; with none and
        /// TotalHeadroom 12 it is -12; with the peak limiter disabled TotalHeadroom is
        /// double.MaxValue, so the result is clamped to -48.
        /// </summary>
        private void updateFlexaHeadroom()
        {
            var computedHeadroom = Math.Abs(GainReduction.RemoteState) > 0.01
                ? GainReduction.RemoteState
                : -TotalHeadroom.RemoteState;
            Headroom.UpdateRemoteState(computedHeadroom.Clamp(FLEXA_HEADROOM_MIN, FLEXA_HEADROOM_MAX));
        }

        /// <summary>
        /// Exponential smoothing of VOut scaled by 0.707 (about 1/√2). Starting from 3 with a
        /// sample of 100: 0.7 × 3 + 0.3 × 100 × 0.707 = 2.1 + 21.21 = 23.31, and repeated samples
        /// of 100 move the result toward 70.7.
        /// </summary>
        private void UpdateVOutRMS(double actualVOut)
        {
            m_PreviousVOutRMS = m_ActualVOutRMS;
            m_ActualVOutRMS =
                RMS_ALPHA * m_PreviousVOutRMS +
                (1 - RMS_ALPHA) * actualVOut * 0.707;
        }

        /// <summary>
        /// Exposes the total limiter reduction under the gain reduction interface;
        /// updateFlexaHeadroom reads it through this property.
        /// </summary>
        public RemoteComponent<double> GainReduction { get { return TotalLimiterGainReduction; } }

        public RemoteComponent<double> Headroom { get; private set; }

        public uint MyId
        {
            get
            {

                return (uint)Index;
            }
        }

        public IRemoteComponent<double> VoltageMeter { get { return VOut; } }
        public IRemoteComponent<double> CurrentMeter { get { return IOut; } }

        public IEditableComponent<bool> ProvideOutMute { get { return Mute; } }

        public bool OverallGroupMute { get { return DSP4Board.OverallGroupMute; } }

        private bool m_overallMute;

        /// <summary>
        /// Derived state; only UpdateOverallMute writes it, and the setter raises OverallMute only
        /// when the value actually changes.
        /// </summary>
        public bool OverallMute
        {
            get
            {
                return m_overallMute;
            }
            private set
            {
                if (m_overallMute == value)
                    return;

                m_overallMute = value;
                OnPropertyChanged("OverallMute");
            }
        }

        public string OverallMuteDescription { get { return DSP4Board.OverallMuteDescription; } }

        public int GlobalIndex
        {
            get
            {
                // GlobalIndex is the owner sorting index times the 4 channels per board, plus Index.
                // With Index 2 and sorting index 3, this gives 14; a missing owner model counts as 0.
                var otherIndex = DSP4Board.OwnerModel != null ? DSP4Board.OwnerModel.SortingIndex : 0;
                return otherIndex * 4 + Index;
            }
            set
            {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// One-based form of GlobalIndex, so a GlobalIndex of 14 appears to users as 15.
        /// </summary>
        public int GlobalIndexForUser
        {
            get
            {
                return GlobalIndex + 1;
            }
        }


        IRemoteableComponent<LockingType>
            ISupportChannelVisibility.SupportChannelVisibility
        {
            get { return ChannelVisibility; }
        }

        /// <summary>
        /// Private duplicate of the explicit interface property; both return the same
        /// ChannelVisibility component.
        /// </summary>
        private IRemoteableComponent<LockingType> SupportChannelVisibility
        {
            get
            {
                return ChannelVisibility;
            }
        }

        public RemoteableComponent.WithCommand<LockingType> ChannelVisibility { get; private set; }
        public int Index { get; private set; }
        public RemoteComponent<bool> Protection { get; private set; }
        public RemoteComponent<double> VOut { get; private set; }
        public RemoteComponent<double> VOutRMS { get; private set; }
        public RemoteComponent<double> IOut { get; private set; }
        public RemoteComponent<double> PowerLimiterGainReduction { get; private set; }
        public RemoteComponent<double> PeakLimiterGainReduction { get; private set; }
        public RemoteComponent<double> TotalLimiterGainReduction { get; private set; }
        public RemoteComponent<double> AveragePower { get; private set; }
        public RemoteComponent<double> PeakPower { get; private set; }
        public RemoteComponent<bool> SignalPresence { get; private set; }
        public RemoteableComponent<bool> Mute { get; private set; }
        public PeakLimiter PeakLimiter { get; private set; }
        public PowerLimiter PowerLimiter { get; private set; }
        public DSP4OutputEqualizer OutputEqualizer { get; private set; }
        public LiveImpedanceController LiveImpedanceController { get; private set; }
        public DampingController DampingController { get; private set; }
        public bool SupportDampingControl
        {
            get
            {
                // Damping control support is decided by the root entity's model; without a
                // RemoteableEntity root it is false.
                var ch = this as IComponentContainer;
                var rootEntity = ch?.RootElement() as RemoteableEntity;
                if (rootEntity != null)
                {
                    return rootEntity.Model is ISupportDampingControl;
                }
                return false;
            }
        }

        public IComponentContainer Parent { get; private set; }
        public RemoteComponent<double> TotalHeadroom { get; private set; }
        /// <summary>
        /// External load impedance.
        /// </summary>
        public RemoteComponent<double> LoadImpedance { get; private set; }

        /// <summary>
        /// The board is the grandparent: Parent is the module, and its Parent is cast to DSP4,
        /// which throws InvalidCastException if the chain has another shape.
        /// </summary>
        private DSP4 DSP4Board
        {
            get
            {
                return (DSP4)Parent.Parent;
            }
        }

        /// <summary>
        /// Casts the direct parent to DSP4Module, which throws if the channel was built under
        /// another container type; GetStatus and SetStatus use it for the device family ID.
        /// </summary>
        public DSP4Module Module { get { return (DSP4Module)Parent; } }
        public GainReductionHistory GainReductionHistory { get; private set; }

        /// <summary>
        /// The link of the power limiter.
        /// </summary>
        public bool PowerLimiterLink { get; set; }

        /// <summary>
        /// The link multiplier of the power limiter.
        /// </summary>
        public double PowerLimiterLinkMultiplier { get; set; }

        /// <summary>
        /// The link of the peak limiter.
        /// </summary>
        public bool PeakLimiterLink { get; set; }

        /// <summary>
        /// The link multiplier of the peak limiter.
        /// </summary>
        public double PeakLimiterLinkMultiplier { get; set; }

        internal ChannelLockingParametersCollection _GetChannelLockingParameters()
        {
            var channelLockingParameters =
                new ChannelLockingParametersCollection();
            return channelLockingParameters;
        }

        /// <summary>
        /// Detaches both handlers added during initialization so the board and Mute stop calling
        /// into a disposed channel.
        /// </summary>
        protected override void DisposeComponents()
        {
            DSP4Board.PropertyChanged -= DSP4Board_PropertyChanged;
            Mute.PropertyChanged -= Mute_PropertyChanged;
            base.DisposeComponents();
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            yield return PeakLimiter;
            yield return PowerLimiter;
            yield return DampingController;
            yield return OutputEqualizer;
            yield return LiveImpedanceController;

        }

        /// <summary>
        /// VOutRMS, Headroom and the child containers are not listed here, so only the components
        /// yielded take part in what the base class does with GetComponents.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Protection;
            yield return AveragePower;
            yield return LoadImpedance;
            yield return IOut;
            yield return PeakPower;
            yield return PowerLimiterGainReduction;
            yield return PeakLimiterGainReduction;
            yield return TotalLimiterGainReduction;
            yield return VOut;
            yield return TotalHeadroom;
            yield return Mute;
            yield return SignalPresence;
            yield return ChannelVisibility;
        }

        /// <summary>
        /// Gives names such as "Channel 0" for Index 0.
        /// </summary>
        protected override string GetContainerName()
        {
            return "Channel " + Index;
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        /// <summary>
        /// The channel counts as muted when any of the board's group mute, the board's input mute
        /// or this channel's edited mute is set.
        /// </summary>
        protected void UpdateOverallMute()
        {
            OverallMute = DSP4Board.OverallGroupMute || DSP4Board.OverallInputMute || Mute.EditableState;
        }

        /// <summary>
        /// On link loss, the meter, protection, mute and visibility components drop their remote
        /// state, each child is told the link went down, and the gain reduction history is cleared.
        /// </summary>
        public void _OnLinkDown()
        {
            Protection.InvalidateRemoteState();
            VOut.InvalidateRemoteState();
            VOutRMS.InvalidateRemoteState();
            IOut.InvalidateRemoteState();
            TotalLimiterGainReduction.InvalidateRemoteState();
            PowerLimiterGainReduction.InvalidateRemoteState();
            PeakLimiterGainReduction.InvalidateRemoteState();
            AveragePower.InvalidateRemoteState();
            PeakPower.InvalidateRemoteState();
            PowerLimiter._OnLinkDown();
            PeakLimiter._OnLinkDown();
            DampingController._OnLinkDown();
            LiveImpedanceController._OnLinkDown();
            OutputEqualizer._OnLinkDown();
            this.GainReductionHistory.Reset();
            Mute.InvalidateRemoteState();

            ChannelVisibility.InvalidateRemoteState();
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var baseStatus = base.GetStatus(operation);
            // Adds a per-channel output attenuation entry, for example
            // "Channel2_OutputAttenuation" for Index 2, set to 0.0 only when the base status does
            // not already contain it.
            var deviceFamilyOutputAttenuationKey = $"Channel{Index}_OutputAttenuation";
            if (!baseStatus.Registry.ContainsKey(deviceFamilyOutputAttenuationKey))
                baseStatus.Registry.Add(deviceFamilyOutputAttenuationKey, 0.0);
            // Stores the amplifier's device family ID so that SetStatus can reject a status coming
            // from a different family.
            if (!baseStatus.Registry.ContainsKey("DeviceFamilyId"))
                baseStatus.Registry.Add("DeviceFamilyId", Module.Amplifier.Model.DeviceFamily.ID);

            return baseStatus;
        }

        public void ReportAcceptOperationHandler(Operation reportAccept)
        {
            try
            {
                // Once the device accepts a SetMuteAndPolarity command, the edited mute and phase
                // values are copied into remote state; any exception thrown while doing so is
                // caught and dropped.
                if (reportAccept.Command is SetMuteAndPolarity)
                {
                    Mute.UpdateRemoteState(Mute.EditableState);
                    OutputEqualizer.PhaseReverse.UpdateRemoteState(OutputEqualizer.PhaseReverse.EditableState);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resets remote state on the same set of components and children that _OnLinkDown covers,
        /// except that the equalizer receives _OnLinkDown and there is no reset method for it here.
        /// </summary>
        public void ResetRemoteState()
        {
            Protection.ResetRemoteState();
            VOut.ResetRemoteState();
            VOutRMS.ResetRemoteState();
            IOut.ResetRemoteState();
            TotalLimiterGainReduction.ResetRemoteState();
            PowerLimiterGainReduction.ResetRemoteState();
            PeakLimiterGainReduction.ResetRemoteState();
            AveragePower.ResetRemoteState();
            PeakPower.ResetRemoteState();
            PowerLimiter.ResetRemoteState();
            PeakLimiter.ResetRemoteState();
            DampingController.ResetRemoteState();
            LiveImpedanceController.ResetRemoteState();
            OutputEqualizer._OnLinkDown();
            this.GainReductionHistory.Reset();
            Mute.ResetRemoteState();
            ChannelVisibility.ResetRemoteState();
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.CopyAndPaste)
        {
            var registry = status.Registry;
            // The family check runs only when the status carries DeviceFamilyId; a mismatch throws
            // before base.SetStatus is called, so nothing is applied.
            if (registry.ContainsKey("DeviceFamilyId"))
            {
                if (Convert.ToInt32(registry["DeviceFamilyId"]) != Module.Amplifier.Model.DeviceFamily.ID)
                    throw new InvalidOperationException("CopyAndPaste_SourceAndDestinationDiffer");
            }

            base.SetStatus(status, operation);
        }

        /// <summary>
        /// Each Update* handler acts only when the operation's channel equals Index and returns
        /// true either way.
        /// </summary>
        public bool UpdateCustomFilterTapsPortion(UpdateCustomFilterTapsPortion op)
        {
            if (Index == (int)op.Channel.Value)
            {
                OutputEqualizer.UpdateCustomFilterTapsPortion(op);
            }
            return true;
        }

        public bool UpdateCustomFilterParameters(UpdateCustomFilterParameters op)
        {
            if (Index == (int)op.Channel.Value)
            {
                OutputEqualizer.UpdateCustomFilterParameters(op);
            }
            return true;
        }

        public bool UpdateCrossOverFilters(Common.DSP4.Operations.Output.Channel.CrossoverFilter.UpdateCrossoverFilter op)
        {
            if (Index == (int)op.Channel)
            {
                OutputEqualizer.UpdateCrossOverFilters(op);
            }
            return true;
        }

        public bool UpdateDelayOperationHandler(Operation updateOperation)
        {
            // The direct cast throws InvalidCastException if the operation is not an
            // UpdateChannelDelay; the same holds for the casts in the other handlers taking
            // Operation.
            var changeDelayOperation = (UpdateChannelDelay)updateOperation;

            if (Index.Equals((int)changeDelayOperation.dSPChannelIdentifier))
            {
                ((LockableRemoteableComponent.WithCommand<double>)OutputEqualizer.Delay).UpdateRemoteState(changeDelayOperation.Value);
            }
            return true;
        }

        public bool UpdateGainOperationHandler(Operation updateOperation)
        {
            var changeChannelGainOperation = (UpdateChannelGain)updateOperation;
            if (Index.Equals((int)changeChannelGainOperation.dSPChannelIdentifier))
            {
                ((LockableRemoteableComponent.WithCommand<double>)OutputEqualizer.Gain).UpdateRemoteState(
                    ConversionHelper.LinearToDB(changeChannelGainOperation.Value));
            }
            return true;
        }

        public bool UpdateLockingParameters(UpdateOutputEqLocking op)
        {
            return true;
        }

        public bool UpdateMeanImpedanceOperationHandler(Operation updateOperation)
        {
            var updateMeanImpedanceOperation = (UpdateMeanImpedance)updateOperation;
            if (Index.Equals((int)updateMeanImpedanceOperation.Channel))
            {
                // The mean impedance reported by the device becomes this channel's LoadImpedance
                // remote state.
                LoadImpedance.UpdateRemoteState(updateMeanImpedanceOperation.MeanImpedance);
            }
            return true;
        }

        public bool UpdateMeterOperationHandler(Operation updateOperation)
        {
            // One meter frame carries values for all four channels in fields suffixed 0 to 3; each
            // channel reads only the fields matching its Index.
            var update = (UpdateMeters)updateOperation;
            if (Index == 0)
            {
                // TotalHeadroom takes the device value only while the peak limiter is enabled;
                // otherwise it is set to double.MaxValue, which updateFlexaHeadroom turns into the
                // -48 dB floor.
                SignalPresence.UpdateRemoteState(update.VOut0 > VOutMinValue);
                AveragePower.UpdateRemoteState(update.AVG_PW0);
                TotalHeadroom.UpdateRemoteState(PeakLimiter.Enable.EditableState ? update.HeadRoom0 : double.MaxValue);
                // Each gain reduction is turned from a linear factor into decibels with Math.Abs,
                // so reductions are stored as non-negative numbers; a linear value of exactly 0 is
                // stored as 0 without conversion.
                TotalLimiterGainReduction.UpdateRemoteState(update.LIM_GR0 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR0)));
                PowerLimiterGainReduction.UpdateRemoteState(update.PW_GR0 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PW_GR0)));
                PeakLimiterGainReduction.UpdateRemoteState(update.PK_GR0 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PK_GR0)));
                VOut.UpdateRemoteState(update.VOut0);
                // UpdateVOutRMS must run before VOutRMS is updated, since VOutRMS publishes the
                // freshly smoothed field.
                UpdateVOutRMS(update.VOut0);
                VOutRMS.UpdateRemoteState(m_ActualVOutRMS);
                IOut.UpdateRemoteState(update.IOut0);
                PeakPower.UpdateRemoteState(update.PK_PW0);
                // The history receives the same value as TotalLimiterGainReduction, one entry per
                // meter update.
                GainReductionHistory.Add(update.LIM_GR0 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR0)));
            }
            else if (Index == 1)
            {
                SignalPresence.UpdateRemoteState(update.VOut1 > VOutMinValue);
                AveragePower.UpdateRemoteState(update.AVG_PW1);
                TotalHeadroom.UpdateRemoteState(PeakLimiter.Enable.EditableState ? update.HeadRoom1 : double.MaxValue);
                TotalLimiterGainReduction.UpdateRemoteState(update.LIM_GR1 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR1)));
                PowerLimiterGainReduction.UpdateRemoteState(update.PW_GR1 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PW_GR1)));
                PeakLimiterGainReduction.UpdateRemoteState(update.PK_GR1 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PK_GR1)));
                VOut.UpdateRemoteState(update.VOut1);
                UpdateVOutRMS(update.VOut1);
                VOutRMS.UpdateRemoteState(m_ActualVOutRMS);
                IOut.UpdateRemoteState(update.IOut1);
                PeakPower.UpdateRemoteState(update.PK_PW1);
                GainReductionHistory.Add(update.LIM_GR1 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR1)));
            }
            else if (Index == 2)
            {
                SignalPresence.UpdateRemoteState(update.VOut2 > VOutMinValue);
                AveragePower.UpdateRemoteState(update.AVG_PW2);
                TotalHeadroom.UpdateRemoteState(PeakLimiter.Enable.EditableState ? update.HeadRoom2 : double.MaxValue);
                TotalLimiterGainReduction.UpdateRemoteState(update.LIM_GR2 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR2)));
                PowerLimiterGainReduction.UpdateRemoteState(update.PW_GR2 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PW_GR2)));
                PeakLimiterGainReduction.UpdateRemoteState(update.PK_GR2 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PK_GR2)));
                VOut.UpdateRemoteState(update.VOut2);
                UpdateVOutRMS(update.VOut2);
                VOutRMS.UpdateRemoteState(m_ActualVOutRMS);
                IOut.UpdateRemoteState(update.IOut2);
                PeakPower.UpdateRemoteState(update.PK_PW2);
                GainReductionHistory.Add(update.LIM_GR2 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR2)));

            }
            else if (Index == 3)
            {
                SignalPresence.UpdateRemoteState(update.VOut3 > VOutMinValue);
                AveragePower.UpdateRemoteState(update.AVG_PW3);
                TotalHeadroom.UpdateRemoteState(PeakLimiter.Enable.EditableState ? update.HeadRoom3 : double.MaxValue);
                TotalLimiterGainReduction.UpdateRemoteState(update.LIM_GR3 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR3)));
                PowerLimiterGainReduction.UpdateRemoteState(update.PW_GR3 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PW_GR3)));
                PeakLimiterGainReduction.UpdateRemoteState(update.PK_GR3 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.PK_GR3)));
                VOut.UpdateRemoteState(update.VOut3);
                UpdateVOutRMS(update.VOut3);
                VOutRMS.UpdateRemoteState(m_ActualVOutRMS);
                IOut.UpdateRemoteState(update.IOut3);
                PeakPower.UpdateRemoteState(update.PK_PW3);
                GainReductionHistory.Add(update.LIM_GR3 == 0 ? 0 : Math.Abs(ConversionHelper.LinearToDB(update.LIM_GR3)));
            }
            // Runs for every meter update, after TotalLimiterGainReduction and TotalHeadroom are
            // refreshed; for an Index outside 0 to 3 no meter changes and Headroom is recomputed
            // from the previous values.
            updateFlexaHeadroom();
            return true;
        }

        public bool UpdateMuteAndPolarityOperationHandler(Operation updateOperation)
        {
            var muteAndPolarityPreset = (UpdateMuteAndPolarity)updateOperation;
            if (Index.Equals((int)muteAndPolarityPreset.Channel))
            {
                // Mute and polarity are written as remote state together, matching the single
                // SetMuteAndPolarity command that sends them.
                Mute.UpdateRemoteState(muteAndPolarityPreset.Mute);
                OutputEqualizer.PhaseReverse.UpdateRemoteState(muteAndPolarityPreset.Polarity);
            }
            return true;
        }

        public bool UpdateParametricFilters(UpdateParametricFilter op)
        {
            if (Index == (int)op.Channel)
            {
                OutputEqualizer.UpdateParametricFilters(op);
            }
            return true;
        }
    }
}
