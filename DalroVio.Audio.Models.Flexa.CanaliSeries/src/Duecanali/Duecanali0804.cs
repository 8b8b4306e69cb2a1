/*
 * Gives one amplifier variant fixed identification strings and its own numeric ranges on top of
 * DuecanaliDante. The static constructor fills two static registers once, and every instance
 * shares them. Both TryExtractStateDetails overloads check these registers first and fall back to
 * the base class only on a miss. initChangeableRange fills ChangeableRange for each DipSwitch
 * position, so which range applies depends on the position used as the index.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components;
using DalroVio.Entities;
using DalroVio.Audio.Entities;
using System.Collections.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Utilities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali;

public class Duecanali0804 : DuecanaliDante
{
    /// <summary>
    /// Holds a single entry keyed by the MaxMainsCurrentStateDescriptor singleton, so a descriptor
    /// that does not match that key misses here and is looked up in the base class.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
    /// <summary>
    /// Enum keys compare by type as well as value, so
    /// StateDetailsMaxSupportedThresholdEnum.MAINS_CURRENT is a different key from a member of the
    /// same name in another enum type.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

    /// <summary>
    /// Both format arguments are constants, so this always yields "CH4-2-3".
    /// </summary>
    public override string SnapshotModel => String.Format("CH4-{0}-{1}", 2, 3);

    public override string Name => "Duecanali 804 DSP+D";

    /// <summary>
    /// Runs once for the type, before the first instance is created or a static member is used, so
    /// both registers exist before either lookup reads them.
    /// </summary>
    static Duecanali0804()
    {
        // These entries take precedence over base-class entries with the same enum keys, because
        // TryExtractStateDetails checks this register before calling the base.
        m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            { StateDetailsMaxSupportedThresholdEnum.ACCURATE_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1d, 1d, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.MAINS_CURRENT,    new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1d , 1d, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.MAINS_VOLTAGE,    new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1d, 1d, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.TEMPERATURE,      new NumericalChangeableStateDetails(0d, 0d, 800d, 0.1d, 1d, UnitMeasure.Celsius) },
            { StateDetailsMaxSupportedThresholdEnum.THERMAL_POWER,    new NumericalChangeableStateDetails(0d, 0d, 30d, 0.1d, 1d, UnitMeasure.Volt) },
        };

        // Uses the NumericalChangeableStateDetails constructor that takes the descriptor itself,
        // unlike the enum-keyed entries above.
        m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere) },
        };
    }

    public Duecanali0804() : base("Q", "0804-1604", "0804")
    {
    }

    /// <summary>
    /// Fills the same eight keys for DIP_0, DIP_1 and DIP_2. ACCURATE_CURRENT, MAINS_CURRENT and
    /// BRIDGE_LOAD are the same at every position, while the voltage and threshold entries vary.
    /// Keys from three enum types are mixed here without colliding.
    /// </summary>
    protected override void initChangeableRange()
    {
        ChangeableRange[DipSwitch.DIP_0].Add(BaseSignalOutput.StateDetailsEnum.MAINS_VOLTAGE,       new NumericalChangeableStateDetails(0d, 0d, 70d, 0.01d, 5d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_0].Add(BaseSignalOutput.StateDetailsEnum.CLIP_VOLTAGE,        new NumericalChangeableStateDetails(0d, 0d, 80d, 0.01d, 5d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_0].Add(BaseSignalOutput.StateDetailsEnum.ACCURATE_CURRENT,    new NumericalChangeableStateDetails(0d, 0d, 30d, 0.01d, 5d, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.DIP_0].Add(BaseSignalOutput.StateDetailsEnum.MAINS_CURRENT,       new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01d, 5d, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.DIP_0].Add(OutputProcessingLine.StateDetailsEnum.BRIDGE_LOAD,     new NumericalChangeableStateDetails(0d, 0d, 1500d, 1d, 100d, UnitMeasure.Watt));
        ChangeableRange[DipSwitch.DIP_0].Add(StateDetailsMaxSupportedThresholdEnum.ACCURATE_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1d, 1d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_0].Add(StateDetailsMaxSupportedThresholdEnum.MAINS_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1d, 1d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_0].Add(StateDetailsMaxSupportedThresholdEnum.MAINS_VOLTAGE, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1d, 1d, UnitMeasure.Volt));

        // Compared with DIP_0, DIP_1 raises clip voltage from 80 to 100 and lowers the three
        // threshold entries to 70, 100 and 100, down from 100, 140 and 140.
        ChangeableRange[DipSwitch.DIP_1].Add(BaseSignalOutput.StateDetailsEnum.MAINS_VOLTAGE,       new NumericalChangeableStateDetails(0d, 0d, 70d, 0.01d, 5d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_1].Add(BaseSignalOutput.StateDetailsEnum.CLIP_VOLTAGE,        new NumericalChangeableStateDetails(0d, 0d, 100d, 0.01d, 5d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_1].Add(BaseSignalOutput.StateDetailsEnum.ACCURATE_CURRENT,    new NumericalChangeableStateDetails(0d, 0d, 30d, 0.01d, 5d, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.DIP_1].Add(BaseSignalOutput.StateDetailsEnum.MAINS_CURRENT,       new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01d, 5d, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.DIP_1].Add(OutputProcessingLine.StateDetailsEnum.BRIDGE_LOAD,     new NumericalChangeableStateDetails(0d, 0d, 1500d, 1d, 100d, UnitMeasure.Watt));
        ChangeableRange[DipSwitch.DIP_1].Add(StateDetailsMaxSupportedThresholdEnum.ACCURATE_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 70d, 0.1d, 1d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_1].Add(StateDetailsMaxSupportedThresholdEnum.MAINS_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1d, 1d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_1].Add(StateDetailsMaxSupportedThresholdEnum.MAINS_VOLTAGE, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1d, 1d, UnitMeasure.Volt));

        // DIP_2 raises mains voltage to 100 and clip voltage to 140, and its threshold entries
        // match DIP_0's.
        ChangeableRange[DipSwitch.DIP_2].Add(BaseSignalOutput.StateDetailsEnum.MAINS_VOLTAGE,       new NumericalChangeableStateDetails(0d, 0d, 100d, 0.01d, 5d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_2].Add(BaseSignalOutput.StateDetailsEnum.CLIP_VOLTAGE,        new NumericalChangeableStateDetails(0d, 0d, 140d, 0.01d, 5d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_2].Add(BaseSignalOutput.StateDetailsEnum.ACCURATE_CURRENT,    new NumericalChangeableStateDetails(0d, 0d, 30d, 0.01d, 5d, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.DIP_2].Add(BaseSignalOutput.StateDetailsEnum.MAINS_CURRENT,       new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01d, 5d, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.DIP_2].Add(OutputProcessingLine.StateDetailsEnum.BRIDGE_LOAD,     new NumericalChangeableStateDetails(0d, 0d, 1500d, 1d, 100d, UnitMeasure.Watt));
        ChangeableRange[DipSwitch.DIP_2].Add(StateDetailsMaxSupportedThresholdEnum.ACCURATE_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1d, 1d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_2].Add(StateDetailsMaxSupportedThresholdEnum.MAINS_CURRENT, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1d, 1d, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.DIP_2].Add(StateDetailsMaxSupportedThresholdEnum.MAINS_VOLTAGE, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1d, 1d, UnitMeasure.Volt));
    }

    /// <summary>
    /// The || short-circuits: on a hit, details comes from the local register and the base is never
    /// called. On a miss, TryGetValue sets details to null, and the base call overwrites it and
    /// decides the result.
    /// </summary>
    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
    
    /// <summary>
    /// Same precedence for enum keys: a local entry such as TEMPERATURE hides any base-class entry
    /// with that key.
    /// </summary>
    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
}
