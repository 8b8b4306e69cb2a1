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
    /// Energy saving of an IPAL channel: with the signal below the threshold for the activation
    /// time the amplifier goes to sleep. Ranges are not given by the sources.
    /// </summary>
    public class IPALEnergySave : BlockBase, IHandleUpdateOperation<EnergySaveParams>
    {
        public enum StateDetailsEnum
        {
            Threshold,
            ActivationTime
        }

        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(0, 0, 65535, 1, 10, UnitMeasure.None) },
            { StateDetailsEnum.ActivationTime, new NumericalChangeableStateDetails(0, 0, 65535, 1, 10, UnitMeasure.Second) }
        };

        public Threshold Threshold { get; private set; }

        public DoubleComponent ActivationTime { get; private set; }

        public IPALEnergySave(IComponentContainer parent) : base("EnergySave", null, parent, "EnergySave", "Energy save") { }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            Threshold = new Threshold(this, GetStateDetails<double>(StateDetailsEnum.Threshold),
                value => InvokeCommand(new SetChannelEnergySaveThresholdCommand((ushort)value)),
                IsNotInitializing, nameof(Threshold));
            AddComponent(Threshold);

            ActivationTime = new DoubleComponent(this, GetStateDetails<double>(StateDetailsEnum.ActivationTime),
                value => InvokeCommand(new SetChannelEnergySaveActivationTimeCommand((ushort)value)),
                IsNotInitializing, nameof(ActivationTime));
            AddComponent(ActivationTime);
        }

        public bool HandleUpdateOperation(EnergySaveParams data)
        {
            if (data == null)
                return false;

            Threshold.UpdateRemoteState(data.Threshold);
            ActivationTime.UpdateRemoteState(data.SleepingTime);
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
