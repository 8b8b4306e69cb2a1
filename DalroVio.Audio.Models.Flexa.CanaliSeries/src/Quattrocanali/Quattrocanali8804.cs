/*
 * Defines the setting ranges for the 8804 model of the four-channel Dante family. A static
 * constructor fills two registers once for all instances: one keyed by enum value and one keyed by
 * state descriptor. The two TryExtractStateDetails overrides look in these registers first and
 * fall back to the base class. initChangeableRange fills ChangeableRange with its own threshold
 * definitions for each of three DipSwitch positions.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;

public class Quattrocanali8804 : QuattrocanaliDante
{
    /// <summary>
    /// Entries here take precedence over the base class for descriptor lookups.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
    /// <summary>
    /// Entries here take precedence over the base class for enum lookups.
    /// </summary>
    private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

    /// <summary>
    /// Both arguments are constants, so this always formats to "CH4-4-6".
    /// </summary>
    public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 6);

    /// <summary>
    /// The runtime runs this once, before the type is first used, so every instance shares the same
    /// two registers.
    /// </summary>
    static Quattrocanali8804()
    {
        // Enum keys are boxed, and they compare equal only when both the enum type and the value
        // match. Members of different enums that share a numeric value therefore get separate
        // entries.
        m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsMaxSupportedThresholdEnum.VoltageMaxV16, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.VoltageMaxV27, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.VoltageMaxV54, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.VoltageMaxV88, new NumericalChangeableStateDetails(0, 0, 3000, 0.1, 1, UnitMeasure.Celsius) },
            { StateDetailsMaxSupportedThresholdEnum.VoltageMaxV176, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) },
        };

        m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) }
        };
    }

    /// <summary>
    /// Passes the version prefix, version and name suffix through QuattrocanaliDante to
    /// QuattrocanaliBase.
    /// </summary>
    public Quattrocanali8804() : base("Q", "8804-Q8804", "8804") { }

    /// <summary>
    /// Indexes ChangeableRange by each of three DipSwitch values and adds to it without creating
    /// anything. It therefore relies on an entry for each position already existing when this runs.
    /// </summary>
    protected override void initChangeableRange()
    {
        #region Dip switch Id 0

        ChangeableRange[DipSwitch.Switch_OFF].Add(BaseSignalOutput.StateDetailsEnum.OutputRmsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_OFF].Add(BaseSignalOutput.StateDetailsEnum.OutputPeakVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt));
        // The RMS and peak current entries, 45 and 60 ampere, are identical in all three
        // positions. Only the voltage and power entries vary with the switch.
        ChangeableRange[DipSwitch.Switch_OFF].Add(BaseSignalOutput.StateDetailsEnum.OutputRmsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.Switch_OFF].Add(BaseSignalOutput.StateDetailsEnum.OutputPeakCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
        // The power entry has 3000 watt here, but the other two positions have 2500.
        ChangeableRange[DipSwitch.Switch_OFF].Add(OutputProcessingLine.StateDetailsEnum.OutputRatedPowerThreshold, new NumericalChangeableStateDetails(0, 0, 3000, 1, 100, UnitMeasure.Watt));

        // In each position, the third argument of VoltageMaxV16 equals that of the RMS voltage
        // threshold, and VoltageMaxV27 and VoltageMaxV54 equal the peak voltage threshold. For
        // example, Switch_OFF gives 120 and 170, and Switch_ON gives 70 and 100. Changing one of
        // these values means changing its partner.
        ChangeableRange[DipSwitch.Switch_OFF].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV16, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_OFF].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV27, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_OFF].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV54, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));

        #endregion

        #region Dip switch Id 1

        ChangeableRange[DipSwitch.Switch_ON].Add(BaseSignalOutput.StateDetailsEnum.OutputRmsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_ON].Add(BaseSignalOutput.StateDetailsEnum.OutputPeakVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_ON].Add(BaseSignalOutput.StateDetailsEnum.OutputRmsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.Switch_ON].Add(BaseSignalOutput.StateDetailsEnum.OutputPeakCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.Switch_ON].Add(OutputProcessingLine.StateDetailsEnum.OutputRatedPowerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));

        ChangeableRange[DipSwitch.Switch_ON].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV16, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_ON].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV27, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_ON].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV54, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

        #endregion

        #region Dip switch Id 2

        // The third position sits between the other two for voltage: 100 RMS and 140 peak, against
        // 120 and 170 for Switch_OFF and 70 and 100 for Switch_ON.
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(BaseSignalOutput.StateDetailsEnum.OutputRmsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(BaseSignalOutput.StateDetailsEnum.OutputPeakVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(BaseSignalOutput.StateDetailsEnum.OutputRmsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(BaseSignalOutput.StateDetailsEnum.OutputPeakCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(OutputProcessingLine.StateDetailsEnum.OutputRatedPowerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));

        ChangeableRange[DipSwitch.Switch_Third_Position].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV16, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV27, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        ChangeableRange[DipSwitch.Switch_Third_Position].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxV54, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        #endregion
    }


    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
    {
        // The || short-circuits, so the base is consulted only when the local register misses, and
        // its result overwrites the default that TryGetValue left in details. A null descriptor
        // makes Dictionary.TryGetValue throw ArgumentNullException before the base is reached.
        return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
    }

    protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails? details)
    {
        // Works like the descriptor overload but with the enum-keyed register. For example,
        // VoltageMaxV16 resolves here and never reaches the base, while any other enum value falls
        // through.
        return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
