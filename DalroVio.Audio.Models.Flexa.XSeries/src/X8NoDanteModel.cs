/*
 * Defines the eight-channel model on XSeriesNoDanteModel, with the same state-detail tables and
 * channel counts as X8Model but without the members XSeriesDanteModel adds. Only the first
 * character of the version "8_ND" is parsed, so the channel number is 8, the name becomes "X8 Eth"
 * and the short name stays "X8". Both TryExtractStateDetails overloads consult the static tables
 * first and defer to the base class on a miss.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
    /// A Garsalin X8 <see cref="DeviceModel">device</see> class.
    /// </summary>
    public class X8NoDanteModel : XSeriesNoDanteModel, ISupportBridge
    {
        #region Implementation
        #region Constants
        /// <summary>
        /// Descriptor-keyed table with one entry for MaxMainsCurrentStateDescriptor.Instance. It is
        /// a separate static object from the one in X8Model, so changing one does not change the
        /// other.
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
        /// Same values as X8Model's enum table, held in a separate object. Edit both if the two
        /// variants are to stay alike.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>()
            {
                [StateDetailsMaxSupportedThresholdEnum.Power] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        120,
                        0.1,
                        1,
                        UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.Current] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        170,
                        0.1,
                        1,
                        UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.Voltage] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        170,
                        0.1,
                        1,
                        UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.Temperature] =
                    new NumericalChangeableStateDetails(
                        0,
                        0,
                        5000,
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
        #endregion

        #region Private
        /// <summary>
        /// Descriptor lookup comes first. The base class is called only when the descriptor is not
        /// in the table, and its result is returned as is.
        /// </summary>
        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            [MaybeNullWhen(false)] out IStateDetails details) =>
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
            base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Enum lookup comes first, then the base. A key here hides any base entry for the same id;
        /// for example, Power always resolves to the entry whose third argument is 120.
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
        /// Eight inputs and eight outputs, set directly rather than taken from the parsed channel
        /// number.
        /// </summary>
        public override int NumberOfInputChannels => 8;
        public override int NumberOfOutputChannels => 8;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="X8NoDanteModel" /> class.
        /// </summary>
        public X8NoDanteModel() : base("8_ND") { }
        #endregion
        #endregion
    }
}
