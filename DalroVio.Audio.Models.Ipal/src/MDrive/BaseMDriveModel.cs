/*
 * Defines the abstract base for M-Drive amplifier-loudspeaker models: the fixed identity strings,
 * the device family, the entity type it creates, and the numeric limits for its states and
 * processing-block parameters. Two static tables hold these limits. One is keyed by state
 * descriptor; the other is keyed by block type and then by a parameter enum value. Both
 * TryExtractStateDetails overrides check these tables first and fall back to the base model only
 * on a miss, so an entry here replaces anything the base supplies for the same key. The
 * constructor loads a default preset keyed by UniqueId, which is built from Version.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Windows.Helpers;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.Audio.Models.Ipal.IPAL.Components.Descriptors;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Ipal.MDrive
{
    public abstract class BaseMDriveModel : BaseIPALModel
    {
        public override string Category { get { return "M-Drive Series"; } }
        public override string Name { get { return "M-Drive"; } }
        /// <summary>
        /// The fixed prefix is joined with Version, so a Version of "2" yields "M-Drive 2". The
        /// constructor passes this same string to the preset loader, so changing the format changes
        /// which default preset is looked up.
        /// </summary>
        public override string UniqueId { get { return "M-Drive " + Version; } }
        public override string Description { get { return "Integrated Power Amplifier Loudspeaker"; } }
        public override string FirmwareModelIdentifier { get { return "MDRIVE"; } }

        /// <summary>
        /// A new family object is created on every read of this property, so two reads never return
        /// the same reference.
        /// </summary>
        public override IDeviceFamily DeviceFamily { get { return new MDRIVEModelFamily(); } }



        /// <summary>
        /// These limits are static and shared by every M-Drive instance and version. Keys are the
        /// descriptors' singleton Instance objects, and lookups use the dictionary's equality on
        /// StateDescriptor. A descriptor missing from this table is not an error; the base model is
        /// asked instead.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsRegister =
                new Dictionary<StateDescriptor, IStateDetails>()
                {
                    { OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 0, 0, 400, UnitMeasure.Volt) },
                    { OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 0, 0, 200, UnitMeasure.Ampere) },

                    { MeanPowerStateDescriptor.Instance, new NumericalStateDetails(MeanPowerStateDescriptor.Instance, 0, 0, 1500, UnitMeasure.Watt) },
                    { PowerStateDescriptor.Instance, new NumericalStateDetails(PowerStateDescriptor.Instance, 0, 0, 20000, UnitMeasure.Watt) },

                    { CurrentProtectionStateDescriptor.Instance, new NumericalChangeableStateDetails(CurrentProtectionStateDescriptor.Instance, 200, 1, 200, 1, 5, UnitMeasure.Ampere) },
                    { ActiveInductanceStateDescriptor.Instance, new NumericalChangeableStateDetails(ActiveInductanceStateDescriptor.Instance, 0, -2000, 2000, 1, 4, UnitMeasure.MicroHenry) },

                    { RMSVoltageStateDescriptor.Instance, new NumericalStateDetails(RMSVoltageStateDescriptor.Instance, 0, 0, 400, UnitMeasure.Volt) },
                    { RMSCurrentStateDescriptor.Instance, new NumericalStateDetails(RMSCurrentStateDescriptor.Instance, 0, 0, 100, UnitMeasure.Ampere) },
                };

		/// <summary>
		/// Holds per-block limits. The outer key is matched with exact Type equality, so a subclass
		/// of a listed block does not match its parent's entry and falls through to the base model.
		/// Inner keys are boxed enums, which compare by both enum type and value. That is why
		/// BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue can have different limits under
		/// each limiter type. It also means the PhysicalSpeaker entry, which mixes BaseSpeaker and
		/// PhysicalSpeaker enums, is found only when the caller passes the exact enum type listed.
		/// Some entries also set NormalizedMaximum and NormalizedMinimum through object
		/// initializers.
		/// </summary>
		private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister =
            new Dictionary<Type, Dictionary<Enum, IStateDetails>>()
	        {
                { typeof(IPALGate), new Dictionary<Enum, IStateDetails>() {
                    { IPALGate.StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(-70, -100, -30, 1, 5, UnitMeasure.Decibel) },
                    { IPALGate.StateDetailsEnum.HoldTime, new NumericalChangeableStateDetails(100, 0, 6500, 1, 10, UnitMeasure.Millisecond) },
                    { IPALGate.StateDetailsEnum.Attenuation, new NumericalChangeableStateDetails(12, 0, 48, 1, 5, UnitMeasure.Decibel) }
                }},
                { typeof(DynamicPressureControl), new Dictionary<Enum, IStateDetails>() {
                    { DynamicPressureControl.StateDetailsEnum.ImpedanceCtrlLow, new NumericalChangeableStateDetails(500, 10, 2000, 1, 5, UnitMeasure.Hertz) },
                    { DynamicPressureControl.StateDetailsEnum.ImpedanceCtrlHigh, new NumericalChangeableStateDetails(1000, 10, 2000, 1, 5, UnitMeasure.Hertz) },
                    { DynamicPressureControl.StateDetailsEnum.ImpedanceCtrlAddedRe, new NumericalChangeableStateDetails(0, 0, 10, 0.01, 1, UnitMeasure.Ohm) },

                    { DynamicPressureControl.StateDetailsEnum.PressureCtrlLow, new NumericalChangeableStateDetails(500, 10, 2000, 1, 5, UnitMeasure.Hertz) },
                    { DynamicPressureControl.StateDetailsEnum.PressureCtrlHigh, new NumericalChangeableStateDetails(20, 0, 2000, 1, 5, UnitMeasure.Hertz) },
                    { DynamicPressureControl.StateDetailsEnum.PressureCtrlSlope, new NumericalChangeableStateDetails(6, 6, 12, 1, 2, UnitMeasure.DecibelPerOctave) },
                }},
                { typeof(PhysicalSpeaker), new Dictionary<Enum, IStateDetails>() {

                    { BaseSpeaker.StateDetailsEnum.ElectricalCMES, new NumericalChangeableStateDetails(0.00404367, -2000000, 20000000, 0.00000001, 1, UnitMeasure.Farad) },
                    { BaseSpeaker.StateDetailsEnum.ElectricalLCES, new NumericalChangeableStateDetails(0.00604734, -2000000, 20000000, 0.00000001, 1, UnitMeasure.Henry) },
                    { BaseSpeaker.StateDetailsEnum.ElectricalRe, new NumericalChangeableStateDetails(0.26, -2000000, 20000000, 0.0001, 1, UnitMeasure.Ohm) },
                    { BaseSpeaker.StateDetailsEnum.ElectroMechanicalBL, new NumericalChangeableStateDetails(23.9987, 1, 100, 0.0001, 1, UnitMeasure.None) },
                    { BaseSpeaker.StateDetailsEnum.ElectroMechanicalCMS, new NumericalChangeableStateDetails(0.0000105, 0.000001, 0.001, 0.00000001, 1, UnitMeasure.None) },
                    { BaseSpeaker.StateDetailsEnum.ElectroMechanicalMMS, new NumericalChangeableStateDetails(2.3289, 0.01, 50, 0.0001, 1, UnitMeasure.None) },
                    { BaseSpeaker.StateDetailsEnum.ElectroMechanicalRMS, new NumericalChangeableStateDetails(55.9977, 1, 1000, 0.0001, 1, UnitMeasure.None) },
                    { BaseSpeaker.StateDetailsEnum.Re, new NumericalChangeableStateDetails(0.26, 0.05, 10, 0.0001, 1, UnitMeasure.Ohm) },
                    { BaseSpeaker.StateDetailsEnum.RefEff, new NumericalChangeableStateDetails(2.6, -4.65245506207883e+16, 4.65245506207883e+16, 0.01, 1, UnitMeasure.None) },
                    { BaseSpeaker.StateDetailsEnum.RoMedium, new NumericalChangeableStateDetails(1.18, 0.5, 2, 0.01, 1, UnitMeasure.None) },
                    { BaseSpeaker.StateDetailsEnum.SPL, new NumericalChangeableStateDetails(96.25, -10000000, 10000000, 0.01, 1, UnitMeasure.Decibel) },
                    { BaseSpeaker.StateDetailsEnum.Sd, new NumericalChangeableStateDetails(0.342, 0.01, 10, 0.0001, 1, UnitMeasure.Meter) },
                    { BaseSpeaker.StateDetailsEnum.SoundSpeed, new NumericalChangeableStateDetails(345, 250, 500, 1, 2, UnitMeasure.MetersPerSecond) },

                    { PhysicalSpeaker.StateDetailsEnum.TotalInductance, new NumericalChangeableStateDetails(6200, 0, 50000, 1, 10, UnitMeasure.MicroHenry) },
                } },
                { typeof(IPALClipLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(50, 40, 60, 1, 5, UnitMeasure.Volt) }
                } },
                { typeof(IPALCurrentClamp), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(140, 5, 140, 1, 5, UnitMeasure.Ampere) },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(100, 10, 1000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 1.0, NormalizedMinimum = 0.01 } },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(100, 10, 1000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 1.0, NormalizedMinimum = 0.01 } }
                } },
                { typeof(IPALCurrentLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(30, 2, 32, 1, 5, UnitMeasure.Ampere) },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5.0, NormalizedMinimum = 0.01 } },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5.0, NormalizedMinimum = 0.01 } }
                } },
                { typeof(IPALExcursionLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(15, 0, 30, 1, 2, UnitMeasure.Millimiter) },
                    { DalroVio.Audio.Common.Components.StateDetailsEnum.OhmsCm, new NumericalChangeableStateDetails(5.0, 0, 5.0, 0.1, 1, UnitMeasure.OhmPerCentimeter) },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(250, 1, 500, 1, 5, UnitMeasure.Millisecond) { NormalizedMaximum = 0.5, NormalizedMinimum = 0.001 } }
                } },
                { typeof(IPALPowerLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(600, 10, 1200, 1, 5, UnitMeasure.Watt) },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5.0, NormalizedMinimum = 0.01 } },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5.0, NormalizedMinimum = 0.01 } }
                } },
                { typeof(IPALThermalLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(64, 40, 70, 1, 5, UnitMeasure.Celsius) },
                } },
                { typeof(IPALVoltagePeakLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(0, -20, 3, 1, 2, UnitMeasure.DecibelToFS) },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(10, 0, 10, 1, 5, UnitMeasure.Millisecond) { NormalizedMaximum = 0.01, NormalizedMinimum = 0.0 } },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(250, 10, 1000, 1, 10, UnitMeasure.Millisecond) { NormalizedMaximum = 1.0, NormalizedMinimum = 0.01 } }
                } },
                { typeof(IPALVoltageRMSLimiter), new Dictionary<Enum, IStateDetails>() {
                    { BaseLimiterProcessingBlock.StateDetailsEnum.PrimaryValue, new NumericalChangeableStateDetails(50, 10, 150, 1, 3, UnitMeasure.Volt) },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(250, 10, 1000, 1, 10, UnitMeasure.Millisecond) { NormalizedMaximum = 1.0, NormalizedMinimum = 0.01 } },
                    { BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(500, 10, 1000, 1, 10, UnitMeasure.Millisecond) { NormalizedMaximum = 1.0, NormalizedMinimum = 0.01 } }
                } },
           };

        /// <summary>
        /// base(version) runs before this body, so Version and the UniqueId built from it are
        /// available by the time the preset is requested.
        /// </summary>
        protected BaseMDriveModel(string version) : base(version)
        {
            // If loading the preset throws for any reason, the exception is discarded and
            // DefaultPreset keeps whatever value it had after the base constructor. Construction
            // therefore never fails here, and callers must cope with the preset not having been
            // replaced.
            try
            {
                // Set the default preset of this model
                DefaultPreset = PamHelper.LoadDefaultPamPreset(UniqueId);
            }
            catch (Exception) { }
        }


        #region Entity

        /// <summary>
        /// Wraps this model and the optional id in the concrete entity. GetCreateEntityType below
        /// must name the same type that this method returns.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new MDRIVE(this, id);
        }

        /// <summary>
        /// Reports the entity type without creating one, so it has to stay in step with
        /// InternalCreateEntity.
        /// </summary>
        public override Type GetCreateEntityType()
        {
            return typeof(MDRIVE);
        }
        #endregion Entity


        #region StateDetails

        /// <summary>
        /// The short-circuit OR asks the local register first. For example,
        /// OutputVoltageStateDescriptor.Instance is found here, and the base is never called for
        /// it. On a miss, the base lookup fills details and its result becomes the return value.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Only the exact type BlockBase is rejected. Every other type is accepted, including types
        /// derived from BlockBase, because the comparison is reference equality on Type and not an
        /// inheritance check.
        /// </summary>
        protected override bool IsStateDetailsTypeSupported(Type type)
        {
            return type != typeof(BlockBase);
        }

        /// <summary>
        /// Both levels must hit for a local answer: first the block type, then the enum value
        /// within that type's table. If the type is listed but the value is not, the base model is
        /// consulted. For example, IPALThermalLimiter asked for AttackTime, or IPALClipLimiter
        /// asked for ReleaseTime, both fall through to the base. When the outer lookup fails, the
        /// inner TryGetValue is skipped, and the else branch gets details from the base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var dic) && dic.TryGetValue(stateDetailsId, out details))
            {
                return true;
            }
            else
            {
                return base.TryExtractStateDetails(stateDetailsId, forType, out details);
            }
        }

        #endregion StateDetails
    }
}
