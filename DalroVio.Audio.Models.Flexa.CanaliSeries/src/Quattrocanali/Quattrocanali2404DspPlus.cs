/*
 * Describes one amplifier model's adjustable state ranges and its own lookups for state details,
 * layered over the base model class. Two static registers, filled once by the static constructor,
 * hold details shared by every instance: one is keyed by enum value and one by state descriptor.
 * initChangeableRange fills a table for each DIP switch position, mapping each state enum to a
 * NumericalChangeableStateDetails. The two TryExtractStateDetails overrides check the static
 * registers first and ask the base class only when the key is absent, so an entry here shadows any
 * base entry for the same key.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using static DalroVio.Audio.Common.BaseSignalOutput;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    /// <summary>
    /// Adds no instance fields, so everything that sets it apart from the base lives in the static
    /// registers, the range tables and the overrides below.
    /// </summary>
    public class Quattrocanali2404DspPlus : QuattrocanaliDspPlus
    {
        /// <summary>
        /// Read only by the descriptor overload of TryExtractStateDetails, so a match depends on
        /// how StateDescriptor compares for equality; the single key here is the shared Instance
        /// object.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keys are boxed enum values, so a lookup matches only when both the enum type and the
        /// value are equal; a different enum with the same underlying number does not hit.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #region Static Init
        /// <summary>
        /// Runs once, before the type is first used, so both registers are complete before either
        /// override reads them; nothing in this class changes them afterward.
        /// </summary>
        static Quattrocanali2404DspPlus()
        {
            // Holds five threshold entries; a key missing here falls through to the base lookup.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                    StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDINCURRENT,
                    new NumericalChangeableStateDetails(0, 0, 100, 0.1,1,UnitMeasure.Watt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTCURRENT,
                    new NumericalChangeableStateDetails(0,0,140,0.1,1,UnitMeasure.Ampere)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTVOLTAGE,
                    new NumericalChangeableStateDetails(0,0,140,0.1,1,UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDTEMP,
                    new NumericalChangeableStateDetails(0,0,2000,0.1,1,UnitMeasure.Celsius)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDMAINSVOLTAGE,
                    new NumericalChangeableStateDetails(0,0,30,0.1,1,UnitMeasure.Volt)
                }
            };

            // Holds one descriptor entry, for MaxMainsCurrentStateDescriptor.Instance; every other
            // descriptor is resolved by the base class.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance,9,3,9,1,3,
                                                        UnitMeasure.Ampere)
                }
            };
        }
        #endregion

        /// <summary>
        /// Fixes the three identifiers passed to the base constructor; callers supply no arguments.
        /// </summary>
        public Quattrocanali2404DspPlus() : base("Q", "2404-2404", "2404") { }

        /// <summary>
        /// Formats constant arguments only, so the result is always "CH4-4-1" whatever the instance
        /// state.
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 1);


        /// <summary>
        /// Gives each of the three switch positions DS1, DS2 and DS3 its own set of ranges, and the
        /// same key may carry different numbers per position: OUTVOLTAGE uses 70 under DS1 and DS2
        /// but 100 under DS3. The positions also differ in entry count, with eight for DS1 and nine
        /// each for DS2 and DS3.
        /// </summary>
        protected override void initChangeableRange()
        {
            // DIPSEL = 0
            ChangeableRange[DipSwitch.DS1].Add(StateDetailsEnum.OUTVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS1].Add(StateDetailsEnum.MAINSVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS1].Add(StateDetailsEnum.OUTCURRENT,
                new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.DS1].Add(StateDetailsEnum.MAINSCURRENT,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));

            // OUTPROCLINE comes from OutputProcessingLine's enum rather than the one used for the
            // four entries above, so it is a distinct key even if the underlying numbers coincide.
            ChangeableRange[DipSwitch.DS1].Add(OutputProcessingLine.StateDetailsEnum.OUTPROCLINE,
                new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.DS1].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDINCURRENT,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS1].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTCURRENT,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS1].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // DIPSEL = 1
            ChangeableRange[DipSwitch.DS2].Add(StateDetailsEnum.OUTVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS2].Add(StateDetailsEnum.MAINSVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));

            // Of the first five entries, OUTCURRENT is the only one whose value differs between
            // DS1 and DS2, with 30 against 45.
            ChangeableRange[DipSwitch.DS2].Add(StateDetailsEnum.OUTCURRENT,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.DS2].Add(StateDetailsEnum.MAINSCURRENT,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.DS2].Add(OutputProcessingLine.StateDetailsEnum.OUTPROCLINE,
                new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));

            // DS2 thresholds use 70, 100 and 100 where DS1 and DS3 use 100, 140 and 140.
            ChangeableRange[DipSwitch.DS2].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDINCURRENT,
                new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS2].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTCURRENT,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS2].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // This key is added only under DS2 and DS3, so a lookup of it in the DS1 table finds
            // no entry.
            ChangeableRange[DipSwitch.DS2].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDMAINSVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));

            // DIPSEL = 2
            ChangeableRange[DipSwitch.DS3].Add(StateDetailsEnum.OUTVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));

            // Under DS3, OUTVOLTAGE rises to 100 and MAINSVOLTAGE to 140, above the values used by
            // the other two positions.
            ChangeableRange[DipSwitch.DS3].Add(StateDetailsEnum.MAINSVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS3].Add(StateDetailsEnum.OUTCURRENT,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.DS3].Add(StateDetailsEnum.MAINSCURRENT,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.DS3].Add(OutputProcessingLine.StateDetailsEnum.OUTPROCLINE,
                new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.DS3].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDINCURRENT,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS3].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTCURRENT,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS3].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDOUTVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.DS3].Add(StateDetailsMaxSupportedThresholdEnum.MAXSUPPORTEDMAINSVOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so on a hit the base is never called. On a miss, TryGetValue
            // leaves details at its default and the base call overwrites it, so both the result
            // and details come from the base. For example, MaxMainsCurrentStateDescriptor.Instance
            // returns true with the local entry, while any other descriptor returns whatever the
            // base returns.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Enum keys follow the same order. MAXSUPPORTEDTEMP is answered from
            // m_stateDetailsRegister, while OUTVOLTAGE, which is not present there, is looked up
            // by the base class.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
