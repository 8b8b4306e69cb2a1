using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using DalroVio.Globalization;
using CrossoverFilterAlignment = DalroVio.Audio.Common.Filters.Enums.CrossoverFilterAlignment;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;
using Crossover = DalroVio.Audio.Common.Filters.Crossover;
using Parametric = DalroVio.Audio.Common.Equalizers.Filters.Helpers.Parametric;

namespace DalroVio.Audio.Models.Adau.Base;

/// <summary>
/// The state details every Adau model shares (the module, channel, equalizer, limiter, damping and network
/// components ask for them) and the polling delays of the status, meter and power-supply reads. A model adds
/// or overrides details in its own register (its output voltage and current, its limiter thresholds), looked
/// up before this one. No source gives these ranges: they follow the DSP4 family's register (the same
/// components on the sibling DSP family) and the Adau settings image (filter indexes, enumerations).
/// </summary>
public abstract partial class AdauBasedModel
{
    static AdauBasedModel()
    {
        m_minGetStatusDelay = TimeSpan.FromMilliseconds(500);
        m_minGetMetersDelay = TimeSpan.FromMilliseconds(500);
        m_minGetPowerSupplyDelay = TimeSpan.FromMilliseconds(1000);

        m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        // Device and module
        Add(new BooleanStateDetails(OnOffSoftwareStateDescriptor.Instance, true));
        Add(new BooleanStateDetails(OnOffHardwareStateDescriptor.Instance, true));
        // The mute of all channels has a plain descriptor: its details are registered under it.
        m_StateDetailsRegister.Add(MuteAllChannelsStateDescriptor.Instance, new BooleanStateDetails(false));
        Add(new BooleanStateDetails(CurrentPresetModifiedStateDescriptor.Instance));
        Add(new StateDetails<string>(DeviceNameStateDescriptor.Instance, string.Empty));
        Add(new StateDetails<string>(ActivePresetNameStateDescriptor.Instance, string.Empty));
        Add(new StateDetails<byte[]>(ActivePresetDataStateDescriptor.Instance, new byte[0]));
        Add(new StateDetails<ushort>(GeneralLockCodeStateDescriptor.Instance, 0));
        Add(new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 0, -40, 150, 1, UnitMeasure.Celsius));
        AddEnumerable<ModuleInputSource>(InputRoutingStateDescriptor.Instance);

        // Channel
        Add(new StateDetails<ushort>(ChannelLockCodeStateDescriptor.Instance, 0));
        Add(new NumericalStateDetails(AveragingCurrentStateDescriptor.Instance, 0, 0, 100, 2, UnitMeasure.Ampere));
        Add(new NumericalStateDetails(LoadImpedanceStateDescriptor.Instance, 0, 0, 1000, 2, UnitMeasure.Ohm));
        // The protection is a set of flags the device reports (only compared with none): every byte value
        // stands.
        Add(new EnumerableStateDetails<ChannelProtection>(ChannelProtectionStateDescriptor.Instance, default(ChannelProtection),
            new EnumerableValueCoercer<ChannelProtection>(Enumerable.Range(0, 256).Select(value => (ChannelProtection)value).ToArray())));
        Add(new BooleanStateDetails(SignalPresenceStateDescriptor.Instance));
        Add(new BooleanStateDetails(MuteLedStateDescriptor.Instance));

        // Input and output equalizers
        Add(new NumericalChangeableStateDetails(InputEqualizerGainStateDescriptor.Instance, 0, -40, 15, 0.1, 1, UnitMeasure.Decibel));
        Add(new NumericalChangeableStateDetails(InputEqualizerDelayStateDescriptor.Instance, 0, 0, 2, 0.00001, 0.001, UnitMeasure.Second));
        Add(new NumericalChangeableStateDetails(OutputAttenuationStateDescriptor.Instance, 0, -40, 0, 0.1, 1, UnitMeasure.Decibel));
        Add(new NumericalChangeableStateDetails(OutputEqualizerDelayStateDescriptor.Instance, 0, 0, 2, 0.00001, 0.001, UnitMeasure.Second));
        Add(new BooleanStateDetails(ChannelMuteStateDescriptor.Instance));
        Add(new BooleanStateDetails(PhaseReverseStateDescriptor.Instance));

        // Parametric filters (input, output and the frequency shaping)
        Add(new BooleanStateDetails(ParametricEnableStateDescriptor.Instance));
        AddEnumerable<ParametricFilterType>(ParametricTypeStateDescriptor.Instance);
        AddEnumerable<ParametricFilterType>(FreqShapeFilterTypeStateDescriptor.Instance);
        Add(new NumericalChangeableStateDetails(ParametricFrequencyStateDescriptor.Instance, 1000, Parametric.MIN_FREQUENCY, Parametric.MAX_FREQUENCY, 1, 10, UnitMeasure.Hertz));
        Add(new NumericalChangeableStateDetails(ParametricGainStateDescriptor.Instance, 0, Parametric.MIN_GAIN, Parametric.MAX_GAIN, 0.1, 1, UnitMeasure.Decibel));
        Add(new NumericalChangeableStateDetails(ParametricQStateDescriptor.Instance, 1, Parametric.MIN_Q, Parametric.MAX_Q, 0.1, 1, UnitMeasure.None));
        Add(new NumericalChangeableStateDetails(ParametricQLowHighStateDescriptor.Instance, 1, Parametric.MIN_Q, Parametric.MAX_Q, 0.1, 1, UnitMeasure.None));
        Add(new NumericalChangeableStateDetails(ParametricSlopeStateDescriptor.Instance, 1, Parametric.MIN_SLOPE, Parametric.MAX_SLOPE, 0.05, 0.25, UnitMeasure.None));

        // Crossovers: a crossover takes parametric slots, -1 when it holds none (INVALID_FILTER_INDEX), -2
        // while it needs one, -3 reserved; the output channel has 12 slots.
        Add(new BooleanStateDetails(CrossoverEnableStateDescriptor.Instance));
        AddEnumerable<CrossoverFilterAlignment>(CrossoverAlignmentStateDescriptor.Instance);
        Add(new NumericalChangeableStateDetails(CrossoverFrequencyStateDescriptor.Instance, 1000, Crossover.MIN_FREQUENCY, Crossover.MAX_FREQUENCY, 1, 10, UnitMeasure.Hertz));
        Add(new NumericalChangeableStateDetails(CrossoverSlopeStateDescriptor.Instance, 12, Crossover.MIN_SLOPE, Crossover.MAX_SLOPE, 6, 6, UnitMeasure.DecibelPerOctave));
        Add(new NumericalChangeableStateDetails(CrossoverLinkwitzRileySlopeStateDescriptor.Instance, 24, 2 * Crossover.MIN_SLOPE, Crossover.MAX_SLOPE, 12, 12, UnitMeasure.DecibelPerOctave));
        Add(new DiscreteStateDetails(CrossoverFilterIndexStateDescriptor.Instance, Constants.INVALID_FILTER_INDEX, Constants.RESERVED_FILTER_INDEX, 11));

        // Limiters
        Add(new BooleanStateDetails(PeakLimiterEnableStateDescriptor.Instance, true));
        Add(new NumericalChangeableStateDetails(PeakLimiterHoldTimeStateDescriptor.Instance, 0.01, 0, 1, 0.001, 0.01, UnitMeasure.Second));
        Add(new NumericalChangeableStateDetails(PeakLimiterReleaseTimeStateDescriptor.Instance, 0.1, 0.001, 5, 0.001, 0.01, UnitMeasure.Second));
        Add(new BooleanStateDetails(PowerLimiterEnableStateDescriptor.Instance, true));
        Add(new NumericalChangeableStateDetails(PowerLimiterAttackTimeStateDescriptor.Instance, 0.01, 0.001, 1, 0.001, 0.01, UnitMeasure.Second));
        Add(new NumericalChangeableStateDetails(PowerLimiterDecayTimeStateDescriptor.Instance, 1, 0.01, 10, 0.01, 0.1, UnitMeasure.Second));

        // Damping
        Add(new BooleanStateDetails(EnabledStateDescriptor.Instance));
        Add(new NumericalChangeableStateDetails(DampingFactorStateDescriptor.Instance, 0, 0, 100, 1, 10, UnitMeasure.None));

        // Network bridge
        Add(new IPAddressStateDetails(StaticIPAddressStateDescriptor.Instance, IPAddress.Any));
        Add(new IPAddressStateDetails(StaticSubnetMaskStateDescriptor.Instance, IPAddress.Any));
        Add(new IPAddressStateDetails(StaticGatewayStateDescriptor.Instance, IPAddress.Any));
    }

    private static void Add(IStateDetails details)
    {
        m_StateDetailsRegister.Add(details.Descriptor, details);
    }

    /// <summary>
    /// Every value of the enum is allowed; the first one is the default.
    /// </summary>
    private static void AddEnumerable<T>(EnumerableStateDescriptor descriptor)
    {
        T[] values = Enum.GetValues(typeof(T)).Cast<T>().ToArray();
        Add(new EnumerableStateDetails<T>(descriptor, values[0], new EnumerableValueCoercer<T>(values)));
    }
}
