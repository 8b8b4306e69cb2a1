/*
 * Describes the 8L-2K model with two lookup tables. A static register holds five threshold entries
 * keyed by StateDetailsMaxSupportedThresholdEnum. InitChangeableRange adds four entries under each
 * of three DIP switches. The constructor passes "2K" to Nova8LBasedModel, which builds the name
 * "8L-2K". This model's changeable ranges are added before the base's, and TryExtractStateDetails
 * reads the static register before the base lookup. A register entry therefore hides any base
 * entry with the same key.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries
{
    public class Nova8L2KModel : Nova8LBasedModel
    {
        #region Private Fields

        /// <summary>
        /// Static, so every instance of this model gets the same IStateDetails objects from
        /// TryExtractStateDetails. It is filled exactly once, by the static constructor.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Static Constructor

        /// <summary>
        /// Runs once, before the first use of the type. Compared with the 4K and 8K registers, only
        /// the Temperature entry differs: its third argument is 500 here, and 1000 and 1500 there.
        /// </summary>
        static Nova8L2KModel()
        {
            #region stateDetailsRegister

            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                    StateDetailsMaxSupportedThresholdEnum.Power,
                    new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.Current,
                    new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.Voltage,
                    new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.Temperature,
                    new NumericalChangeableStateDetails(0, 0, 500, 0.1, 1, UnitMeasure.Celsius)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.Limiter,
                    new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt)
                }
            };

            #endregion
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Fixes the suffix to "2K". The base prepends "8L-".
        /// </summary>
        public Nova8L2KModel() : base("2K")
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Indexes ChangeableRange by PresenceHigh, PresenceLow and BassHigh and calls Add on the
        /// result without creating anything. Each of these three switches must already resolve to a
        /// collection before this runs. Each switch receives the same four StateDetailsEnum keys.
        /// </summary>
        protected override void InitChangeableRange()
        {
            #region Presence

            // For PresenceHigh, the 2K uses 50 for MaximumSupported and 70 for
            // MaximumLimiterThreshold. The 4K uses 70 and 100, and the 8K uses 85 and 120.
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            // The PresenceLow entries, and the BassHigh entries below, are identical in the 2K, 4K
            // and 8K models. Only PresenceHigh varies.
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            #endregion

            // Called last, so the base runs with this model's entries already in place.
            base.InitChangeableRange();
        }

        /// <summary>
        /// The || short-circuits. A hit in m_stateDetailsRegister returns true without calling the
        /// base. On a miss, TryGetValue leaves details null, and the base call then overwrites it
        /// with its own result. Keys compare as boxed enums, so a value of another enum type with
        /// the same number does not match.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
