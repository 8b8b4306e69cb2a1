using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors
{
    /// <summary>
    /// Acoustic pressure measured by the pressure sensor.
    /// </summary>
    public sealed class PressureStateDescriptor : NumericalStateDescriptor
    {
        private PressureStateDescriptor() { }
        public static PressureStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Pressure";
        public override string Description => "Acoustic pressure measured by the pressure sensor";
        private static class Instancer
        {
            internal static readonly PressureStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Acoustic pressure measured with the pressure sensor gain at 20.
    /// </summary>
    public sealed class Pressure20StateDescriptor : NumericalStateDescriptor
    {
        private Pressure20StateDescriptor() { }
        public static Pressure20StateDescriptor Instance => Instancer._Instance;
        public override string Name => "Pressure (sensor gain 20)";
        public override string Description => "Acoustic pressure measured with the pressure sensor gain at 20";
        private static class Instancer
        {
            internal static readonly Pressure20StateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Output RMS current.
    /// </summary>
    public sealed class RMSCurrentStateDescriptor : NumericalStateDescriptor
    {
        private RMSCurrentStateDescriptor() { }
        public static RMSCurrentStateDescriptor Instance => Instancer._Instance;
        public override string Name => "RMS current";
        public override string Description => "Output RMS current";
        private static class Instancer
        {
            internal static readonly RMSCurrentStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Output RMS voltage.
    /// </summary>
    public sealed class RMSVoltageStateDescriptor : NumericalStateDescriptor
    {
        private RMSVoltageStateDescriptor() { }
        public static RMSVoltageStateDescriptor Instance => Instancer._Instance;
        public override string Name => "RMS voltage";
        public override string Description => "Output RMS voltage";
        private static class Instancer
        {
            internal static readonly RMSVoltageStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Gain reduction applied by the thermal limiter.
    /// </summary>
    public sealed class ThermalLimiterGainRedStateDescriptor : NumericalStateDescriptor
    {
        private ThermalLimiterGainRedStateDescriptor() { }
        public static ThermalLimiterGainRedStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Thermal limiter gain reduction";
        public override string Description => "Gain reduction applied by the thermal limiter";
        private static class Instancer
        {
            internal static readonly ThermalLimiterGainRedStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Number of protections the device went through.
    /// </summary>
    public sealed class ProtectonCountStateDescriptor : NumericalStateDescriptor
    {
        private ProtectonCountStateDescriptor() { }
        public static ProtectonCountStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Protection count";
        public override string Description => "Number of protections the device went through";
        private static class Instancer
        {
            internal static readonly ProtectonCountStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Power limit applied in safe mode.
    /// </summary>
    public sealed class SafeModePowerLimiterStateDescriptor : NumericalStateDescriptor
    {
        private SafeModePowerLimiterStateDescriptor() { }
        public static SafeModePowerLimiterStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Safe mode power limit";
        public override string Description => "Power limit applied in safe mode";
        private static class Instancer
        {
            internal static readonly SafeModePowerLimiterStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Channel Rp resistance.
    /// </summary>
    public sealed class RpStateDescriptor : NumericalStateDescriptor
    {
        private RpStateDescriptor() { }
        public static RpStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Rp";
        public override string Description => "Channel Rp resistance";
        private static class Instancer
        {
            internal static readonly RpStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Device power saving status.
    /// </summary>
    public sealed class PowerSavingStateDescriptor : BooleanStateDescriptor
    {
        private PowerSavingStateDescriptor() { }
        public static PowerSavingStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Power saving";
        public override string Description => "Device power saving status";
        private static class Instancer
        {
            internal static readonly PowerSavingStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Thermal limiter enabling.
    /// </summary>
    public sealed class ThermalLimiterEnableStateDescriptor : BooleanStateDescriptor
    {
        private ThermalLimiterEnableStateDescriptor() { }
        public static ThermalLimiterEnableStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Thermal limiter enable";
        public override string Description => "Thermal limiter enabling";
        private static class Instancer
        {
            internal static readonly ThermalLimiterEnableStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Voltage RMS limiter enabling.
    /// </summary>
    public sealed class VoltageRMSLimiterEnableStateDescriptor : BooleanStateDescriptor
    {
        private VoltageRMSLimiterEnableStateDescriptor() { }
        public static VoltageRMSLimiterEnableStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Voltage RMS limiter enable";
        public override string Description => "Voltage RMS limiter enabling";
        private static class Instancer
        {
            internal static readonly VoltageRMSLimiterEnableStateDescriptor _Instance = new();
        }
    }

    /// <summary>
    /// Channel safe mode activation and status.
    /// </summary>
    public sealed class SafeModeStateDescriptor : BooleanStateDescriptor
    {
        private SafeModeStateDescriptor() { }
        public static SafeModeStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Safe mode";
        public override string Description => "Channel safe mode activation and status";
        private static class Instancer
        {
            internal static readonly SafeModeStateDescriptor _Instance = new();
        }
    }
}
