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
    public class X4Model : XSeriesDanteModel, ISupportBridge
    {
        #region Implementation
        #region Constants
        /// <summary>
        /// Model-specific limits for the maximum-supported thresholds. Any id not listed here falls
        /// through to the base class lookup in TryExtractStateDetails. The register is static and
        /// shared by every X4Model instance, so an entry added here applies to all of them.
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
        /// Checks the local register first, so an entry here shadows the base class entry for the
        /// same id. The || short-circuits: the base lookup runs only on a miss, and details is then
        /// whatever the base reports.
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
        /// Must agree with the leading digit of the version passed to the constructor. That digit
        /// is what Name and FirmwareModelIdentifier use, so "4" gives "X4" for this four-channel
        /// model.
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
        /// Initializes a new instance of the <see cref="X4Model" /> class.
        /// </summary>
        public X4Model() : base("4") { }
        #endregion
        #endregion
    }
}
