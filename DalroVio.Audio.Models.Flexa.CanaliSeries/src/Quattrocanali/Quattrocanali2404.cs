/*
 * Describes one amplifier model of the Quattrocanali Dante family by supplying model-specific data
 * to its base class. The constructor hands fixed identifiers to the base, and initChangeableRange
 * fills the shared ChangeableRange table with one set of adjustable limits per DIP switch
 * position. When a state detail is requested, the two TryExtractStateDetails overrides first look
 * in this class's static registers and only fall back to the base lookups on a miss. The registers
 * are static, so every instance reads the same tables and the same detail objects.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.SpeakerPreset;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    /// <summary>
    /// Only the snapshot model name, the base identifiers, the per-switch ranges and the extra
    /// state-detail registers are set here; all other behaviour comes from QuattrocanaliDante.
    /// </summary>
    public class Quattrocanali2404 : QuattrocanaliDante
    {
        #region Overriden Properties

        /// <summary>
        /// The name is built at each call from constant arguments, so it always yields "CH4-4-1".
        /// </summary>
        public override string SnapshotModel
        {
            get { return string.Format("CH4-{0}-{1}", 4, 1); }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The three strings are forwarded unchanged to the base constructor, and no other state is
        /// set here.
        /// </summary>
        public Quattrocanali2404()
            : base("Q", "2404-2404", "2404")
        { }

        #endregion

        #region Methods Impl.

        /// <summary>
        /// Each block adds the entries for one switch position to the collection that
        /// ChangeableRange already holds for that position. The blocks differ in their values and
        /// in which keys they contain, so a lookup for a given key can succeed under one switch
        /// position and fail under another.
        /// </summary>
        override protected void initChangeableRange()
        {
            // DIP SWITCH POSITION 1
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.VoltageRmsLimiter,                     new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.VoltagePeakLimiter,                    new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsLimiter,                     new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakLimiter,                    new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position0].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiter,                      new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position0].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent,            new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower,              new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithoutLoad, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));

            // DIP SWITCH POSITION 2
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.VoltageRmsLimiter,                     new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.VoltagePeakLimiter,                    new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            // From position 1 on, the RMS current bound rises from 30 to 45, matching the peak
            // current bound, while the voltage bounds stay the same as in position 0.
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsLimiter,                     new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakLimiter,                    new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position1].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiter,                      new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent,            new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower,              new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithoutLoad, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            // MaxSupportedVoltageWithLoad is added only for positions 1 and 2, so under position 0
            // this key has no changeable range in the table.
            ChangeableRange[DipSwitch.Position1].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithLoad,    new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, Globalization.UnitMeasure.Ampere));

            // DIP SWITCH POSITION 3
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.VoltageRmsLimiter,                     new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.VoltagePeakLimiter,                    new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsLimiter,                     new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakLimiter,                    new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position2].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiter,                      new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position2].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent,            new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower,              new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithoutLoad, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithLoad,    new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, Globalization.UnitMeasure.Ampere));
        }

        #endregion

        #region Public Static Methods

        #region Virtual

        /// <summary>
        /// The || short-circuits, so a descriptor found in the local register is returned without
        /// calling the base. On a miss, the base call assigns details and decides the result. For
        /// example, MaxMainsCurrentStateDescriptor.Instance is always answered from this class's
        /// register, even if the base also knows it.
        /// </summary>
        override protected bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
        /// <summary>
        /// The lookup order is the same as for descriptors, so any key listed in
        /// m_stateDetailsRegister hides the base's entry for that key. For example,
        /// MaxSupportedCurrent returns the local details with the Ampere unit and the third
        /// argument 100, not whatever the base defines for it.
        /// </summary>
        override protected bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
        #endregion

        #endregion

        #region Members

        /// <summary>
        /// The table is built once per type by a collection initializer. A duplicate key would make
        /// Add throw during type initialization, and then the class could not be used at all. Every
        /// instance receives the same stored object on a hit.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails> { 
            { MaxMainsCurrentStateDescriptor.Instance,                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, Globalization.UnitMeasure.Ampere) }
        };

        /// <summary>
        /// The keys are enum values boxed as Enum, so a lookup matches only a value of the same
        /// enum type with the same value. Unlike the per-switch table, these entries are the same
        /// whatever the switch position, and they are shared by all instances.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent,                  new NumericalChangeableStateDetails(  0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Ampere) } ,
            { Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower,                    new NumericalChangeableStateDetails(  0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Watt) } ,
            { Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithoutLoad,       new NumericalChangeableStateDetails(  0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt) } ,
            { Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedThermoremovalThreshold,   new NumericalChangeableStateDetails(  0, 0, 2000, 0.1, 1, Globalization.UnitMeasure.Celsius) } ,
            { Enums.StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltageWithLoad,          new NumericalChangeableStateDetails(  0, 0, 30, 0.1, 1, Globalization.UnitMeasure.Volt) } ,
        };

        #endregion
    }
}
