/*
 * Sets up the 1604 variant of DuecanaliNoDante. The constructor passes fixed strings to the base,
 * and initChangeableRange fills value ranges for three DipSwitch positions. Two
 * TryExtractStateDetails overloads resolve state details from this class's static registers first
 * and fall back to the base on a miss. The descriptor overload reads the register declared here,
 * and the enum overload reads the one declared alongside SnapshotModel. Both registers are static
 * and shared by every instance.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public partial class Duecanali1604NoDante : DuecanaliNoDante
    {
        /// <summary>
        /// Keyed by descriptor, so a lookup hits only for MaxMainsCurrentStateDescriptor.Instance
        /// or a descriptor equal to it. Unlike the enum-keyed entries, this one also passes the
        /// descriptor itself as the first constructor argument.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1.0, 3, UnitMeasure.Ampere) }
        };

        public Duecanali1604NoDante()
            : base("Q", "1604-1604", "1604")
        {
        }

        /// <summary>
        /// Each of the three positions receives the same eight keys. The I, C and W entries are
        /// identical across all three positions, and only the voltage figures differ.
        /// </summary>
        protected override void initChangeableRange()
        {
            //Input Values
            ChangeableRange[DipSwitch.Input].Add(BaseSignalOutput.StateDetailsEnum.U, new NumericalChangeableStateDetails(0, 0, 85, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Input].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Input].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Input].Add(BaseSignalOutput.StateDetailsEnum.C, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            // The W entry uses 1 and 100 in the last two numeric arguments, where the voltage and
            // current entries use 0.01 and 5.
            ChangeableRange[DipSwitch.Input].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            // The limiter entries use 0.1 and 1 there, the same values that the enum-keyed
            // register writes as 100e-3 and 1.
            ChangeableRange[DipSwitch.Input].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Input].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Input].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            //Transmission Line Values
            ChangeableRange[DipSwitch.TL70V].Add(BaseSignalOutput.StateDetailsEnum.U, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL70V].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL70V].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.TL70V].Add(BaseSignalOutput.StateDetailsEnum.C, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.TL70V].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            // In TL70V the RmsLimiter figure matches U (70), and the PeakLimiter and ClipLimiter
            // figures match V (100).
            ChangeableRange[DipSwitch.TL70V].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL70V].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL70V].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            //Transmission Line Values
            ChangeableRange[DipSwitch.TL100V].Add(BaseSignalOutput.StateDetailsEnum.U, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL100V].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL100V].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.TL100V].Add(BaseSignalOutput.StateDetailsEnum.C, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.TL100V].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            // The TL100V limiter entries repeat the Input limiter entries exactly (100, 140, 140),
            // which also match the enum-keyed register.
            ChangeableRange[DipSwitch.TL100V].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL100V].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.TL100V].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// A hit in the local register wins, so for the max mains current descriptor this model's
        /// details replace whatever the base would return.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            if (m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details))
                return true;

            // On a miss, TryGetValue leaves details at its default, and the base call then
            // reassigns it and decides the result.
            return base.TryExtractStateDetails(descriptor, out details);
        }
        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
        {
            // Only the five limiter keys hit here. For example, PowerLimiter returns the 1600 Watt
            // entry, while BaseSignalOutput.StateDetailsEnum.U misses and falls through to the
            // base.
            if (m_stateDetailsRegister.TryGetValue(stateDetailsId, out details))
                return true;

            return base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
