/*
 * Models the amplifier's limiter blocks as protocol clients. Parameter edits become Set…Command
 * messages tagged with the block's LimiterIndex, and HandleUpdateOperation copies a device
 * GenericLimiter snapshot back into the components' remote states. Each class keeps a static
 * register of state details and checks it first in GetStateDetailsInternal, then falls back to its
 * base class, so a subclass entry shadows the base entry for the same key. The UseAttack,
 * UseRelease, UseAttackRelease and UseGain flags decide which parameters are sent and read back.
 * Bit 0 of the 16-bit spare word mirrors Enable0, and a reentrancy flag keeps the two in step in
 * both directions.
 */
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using static DalroVio.Audio.Common.Components.StateDetailsEnum;
using static DalroVio.Audio.Common.BaseLimiterProcessingBlock.StateDetailsEnum;
using static IPALCommon.ProtocolData.IPALParameters;
using System.Collections;
using DalroVio.Extensions;
using System.ComponentModel;

namespace DalroVio.Audio.Models.Ipal.IPAL.Limiters {
    /// <summary>
    /// Subclasses supply the LimiterIndex and the threshold unit label, and may override individual
    /// state details; sending and receiving stay in this base.
    /// </summary>
    public abstract class BaseIPALLimiter : BaseLimiterProcessingBlock {

        #region Private fields

        public const string SPARE_AREA_NAME = "sparearea";

        public enum StateDetails
        {
            SpareArea
        }

        /// <summary>
        /// Shared defaults and limits for every limiter. Subclass registers are consulted before
        /// this one, so IPALClipLimiter's Threshold entry (130, 100, 155 in volts) replaces the
        /// Threshold entry here for that class only.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>
            {
                { DalroVio.Audio.Common.Components.StateDetailsEnum.Enable, new BooleanStateDetails(false) },
                { BaseLimiterProcessingBlock.StateDetailsEnum.Threshold , new NumericalChangeableStateDetails(50, 10, 100, 1, 5, UnitMeasure.Celsius) },
                { DalroVio.Audio.Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(1, 1, 10, 1, 5, UnitMeasure.None) },
                { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime , new NumericalChangeableStateDetails(50, 50, 300, 1, 10, UnitMeasure.Millisecond){ NormalizedMaximum = 30, NormalizedMinimum = 0 } },
                { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime , new NumericalChangeableStateDetails(50, 50, 300, 1, 10, UnitMeasure.Millisecond){ NormalizedMaximum = 30, NormalizedMinimum = 0 } },
                { BaseLimiterProcessingBlock.StateDetailsEnum.Hold , new NumericalChangeableStateDetails(0, 0, 1, 1, 5, UnitMeasure.Second) },
                { StateDetails.SpareArea , new StateDetails<ushort>(0) },
            };

        /// <summary>
        /// Backing value for Enable0; it can only hold true while UseSpareEnable0 is set.
        /// </summary>
        private bool m_enable0;
        /// <summary>
        /// Raised while either spare sync method runs, so a call to the other one reached through
        /// the changes it makes returns at once instead of bouncing values back and forth.
        /// </summary>
        private bool m_isUpdatingSpareArea;

        #endregion

        #region Abstract properties

        public abstract string DisplayThUnitMeasure { get; }

        #endregion

        public LimiterIndex LimiterIndex { get; private set; }

        /// <summary>
        /// Use the attack/release mode for attack and release
        /// </summary>
        public bool UseAttackRelease { get; set; }

        /// <summary>
        /// Use the Spare Enable0 attribute in the spare array
        /// </summary>
        public bool UseSpareEnable0 { get; set; }

        #region Spare fields properties

        public bool Enable0
        {
            get { return m_enable0; }
            // The equality check uses the requested value but stores value && UseSpareEnable0.
            // With UseSpareEnable0 false, setting true stores false, yet the change notification
            // and the spare-bit rewrite still run, and bit 0 is written as 0.
            set
            {
                if (value == m_enable0) return;
                m_enable0 = value && UseSpareEnable0;
                OnPropertyChanged(nameof(Enable0));
                // The spare word is rewritten before the subclass hook runs, so OnEnable0Changed
                // already sees bit 0 in step.
                UpdateSpareAreaFromSpareValues();
                OnEnable0Changed();
            }
        }

        public FirmwareVersion SpareEnable0MinFwVersion { get; protected set; }

        public RemoteableComponent<ushort> SpareArea { get; private set; }

        #endregion

        public BaseIPALLimiter(string blockId, DalroVio.Entities.IComponentContainer parent, LimiterIndex limiterIndex, bool acceptConfigFiles)
            : base(blockId, parent, acceptConfigFiles)
        {
            LimiterIndex = limiterIndex;
        }

        /// <summary>
        /// Only edits to the editable state are mapped back into Enable0; remote-state updates do
        /// not reach the spare fields through this handler.
        /// </summary>
        private void SpareArea_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SpareArea.EditableState))
                UpdateSpareValuesFromSpareArea();
        }

        #region BaseLimiterProcessingBlock

        /// <summary>
        /// Lookup order is this register, then the base. If the stored details are not
        /// IStateDetails&lt;T&gt;, the as cast yields null and there is no fallback to the base.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            return base.GetStateDetailsInternal<T>(objectId);
        }

        /// <summary>
        /// The cast to ushort drops any fraction, so 120.7 ms is sent as 120. The command is
        /// skipped when neither attack mode is active.
        /// </summary>
        public override void AttackTimeInvokeCommand(double value)
        {
            if (UseAttack || UseAttackRelease)
                base.InvokeCommand(new SetLimiterAttackTimeCommand((ushort)value, LimiterIndex));
        }

        /// <summary>
        /// On enable, the current editable values of the active parameters are pushed before the
        /// enable command, so the block turns on with the settings shown. On disable, only the
        /// enable command is sent.
        /// </summary>
        public override void EnableInvokeCommand(bool value)
        {
            if (value)
            {
                if (UseGain)
                    Gain.InvokeCommand(Gain.DecodedEditableState);
                Threshold.InvokeCommand(Threshold.DecodedEditableState);
                if (UseAttack || UseAttackRelease)
                    AttackTime.InvokeCommand(AttackTime.DecodedEditableState);
                if (UseRelease || UseAttackRelease)
                    ReleaseTime.InvokeCommand(ReleaseTime.DecodedEditableState);
                Hold.InvokeCommand(Hold.DecodedEditableState);
            }
            base.InvokeCommand(new SetLimiterEnabledCommand(value ? EnableDisableType.Enabled : EnableDisableType.Disabled, LimiterIndex));
        }

        public override void GainInvokeCommand(double value)
        {
            if (UseGain)
                base.InvokeCommand(new SetLimiterGainCommand((ushort)value, LimiterIndex));
        }

        /// <summary>
        /// Fields of the snapshot whose mode is off are ignored. The device's DecayTime feeds
        /// ReleaseTime, and Enable is true only for EnableDisableType.Enabled.
        /// </summary>
        public void HandleUpdateOperation(GenericLimiter data)
        {
            if (UseAttack || UseAttackRelease)
                handleUpdateAttackTime(data.AttackTime);
            if (UseRelease || UseAttackRelease)
                handleUpdateReleaseTime(data.DecayTime);
            if (UseGain)
                handleUpdateGain(data.GainFactor);
            handleUpdateThreshold(data.Threshold);
            Enable.UpdateRemoteState(data.Enabled == EnableDisableType.Enabled);
            SpareArea.UpdateRemoteState(data.Spare);
        }

        /// <summary>
        /// Hold edits are never sent to the device.
        /// </summary>
        public override void HoldInvokeCommand(double value)
        {
        }

        public override void ReleaseTimeInvokeCommand(double value)
        {
            if (UseRelease || UseAttackRelease)
                base.InvokeCommand(new SetLimiterDecayTimeCommand((ushort)value, LimiterIndex));
        }

        /// <summary>
        /// Sends the whole 16-bit spare word, not single bits.
        /// </summary>
        public virtual void SpareAreaInvokeCommand(ushort value)
        {
            base.InvokeCommand(new SetLimiterSpareCommand(value, LimiterIndex));
        }

        /// <summary>
        /// Threshold is cast to int, unlike the ushort casts used for the other parameters, and it
        /// comes back from the device as short.
        /// </summary>
        public override void ThresholdInvokeCommand(double value)
        {
            base.InvokeCommand(new SetLimiterThresholdCommand((int)value, LimiterIndex));
        }

        /// <summary>
        /// Virtual so that subclasses can convert the raw device value before it reaches the
        /// component; the same holds for the three hooks below.
        /// </summary>
        protected virtual void handleUpdateAttackTime(ushort value)
        {
            AttackTime.UpdateRemoteState(value);
        }

        protected virtual void handleUpdateGain(ushort value)
        {
            Gain.UpdateRemoteState(value);
        }

        protected virtual void handleUpdateReleaseTime(ushort value)
        {
            ReleaseTime.UpdateRemoteState(value);
        }

        protected virtual void handleUpdateThreshold(short value)
        {
            Threshold.UpdateRemoteState(value);
        }

        #endregion

        #region Spare property utils

        protected virtual void OnEnable0Changed()
        {

        }

        /// <summary>
        /// Reads the current word, changes only bit 0 and writes it back, so other spare bits
        /// survive. For example, 0x0006 with Enable0 true becomes 0x0007.
        /// </summary>
        protected void UpdateSpareAreaFromSpareValues()
        {
            if (m_isUpdatingSpareArea) return;
            m_isUpdatingSpareArea = true;
            BitArray spareArray = SpareArea.EditableState.GetBits();
            spareArray.Set(0, Enable0);
            SpareArea.EditableState = spareArray.ToBitwise<ushort>();
            m_isUpdatingSpareArea = false;
        }

        /// <summary>
        /// The reverse direction. Assigning Enable0 here goes through its setter, so the
        /// UseSpareEnable0 gating still applies.
        /// </summary>
        protected void UpdateSpareValuesFromSpareArea()
        {
            if (m_isUpdatingSpareArea) return;
            m_isUpdatingSpareArea = true;
            BitArray spare = SpareArea.EditableState.GetBits();
            Enable0 = spare.Get(0);
            m_isUpdatingSpareArea = false;
        }

        #endregion
    }

    /// <summary>
    /// Attack and release are turned off, so only threshold, enable and gain (when UseGain allows)
    /// reach the device. Its Threshold details in volts shadow the base entry.
    /// </summary>
    public class IPALClipLimiter : BaseIPALLimiter
    {
        public override string DisplayThUnitMeasure { get { return "+/-Vrails"; } }

        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>
            {
                { BaseLimiterProcessingBlock.StateDetailsEnum.Threshold , new NumericalChangeableStateDetails(130, 100, 155, 1, 5, UnitMeasure.Volt) },
            };

        /// <summary>
        /// Default block id used when none is given.
        /// </summary>
        public IPALClipLimiter(IComponentContainer parent) :this("Brownout", parent) { }

        public IPALClipLimiter(string blockId, IComponentContainer parent)
            :base(blockId, parent, LimiterIndex.ClipLimiter, false)
        {
            UseAttack = false;
            UseRelease = false;
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            return base.GetStateDetailsInternal<T>(objectId);
        }
    }

    /// <summary>
    /// UseAttackRelease makes both the attack and the release commands go out, and the release time
    /// is kept equal to the attack time by the handler below.
    /// </summary>
    public class IPALCurrentClamp : BaseIPALLimiter
    {
        public override string DisplayThUnitMeasure { get { return "Apeak"; } }

        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>
            {
                { BaseLimiterProcessingBlock.StateDetailsEnum.Threshold , new NumericalChangeableStateDetails(80, 5, 100, 1, 5, UnitMeasure.Ampere) },
                { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime , new NumericalChangeableStateDetails(120, 10, 1000, 1, 100, UnitMeasure.Millisecond){ NormalizedMaximum = 1, NormalizedMinimum = 0.01 } },
                { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime , new NumericalChangeableStateDetails(120, 10, 1000, 1, 100, UnitMeasure.Millisecond){ NormalizedMaximum = 1, NormalizedMinimum = 0.01 } },
            };

        public IPALCurrentClamp(IComponentContainer parent)
            : this("CurrentClamp", parent)
        { }

        public IPALCurrentClamp(string blockId, IComponentContainer parent)
            : base(blockId, parent, LimiterIndex.CurrentClamp, false)
        {
            UseAttack = true;
            UseRelease = false;
            UseAttackRelease = true;
            // Unsubscribed in DisposeComponents; the subscription needs the AttackTime component
            // to exist at this point.
            AttackTime.PropertyChanged += AttackTime_PropertyChanged;
        }

        private void AttackTime_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies every attack edit into ReleaseTime, so the release entry in the register only
            // sets its initial details.
            if (e.PropertyName.Equals(nameof(AttackTime.EditableState)))
                this.ReleaseTime.EditableState = this.AttackTime.EditableState;
        }

        protected override void DisposeComponents()
        {
            // Detaches before base disposal so that no edit reaches a disposed block.
            AttackTime.PropertyChanged -= AttackTime_PropertyChanged;
            base.DisposeComponents();
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            return base.GetStateDetailsInternal<T>(objectId);
        }
    }

    /// <summary>
    /// Attack and release are set independently here. The attack default is 1000 ms and the release
    /// default 10 ms, both within 10–3000 ms.
    /// </summary>
    public class IPALCurrentLimiter : BaseIPALLimiter
    {
        public override string DisplayThUnitMeasure { get { return "Arms"; } }

        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>()
            {
                { BaseLimiterProcessingBlock.StateDetailsEnum.Threshold , new NumericalChangeableStateDetails(18, 2, 22, 1, 5, UnitMeasure.Ampere) },
                { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime , new NumericalChangeableStateDetails(1000, 10, 3000, 1, 100, UnitMeasure.Millisecond){ NormalizedMaximum = 3, NormalizedMinimum = 0.01 } },
                { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime , new NumericalChangeableStateDetails(10, 10, 3000, 1, 100, UnitMeasure.Millisecond){ NormalizedMaximum = 3, NormalizedMinimum = 0.01 } },
            };

        public IPALCurrentLimiter(IComponentContainer parent)
            : this("CurrentLimiter", parent)
        {}

        public IPALCurrentLimiter(string blockId, IComponentContainer parent)
            : base(blockId, parent, LimiterIndex.CurrentLimiter, false)
        {
            UseAttack = true;
            UseRelease = true;
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            return base.GetStateDetailsInternal<T>(objectId);
        }
    }
}
