/*
 * Describes one concrete Quattrocanali DSP+ model by supplying fixed numeric state-detail entries
 * for it. Two static registries, built once and shared by every instance, hold details keyed by
 * enum id or by state descriptor. The two TryExtractStateDetails overrides look in these
 * registries first and fall back to the inherited lookup when a key is absent. The
 * initChangeableRange override fills separate entry sets for three DIP switch positions, and the
 * constructor passes this model's identifiers up to QuattrocanaliDspPlus.
 */
namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;

using Dictionary = System.Collections.Generic.Dictionary<DalroVio.Entities.Components.StateDescriptor, DalroVio.Entities.Components.IStateDetails>;
using DictionaryForStateDetails = System.Collections.Generic.Dictionary<System.Enum, DalroVio.Entities.Components.IStateDetails>;



public class Quattrocanali8804DspPlus : QuattrocanaliDspPlus
{
    /// <summary>
    /// Fixed arguments fill the template, so this always returns "CH4-4-6"; string.Format runs
    /// again on every read and gives an equal string each time.
    /// </summary>
    public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 6);
    /// <summary>
    /// Holds the model's details keyed by StateDescriptor and is read only by the descriptor
    /// overload of TryExtractStateDetails; readonly fixes the reference, but the dictionary's
    /// contents are not frozen.
    /// </summary>
    private static readonly Dictionary m_stateDetailsDescriptorRegister;

    /// <summary>
    /// Holds the model's details keyed by boxed enum value; enum equality checks type as well as
    /// value, so an id from another enum type with the same number does not match here.
    /// </summary>
    private static readonly DictionaryForStateDetails m_stateDetailsRegister;

    /// <summary>
    /// The runtime runs this once, before the first instance is created or a static member is used,
    /// so both registries are filled before any lookup can reach them.
    /// </summary>
    static Quattrocanali8804DspPlus()
    {
        // The collection initializer calls Add for each entry, so a repeated enum key would throw
        // while the type is being initialised and leave the type unusable.
        m_stateDetailsRegister = new DictionaryForStateDetails()
        {
            { DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ApparentPowerVa_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, DalroVio.Globalization.UnitMeasure.Watt) },
            { DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Current_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, DalroVio.Globalization.UnitMeasure.Ampere) },
            { DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Voltage_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt) },
            { DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.HeatsinkTemperature_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 3000, 0.1, 1, DalroVio.Globalization.UnitMeasure.Celsius) },
            { DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.RMSVoltage_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt) },
        };

        // Only one descriptor is registered; its Instance object appears both as the key and as
        // the first argument, so the details carry the same descriptor they are stored under.
        m_stateDetailsDescriptorRegister = new Dictionary()
        {
            { DalroVio.Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,
                new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(
                        DalroVio.Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,
                        15d, 5d, 15d, 1d, 3d, DalroVio.Globalization.UnitMeasure.Ampere)
            },
        };
    }

    /// <summary>
    /// QuattrocanaliDspPlus appends "_P", so the inherited constructor receives "Q", "8804-Q8804_P"
    /// and "8804".
    /// </summary>
    public Quattrocanali8804DspPlus()
        : base("Q", "8804-Q8804", "8804")
    { }

    /// <summary>
    /// Each of the three switch positions gets the same eight keys: peak and RMS voltage, peak and
    /// RMS current, nominal load impedance, and three maximum-supported thresholds. Only some
    /// numbers differ between positions.
    /// </summary>
    protected override void initChangeableRange()
    {
        // In DipSwitch0, peak and RMS voltage use 120 and 170, the largest of the three switch
        // positions.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.VoltagePeak_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.VoltageRMS_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.CurrentPeak_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, DalroVio.Globalization.UnitMeasure.Ampere));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.CurrentRMS_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, DalroVio.Globalization.UnitMeasure.Ampere));
        // Load impedance uses 3000 in DipSwitch0 and 2500 in the other two positions.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(OutputProcessingLine.StateDetailsEnum.LoadImpedance_Nominal, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 3000, 1, 100, DalroVio.Globalization.UnitMeasure.Watt));
        // The three threshold entries below follow the voltage figures of this position: 120 once
        // and 170 twice.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ApparentPowerVa_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Current_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch0].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Voltage_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));

        // In DipSwitch1, peak and RMS voltage drop to 70 and 100. The current entries keep 45 and
        // 60 in every position.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.VoltagePeak_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.VoltageRMS_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.CurrentPeak_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, DalroVio.Globalization.UnitMeasure.Ampere));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.CurrentRMS_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, DalroVio.Globalization.UnitMeasure.Ampere));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(OutputProcessingLine.StateDetailsEnum.LoadImpedance_Nominal, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 2500, 1, 100, DalroVio.Globalization.UnitMeasure.Watt));
        // The threshold entries again follow this position's voltages: 70, then 100 twice.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ApparentPowerVa_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Current_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch1].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Voltage_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));

        // In DipSwitch2, peak and RMS voltage sit between the other positions at 100 and 140.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.VoltagePeak_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.VoltageRMS_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.CurrentPeak_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, DalroVio.Globalization.UnitMeasure.Ampere));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.CurrentRMS_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, DalroVio.Globalization.UnitMeasure.Ampere));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(OutputProcessingLine.StateDetailsEnum.LoadImpedance_Nominal, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 2500, 1, 100, DalroVio.Globalization.UnitMeasure.Watt));
        // The thresholds follow 100 and 140 in the same way as in the other positions.
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.ApparentPowerVa_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Current_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
        ChangeableRange[DalroVio.Audio.Common.DipSwitch.DipSwitch2].Add(DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum.Voltage_Limit, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, DalroVio.Globalization.UnitMeasure.Volt));
    }

    /// <summary>
    /// The || short-circuits, so a local hit returns true and the base is never asked. On a miss,
    /// the base call overwrites details, and its result decides the outcome.
    /// </summary>
    protected override bool TryExtractStateDetails(DalroVio.Entities.Components.StateDescriptor descriptor, out DalroVio.Entities.Components.IStateDetails details)
        => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

    /// <summary>
    /// Works the same way for enum ids: entries in m_stateDetailsRegister, such as Current_Limit,
    /// take precedence over any inherited entry with the same id.
    /// </summary>
    protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out DalroVio.Entities.Components.IStateDetails details)
        => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
}
