using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Details;
using DalroVio.Audio.Models.DSP4.StateDescriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using DalroVio.Globalization;
using ModelDescriptors = DalroVio.Audio.Models.Components.Descriptors;
using CommonDescriptors = DalroVio.Audio.Common.Components.Descriptors;
using CrossoverFilterAlignment = DalroVio.Audio.Common.Filters.Enums.CrossoverFilterAlignment;
using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;
using DualRaisedCosineShelfType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;
using FiltersCommon = DalroVio.Audio.Common.Equalizers.Filters.Helpers.Common;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;
using SamplingRate = DalroVio.Audio.Common.Filters.Enums.SamplingRate;
using Crossover = DalroVio.Audio.Common.Filters.Crossover;
using Parametric = DalroVio.Audio.Common.Equalizers.Filters.Helpers.Parametric;

namespace DalroVio.Audio.Models.DSP4
{
    public abstract partial class BaseDSP4Model
    {
        /// <summary>
        /// The state details of every component of the DSP4 (board, modules, channels, limiters,
        /// equalizers and their filters, inputs, network, GPS and accelerometer), one set shared by
        /// every DSP4 model. Frequency, slope, Q and gain limits of the filters are the filter
        /// helpers' own; the other ranges are not given by the sources and are the plainest ones
        /// the values fit (README: names written without values from the sources).
        /// </summary>
        static BaseDSP4Model()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

            // Board
            Add(new StateDetails<string>(ModelDescriptors.DeviceNameStateDescriptor.Instance, "None"));
            Add(new StateDetails<string>(DSP4CurrentPresetNameStateDescriptor.Instance, string.Empty));
            Add(new DiscreteStateDetails(DSP4PresetNumberStateDescriptor.Instance, 0, 0, 11));
            Add(new BooleanStateDetails(DSP4PresetModifiedStateDescriptor.Instance));
            Add(new BooleanStateDetails(DSP4ReadyStateDescriptor.Instance));
            Add(new BooleanStateDetails(OnOffStateDescriptor.Instance));
            Add(new BooleanStateDetails(PowerLedStateDescriptor.Instance));
            Add(new StateDetails<ushort>(ModelDescriptors.GeneralLockCodeStateDescriptor.Instance, 0));
            Add(new StateDetails<ushort>(ModelDescriptors.ChannelLockCodeStateDescriptor.Instance, 0));
            Add(new StateDetails<ushort>(ModelDescriptors.OutputEqLockCodeStateDescriptor.Instance, 0));
            Add(new DSP4LoadStateDetails(DSP4LoadStateDescriptor.Instance, 0, 0, 100, 1, 90, UnitMeasure.Percentage));
            Add(new NumericalStateDetails(DSP4V12PositiveStateDescriptor.Instance, 0, 0, 15, 2, UnitMeasure.Volt));
            Add(new NumericalStateDetails(DSP4V12NegativeStateDescriptor.Instance, 0, -15, 0, 2, UnitMeasure.Volt));
            Add(new NumericalStateDetails(DSP4VExtStateDescriptor.Instance, 0, 0, 60, 2, UnitMeasure.Volt));
            Add(new NumericalStateDetails(ModelDescriptors.ModuleTemperatureStateDescriptor.Instance, 0, -40, 150, 1, UnitMeasure.Celsius));
            AddEnumerable<KeyPressedEnum>(DSP4KeyPressedStateDescriptor.Instance);

            // Inputs and routing
            AddEnumerable<InputChannelSelectionEnum>(DSP4InputSelectionStateDescriptor.Instance);
            AddEnumerable<InputPlayingEnum>(DSP4InputPlayingStateDescriptor.Instance);
            AddEnumerable<CurrentInputPlayingEnum>(InputPlayingStateDescriptor.Instance);
            AddEnumerable<RoutingModeEnum>(DSP4ARoutingModeStateDescriptor.Instance);
            AddEnumerable<RoutingModeEnum>(DSP4BRoutingModeStateDescriptor.Instance);
            AddEnumerable<DigitalBackupEnum>(DSP4DigitalBackupStateDescriptor.Instance);
            AddEnumerable<ReproductionModeEnum>(DSP4DigitalModeStateDescriptor.Instance);
            Add(new NumericalChangeableStateDetails(DSP4DigitalGainTrimStateDescriptor.Instance, 0, -12, 12, 0.1, 1, UnitMeasure.Decibel));
            Add(new NumericalStateDetails(DSP4ExternalInputGainStateDescriptor.Instance, 0, -100, 20, 1, UnitMeasure.Decibel));
            Add(new BooleanStateDetails(ModelDescriptors.SignalPresenceStateDescriptor.Instance));
            Add(new BooleanStateDetails(SignalPresenceAnalogStateDescriptor.Instance));
            Add(new BooleanStateDetails(SignalPresenceLeftDigitalStateDescriptor.Instance));
            Add(new BooleanStateDetails(SignalPresenceRightDigitalStateDescriptor.Instance));
            Add(new BooleanStateDetails(AnalogInputSignalPresenceStateDescriptor.Instance));
            Add(new NumericalStateDetails(AnalogInputVoltageStateDescriptor.Instance, 0, 0, 30, 2, UnitMeasure.Volt));
            Add(new BooleanStateDetails(DigitalInputPresenceStateDescriptor.Instance));
            Add(new BooleanStateDetails(DigitalInputSignalPresenceStateDescriptor.Instance));
            Add(new BooleanStateDetails(DigitalInputDirectionStateDescriptor.Instance));
            Add(new NumericalStateDetails(DigitalInputAmplitudeStateDescriptor.Instance, 0, 0, 10, 2, UnitMeasure.Volt));
            Add(new NumericalStateDetails(DigitalInputFrequencyStateDescriptor.Instance, 0, 0, 200000, 0, UnitMeasure.Hertz));

            // Input equalizer (gain and delay limits as the advanced group's input equalizer has them)
            Add(new BooleanStateDetails(InputEqualizerEnableStateDescriptor.Instance, true));
            Add(new BooleanStateDetails(InputEqualizerMuteStateDescriptor.Instance));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.InputEqualizerGainStateDescriptor.Instance, 0, -40, 15, 0.1, 1, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.InputEqualizerDelayStateDescriptor.Instance, 0, 0, 2, 0.00001, 0.001, UnitMeasure.Second));
            AddEnumerable<LayerMode>(ModelDescriptors.LayerModeStateDescriptor.Instance);
            // The input equalizer's shelf filters, with the limits the advanced group's input equalizer gives them
            Add(new BooleanStateDetails(ModelDescriptors.DualRaisedCosineShelfEnableStateDescriptor.Instance, true));
            AddEnumerable<DualRaisedCosineShelfType>(ModelDescriptors.DualRaisedCosineShelfTypeStateDescriptor.Instance);
            Add(new NumericalChangeableStateDetails(ModelDescriptors.DualRaisedCosineShelfFrequencyAStateDescriptor.Instance, 1000d, FrequencyAValueCoercer.Default, FiltersCommon.FrequencyChanger, UnitMeasure.Hertz));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.DualRaisedCosineShelfFrequencyBStateDescriptor.Instance, 1000d, FrequencyBValueCoercer.Default, FiltersCommon.FrequencyChanger, UnitMeasure.Hertz));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.DualRaisedCosineShelfGainAStateDescriptor.Instance, 0d, DualRaisedCosineShelf.GainCoercer, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.DualRaisedCosineShelfGainBStateDescriptor.Instance, 0d, DualRaisedCosineShelf.GainCoercer, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.DualRaisedCosineShelfSlopeAStateDescriptor.Instance, 1, SlopeAValueCoercer.Default, UnitMeasure.DecibelPerOctave));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.DualRaisedCosineShelfSlopeBStateDescriptor.Instance, 1, SlopeBValueCoercer.Default, UnitMeasure.DecibelPerOctave));
            Add(new NumericalChangeableStateDetails(CommonDescriptors.DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance, -30, -40, -30, 1, 1, UnitMeasure.Decibel));
            Add(new EnumerableStateDetails<double>(CommonDescriptors.DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance, 1.66, new DoubleEnumerableValueCoercer(new[] { 1.11d, 1.33d, 1.66d, 2.22d, 3.33d, 6.66d })));
            Add(new EnumerableStateDetails<double>(CommonDescriptors.DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance, 1.66, new DoubleEnumerableValueCoercer(new[] { 1.66d, 2.50d, 5.00d })));

            // Pre-output equalizer and channel output equalizers
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PreOutputEqualizerStateDescriptor.Instance, 0, -40, 15, 0.1, 1, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.OutputAttenuationStateDescriptor.Instance, 0, -40, 0, 0.1, 1, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.OutputEqualizerGainStateDescriptor.Instance, 0, -40, 15, 0.1, 1, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.OutputEqualizerDelayStateDescriptor.Instance, 0, 0, 2, 0.00001, 0.001, UnitMeasure.Second));
            Add(new BooleanStateDetails(OutputEqualizerMuteStateDescriptor.Instance));
            Add(new BooleanStateDetails(ModelDescriptors.PhaseReverseStateDescriptor.Instance));
            AddEnumerable<FiltersDefinition>(ModelDescriptors.FiltersDefinitionStateDescriptor.Instance);

            // Crossover filters (limits of the crossover helper)
            Add(new BooleanStateDetails(ModelDescriptors.CrossoverEnableStateDescriptor.Instance));
            AddEnumerable<CrossoverFilterAlignment>(ModelDescriptors.CrossoverAlignmentStateDescriptor.Instance);
            Add(new EnumerableStateDetails<CrossoverFilterAlignment>(ModelDescriptors.CrossoverNoFIRAlignmentStateDescriptor.Instance, CrossoverFilterAlignment.Butterworth,
                new EnumerableValueCoercer<CrossoverFilterAlignment>(Enum.GetValues(typeof(CrossoverFilterAlignment)).Cast<CrossoverFilterAlignment>()
                    .Where(a => a != CrossoverFilterAlignment.FIR && a != CrossoverFilterAlignment.FIR_LINEAR && a != CrossoverFilterAlignment.FIR_MINIMUM && a != CrossoverFilterAlignment.HybridFIR))));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.CrossoverFrequencyStateDescriptor.Instance, 1000, Crossover.MIN_FREQUENCY, Crossover.MAX_FREQUENCY, 1, 10, UnitMeasure.Hertz));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.CrossoverFIRFrequencyStateDescriptor.Instance, 1000, Crossover.MIN_FIR_FREQUENCY, Crossover.MAX_FREQUENCY, 1, 10, UnitMeasure.Hertz));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.CrossoverSlopeStateDescriptor.Instance, 12, Crossover.MIN_SLOPE, Crossover.MAX_SLOPE, 6, 6, UnitMeasure.DecibelPerOctave));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.CrossoverLinkwitzRileySlopeStateDescriptor.Instance, 24, 2 * Crossover.MIN_SLOPE, Crossover.MAX_SLOPE, 12, 12, UnitMeasure.DecibelPerOctave));
            AddEnumerable<LockingType>(ModelDescriptors.CrossoverLockingStateDescriptor.Instance);

            // Parametric filters (limits of the parametric helper)
            Add(new BooleanStateDetails(ModelDescriptors.ParametricEnableStateDescriptor.Instance));
            AddEnumerable<ParametricFilterType>(ModelDescriptors.ParametricTypeStateDescriptor.Instance);
            Add(new NumericalChangeableStateDetails(ModelDescriptors.ParametricFrequencyStateDescriptor.Instance, 1000, Parametric.MIN_FREQUENCY, Parametric.MAX_FREQUENCY, 1, 10, UnitMeasure.Hertz));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.ParametricGainStateDescriptor.Instance, 0, Parametric.MIN_GAIN, Parametric.MAX_GAIN, 0.1, 1, UnitMeasure.Decibel));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.ParametricQStateDescriptor.Instance, 1, Parametric.MIN_Q, Parametric.MAX_Q, 0.1, 1, UnitMeasure.None));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.ParametricSlopeStateDescriptor.Instance, 1, Parametric.MIN_SLOPE, Parametric.MAX_SLOPE, 0.05, 0.25, UnitMeasure.None));
            AddEnumerable<LockingType>(ModelDescriptors.ParametricLockingStateDescriptor.Instance);

            // Custom FIR filters
            Add(new BooleanStateDetails(ModelDescriptors.CustomFIREnableStateDescriptor.Instance));
            AddEnumerable<LockingType>(ModelDescriptors.CustomFIRLockingStateDescriptor.Instance);
            AddEnumerable<SamplingRate>(ModelDescriptors.CustomFIRSampleRateStateDescriptor.Instance);
            Add(new TapsStateDetails(ModelDescriptors.CustomFIRTapsStateDescriptor.Instance, 512));

            // Channels, limiters and damping
            AddEnumerable<LockingType>(DSP4ChannelVisibilityStateDescriptor.Instance);
            Add(new BooleanStateDetails(OutputChannelProtectionStateDescriptor.Instance));
            Add(new BooleanStateDetails(DSP4SignalPresenceStateDescriptor.Instance));
            Add(new NumericalStateDetails(ChannelMeterVOutStateDescriptor.Instance, 0, 0, 200, 2, UnitMeasure.Volt));
            Add(new NumericalStateDetails(ChannelMeterIOutStateDescriptor.Instance, 0, 0, 100, 2, UnitMeasure.Ampere));
            Add(new NumericalStateDetails(ChannelMeterAveragePowerStateDescriptor.Instance, 0, 0, 5000, 1, UnitMeasure.Watt));
            Add(new NumericalStateDetails(ChannelMeterPeakPowerStateDescriptor.Instance, 0, 0, 5000, 1, UnitMeasure.Watt));
            Add(new NumericalStateDetails(ChannelMeterPeakLimiterGainReductionStateDescriptor.Instance, 0, 0, 40, 1, UnitMeasure.GainReduction));
            Add(new NumericalStateDetails(ChannelMeterPowerLimiterGainReductionStateDescriptor.Instance, 0, 0, 40, 1, UnitMeasure.GainReduction));
            Add(new NumericalStateDetails(ChannelMeterTotalLimiterGainReductionStateDescriptor.Instance, 0, 0, 40, 1, UnitMeasure.GainReduction));
            Add(new NumericalStateDetails(DSP4TotalHeadRoomStateDescriptor.Instance, 0, -40, 40, 1, UnitMeasure.Decibel));
            Add(new NumericalStateDetails(ModelDescriptors.LoadImpedanceStateDescriptor.Instance, 0, 0, 1000, 2, UnitMeasure.Ohm));
            Add(new BooleanStateDetails(ModelDescriptors.PeakLimiterEnableStateDescriptor.Instance, true));
            AddEnumerable<Dsp4PeakLimiterMode>(Dsp4PeakLimiterModeStateDescriptor.Instance);
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PeakLimiterThresholdStateDescriptor.Instance, 200, 10, 200, 1, 5, UnitMeasure.Volt));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PeakLimiterAttackTimeStateDescriptor.Instance, 0.001, 0.0001, 0.1, 0.0001, 0.001, UnitMeasure.Second));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PeakLimiterDecayTimeStateDescriptor.Instance, 0.1, 0.001, 5, 0.001, 0.01, UnitMeasure.Second));
            AddEnumerable<LockingType>(ModelDescriptors.PeakLimiterLockingStateDescriptor.Instance);
            Add(new BooleanStateDetails(ModelDescriptors.PowerLimiterEnableStateDescriptor.Instance, true));
            Add(new BooleanStateDetails(ModelDescriptors.PowerLimiterSoftKneeEnableStateDescriptor.Instance));
            Add(new BooleanStateDetails(ModelDescriptors.LimitersLinkingStateDescriptor.Instance));
            AddEnumerable<Dsp4PowerLimiterMode>(Dsp4PowerLimiterModeStateDescriptor.Instance);
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PowerLimiterThresholdStateDescriptor.Instance, 1700, 13, 1700, 1, 20, UnitMeasure.Watt));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PowerLimiterAttackTimeStateDescriptor.Instance, 0.01, 0.001, 1, 0.001, 0.01, UnitMeasure.Second));
            Add(new NumericalChangeableStateDetails(ModelDescriptors.PowerLimiterDecayTimeStateDescriptor.Instance, 1, 0.01, 10, 0.01, 0.1, UnitMeasure.Second));
            AddEnumerable<LockingType>(ModelDescriptors.PowerLimiterLockingStateDescriptor.Instance);
            Add(new BooleanStateDetails(DampingControllerEnableStateDescriptor.Instance));
            Add(new NumericalChangeableStateDetails(DampingControllerDampingFactorStateDescriptor.Instance, 0, 0, 100, 1, 10, UnitMeasure.None));
            AddEnumerable<LockingType>(DampingControllerLockingStateDescriptor.Instance);

            // Live impedance
            Add(new DiscreteStateDetails(ImpedenceNumberOfSamplesStateDescriptor.Instance, 0, 0, 4096));
            Add(new DoubleCollectionStateDetails(ImpedenceFrequencyStateDescriptor.Instance, 128));
            Add(new DoubleCollectionStateDetails(ImpedenceModuleStateDescriptor.Instance, 128));
            Add(new DoubleCollectionStateDetails(ImpedencePhaseStateDescriptor.Instance, 128));

            // Network, GPS and accelerometer
            Add(new StateDetails<string>(NetworkMacAddressStateDescriptor.Instance, string.Empty));
            Add(new StateDetails<IPAddress>(NetworkStaticIPAddressStateDescriptor.Instance, IPAddress.Any));
            Add(new StateDetails<IPAddress>(NetworkStaticSubnetMaskStateDescriptor.Instance, IPAddress.Any));
            Add(new StateDetails<IPAddress>(NetworkStaticGatewayStateDescriptor.Instance, IPAddress.Any));
            AddEnumerable<NetworkModeEnum>(ModelDescriptors.AddressingModeStateDescriptor.Instance);
            AddEnumerable<RJ45LinkState>(RJ45LinkStateStateDescriptor.Instance);
            AddEnumerable<GpsFixStatusEnum>(GpsFixStatusStateDescriptor.Instance);
            Add(new NumericalStateDetails(GpsLatitudeStateDescriptor.Instance, 0, -90, 90, 6, UnitMeasure.Degrees));
            Add(new NumericalStateDetails(GpsLongitudeStateDescriptor.Instance, 0, -180, 180, 6, UnitMeasure.Degrees));
            Add(new NumericalStateDetails(GpsAltitudeStateDescriptor.Instance, 0, -1000, 10000, 1, UnitMeasure.Meter));
            Add(new NumericalStateDetails(GpsPdopStateDescriptor.Instance, 0, 0, 100, 2, UnitMeasure.None));
            Add(new NumericalStateDetails(AccelerometerXStateDescriptor.Instance, 0, -2, 2, 3, UnitMeasure.None));
            Add(new NumericalStateDetails(AccelerometerYStateDescriptor.Instance, 0, -2, 2, 3, UnitMeasure.None));
            Add(new NumericalStateDetails(AccelerometerZStateDescriptor.Instance, 0, -2, 2, 3, UnitMeasure.None));
            Add(new NumericalStateDetails(AccelerometerPitchStateDescriptor.Instance, 0, -180, 180, 1, UnitMeasure.Degrees));
            Add(new NumericalStateDetails(AccelerometerRollStateDescriptor.Instance, 0, -180, 180, 1, UnitMeasure.Degrees));
        }

        private static void Add(IStateDetails details)
        {
            m_StateDetailsRegister.Add(details.Descriptor, details);
        }

        /// <summary>
        /// Every value of the enum is allowed; the first one is the default. An enum that names no
        /// member (the device's number passes through unchanged) keeps every value it is given.
        /// </summary>
        private static void AddEnumerable<T>(EnumerableStateDescriptor descriptor)
        {
            T[] values = Enum.GetValues(typeof(T)).Cast<T>().ToArray();
            Add(values.Length > 0
                ? new EnumerableStateDetails<T>(descriptor, values[0], new EnumerableValueCoercer<T>(values))
                : new EnumerableStateDetails<T>(descriptor, default, new PassThroughCoercer<T>()));
        }

        private sealed class PassThroughCoercer<T> : EnumerableValueCoercer<T>
        {
            public PassThroughCoercer() : base(default(T))
            {
            }

            public override T Coerce(T value, object parameter) => value;
        }
    }
}
