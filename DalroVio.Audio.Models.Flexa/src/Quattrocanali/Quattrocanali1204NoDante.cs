/*
 * Defines a four-channel amplifier model without Dante, layered on QuattrocanaliNoDante, by
 * supplying its own limits for editable values. Two static registers hold model-wide limits, one
 * keyed by state descriptor and one by enum. The two TryExtractStateDetails overrides check these
 * registers first and fall back to the base class. initChangeableRange fills a separate table for
 * each DipSwitch position, so the same setting can have a different range depending on the switch.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using System.Collections.Generic;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Details;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    /// <summary>
    /// Only overrides are added here, so any state this class doesn't register is answered by
    /// QuattrocanaliNoDante.
    /// </summary>
    public class Quattrocanali1204NoDante : QuattrocanaliNoDante
    {
        #region Private fields and Properties
        /// <summary>
        /// The limit for MaxMainsCurrentStateDescriptor is shared by every instance of this model.
        /// It defaults to 9 A, ranges from 3 to 9 in steps of 1, and has a steady value of 3.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(descriptor: MaxMainsCurrentStateDescriptor.Instance, defaultValue: 9, from: 3, to: 9, step: 1, steady: 3, unitMeasure: UnitMeasure.Ampere) },
        };

        /// <summary>
        /// These limiter limits don't depend on the switch position. Their upper bounds (100 V RMS,
        /// 140 V peak and clip, 1200 W, 30 A) match the DipSwitch.First and Third limiter entries
        /// below but not the lower DipSwitch.Second ones.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>()
        {
            { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 1200, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere) },
        };
        #endregion

        /// <summary>
        /// The value is a fixed constant; its effect on ordering depends on how the base sorts
        /// models.
        /// </summary>
        public override int SortingIndex { get { return -498; } }

        /// <summary>
        /// The interpolated constants give the fixed string "CH4-4-1".
        /// </summary>
        public override string SnapshotModel { get { return $"CH4-{4}-{1}"; } }

        /// <summary>
        /// These family, product and model strings are passed to the base, which identifies the
        /// model from them.
        /// </summary>
        public Quattrocanali1204NoDante() : base(family: "Q", typeProduct: "1204-2404", model: "1204") { }

        /// <summary>
        /// Each switch position gets its own table. Editing a bound here changes the range only for
        /// that position and that key, not the static registers above.
        /// </summary>
        protected override void initChangeableRange()
        {
            // For DipSwitch.First, output voltage tops out at 70 V, protection at 80 V and current
            // at 30 A. Unlike the other two positions, this one has no CurrentLimiter entry.
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Voltage,
                new NumericalChangeableStateDetails(0.00, 0.00, 70.00, 0.01, 5, UnitMeasure.Volt)); // 63 + step i 5v
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.VoltageProtection,
                new NumericalChangeableStateDetails(0.00, 0.00, 80.00, 0.01, 5, UnitMeasure.Volt)); // 71 + step di 5v
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Current,
                new NumericalChangeableStateDetails(0.00, 0.00, 30.00, 0.01, 5, UnitMeasure.Ampere)); // 24 + step di 5a
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.CurrentProtection,
                new NumericalChangeableStateDetails(0.00, 0.00, 45.00, 0.01, 5, UnitMeasure.Ampere)); // 36 + step di 5a
            // The wattage setting uses a step of 1 and a bound of 1500 W at all three switch
            // positions.
            ChangeableRange[DipSwitch.First].Add(OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(0.00, 0.00, 1500.00, 1, 100, UnitMeasure.Watt)); // 1200w + step 10%-100 w
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0, 0.00, 100, 0.1, 1, UnitMeasure.Volt));  //  +33% in piu della finestra fisica del mio ampli Tensione digitata
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 140, 0.1, 1, UnitMeasure.Volt)); //  +33% in piu della finestra fisica del mio ampli Tensione digitata
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 140, 0.1, 1, UnitMeasure.Volt));  //  +33% in piu della finestra fisica del mio ampli Tensione digitata

            // DipSwitch.Second keeps the 70 V voltage ceiling but raises voltage protection to 100
            // V and current to 45 A.
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Voltage,
                new NumericalChangeableStateDetails(0.00, 0.00, 70.00, 0.01, 5, UnitMeasure.Volt)); // 63 + step di 5v
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.VoltageProtection,
                new NumericalChangeableStateDetails(0.00, 0.00, 100.00, 0.01, 5, UnitMeasure.Volt)); // 89 + step di 5v
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Current,
                new NumericalChangeableStateDetails(0.00, 0.00, 45.00, 0.01, 5, UnitMeasure.Ampere)); // 36 + step di 5a
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.CurrentProtection,
                new NumericalChangeableStateDetails(0.00, 0.00, 45.00, 0.01, 5, UnitMeasure.Ampere)); // 36 + step di 5a
            ChangeableRange[DipSwitch.Second].Add(OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(0.00, 0.00, 1500.00, 1, 100, UnitMeasure.Watt)); // 1200w + step 10%-100 w
            // The limiter ceilings at this position (70, 100 and 100 V) are lower than those at
            // First and Third and lower than the static register. Whichever source a caller
            // consults therefore decides the bound it sees.
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 70, 0.1, 1, UnitMeasure.Volt));  // +33% in piu della finestra fisica del mio ampli Tensione digitata
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 100, 0.1, 1, UnitMeasure.Volt));  // +33% in piu della finestra fisica del mio ampli Tensione digitata
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 100, 0.1, 1, UnitMeasure.Volt));  // +33% in piu della finestra fisica del mio ampli corrente digitata
            // The CurrentLimiter entry here reaches 45 A, while the static register stops at 30 A.
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 45, 0.1, 1, UnitMeasure.Ampere));

            // DipSwitch.Third has the widest voltage windows: 100 V output and 140 V protection.
            // Current stays at 45 A, as at Second.
            ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Voltage,
                new NumericalChangeableStateDetails(0.00, 0.00, 100.00, 0.01, 5, UnitMeasure.Volt)); // 89 +  step di 5v
            ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.VoltageProtection,
                new NumericalChangeableStateDetails(0.00, 0.00, 140.00, 0.01, 5, UnitMeasure.Volt)); // 125 + step di 5v
            ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Current,
                new NumericalChangeableStateDetails(0.00, 0.00, 45.00, 0.01, 5, UnitMeasure.Ampere)); // 36 + step di 5a
            ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.CurrentProtection,
                new NumericalChangeableStateDetails(0.00, 0.00, 45.00, 0.01, 5, UnitMeasure.Ampere)); // 36 + step di 5a
            ChangeableRange[DipSwitch.Third].Add(OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(0.00, 0.00, 1500.00, 1, 100, UnitMeasure.Watt)); // 1200w + step 10% - 100 w
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0, 0.00, 100, 0.1, 1, UnitMeasure.Volt));  //  +33% in piu della finestra fisica del mio ampli Tensione digitata
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
              new NumericalChangeableStateDetails(0.00, 0.00, 140, 0.1, 1, UnitMeasure.Volt)); //  +33% in piu della finestra fisica del mio ampli corrente digitata
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
               new NumericalChangeableStateDetails(0.00, 0.00, 140, 0.1, 1, UnitMeasure.Volt));  //  +33% in piu della  finestra  fisica del mio ampli corrente digitata
            // This is the last entry and mirrors the Second position's CurrentLimiter range.
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                new NumericalChangeableStateDetails(0.00, 0.00, 45, 0.1, 1, UnitMeasure.Ampere)); //  +33% in piu della finestra fisica del mio ampli corrente digitata
        }

        /// <summary>
        /// Because || short-circuits, a hit in the local register returns true and the base is
        /// never asked. On a miss, the base call overwrites details with its own result, so the out
        /// value is never left from the failed local lookup.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
        /// <summary>
        /// Enum ids are resolved the same way, so the five limiter thresholds in the static
        /// register override whatever the base would return for them. Any other id goes to the
        /// base.
        /// </summary>
        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
