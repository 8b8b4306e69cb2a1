using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;

namespace DalroVio.Audio.Models.Ipal.IPAL.Childs
{
    /// <summary>
    /// Noise gate of an IPAL channel: below the threshold the output is attenuated after the hold
    /// time. Each edit is sent as its own channel parameter; the device reports all three in the
    /// channel's parameter block.
    /// </summary>
    public class IPALGate : BlockBase, IHandleUpdateOperation<GateParams>
    {
        public enum StateDetailsEnum
        {
            Threshold,
            HoldTime,
            Attenuation
        }

        /// <summary>
        /// Ranges shared by every gate; a derived gate may override a key through its own register
        /// (the only ranges the sources give are the M-Drive gate's, used here too).
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(-70, -100, -30, 1, 5, UnitMeasure.Decibel) },
            { StateDetailsEnum.HoldTime, new NumericalChangeableStateDetails(100, 0, 6500, 1, 10, UnitMeasure.Millisecond) },
            { StateDetailsEnum.Attenuation, new NumericalChangeableStateDetails(12, 0, 48, 1, 5, UnitMeasure.Decibel) }
        };

        public Threshold Threshold { get; private set; }

        public DoubleComponent HoldTime { get; private set; }

        public DoubleComponent Attenuation { get; private set; }

        public IPALGate(IComponentContainer parent) : base("Gate", null, parent, "Gate", "Gate") { }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // The device holds the threshold as a positive byte of dB below full scale, so -70 dB
            // is sent as 70.
            Threshold = new Threshold(this, GetStateDetails<double>(StateDetailsEnum.Threshold),
                value => InvokeCommand(new SetChannelGateThresholdCommand((byte)(-value))),
                IsNotInitializing, nameof(Threshold));
            AddComponent(Threshold);

            HoldTime = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.HoldTime),
                value => InvokeCommand(new SetChannelGateHoldTimeCommand((ushort)value)),
                IsNotInitializing, nameof(HoldTime));
            AddComponent(HoldTime);

            Attenuation = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.Attenuation),
                value => InvokeCommand(new SetChannelGateAttenuationCommand((byte)value)),
                IsNotInitializing, nameof(Attenuation));
            AddComponent(Attenuation);
        }

        public bool HandleUpdateOperation(GateParams data)
        {
            if (data == null)
                return false;

            Threshold.UpdateRemoteState(-(double)data.Threshold);
            HoldTime.UpdateRemoteState(data.HoldTime);
            Attenuation.UpdateRemoteState(data.Attenuation);
            return true;
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            return m_stateDetailsRegister.ContainsKey(objectId)
                ? m_stateDetailsRegister[objectId] as IStateDetails<T>
                : base.GetStateDetailsInternal<T>(objectId);
        }
    }
}
