namespace DalroVio.Audio.Models.Flexa.Quattrocanali {
    using System;
    using System.Collections.Generic;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Components.Descriptors;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Audio.Models.Components.Descriptors;
    using BaseSignalOutput = DalroVio.Audio.Common.BaseSignalOutput;
    using EnumsStateDetailsEnum = DalroVio.Audio.Models.Flexa.Enums.StateDetailsMaxSupportedThresholdEnum;
    using StateDetailsEnum = DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum;
    using UnitMeasure = DalroVio.Globalization.UnitMeasure;

    /// <summary>Represents Quattrocanali 2404 DSP plus amplifier.</summary>
    public class Quattrocanali2404DspPlus : QuattrocanaliDspPlus {

        #region Static Fields

        /// <summary>
        /// Shared by every instance and only read after the static constructor. It is consulted
        /// before the base class, so a descriptor missing here falls through to the base lookup.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Boxed enum keys compare by enum type and value, so ids from different enum types that
        /// share a numeric value do not collide here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Constructor

        /// <summary>Class constructor for organizing static field initializer</summary>
        static Quattrocanali2404DspPlus() {

            // A static constructor runs once, before the first instance is created or any static
            // member is used, so both registers are filled before any lookup. The collection
            // initializer calls Add, so a repeated key throws during type initialization and
            // leaves the type unusable.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails> {
                { 
                    EnumsStateDetailsEnum.RmsLimiter,
                    new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    EnumsStateDetailsEnum.PeakLimiter,
                    new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    EnumsStateDetailsEnum.ClipLimiter,
                    new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    EnumsStateDetailsEnum.PowerLimiter,
                    new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Watt)
                },
                {
                    EnumsStateDetailsEnum.CurrentLimiter,
                    new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere)
                }
            };

            // Only the max mains current descriptor gets model-specific details here; every other
            // descriptor is resolved by the base class.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails> {
                { 
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere)
                }
            };
        }


        /// <summary>Class constructor</summary>
        public Quattrocanali2404DspPlus() : base("Q", "2404-2404", "2404") { }

        #endregion

        #region Properties

        /// <summary>Gets index used for sorting amplifier models based on specific hierarchy</summary>
        public override int SortingIndex => -498;

        /// <summary>Gets "general" model name of the snapshots recalled using this model</summary>
        public override string SnapshotModel => String.Format("CH4-{0}-{1}", 4, 1);

        #endregion

        #region Methods

        /// <summary>
        /// Initializes dictionary which contains the range values related to changeable state details <br/>
        /// inside the corresponding dip switch entries. It is required, since some values <br/>
        /// cannot be provided inside the constructor call (such as min, max values) since we need to check whether <br/>
        /// the software is running inside all channel mode, where we need to use shared <br/>
        /// range values
        /// </summary>
        protected override void initChangeableRange() {

            // SW1 registers no CurrentLimiter range, unlike SW2 and SW3, so that id has no entry
            // in this switch's set.
            this.ChangeableRange[DipSwitch.SW1].Add(
                StateDetailsEnum.LOAD_VOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW1].Add(StateDetailsEnum.LOAD_CURRENT, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW1].Add(StateDetailsEnum.MAINS_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.SW1].Add(StateDetailsEnum.MAINS_CURRENT, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            // Power (W) uses increments of 1 and 100 rather than the 0.01/5 and 0.1/1 used
            // elsewhere. The same 0–1500 range is set under all three switches.
            this.ChangeableRange[DipSwitch.SW1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            // These limiter ranges apply per switch. The static register holds separate values for
            // the same ids, and TryExtractStateDetails returns those regardless of the switch.
            this.ChangeableRange[DipSwitch.SW1].Add(EnumsStateDetailsEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW1].Add(EnumsStateDetailsEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW1].Add(EnumsStateDetailsEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Compared with SW1, SW2 lowers the limiter maxima (Rms 70, Peak and Clip 100) and
            // raises MAINS_VOLTAGE from 30 to 45. The load ranges stay at 70 and 100.
            this.ChangeableRange[DipSwitch.SW2].Add(StateDetailsEnum.LOAD_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW2].Add(StateDetailsEnum.LOAD_CURRENT, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW2].Add(StateDetailsEnum.MAINS_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.SW2].Add(StateDetailsEnum.MAINS_CURRENT, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.SW2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            this.ChangeableRange[DipSwitch.SW2].Add(EnumsStateDetailsEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW2].Add(EnumsStateDetailsEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW2].Add(EnumsStateDetailsEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW2].Add(EnumsStateDetailsEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));

            // SW3 widens the load ranges to 100 and 140 and restores the SW1 limiter maxima (100,
            // 140, 140). It keeps the SW2 mains and CurrentLimiter values.
            this.ChangeableRange[DipSwitch.SW3].Add(
                StateDetailsEnum.LOAD_VOLTAGE,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW3].Add(StateDetailsEnum.LOAD_CURRENT, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW3].Add(StateDetailsEnum.MAINS_VOLTAGE, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.SW3].Add(StateDetailsEnum.MAINS_CURRENT, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.SW3].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            this.ChangeableRange[DipSwitch.SW3].Add(EnumsStateDetailsEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW3].Add(EnumsStateDetailsEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW3].Add(EnumsStateDetailsEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.SW3].Add(EnumsStateDetailsEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));

        }

        /// <summary>
        /// Tries to extract the corresponding state details object based on <br/>
        /// specified state descriptor
        /// </summary>
        /// <param name="descriptor">State descriptor to be referenced</param>
        /// <param name="details">out parameter: corresponding state details</param>
        /// <returns>a boolean value indicating the result of the operation</returns>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) => 
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Tries to extract the corresponding state details object based on <br/>
        /// specified state details id
        /// </summary>
        /// <param name="stateDetailsId">State details id to be referenced</param>
        /// <param name="details">out parameter: corresponding state details</param>
        /// <returns>a boolean value indicating the result of the operation</returns>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) => 
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        #endregion
    }
}
