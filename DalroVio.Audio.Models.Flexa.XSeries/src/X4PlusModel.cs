/*
 * Defines the four-channel Plus model on XSeriesPlusDanteModel, mainly by supplying state-detail
 * limits that take precedence over the base class. Three static tables are shared by all
 * instances: one keyed by state descriptor, one keyed by enum id, and one keyed first by component
 * type and then by enum id. Each TryExtractStateDetails overload checks its own table first and
 * asks the base class only when that lookup misses, so an entry here overrides whatever the base
 * would return for the same key. IsStateDetailsTypeSupported excludes BlockBase from type-specific
 * detail support.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Events;
using DalroVio.Globalization;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    /// <summary>
    /// A Garsalin X4 Plus <see cref="DeviceModel">device</see> class.
    /// </summary>
    public class X4PlusModel : XSeriesPlusDanteModel
    {
        #region Implementation
        #region Constants
        /// <summary>
        /// Descriptor-keyed limits. A lookup hits only for a descriptor that compares equal to
        /// MaxMainsCurrentStateDescriptor.Instance under StateDescriptor equality, and every other
        /// descriptor falls through to the base class.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister =
            new Dictionary<StateDescriptor, IStateDetails>()
            {
                [MaxMainsCurrentStateDescriptor.Instance] =
                    new NumericalChangeableStateDetails(
                        MaxMainsCurrentStateDescriptor.Instance,
                        30,
                        10,
                        30,
                        1,
                        5,
                        UnitMeasure.Ampere)
            };

        /// <summary>
        /// Enum-keyed limits with the same positional layout as X4Model's table but larger third
        /// arguments: 210 for Power, 300 for Current and Voltage, and 6900 for Temperature, while
        /// MainsPeakVoltage keeps 60. Boxed enum keys match only when both the enum type and the
        /// value agree.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>()
            {
                [StateDetailsMaxSupportedThresholdEnum.Power] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        210,
                        0.1,
                        1,
                        UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.Current] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        300,
                        0.1,
                        1,
                        UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.Voltage] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        300,
                        0.1,
                        1,
                        UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.Temperature] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        6900,
                        0.1,
                        1,
                        UnitMeasure.Celsius),
                [StateDetailsMaxSupportedThresholdEnum.MainsPeakVoltage] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        60,
                        0.1,
                        1,
                        UnitMeasure.Volt)
            };

        /// <summary>
        /// Per-component-type overrides. Only Way has entries, and only for StageAttenuationRead
        /// and Output_Run_Voltage_Read, which use a finer 0.01 fourth argument than the general
        /// table. Types other than Way get nothing from this table.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister =
            new Dictionary<Type, Dictionary<Enum, IStateDetails>>()
            {
                [typeof(Way)] = new Dictionary<Enum, IStateDetails>()
                {
                    [BaseSignalOutput.StateDetailsEnum.StageAttenuationRead] =
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            250,
                            0.01,
                            5,
                            UnitMeasure.Volt),
                    [BaseSignalOutput.StateDetailsEnum.Output_Run_Voltage_Read] =
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            350,
                            0.01,
                            5,
                            UnitMeasure.Volt)
                }
            };
        #endregion

        #region Private
        /// <summary>
        /// Reports every type as supported except exactly BlockBase. The comparison is on the exact
        /// Type, so a class derived from BlockBase still counts as supported, and the base
        /// implementation is not consulted.
        /// </summary>
        protected override bool IsStateDetailsTypeSupported(Type type) =>
                type != typeof(BlockBase);

        protected override bool TryExtractStateDetails(
           Enum stateDetailsId,
           Type forType,
           [MaybeNullWhen(false)] out IStateDetails details)
        {
            // Both lookups must succeed to return early. For example, forType = typeof(Way) with
            // StageAttenuationRead returns the entry whose third argument is 250. If the type is
            // found but the id is not, the failed TryGetValue leaves details null and the base
            // call below assigns it.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out Dictionary<Enum,IStateDetails> register) &&
                register.TryGetValue(stateDetailsId, out details))
                return true;

            // Any type other than Way, or a Way id not listed above, gets whatever the base class
            // returns.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        /// <summary>
        /// The || short-circuits: a hit in the descriptor table returns true without calling the
        /// base, so this table overrides the base for MaxMainsCurrentStateDescriptor.Instance.
        /// </summary>
        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            [MaybeNullWhen(false)] out IStateDetails details) =>
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
            base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Same pattern for enum ids. This overload takes no component type, so the Way overrides
        /// above never apply through it.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            [MaybeNullWhen(false)] out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
            base.TryExtractStateDetails(stateDetailsId, out details);
        #endregion

        #endregion

        #region Public
        #region Properties
        /// <summary>
        /// Fixed overrides of four inputs and four outputs, independent of the version string
        /// passed to the constructor.
        /// </summary>
        public override int NumberOfInputChannels => 4;
        public override int NumberOfOutputChannels => 4;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="X4PlusModel" /> class.
        /// </summary>
        public X4PlusModel() : base("4") { }
        #endregion
        #endregion
    }
}
