/*
 * Describes one amplifier model's configurable limits. Two static registers, filled once and
 * shared by all instances, hold value ranges for specific state ids and descriptors. Each instance
 * fills per-dip-switch changeable ranges through the base class's initChangeableRange hook. The
 * two TryExtractStateDetails overrides look in this class's registers first and fall back to the
 * base class only on a miss, so entries here override inherited ones with the same key.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    /// <summary>
    /// Model class whose behaviour beyond these registers and ranges comes from DuecanaliDante.
    /// </summary>
    public class Duecanali4804 : DuecanaliDante
    {
        /// <summary>
        /// Keyed by descriptor instance and holds one entry, so only
        /// MaxMainsCurrentStateDescriptor.Instance gets a model-specific result from the descriptor
        /// lookup.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keyed by enum value, so lookups depend on Enum equality: the boxed member must match in
        /// both type and value.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// Formatting constant arguments always yields "CH4-2-0"; a new string is built on each
        /// read.
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 2, 0);

        /// <summary>
        /// The runtime runs a static constructor once, before the first instance is created or a
        /// static member is used, so both registers are filled before either override can read
        /// them.
        /// </summary>
        static Duecanali4804()
        {
            // Covers five threshold ids. I1, I2 and D also have per-dip-switch entries in
            // ChangeableRange; where the enum lookup is used, these static entries take precedence
            // over the base class's data.
            m_stateDetailsRegister = new()
            {
                { StateDetailsMaxSupportedThresholdEnum.I1,                     new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1.0, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.I2,                     new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1.0, UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.D,                      new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1.0, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.T,                      new NumericalChangeableStateDetails(0.0, 0.0, 4000.0, 0.1, 1.0, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.Latch,                  new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.1, 1.0, UnitMeasure.Volt) },
            };

            // The descriptor is passed both as the key and into the details object, so the details
            // carry the same descriptor they are registered under.
            m_stateDetailsDescriptorRegister = new()
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) }
            };
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public Duecanali4804() : base("D", "4804-D4804", "4804") { }

        /// <summary>
        /// Inizializza il range di valori che possono avere gli stati modificabili di ogni specifica
        /// canale
        /// </summary>
        protected override void initChangeableRange()
        {
            // Zero and Two get identical values for every key.
            ChangeableRange[DipSwitch.Zero].Add(BaseSignalOutput.StateDetailsEnum.VoutPeakMax, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Zero].Add(BaseSignalOutput.StateDetailsEnum.VLimMax,    new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.01, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Zero].Add(BaseSignalOutput.StateDetailsEnum.ILimMax,    new NumericalChangeableStateDetails(0.0, 0.0,  45.0, 0.01, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Zero].Add(BaseSignalOutput.StateDetailsEnum.ILimBridgedMax, new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.01, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Zero].Add(OutputProcessingLine.StateDetailsEnum.TemperatureMax, new NumericalChangeableStateDetails(0.0, 0.0, 2500, 1.0, 100.0, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Zero].Add(StateDetailsMaxSupportedThresholdEnum.I1,     new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Zero].Add(StateDetailsMaxSupportedThresholdEnum.I2,     new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Zero].Add(StateDetailsMaxSupportedThresholdEnum.D,      new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1.0, UnitMeasure.Volt));

            // One lowers five upper values compared with Zero and Two: VoutPeakMax 100 to 70,
            // VLimMax 140 to 100, I1 100 to 70, and I2 and D 140 to 100. ILimMax, ILimBridgedMax
            // and TemperatureMax are unchanged.
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.VoutPeakMax,  new NumericalChangeableStateDetails(0.0, 0.0,  70.0, 0.01, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.VLimMax,     new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.ILimMax,     new NumericalChangeableStateDetails(0.0, 0.0,  45.0, 0.01, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.ILimBridgedMax, new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.01, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.One].Add(OutputProcessingLine.StateDetailsEnum.TemperatureMax, new NumericalChangeableStateDetails(0.0, 0.0, 2500, 1.0, 100.0, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.One].Add(StateDetailsMaxSupportedThresholdEnum.I1,      new NumericalChangeableStateDetails(0.0, 0.0, 70.0, 0.1, 1.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(StateDetailsMaxSupportedThresholdEnum.I2,      new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(StateDetailsMaxSupportedThresholdEnum.D,       new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1.0, UnitMeasure.Volt));

            // Any change to a Zero entry has to be repeated here to keep the two switch positions
            // identical.
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.VoutPeakMax, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.VLimMax,     new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.01, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.ILimMax,     new NumericalChangeableStateDetails(0.0, 0.0,  45.0, 0.01, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.ILimBridgedMax, new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.01, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Two].Add(OutputProcessingLine.StateDetailsEnum.TemperatureMax, new NumericalChangeableStateDetails(0.0, 0.0, 2500, 1.0, 100.0, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Two].Add(StateDetailsMaxSupportedThresholdEnum.I1,      new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(StateDetailsMaxSupportedThresholdEnum.I2,      new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(StateDetailsMaxSupportedThresholdEnum.D,       new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1.0, UnitMeasure.Volt));
        }


        /// <summary>
        /// Resolves details for a descriptor object, as opposed to the enum-keyed overload below.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Because || short-circuits, a hit such as MaxMainsCurrentStateDescriptor.Instance
            // returns true with the local details and skips the base call. Any other descriptor
            // returns whatever the base call returns and writes to details.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // For example, StateDetailsMaxSupportedThresholdEnum.T resolves locally to the 0–4000
            // Celsius entry, while any id not in m_stateDetailsRegister is resolved by the base
            // class.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
