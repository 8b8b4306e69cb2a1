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
    /// A Garsalin X4 <see cref="DeviceModel">device</see> class.
    /// </summary>
    public class X4NoDanteModel : XSeriesNoDanteModel, ISupportBridge
    {
        #region Implementation
        #region Constants
        /// <summary>
        /// Same limits as X4Model. The two classes inherit from different bases, so each keeps its
        /// own copy, and a change made to one must be repeated in the other by hand.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<Enum, IStateDetails>()
            {
                [StateDetailsMaxSupportedThresholdEnum.Power] =
                    new NumericalChangeableStateDetails(
                        0, 0, 120, 0.1, 1, UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.Current] =
                    new NumericalChangeableStateDetails(
                        0, 0, 170, 0.1, 1, UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.Voltage] =
                    new NumericalChangeableStateDetails(
                        0, 0, 170, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.Temperature] =
                    new NumericalChangeableStateDetails(
                        0, 0, 5000, 0.1, 1, UnitMeasure.Celsius),
                [StateDetailsMaxSupportedThresholdEnum.MainsPeakVoltage] =
                    new NumericalChangeableStateDetails(
                        0, 0, 60, 0.1, 1, UnitMeasure.Volt)
            };
        #endregion

        #region Private
        /// <summary>
        /// The local register takes precedence over the base class; the base lookup runs only when
        /// the id is not listed here.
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
        /// Matches the "4" at the start of the "4_ND" version string; only that first character is
        /// parsed into the channel number.
        /// </summary>
        public override int NumberOfInputChannels => 4;
        public override int NumberOfOutputChannels => 4;

        /// <summary>
        /// Returns the low-threshold value representing the temperature value above which a low-temperature
        /// condition will be declared. Value is expressed in Celsius.
        /// </summary>
        public override double TemperatureLowThreshold => 65.0;

        /// <summary>
        /// Returns the warning-threshold value representing the temperature value above which a warning-temperature
        /// condition will be declared. Value is expressed in Celsius.
        /// </summary>
        public override double TemperatureWarningThreshold => 75.0;

        /// <summary>
        /// Returns the alarm-threshold value representing the temperature value above which an alarm-temperature
        /// condition will be declared. Value is expressed in Celsius.
        /// </summary>
        public override double TemperatureAlarmThreshold => 85.0;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="X4NoDanteModel" /> class.
        /// </summary>
        public X4NoDanteModel() : base("4_ND") { }
        #endregion
        #endregion
    }
}
