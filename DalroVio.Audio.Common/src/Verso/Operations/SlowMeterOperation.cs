using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Operations
{
    /// <summary>
    /// The slow meters a Verso pushes: system load and temperature, link state of its interfaces, alarms.
    /// </summary>
    public class SlowMeterOperation : Operation
    {
        public SystemMeters System { get; } = new SystemMeters();

        public NetworkMeters Network { get; } = new NetworkMeters();

        public AlarmMeters Alarms { get; } = new AlarmMeters();

        public class SystemMeters
        {
            public double CpuLoadAvg { get; set; }

            public double Temp0 { get; set; }

            public double Temp0Percentage { get; set; }
        }

        public class NetworkMeters
        {
            public InterfaceMeters Eth0 { get; } = new InterfaceMeters();

            public InterfaceMeters Eth1 { get; } = new InterfaceMeters();
        }

        public class InterfaceMeters
        {
            public bool CableConnected { get; set; }

            public bool CloudConnected { get; set; }
        }

        public class AlarmMeters
        {
            public bool HardwareFault { get; set; }

            public bool PowerRedundancyWarning { get; set; }

            public bool HighTemperature { get; set; }

            public bool BackupFault { get; set; }
        }
    }
}
