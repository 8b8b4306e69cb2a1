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
    /// Efficiency protection of an IPAL channel. The switch travels in the channel's miscellaneous
    /// flags command together with the channel's other three flags; the threshold is a channel spare
    /// value. Ranges are not given by the sources.
    /// </summary>
    public class IPALEfficiencyProtection : BlockBase, IHandleUpdateOperation<EfficiencyProtectionParams>
    {
        public enum StateDetailsEnum
        {
            Enable,
            Threshold
        }

        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsEnum.Enable, new BooleanStateDetails(false) },
            { StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Percentage) }
        };

        private readonly IPALChannel m_channel;

        public Enable Enable { get; private set; }

        public Threshold Threshold { get; private set; }

        public IPALEfficiencyProtection(IPALChannel parent) : base("EfficiencyProtection", null, parent, "EfficiencyProtection", "Efficiency protection")
        {
            m_channel = parent;
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            Enable = new Enable(this, GetStateDetails<bool>(StateDetailsEnum.Enable),
                value => InvokeCommand(new SetChannelMiscellaneousCommand(m_channel.IsExternalGainDisabled.EditableState,
                    value,
                    m_channel.IsPressureSensorGain20Enabled.EditableState, !m_channel.DynamicPressureControl.HighPassPressureFilterEnable.EditableState)),
                IsNotInitializing, nameof(Enable));
            AddComponent(Enable);

            Threshold = new Threshold(this, GetStateDetails<double>(StateDetailsEnum.Threshold),
                value => InvokeCommand(new SetEfficiencyProtectionThresholdCommand((float)value)),
                IsNotInitializing, nameof(Threshold));
            AddComponent(Threshold);
        }

        public bool HandleUpdateOperation(EfficiencyProtectionParams data)
        {
            if (data == null)
                return false;

            Enable.UpdateRemoteState(data.Enable);
            Threshold.UpdateRemoteState(data.Threshold);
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
