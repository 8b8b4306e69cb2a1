/*
 * Describes the 8L-4K model in the same shape as the other 8L models. A static register of five
 * thresholds is keyed by StateDetailsMaxSupportedThresholdEnum, and InitChangeableRange adds four
 * ranges under each of three DIP switches. The constructor passes "4K", giving the name "8L-4K".
 * InitChangeableRange adds its entries before calling the base. TryExtractStateDetails answers
 * from the static register first and only asks the base on a miss.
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
    public class Nova8L4KModel : Nova8LBasedModel
    {
        #region Private Fields

        /// <summary>
        /// One dictionary for the whole type, built by the static constructor. All instances share
        /// the IStateDetails objects it hands out.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Public Constructors

        /// <summary>
        /// The Temperature entry's third argument is 1000 here, against 500 for the 2K and 1500 for
        /// the 8K. The other four entries match those models.
        /// </summary>
        static Nova8L4KModel()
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
                    new NumericalChangeableStateDetails(0, 0, 1000, 0.1, 1, UnitMeasure.Celsius)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.Limiter,
                    new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt)
                }
            };

            #endregion
        }

        /// <summary>
        /// Fixes the suffix to "4K", which becomes "8L-4K" in the base.
        /// </summary>
        public Nova8L4KModel() : base("4K")
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Relies on ChangeableRange already resolving PresenceHigh, PresenceLow and BassHigh to
        /// collections, since it calls Add directly on the indexer result. Every switch gets
        /// MaximumSupported, MaximumLimiterThreshold, MaximumSupportedCurrent and MaximumCurrent.
        /// </summary>
        protected override void InitChangeableRange()
        {
            #region Presence

            // In the 4K, PresenceHigh carries the same values as PresenceLow. Both use 70 for
            // MaximumSupported, 100 for MaximumLimiterThreshold and 50 for both current entries.
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PresenceLow].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            // BassHigh uses 100 and 140 for its voltage entries and 50 for both current entries,
            // the same as in the 2K and 8K.
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.BassHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            #endregion

            // Runs after the subclass entries, so the base finds them already present.
            base.InitChangeableRange();
        }

        /// <summary>
        /// Returns true from the register without touching the base. Otherwise details is first
        /// reset to null by TryGetValue, and then replaced by whatever the base call produces. A
        /// key must match both the enum type and the value.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
