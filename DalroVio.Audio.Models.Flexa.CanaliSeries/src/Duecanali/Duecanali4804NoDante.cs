/*
 * Describes one model variant of a device family by giving its base class the values it asks for:
 * a snapshot model string, identifiers for the base constructor, value ranges for each switch
 * position, and two lookup tables of state details. initChangeableRange fills the inherited
 * ChangeableRange map with one set of entries for each of three DipSwitch positions. Both
 * TryExtractStateDetails overrides check this class's static tables first and ask the base class
 * only when a key is not found, so entries here take precedence over any the base holds for the
 * same key.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public class Duecanali4804NoDante : DuecanaliNoDante
    {
        /// <summary>
        /// String.Format fills the two placeholders with 2 and 0, so the value is always "CH4-2-0".
        /// </summary>
        public override string SnapshotModel => String.Format("CH4-{0}-{1}", 2, 0);

        #region STATIC FIELDS
        /// <summary>
        /// Keyed by descriptor object, with a single entry for
        /// MaxMainsCurrentStateDescriptor.Instance, so a lookup hits only for a descriptor equal to
        /// that instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keyed by boxed enum, with five StateDetailsMaxSupportedThresholdEnum entries. Boxed
        /// enums compare by type as well as value, so a member of another enum with the same
        /// underlying number does not match here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion STATIC FIELDS
        #region CONSTRUCTORS - DESTRUCTORS

        /// <summary>
        /// Runs once before the type is first used, so both tables are built a single time and
        /// shared by every instance; nothing in this class changes them afterwards.
        /// </summary>
        static Duecanali4804NoDante()
        {
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) }
            };
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.Watt, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.Rms, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.Peak, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.CelsiusDegree, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.DC, new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Volt) }
            };
        }
        public Duecanali4804NoDante()
            : base("D", "4804-D4804", "4804")
        {
        }

        #endregion CONSTRUCTORS - DESTRUCTORS
        #region INetwork_FlexaDevice IMPLEMENTATION

        /// <summary>
        /// Gives each of the three switch positions eight entries, keyed by enums from
        /// BaseSignalOutput, OutputProcessingLine and StateDetailsMaxSupportedThresholdEnum.
        /// </summary>
        protected override void initChangeableRange()
        {
            // In the OFF position, the DC and Rms entries and the three threshold entries use the
            // numbers 100 and 140.
            ChangeableRange[DipSwitch.OFF].Add(BaseSignalOutput.StateDetailsEnum.DC, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OFF].Add(BaseSignalOutput.StateDetailsEnum.Rms, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OFF].Add(BaseSignalOutput.StateDetailsEnum.Ampere, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OFF].Add(BaseSignalOutput.StateDetailsEnum.Second, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OFF].Add(OutputProcessingLine.StateDetailsEnum.Watt, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.OFF].Add(StateDetailsMaxSupportedThresholdEnum.Watt, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OFF].Add(StateDetailsMaxSupportedThresholdEnum.Rms, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OFF].Add(StateDetailsMaxSupportedThresholdEnum.Peak, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // ON differs from OFF only in the DC and Rms entries and the three threshold entries,
            // where 100 becomes 70 and 140 becomes 100; the Ampere, Second and Watt entries are
            // the same.
            ChangeableRange[DipSwitch.ON].Add(BaseSignalOutput.StateDetailsEnum.DC, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ON].Add(BaseSignalOutput.StateDetailsEnum.Rms, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ON].Add(BaseSignalOutput.StateDetailsEnum.Ampere, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ON].Add(BaseSignalOutput.StateDetailsEnum.Second, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ON].Add(OutputProcessingLine.StateDetailsEnum.Watt, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.ON].Add(StateDetailsMaxSupportedThresholdEnum.Watt, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ON].Add(StateDetailsMaxSupportedThresholdEnum.Rms, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ON].Add(StateDetailsMaxSupportedThresholdEnum.Peak, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // ConfRJ45 repeats the OFF values entry for entry, so changing one block without the
            // other makes the two positions diverge.
            ChangeableRange[DipSwitch.ConfRJ45].Add(BaseSignalOutput.StateDetailsEnum.DC, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ConfRJ45].Add(BaseSignalOutput.StateDetailsEnum.Rms, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ConfRJ45].Add(BaseSignalOutput.StateDetailsEnum.Ampere, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ConfRJ45].Add(BaseSignalOutput.StateDetailsEnum.Second, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ConfRJ45].Add(OutputProcessingLine.StateDetailsEnum.Watt, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.ConfRJ45].Add(StateDetailsMaxSupportedThresholdEnum.Watt, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ConfRJ45].Add(StateDetailsMaxSupportedThresholdEnum.Rms, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ConfRJ45].Add(StateDetailsMaxSupportedThresholdEnum.Peak, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }
        /// <summary>
        /// The || short-circuits: when the local table holds the descriptor, details comes from it
        /// and the base is never called. Otherwise TryGetValue leaves details null and the base
        /// call overwrites it with its own result.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
        /// <summary>
        /// The same precedence applies to enum ids. For example, Watt from
        /// StateDetailsMaxSupportedThresholdEnum is answered from m_stateDetailsRegister, while an
        /// id outside its five keys, such as a BaseSignalOutput member, falls through to the base
        /// lookup.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion INetwork_FlexaDevice IMPLEMENTATION
    }
}
