/*
 * Defines the eight-channel model on XSeriesDanteModel by overriding channel counts and supplying
 * state-detail limits ahead of the base class. Two static tables are shared by all instances: one
 * keyed by state descriptor and one keyed by enum id. Each TryExtractStateDetails overload tries
 * its table and calls the base only on a miss. The version "8" passed up is parsed by
 * XSeriesBaseModel into a channel number of 8, giving the name "X8 Dante" and the short name
 * "X8D".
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
using DalroVio.Entities.Commands;
using DalroVio.Entities.Components;
using DalroVio.Events;
using DalroVio.Globalization;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    /// <summary>
    /// A Garsalin X8 <see cref="DeviceModel">device</see> class.
    /// </summary>
    public class X8Model : XSeriesDanteModel, ISupportBridge
    {
        #region Implementation
        #region Constants
        /// <summary>
        /// Only MaxMainsCurrentStateDescriptor.Instance has an entry, with the same arguments as in
        /// X4PlusModel. X4Model has no such table, so it leaves this descriptor entirely to its
        /// base class.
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
        /// Enum-keyed limits whose values match X4Model's table (third arguments 120, 170, 170,
        /// 5000 and 60). The eight-channel model therefore shares the four-channel limits here, not
        /// the larger ones of X4PlusModel.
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
        /// A descriptor present in the table returns true without calling the base. Otherwise the
        /// failed lookup leaves details null, and the base call then sets it and decides the
        /// result.
        /// </summary>
        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            [MaybeNullWhen(false)] out IStateDetails details) =>
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
            base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// The enum overload follows the same order. Lookup checks both enum type and value, so an
        /// id from another enum with the same number does not match.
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
        /// Fixed at eight each. These do not read the channel number parsed from the version
        /// string, so the two are independent values.
        /// </summary>
        public override int NumberOfInputChannels => 8;
        public override int NumberOfOutputChannels => 8;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="X8Model" /> class.
        /// </summary>
        public X8Model() : base("8") { }
        #endregion
        #endregion
    }
}
