/*
 * Describes the 1604 model of the Duecanali Dante family: it fixes its identity strings, sort
 * position and snapshot model, and declares the numeric ranges that its editable settings may
 * take. Ranges live in two places. Two static registers, filled once by the static constructor and
 * shared by every instance, answer descriptor and enum lookups before the base class is asked. The
 * per-instance ChangeableRange table is filled by initChangeableRange with one set of limits for
 * each of the DipSwitch positions Dip1, Dip2 and Dip3. Every range declared here starts at a
 * startPoint of zero except the mains-current range.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.ComponentModel;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    /// <summary>
    /// Sealed-free model class: it adds no instance state of its own, so all per-device differences
    /// come from the arguments passed to the base constructor and from the range tables below.
    /// </summary>
    public class Duecanali1604 : DuecanaliDante
    {

        #region private fields


        /// <summary>
        /// Maps state descriptors to their range details; it holds a single entry, for the maximum
        /// mains current, and is consulted first by the descriptor overload of
        /// TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Maps enum identifiers to range details for the five max-supported-threshold limiters; it
        /// is consulted first by the enum overload of TryExtractStateDetails, whatever DipSwitch
        /// position is in effect.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;


        #endregion

        #region properties

        /// <inheritdoc />
        public override int SortingIndex => -497;

        /// <inheritdoc />
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 2, 3);

        #endregion

        #region constructors

        /// <summary>
        /// Runs once, before the first use of the type, so both readonly registers are complete
        /// before any instance can call TryExtractStateDetails.
        /// </summary>
        static Duecanali1604()
        {

            // Limiter ranges in this register do not depend on the dip switch: RMS tops out at 100
            // V and peak and clip at 140 V, the same maxima that Dip1 and Dip3 use in
            // ChangeableRange, while Dip2 uses 70 and 100 V there. Power is capped at 1600 W and
            // current at 30 A, and each entry uses a 0.1 increment and a step of 1.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                     StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                    new NumericalChangeableStateDetails(
                        minimum: 0d,
                        startPoint: 0d,
                        maximum: 100d,
                        increment: 0.1,
                        step: 1d,
                        unitMeasure: Globalization.UnitMeasure.Volt
                    )
                },
                {
                     StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                    new NumericalChangeableStateDetails(
                        minimum: 0d,
                        startPoint: 0d,
                        maximum: 140d,
                        increment: 0.1,
                        step: 1d,
                        unitMeasure: Globalization.UnitMeasure.Volt
                    )
                },
                {
                     StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                    new NumericalChangeableStateDetails(
                        minimum: 0d,
                        startPoint: 0d,
                        maximum: 140d,
                        increment: 0.1,
                        step: 1d,
                        unitMeasure: Globalization.UnitMeasure.Volt
                    )
                },
                {
                     StateDetailsMaxSupportedThresholdEnum.PowerLimiter,
                    new NumericalChangeableStateDetails(
                        minimum: 0d,
                        startPoint: 0d,
                        maximum: 1600d,
                        increment: 0.1,
                        step: 1d,
                        unitMeasure: Globalization.UnitMeasure.Watt
                    )
                },
                {
                     StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                    new NumericalChangeableStateDetails(
                        minimum: 0d,
                        startPoint: 0d,
                        maximum: 30d,
                        increment: 0.1,
                        step: 1d,
                        unitMeasure: Globalization.UnitMeasure.Ampere
                    )
                },
            };


            // The only range here whose startPoint is not zero: it starts at 9 A, which equals its
            // maximum, so the default sits at the top of the 3–9 A span. Named arguments allow the
            // order to differ from the limiter entries, and this call also passes the descriptor
            // itself as the first argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance,
                                                        startPoint: 9d,
                                                        minimum: 3d,
                                                        maximum: 9d,
                                                        step: 1d,
                                                        increment: 3d,
                                                        unitMeasure: Globalization.UnitMeasure.Ampere)

                },
            };
        }

        /// <summary>
        /// Initialization of Duecanali
        /// </summary>
        public Duecanali1604() : base(shortChArrangement: "Q", modelId: "1604-1604", modelName: "1604")
        {
        }

        #endregion

        #region overrides

        /// <inheritdoc />
        protected override void initChangeableRange()
        {
            // Dip1 block: eight entries are added, one for each state key, and each later block
            // adds the same eight keys with its own maxima. In this block the threshold limiter
            // runs from 0 to 85 V with a 0.01 increment and a step of 5.
            ChangeableRange[DipSwitch.Dip1].Add(
                BaseSignalOutput.StateDetailsEnum.ThresholdLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 85d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The Dip1 ceiling for the maximum supported threshold is 120 V, 35 V above the Dip1
            // threshold limiter maximum.
            ChangeableRange[DipSwitch.Dip1].Add(
                BaseSignalOutput.StateDetailsEnum.MaxSupportedThreshold,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 120d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The current limiter range, 0 to 30 A, is the same in all three dip positions and
            // matches the CurrentLimiter entry in the static register.
            ChangeableRange[DipSwitch.Dip1].Add(
                BaseSignalOutput.StateDetailsEnum.CurrentLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 30d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Ampere
                )
            );

            // This maximum-temperature range is identical in all three dip positions: 0 to 45 with
            // a 0.01 increment and a step of 5.
            ChangeableRange[DipSwitch.Dip1].Add(
                BaseSignalOutput.StateDetailsEnum.MaxTemperature,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 45d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Ampere
                )
            );

            // Output-line power range is 0 to 2000 W in every dip position, with a 1 W increment
            // and a step of 100. The static PowerLimiter entry stops lower, at 1600 W.
            ChangeableRange[DipSwitch.Dip1].Add(
                OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 2000d,
                    increment: 1d,
                    step: 100d,
                    unitMeasure: Globalization.UnitMeasure.Watt
                )
            );

            // Dip1 limiter entries repeat the static register exactly: RMS 100 V, peak 140 V, clip
            // 140 V, each with a 0.1 increment and a step of 1.
            ChangeableRange[DipSwitch.Dip1].Add(
                StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 100d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // Peak limiter for Dip1: 0 to 140 V, the same as the clip limiter that follows.
            ChangeableRange[DipSwitch.Dip1].Add(
                StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 140d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // Clip limiter for Dip1 shares the peak limiter's 140 V ceiling.
            ChangeableRange[DipSwitch.Dip1].Add(
                StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 140d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // Dip2 block holds the lowest voltage ceilings of the three: the threshold limiter is
            // capped at 70 V here, against 85 V for Dip1 and 100 V for Dip3.
            ChangeableRange[DipSwitch.Dip2].Add(
                BaseSignalOutput.StateDetailsEnum.ThresholdLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 70d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The maximum supported threshold under Dip2 is capped at 100 V, the smallest of the
            // three positions (Dip1 120 V, Dip3 140 V).
            ChangeableRange[DipSwitch.Dip2].Add(
                BaseSignalOutput.StateDetailsEnum.MaxSupportedThreshold,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 100d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // Same 30 A current range as the other positions; only the voltage-based ranges change
            // with the dip switch.
            ChangeableRange[DipSwitch.Dip2].Add(
                BaseSignalOutput.StateDetailsEnum.CurrentLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 30d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Ampere
                )
            );

            // The maximum-temperature range for Dip2 matches Dip1 and Dip3.
            ChangeableRange[DipSwitch.Dip2].Add(
                BaseSignalOutput.StateDetailsEnum.MaxTemperature,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 45d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Ampere
                )
            );

            // Power range for Dip2 is the same 0–2000 W used by Dip1 and Dip3.
            ChangeableRange[DipSwitch.Dip2].Add(
                OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 2000d,
                    increment: 1d,
                    step: 100d,
                    unitMeasure: Globalization.UnitMeasure.Watt
                )
            );

            // Dip2 RMS limiter stops at 70 V. This differs from the 100 V RMS entry in the static
            // register, and that static entry is returned first by the enum overload of
            // TryExtractStateDetails.
            ChangeableRange[DipSwitch.Dip2].Add(
                StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 70d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The Dip2 peak limiter is capped at 100 V rather than the 140 V used by Dip1, Dip3
            // and the static register.
            ChangeableRange[DipSwitch.Dip2].Add(
                StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 100d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The Dip2 clip limiter mirrors the Dip2 peak limiter at 100 V.
            ChangeableRange[DipSwitch.Dip2].Add(
                StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 100d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );


            // Dip3 block: the threshold limiter reaches 100 V, the highest of the three positions,
            // with the same 0.01 increment and step of 5.
            ChangeableRange[DipSwitch.Dip3].Add(
                BaseSignalOutput.StateDetailsEnum.ThresholdLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 100d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The maximum supported threshold under Dip3 reaches 140 V, 20 V above Dip1 and 40 V
            // above Dip2.
            ChangeableRange[DipSwitch.Dip3].Add(
                BaseSignalOutput.StateDetailsEnum.MaxSupportedThreshold,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 140d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The current range again stays 0 to 30 A, unchanged from Dip1 and Dip2.
            ChangeableRange[DipSwitch.Dip3].Add(
                BaseSignalOutput.StateDetailsEnum.CurrentLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 30d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Ampere
                )
            );

            // The Dip3 maximum-temperature range has the same bounds and unit as the other two
            // positions.
            ChangeableRange[DipSwitch.Dip3].Add(
                BaseSignalOutput.StateDetailsEnum.MaxTemperature,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 45d,
                    increment: 0.01,
                    step: 5d,
                    unitMeasure: Globalization.UnitMeasure.Ampere
                )
            );

            // Dip3 power range is 0 to 2000 W, unchanged across positions.
            ChangeableRange[DipSwitch.Dip3].Add(
                OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 2000d,
                    increment: 1d,
                    step: 100d,
                    unitMeasure: Globalization.UnitMeasure.Watt
                )
            );

            // The Dip3 RMS, peak and clip limiters use the same values as Dip1 and the static
            // register: 100, 140 and 140 V.
            ChangeableRange[DipSwitch.Dip3].Add(
                StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 100d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The Dip3 peak limiter ceiling is 140 V.
            ChangeableRange[DipSwitch.Dip3].Add(
                StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 140d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );

            // The Dip3 clip limiter ceiling is 140 V, the last entry of the last block.
            ChangeableRange[DipSwitch.Dip3].Add(
                StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(
                    minimum: 0d,
                    startPoint: 0d,
                    maximum: 140d,
                    increment: 0.1,
                    step: 1d,
                    unitMeasure: Globalization.UnitMeasure.Volt
                )
            );
        }

        /// <inheritdoc />
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <inheritdoc />
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        #endregion
    }
}
