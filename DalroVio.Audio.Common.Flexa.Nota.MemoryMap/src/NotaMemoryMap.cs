using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Flexa.Nota.MemoryMap
{
    /// <summary>
    /// The one Nota register map shared by the protocol and the models.
    /// </summary>
    public static class NotaMemoryMap
    {
        public static NotaArea Map { get; } = new NotaArea();

        /// <summary>
        /// The 4-byte hidden client spare, read or written when a request would otherwise be empty.
        /// </summary>
        public static MemoryAreaDetailed HiddenSpareArea => Map.ClientArea.HiddenClientSpare.HiddenClientSpare;

        /// <summary>
        /// Every locking record of the client spare area, in address order.
        /// </summary>
        public static IEnumerable<NotaArea.ClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> GetLockingAreas()
        {
            return Map.ClientArea.ClientSpare.Locking.GetFields().OfType<NotaArea.ClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea>();
        }

        /// <summary>
        /// The locking records whose LockingId is the device key.
        /// </summary>
        public static IEnumerable<NotaArea.ClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> FindLockingAreas(string deviceKey)
        {
            return GetLockingAreas().Where(x => x.LockingId == deviceKey);
        }

        /// <summary>
        /// Bits of an input's alarm word (Inputs.N.SlowMeters.SlowMetersInputAlarms.InputAlarmsFlags).
        /// </summary>
        [System.Flags]
        public enum InputAlarms : uint
        {
            Clip = 1 << 0,
            PilotToneDetect = 1 << 1
        }

        /// <summary>
        /// Bits of the machine alarm word (MachineAlarms.MachineAlarmsFlags).
        /// </summary>
        [System.Flags]
        public enum MachineAlarms : uint
        {
            GenericHwFault = 1 << 0,
            ModerateOverTemperature = 1 << 1,
            HighOverTemperature = 1 << 2
        }

        /// <summary>
        /// Bits of an output's alarm word (Outputs.N.SlowMetersOutput.SlowMetersOutputAlarms.OutputAlarmsFlags).
        /// </summary>
        [System.Flags]
        public enum OutputAlarms : uint
        {
            ProtectionUnrecoverable = 1 << 0,
            LowLoadProt = 1 << 1,
            LoadMonitor = 1 << 2
        }
    }
}
