/*
 * Describes the 8L-8K model. It keeps a static register of five threshold entries and adds
 * changeable ranges for three DIP switches on top of Nova8LBasedModel. The constructor passes
 * "8K", so the base name is "8L-8K". InitChangeableRange fills this model's entries and then
 * defers to the base. TryExtractStateDetails looks in the static register first and falls back to
 * the base only when the key is absent there. This model has the largest PresenceHigh voltage
 * values and the largest Temperature value among the 8L models shown.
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
    public class Nova8L8KModel : Nova8LBasedModel
    {
        #region Private Fields

        /// <summary>
        /// Shared across instances and filled once by the static constructor. Lookups return the
        /// same IStateDetails objects to every caller.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Static Constructor

        /// <summary>
        /// Runs once per type before first use. Here the Temperature entry's third argument is
        /// 1500, against 500 for the 2K and 1000 for the 4K. The other entries are the same as in
        /// those models.
        /// </summary>
        static Nova8L8KModel()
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
                    new NumericalChangeableStateDetails(0, 0, 1500, 0.1, 1, UnitMeasure.Celsius)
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
        /// Passes "8K", producing "8L-8K" in the base constructor.
        /// </summary>
        public Nova8L8KModel() : base("8K")
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Calls Add on ChangeableRange[switch] for three switches without creating any collection.
        /// The indexer must already return one for PresenceHigh, PresenceLow and BassHigh. Each
        /// switch gets the same four StateDetailsEnum keys with their own values.
        /// </summary>
        protected override void InitChangeableRange()
        {
            #region Presence

            // The 8K has the highest PresenceHigh voltage values: 85 for MaximumSupported and 120
            // for MaximumLimiterThreshold. The 2K uses 50 and 70, and the 4K uses 70 and 100.
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupported,
                new NumericalChangeableStateDetails(0, 0, 85, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumLimiterThreshold,
                new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumSupportedCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.PresenceHigh].Add(BaseSignalOutput.StateDetailsEnum.MaximumCurrent,
                new NumericalChangeableStateDetails(0, 0, 50, 0.01, 5, UnitMeasure.Ampere));

            // PresenceLow (70 and 100) and BassHigh (100 and 140) match the 2K and 4K exactly.
            // Both current entries are 50 throughout.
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

            // Called after this model's entries are added, keeping the same order as the sibling
            // models.
            base.InitChangeableRange();
        }

        /// <summary>
        /// A register hit returns true and skips the base entirely. On a miss, details becomes null
        /// from TryGetValue and is then set by the base call, whose result is returned. Enum keys
        /// match only on the same enum type and value.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
