/*
 * Defines fixed descriptors that name amplifier channel and device states: protection gain
 * reductions, mode, external and internal gain, meter readings, mute, limiter and clamp enables,
 * impedance and acoustic figures, DPC connection and last on/off state. Each type exposes one
 * shared object through its static Instance property and adds only a constant Name and
 * Description. The base type it derives from decides what kind of value the state holds:
 * numerical, boolean, current, mute or plain state. None of these types declares fields beyond its
 * singleton, so one object can serve every channel and two reads of Instance yield the same
 * reference.
 */
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.Amplifiers;
using DalroVio.Audio.Models.Ipal.IPAL.Components;
using DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors
{
    #region Protection

    #region Current

    /// <summary>
    /// This and the descriptors below are process-wide singletons. The private constructor blocks
    /// other instances. The nested Instancer class creates the instance on first use of Instance,
    /// because the runtime initializes a nested static class only when it is first touched.
    /// </summary>
    public sealed class CurrentProtectionStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Being the only constructor and private, it makes new CurrentProtectionStateDescriptor()
        /// a compile error outside this class, so Instance is the one way to obtain an object.
        /// </summary>
        private CurrentProtectionStateDescriptor() { }
        /// <summary>
        /// Each read goes through to the nested static field, so object.ReferenceEquals holds
        /// between any two reads of Instance.
        /// </summary>
        public static CurrentProtectionStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// These two literals are the only data this type adds; apart from its type, nothing else
        /// tells it from its siblings.
        /// </summary>
        public override string Name => "Current protection";
        public override string Description => "Channel current protection";
        /// <summary>
        /// The runtime runs a type's static initialization at most once, even when several threads
        /// reach it together, so concurrent first reads of Instance still share one object.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Target-typed new() binds to the private constructor; it is reachable because
            /// Instancer is nested inside the class that declares it.
            /// </summary>
            internal static readonly CurrentProtectionStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Current Clamp

    /// <summary>
    /// Describes the gain reduction applied by the current clamp.
    /// </summary>
    public sealed class CurrentClampGainRedStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Same singleton pattern as the current protection descriptor, and again the only
        /// constructor, so no outside code can create a second instance.
        /// </summary>
        private CurrentClampGainRedStateDescriptor() { }
        public static CurrentClampGainRedStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Only the type and these texts separate the clamp's reduction from the limiter reductions
        /// below, since they share NumericalStateDescriptor.
        /// </summary>
        public override string Name => "Current clamp gain reduction";
        public override string Description => "Current clamp gain reduction status";
        private static class Instancer
        {
            internal static readonly CurrentClampGainRedStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Current Limiter

    /// <summary>
    /// Describes the gain reduction applied by the current limiter.
    /// </summary>
    public sealed class CurrentLimiterGainRedStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor again limits this type to its one nested instance.
        /// </summary>
        private CurrentLimiterGainRedStateDescriptor() { }
        public static CurrentLimiterGainRedStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// The matching on/off switch is CurrentLimiterEnableStateDescriptor further down; nothing
        /// in code links the two but their texts.
        /// </summary>
        public override string Name => "Current limiter gain reduction";
        public override string Description => "Current limiter gain reduction status";
        private static class Instancer
        {
            internal static readonly CurrentLimiterGainRedStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Power Limiter

    /// <summary>
    /// Describes the gain reduction applied by the power limiter.
    /// </summary>
    public sealed class PowerLimiterGainRedStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Single instance, created by Instancer on first read of Instance.
        /// </summary>
        private PowerLimiterGainRedStateDescriptor() { }
        public static PowerLimiterGainRedStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Numerical like the other gain reduction descriptors, told apart from them by this Name.
        /// </summary>
        public override string Name => "Power limiter gain reduction";
        public override string Description => "Power limiter gain reduction status";
        private static class Instancer
        {
            internal static readonly PowerLimiterGainRedStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Clip Limiter

    /// <summary>
    /// Describes the gain reduction applied by the clip limiter.
    /// </summary>
    public sealed class ClipLimiterGainRedStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor; Instance below is the only access path.
        /// </summary>
        private ClipLimiterGainRedStateDescriptor() { }
        public static ClipLimiterGainRedStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Numerical value, sharing its base with the other four gain reduction descriptors in this
        /// region.
        /// </summary>
        public override string Name => "Clip limiter gain reduction";
        public override string Description => "Clip limiter gain reduction status";
        private static class Instancer
        {
            internal static readonly ClipLimiterGainRedStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Excursion Limiter

    /// <summary>
    /// Unlike most descriptors here this class is not sealed, but its private constructor still
    /// means only the nested singleton is ever created.
    /// </summary>
    public class ExcursionLimiterGainRedStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// As this private constructor is the only one, a class declared outside this body has no
        /// base constructor to chain to, so the missing sealed keyword still admits no outside
        /// subclasses.
        /// </summary>
        private ExcursionLimiterGainRedStateDescriptor() { }
        public static ExcursionLimiterGainRedStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Paired by text only with ExcursionLimiterEnableStateDescriptor, which holds the boolean
        /// switch.
        /// </summary>
        public override string Name => "Excursion limiter gain reduction";
        public override string Description => "Excursion limiter gain reduction status";
        private static class Instancer
        {
            internal static readonly ExcursionLimiterGainRedStateDescriptor _Instance = new();
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// Derives directly from StateDescriptor rather than a numerical or boolean base, so the value
    /// kind of the mode is left to that base. It uses the older property syntax but keeps the same
    /// lazy singleton pattern.
    /// </summary>
    public sealed class IpalModeStateDescriptor : DalroVio.Entities.Components.StateDescriptor
    {
        /// <summary>
        /// The base is written with its full namespace, which binds it to the Entities
        /// StateDescriptor even if another imported namespace declares a type of the same simple
        /// name.
        /// </summary>
        private IpalModeStateDescriptor() { }
        /// <summary>
        /// Block-bodied getters behave exactly like the expression-bodied form used elsewhere in
        /// this file.
        /// </summary>
        public static IpalModeStateDescriptor Instance { get { return Instancer._Instance; } }
        public override string Name { get { return "Mode"; } }
        public override string Description { get { return "Channel mode"; } }
        private static class Instancer
        {
            /// <summary>
            /// Spelling out the type here gives the same result as the target-typed new() in the
            /// other Instancer classes.
            /// </summary>
            internal static readonly IpalModeStateDescriptor _Instance = new IpalModeStateDescriptor();
        }
    }

    #region External Gain

    /// <summary>
    /// External gain, kept apart from the internal gain that the equalizer uses.
    /// </summary>
    public sealed class ExternalGainStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor; one shared instance.
        /// </summary>
        private ExternalGainStateDescriptor() { }
        public static ExternalGainStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Numerical value, separate in type and text from the internal gain descriptor below.
        /// </summary>
        public override string Name => "External gain";
        public override string Description => "Channel external gain";
        private static class Instancer
        {
            internal static readonly ExternalGainStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Internal Gain

    /// <summary>
    /// Internal gain. IPALEqualizer is built from the channel's InternalGain.
    /// </summary>
    public sealed class InternalGainStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor keeps this to its one nested instance.
        /// </summary>
        private InternalGainStateDescriptor() { }
        public static InternalGainStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Internal Gain";
        public override string Description => "Channel internal gain";
        private static class Instancer
        {
            internal static readonly InternalGainStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Input Voltage

    /// <summary>
    /// Input voltage derives from CurrentStateDescriptor, as do input current and mean power. These
    /// three are readings from the device, not editable settings.
    /// </summary>
    public sealed class InputVoltageStateDescriptor : CurrentStateDescriptor
    {
        /// <summary>
        /// Everything other than Name and Description is inherited unchanged from
        /// CurrentStateDescriptor.
        /// </summary>
        private InputVoltageStateDescriptor() { }
        public static InputVoltageStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Input voltage";
        public override string Description => "Channel input voltage, as read from the device";
        private static class Instancer
        {
            internal static readonly InputVoltageStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Input Current

    /// <summary>
    /// Same base as the input voltage descriptor; only its Name and Description differ.
    /// </summary>
    public sealed class InputCurrentStateDescriptor : CurrentStateDescriptor
    {
        /// <summary>
        /// Private constructor; Instance is the only access path.
        /// </summary>
        private InputCurrentStateDescriptor() { }
        public static InputCurrentStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Input current";
        public override string Description => "Channel input current, as read from the device";
        private static class Instancer
        {
            internal static readonly InputCurrentStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Mean Power

    /// <summary>
    /// Mean power uses the same read-only base as the input meters.
    /// </summary>
    public sealed class MeanPowerStateDescriptor : CurrentStateDescriptor
    {
        /// <summary>
        /// Private constructor and nested Instancer follow the same pattern as the input meters.
        /// </summary>
        private MeanPowerStateDescriptor() { }
        public static MeanPowerStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Third CurrentStateDescriptor subtype here; the three differ only in these strings.
        /// </summary>
        public override string Name => "Mean power";
        public override string Description => "Channel mean power, as read from the device";
        private static class Instancer
        {
            internal static readonly MeanPowerStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Excursion

    /// <summary>
    /// Excursion meter reading. It is numerical, unlike the device-read meters above.
    /// </summary>
    public sealed class ExcursionStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor; one instance per process.
        /// </summary>
        private ExcursionStateDescriptor() { }
        public static ExcursionStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// This Name differs from "Excursion limiter gain reduction" and "Excursion limiter
        /// enable", so the three excursion descriptors differ in text as well as type.
        /// </summary>
        public override string Name => "Excursion meter";
        public override string Description => "The value identifies the excursion meter";
        private static class Instancer
        {
            internal static readonly ExcursionStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Device Mute

    /// <summary>
    /// Keeps the base mute descriptor's name and replaces only its description.
    /// </summary>
    public sealed class DeviceMuteStateDescriptor : MuteStateDescriptor
    {
        /// <summary>
        /// Single shared instance, reached only through Instance.
        /// </summary>
        private DeviceMuteStateDescriptor() { }
        public static DeviceMuteStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// A sealed, non-abstract class must implement every abstract member, so compiling without
        /// a Name override shows MuteStateDescriptor already supplies a usable Name; editing that
        /// base text changes this descriptor's name too.
        /// </summary>
        public override string Description => "Device mute activation and status";
        private static class Instancer
        {
            internal static readonly DeviceMuteStateDescriptor _Instance = new();
        }
    }

    #endregion
    
    #region Current Limiter Enable

    /// <summary>
    /// The limiter and clamp enables are boolean, each separate from the matching gain reduction
    /// descriptor.
    /// </summary>
    public sealed class CurrentLimiterEnableStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Boolean base, so this state holds on/off rather than an amount of reduction.
        /// </summary>
        private CurrentLimiterEnableStateDescriptor() { }
        public static CurrentLimiterEnableStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// The Name keeps it apart from "Current limiter gain reduction", which shares most of the
        /// wording.
        /// </summary>
        public override string Name => "Current limiter enable";
        public override string Description => "Current limiter enabling";
        private static class Instancer
        {
            internal static readonly CurrentLimiterEnableStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Excursion Limiter Enable

    /// <summary>
    /// Boolean switch for the excursion limiter, separate from its numerical gain reduction
    /// descriptor.
    /// </summary>
    public sealed class ExcursionLimiterEnableStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Private constructor; Instance gives the one object.
        /// </summary>
        private ExcursionLimiterEnableStateDescriptor() { }
        public static ExcursionLimiterEnableStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Excursion limiter enable";
        public override string Description => "Excursion limiter enabling";
        private static class Instancer
        {
            internal static readonly ExcursionLimiterEnableStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Current Clamp Enable

    /// <summary>
    /// Boolean switch for the current clamp, separate from CurrentClampGainRedStateDescriptor.
    /// </summary>
    public sealed class CurrentClampEnableStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Private constructor; only the nested instance exists.
        /// </summary>
        private CurrentClampEnableStateDescriptor() { }
        public static CurrentClampEnableStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Current clamp enable";
        public override string Description => "Current clamp enabling";
        private static class Instancer
        {
            internal static readonly CurrentClampEnableStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Active Inductance

    /// <summary>
    /// Numerical state with the usual single-instance pattern.
    /// </summary>
    public sealed class ActiveInductanceStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor; Instance is the only access path.
        /// </summary>
        private ActiveInductanceStateDescriptor() { }
        public static ActiveInductanceStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Active Inductance";
        public override string Description => "Channel active inductance";
        private static class Instancer
        {
            internal static readonly ActiveInductanceStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Nominal Impedance

    /// <summary>
    /// This class and the next four are not sealed. Their private constructors still allow only one
    /// instance of each.
    /// </summary>
    public class NominalImpedanceStateDescriptor : NumericalStateDescriptor
    {
        /// <summary>
        /// Private constructor means code outside this class can neither create instances nor
        /// derive from it.
        /// </summary>
        private NominalImpedanceStateDescriptor() { }
        public static NominalImpedanceStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Numerical value; the text names only the quantity, not a unit.
        /// </summary>
        public override string Name => "Nominal Impedance";
        public override string Description => "Nominal impedance value";
        private static class Instancer
        {
            internal static readonly NominalImpedanceStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Acou Efficiency

    /// <summary>
    /// Not sealed, but the private constructor still blocks outside subclasses.
    /// </summary>
    public class AcouEfficiencyStateDescriptor : NumericalStateDescriptor
    {
        private AcouEfficiencyStateDescriptor() { }
        public static AcouEfficiencyStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// The word Acou is used as it stands in Name and Description.
        /// </summary>
        public override string Name => "Acou Efficiency";
        public override string Description => "Acou efficiency status";
        private static class Instancer
        {
            internal static readonly AcouEfficiencyStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Avg Acou Power

    /// <summary>
    /// Not sealed; single instance through Instance.
    /// </summary>
    public class AvgAcouPowerStateDescriptor : NumericalStateDescriptor
    {
        private AvgAcouPowerStateDescriptor() { }
        public static AvgAcouPowerStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Average Acou Power";
        /// <summary>
        /// Description repeats Name word for word.
        /// </summary>
        public override string Description => "Average Acou Power";
        private static class Instancer
        {
            internal static readonly AvgAcouPowerStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Avg rar

    /// <summary>
    /// Not sealed; the private constructor keeps it to one instance.
    /// </summary>
    public class AvgRarStateDescriptor : NumericalStateDescriptor
    {
        private AvgRarStateDescriptor() { }
        public static AvgRarStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Average rar";
        /// <summary>
        /// Description is identical to Name here as well.
        /// </summary>
        public override string Description => "Average rar";
        private static class Instancer
        {
            internal static readonly AvgRarStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Dpc Connected

    /// <summary>
    /// DPC connection status as a boolean.
    /// </summary>
    public class DPCConnectedStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Private constructor in an unsealed class: no outside subclasses and no second instance.
        /// </summary>
        private DPCConnectedStateDescriptor() { }
        public static DPCConnectedStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Boolean base, so the state is connected or not connected.
        /// </summary>
        public override string Name => "DPC Connected";
        public override string Description => "DPC connected status";
        private static class Instancer
        {
            internal static readonly DPCConnectedStateDescriptor _Instance = new();
        }
    }

    #endregion

    #region Last On/Off state

    /// <summary>
    /// The last on/off state of the device.
    /// </summary>
    public sealed class LastOnOffStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Sealed again, unlike the five descriptors before it, and still a single instance.
        /// </summary>
        private LastOnOffStateDescriptor() { }
        public static LastOnOffStateDescriptor Instance => Instancer._Instance;
        /// <summary>
        /// Boolean base, holding on or off rather than a count or time.
        /// </summary>
        public override string Name => "Last On/Off state";
        public override string Description => "Last Device on/off state";
        private static class Instancer
        {
            internal static readonly LastOnOffStateDescriptor _Instance = new();
        }
    }

    #endregion
}
