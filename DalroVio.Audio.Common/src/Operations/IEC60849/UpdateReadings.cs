/*
 * Carries one channel's set of measured tone and load readings, each paired with its own alarm
 * flag, as an operation filled only by the constructor.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.IEC60849
{
    public class UpdateReadings : Operation
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public double ToneInVoltage { get; private set; }
        public bool IsToneInVoltageAlarmOn { get; private set; }
        public double ToneOutVoltage { get; private set; }
        public bool IsToneOutVoltageAlarmOn { get; private set; }
        public double ToneOutCurrent { get; private set; }
        public bool IsToneOutCurrentAlarmOn { get; private set; }
        public double LoadImpedance { get; private set; }
        public bool IsLoadImpedanceAlarmOn { get; private set; }

        /// <summary>
        /// Arguments come in value-then-flag pairs in a fixed order: tone-in voltage, tone-out
        /// voltage, tone-out current, then load impedance. Swapping two doubles or two bools still
        /// compiles, so callers must keep this order. No units or ranges are checked.
        /// </summary>
        public UpdateReadings(DSPChannelIdentifier channel, double toneInVoltage, bool isToneInVoltageAlarmOn, double toneOutVoltage, bool isToneOutVoltageAlarmOn
                                , double toneOutCurrent, bool isToneOutCurrentAlarmOn, double loadImpedance, bool isLoadImpedanceAlarmOn)
        {
            Channel = channel;
            ToneInVoltage = toneInVoltage;
            IsToneInVoltageAlarmOn = isToneInVoltageAlarmOn;
            ToneOutVoltage = toneOutVoltage;
            IsToneOutVoltageAlarmOn = isToneOutVoltageAlarmOn;
            ToneOutCurrent = toneOutCurrent;
            IsToneOutCurrentAlarmOn = isToneOutCurrentAlarmOn;
            LoadImpedance = loadImpedance;
            IsLoadImpedanceAlarmOn = isLoadImpedanceAlarmOn;
        }
    }
}
