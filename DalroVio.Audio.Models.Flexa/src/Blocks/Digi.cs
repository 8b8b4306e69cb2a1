using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using System;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    /// <summary>
    /// The digital board of a Flexa amplifier as the readings report it: the DSP load and
    /// operating state, and the board's temperature alarm. All components are read-only remote
    /// values with no command attached.
    /// </summary>
    public class Digi : BlockBase
    {
        /// <summary>
        /// Average DSP usage in percent.
        /// </summary>
        public RemoteComponent<double> DspAverageUsage { get; }

        /// <summary>
        /// The DSP operating state as a bit field: bit 0 is a load warning, bit 1 a load alarm,
        /// 0 is the normal state.
        /// </summary>
        public RemoteComponent<int> DspOperatingState { get; }

        /// <summary>
        /// True while the DSP runs in its normal state.
        /// </summary>
        public RemoteComponent<Boolean> DspEnabled { get; }

        /// <summary>
        /// Over-temperature alarm of the digital board.
        /// </summary>
        public RemoteComponent<Boolean> TempAlarmStatus { get; }

        public Digi(String blockId, IComponentContainer parent) : base(blockId, parent)
        {
            DspAverageUsage = new(this, new StateDetails<double>(0.0), "DspAverageUsage");
            this.AddComponent(DspAverageUsage);

            DspOperatingState = new(this, new StateDetails<int>(0), "DspOperatingState");
            this.AddComponent(DspOperatingState);

            // Enabled until the device reports otherwise, as the operating state starts at 0.
            DspEnabled = new(this, new StateDetails<Boolean>(true), "DspEnabled");
            this.AddComponent(DspEnabled);

            TempAlarmStatus = new(this, new StateDetails<Boolean>(false), "TempAlarmStatus");
            this.AddComponent(TempAlarmStatus);
        }
    }
}
