/*
 * Metrics snapshot for one device, identified by model, serial and project, with a channel count
 * and a nested MetricsData. MetricsData mixes single values with lists. The single values are set
 * once through an object initializer. The lists are created empty and can only be filled by adding
 * to them.
 */
using System.Collections.Generic;

namespace CloudMonitorGateway.Model.Data
{
    public class DeviceMetricsData
    {
        /// <summary>
        /// Set separately from the metric lists; nothing here keeps list lengths equal to this
        /// count.
        /// </summary>
        public int ChannelsCount { get; init; }

        public string ModelId { get; init; }

        public string ProjectId { get; init; }

        public string Serial { get; init; }

        public MetricsData Metrics { get; init; }

        /// <summary>
        /// Get-only lists cannot be replaced, only appended to; Newtonsoft deserialization fills
        /// these existing lists. Init-only values take their defaults (zero, null) unless set in
        /// the initializer.
        /// </summary>
        public class MetricsData
        {
            /// <summary>
            /// Init-only with no default, so it is null unless set, unlike the get-only lists that
            /// always exist.
            /// </summary>
            public IList<short> Bridge { get; init; }

            /// <summary>
            /// The Ch-prefixed limiter lists come in Min and Sec pairs. The two lists of a pair are
            /// separate, and nothing keeps their lengths in step.
            /// </summary>
            public List<double> ChClipLimiterMin { get; } = new List<double>();

            public List<double> ChClipLimiterSec { get; } = new List<double>();

            public List<double> ChLongCurrentLimiterMin { get; } = new List<double>();

            public List<double> ChLongCurrentLimiterSec { get; } = new List<double>();

            public List<double> ChLongTermPowerLimiterMin { get; } = new List<double>();

            public List<double> ChLongTermPowerLimiterSec { get; } = new List<double>();

            public List<double> ChShortCurrentLimiterMin { get; } = new List<double>();

            public List<double> ChShortCurrentLimiterSec { get; } = new List<double>();

            public List<double> ChShortTermPowerLimiterMin { get; } = new List<double>();

            public List<double> ChShortTermPowerLimiterSec { get; } = new List<double>();

            public List<double> ChThermalLimiterMin { get; } = new List<double>();

            public List<double> ChThermalLimiterSec { get; } = new List<double>();

            public List<double> ChVoltageHfLimiterMin { get; } = new List<double>();

            public List<double> ChVoltageHfLimiterSec { get; } = new List<double>();

            public List<double> Connection { get; } = new List<double>();

            public double FanMaxSec { get; init; }

            public string FW { get; init; }

            /// <summary>
            /// Null unless set, and its elements are nullable too, so readers must check both the
            /// list and each entry.
            /// </summary>
            public IList<double?> Headroom { get; init; }

            public double IMainsRms { get; init; }

            public List<double> Impedance { get; } = new List<double>();

            public List<double> ImpedanceAvailable { get; } = new List<double>();

            public List<double> ImpedanceMax { get; } = new List<double>();

            public List<double> ImpedanceMin { get; } = new List<double>();

            public List<double> IOutPeak { get; } = new List<double>();

            public long LastPeriodRefreshMs { get; init; }

            public long LifeMin { get; init; }

            public long PeriodRefreshConfiguredSec { get; init; }

            /// <summary>
            /// An unsigned value here, unlike the int PoE in GatewayUpdateData and the int PoEType
            /// in DeviceInfoData.
            /// </summary>
            public uint PoE { get; init; }

            /// <summary>
            /// The PSU values are single doubles in Min and Sec pairs, unlike the per-list Ch
            /// values.
            /// </summary>
            public double PSULongTermPowerLimiterMin { get; init; }

            public double PSULongTermPowerLimiterSec { get; init; }

            public double PSUPowerLimiterMin { get; init; }

            public double PSUPowerLimiterSec { get; init; }

            public double PSUShortTermPowerLimiterMin { get; init; }

            public double PSUShortTermPowerLimiterSec { get; init; }

            public double PSUSlowCurrentLimiterMin { get; init; }

            public double PSUSlowCurrentLimiterSec { get; init; }

            public double PSUTempTcLimiterMin { get; init; }

            public double PSUTempTcLimiterSec { get; init; }

            public double PSUTempTrfLimiterMin { get; init; }

            public double PSUTempTrfLimiterSec { get; init; }

            public List<double> Source { get; } = new List<double>();

            public long StandbyLowPowerSec { get; init; }

            public long StandbySleepSec { get; init; }

            /// <summary>
            /// Stored as a double even though the name suggests a kind rather than a quantity.
            /// </summary>
            public double SupplyType { get; init; }

            public double TempAliACMax { get; init; }

            public double TempAliDCMax { get; init; }

            public List<double> TempChannelsMax { get; } = new List<double>();

            public List<double> TempCpuMax { get; } = new List<double>();

            public double TempDisplayMax { get; init; }

            public List<double> TempTransfMax { get; } = new List<double>();

            public long UpTimeSec { get; init; }

            public double VMainsRms { get; init; }

            public double VMainsRmsMax { get; init; }

            public double VMainsRmsMin { get; init; }

            public List<double> VOutPeak { get; } = new List<double>();

            public List<double> VRails { get; } = new List<double>();

            public List<double> VRailsPeakMax { get; } = new List<double>();
        }
    }
}
