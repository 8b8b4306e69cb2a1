using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.Flexa.DCRider.MemoryMap
{
    /// <summary>
    /// The one DCRider register map shared by the protocol and the models.
    /// </summary>
    public static class DCRiderMemoryMap
    {
        public static DCRiderArea Map { get; } = new DCRiderArea();

        /// <summary>
        /// The 4-byte hidden client spare, read or written when a request would otherwise be empty.
        /// </summary>
        public static MemoryAreaDetailed HiddenSpareArea => Map.ClientArea.HiddenClientSpare.HiddenClientSpare;

        /// <summary>
        /// Every locking record of the client spare area, in address order.
        /// </summary>
        public static IEnumerable<DCRiderArea.ClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> GetLockingAreas()
        {
            return Map.ClientArea.ClientSpare.Locking.GetFields().OfType<DCRiderArea.ClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea>();
        }

        /// <summary>
        /// The locking records whose LockingId is the device key.
        /// </summary>
        public static IEnumerable<DCRiderArea.ClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> FindLockingAreas(string deviceKey)
        {
            return GetLockingAreas().Where(x => x.LockingId == deviceKey);
        }

        /// <summary>
        /// Bits of an input's alarm word (Inputs.N.SlowMeters.SlowMetersInputAlarms.InputAlarmsFlags); the protocol
        /// reads the word as a whole, so no single bit is named.
        /// </summary>
        [System.Flags]
        public enum InputAlarms : uint
        {
        }

        /// <summary>
        /// Bits of the machine alarm word (MachineAlarms.MachineAlarmsFlags).
        /// </summary>
        [System.Flags]
        public enum MachineAlarms : uint
        {
            FanAbnormalRotationSignedByAlert = 1 << 0,
            HighDeviceTemperatureAlarm = 1 << 1
        }

        /// <summary>
        /// Bits of an output's alarm word (Outputs.N.SlowMetersOutput.SlowMetersOutputAlarms.OutputAlarmsFlags).
        /// </summary>
        [System.Flags]
        public enum OutputAlarms : uint
        {
            LowLoad = 1 << 0
        }
    }
}
