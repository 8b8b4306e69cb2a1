/*
 * Holds one device's fault state as integer codes, per-channel values and flags, plus a Crc value
 * computed from all of them.
 */
using System;

namespace CloudMonitorGateway.Model.Data
{
    public class DeviceFaultsData
    {
        /// <summary>
        /// Mains takes the MAINS_* codes and Temp takes the TEMP_* codes. The two sets overlap
        /// numerically (1 is MAINS_FAULT but TEMP_HIGH), so a value's meaning depends on its field.
        /// </summary>
        public const int MAINS_FAULT = 1;
        public const int MAINS_OK = 0;
        public const int MAINS_OUT_OF_RANGE = 4;
        public const int MAINS_UNPLUGGED = 3;
        public const int MAINS_WARNING = 2;
        public const int TEMP_HIGH = 1;
        public const int TEMP_NORMAL = 0;
        public const int TEMP_OVER = 2;

        /// <summary>
        /// Codes for the EasySwap property.
        /// </summary>
        public const int EASY_SWAP_OK = 0;
        public const int EASY_SWAP_BACKUP_FAILED = 1;

        /// <summary>
        /// Not part of its own hash. It goes stale after any field changes until UpdateCrc is
        /// called again.
        /// </summary>
        public int Crc { get; set; }
        public int DampingCH { get; set; }

        public int DspLoad { get; set; }
        public int HFProtectionCH { get; set; }
        public uint HWFault { get; set; }
        public int HWFaultCH { get; set; }
        public int InputPilotToneCH { get; set; }
        public bool LastCommandFailed { get; set; }
        public int LimitingCH { get; set; }
        public int LoadAlarmCH { get; set; }
        public int Mains { get; set; }
        public int NominalImpedanceCH { get; set; }
        public int PilotToneCH { get; set; }
        public bool PowerRedundancyWarning { get; set; }
        public int ProtectionCH { get; set; }
        public int ShortCircuitCH { get; set; }
        public int Temp { get; set; }
        public int EasySwap { get; set; }

        /// <summary>
        /// Every field except Crc is added. A new fault field must be added here too, or changes to
        /// it will not change Crc. The order of the Add calls also affects the result.
        /// System.HashCode uses a per-process random seed, so Crc values compare only within one
        /// process run, not across restarts.
        /// </summary>
        public void UpdateCrc()
        {
            var hashCode = new HashCode();

            hashCode.Add(DampingCH);
            hashCode.Add(HWFault);
            hashCode.Add(HWFaultCH);
            hashCode.Add(LastCommandFailed);
            hashCode.Add(LimitingCH);
            hashCode.Add(LoadAlarmCH);
            hashCode.Add(Mains);
            hashCode.Add(NominalImpedanceCH);
            hashCode.Add(PilotToneCH);
            hashCode.Add(ShortCircuitCH);
            hashCode.Add(Temp);
            hashCode.Add(InputPilotToneCH);
            hashCode.Add(DspLoad);
            hashCode.Add(HFProtectionCH);
            hashCode.Add(ProtectionCH);
            hashCode.Add(PowerRedundancyWarning);
            hashCode.Add(EasySwap);

            Crc = hashCode.ToHashCode();
        }
    }
}
