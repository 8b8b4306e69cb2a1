/*
 * Describes the 8804 variant of the DSP+ model. It passes its identifiers up to
 * QuattrocanaliDspPlus and fills per-DIP-switch value ranges in initChangeableRange. It answers
 * state-detail lookups from two static registers before deferring to the base class. Both
 * registers are built once by the static constructor and shared by every instance. Because the
 * TryExtractStateDetails overrides join the two lookups with ||, the base class is consulted only
 * when the local register misses, so a local entry wins over any base entry with the same key.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
#pragma warning disable IDE1006 // Stili di denominazione

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    /// <inheritdoc/>
    public class Quattrocanali8804DspPlus : QuattrocanaliDspPlus
    {

        /// <summary>
        /// Map <see cref="StateDescriptor"/> with <see cref="IStateDetails"/>
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Map device state details enumeration with <see cref="IStateDetails"/>
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// A fixed constant that does not depend on instance state.
        /// </summary>
        public override int SortingIndex { get => -499; }

        /// <summary>
        /// The interpolated parts are constants, so this always yields the string "CH4-4-6".
        /// </summary>
        public override string SnapshotModel => $"CH4-{4}-{6}";
   
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public Quattrocanali8804DspPlus() : base("Q","8804-Q8804", "8804") { }

        /// <summary>
        /// Static constructor
        /// </summary>
        static Quattrocanali8804DspPlus()
        {
            // Keys are boxed enum values, and Enum equality compares both type and value, so
            // members of different enums with the same number stay separate keys. The three
            // voltage limiter entries repeat the DipSwitch1 figures from initChangeableRange (120,
            // 170, 170). PowerLimiter's 3000 matches DipSwitch1's W third argument, but its fourth
            // and fifth arguments (0.1, 1) differ from W's (1, 100).
            m_stateDetailsRegister = new()
            {

                { StateDetailsMaxSupportedThresholdEnum.RmsLimiter           , new NumericalChangeableStateDetails(0,0,120,0.1,1, UnitMeasure.Volt   ) },
                { StateDetailsMaxSupportedThresholdEnum.PeakLimiter          , new NumericalChangeableStateDetails(0,0,170,0.1,1, UnitMeasure.Volt ) },
                { StateDetailsMaxSupportedThresholdEnum.ClipLimiter          , new NumericalChangeableStateDetails(0,0,170,0.1,1, UnitMeasure.Volt   ) },
                { StateDetailsMaxSupportedThresholdEnum.PowerLimiter         , new NumericalChangeableStateDetails(0,0,3000,0.1,1,UnitMeasure.Watt ) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter       , new NumericalChangeableStateDetails(0,0,30,0.1,1,  UnitMeasure.Ampere   ) },
            };

            // This register is keyed by descriptor instance rather than by enum. It uses the
            // overload that takes the descriptor as its first argument, followed by the figures
            // 15, 5, 15, 1, 3.
            m_stateDetailsDescriptorRegister = new()
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance,15,5,15,1,3, UnitMeasure.Ampere) }
            };
        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Fills the same eight keys for each of the three DIP-switch positions. Only the voltage
        /// and power figures change between positions, while Amp (45) and ExpAmp (60) stay
        /// identical. Within each position, RmsLimiter's third argument equals Volt's, and
        /// PeakLimiter's and ClipLimiter's equal ExpVolt's, so changing one voltage figure means
        /// changing its limiter partners as well.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput. StateDetailsEnum.Volt     , new NumericalChangeableStateDetails(0, 0, 120       , 0.01, 5  , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput. StateDetailsEnum.ExpVolt  , new NumericalChangeableStateDetails(0, 0, 170       , 0.01, 5 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput. StateDetailsEnum.Amp      , new NumericalChangeableStateDetails(0, 0,  45       , 0.01, 5 , UnitMeasure. Ampere  ) );
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput. StateDetailsEnum.ExpAmp   , new NumericalChangeableStateDetails(0, 0,  60       , 0.01, 5 , UnitMeasure. Ampere  ) );
            // The fourth and fifth arguments here are 1 and 100, against 0.01 and 5 for the
            // voltage and current entries.
            ChangeableRange[DipSwitch.DipSwitch1].Add(OutputProcessingLine. StateDetailsEnum.W    , new NumericalChangeableStateDetails(0, 0,  3000     , 1   , 100, UnitMeasure. Watt    ) );
            // These use the same arguments as the matching entries in the static register, so for
            // DipSwitch1 both sources carry identical limiter figures.
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter     , new NumericalChangeableStateDetails(0, 0, 120       , 0.1 , 1 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter    , new NumericalChangeableStateDetails(0, 0, 170       , 0.1 , 1 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter    , new NumericalChangeableStateDetails(0, 0, 170       , 0.1 , 1 , UnitMeasure. Volt    ) );

            // DipSwitch2 has the lowest voltage figures, 70 and 100 against 120 and 170 for
            // DipSwitch1, and W drops to 2500.
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput. StateDetailsEnum.Volt     , new NumericalChangeableStateDetails(0, 0,  70      , 0.01, 5 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput. StateDetailsEnum.ExpVolt  , new NumericalChangeableStateDetails(0, 0,  100     , 0.01, 5 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput. StateDetailsEnum.Amp      , new NumericalChangeableStateDetails(0, 0,  45      , 0.01, 5 , UnitMeasure. Ampere  ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput. StateDetailsEnum.ExpAmp   , new NumericalChangeableStateDetails(0, 0,  60      , 0.01, 5 , UnitMeasure. Ampere  ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(OutputProcessingLine.StateDetailsEnum.W     , new NumericalChangeableStateDetails(0, 0, 2500     , 1   , 100, UnitMeasure. Watt    ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter     , new NumericalChangeableStateDetails(0, 0,  70      , 0.1 , 1 , UnitMeasure.Volt     ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter    , new NumericalChangeableStateDetails(0, 0, 100      , 0.1 , 1 , UnitMeasure.Volt     ) );
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter    , new NumericalChangeableStateDetails(0, 0, 100      , 0.1 , 1 , UnitMeasure.Volt     ) );

            // DipSwitch3 sits between the other two positions at 100 and 140, and shares
            // DipSwitch2's 2500 W figure.
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput. StateDetailsEnum.Volt     , new NumericalChangeableStateDetails(0, 0, 100      , 0.01, 5 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput. StateDetailsEnum.ExpVolt  , new NumericalChangeableStateDetails(0, 0, 140      , 0.01, 5 , UnitMeasure. Volt    ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput. StateDetailsEnum.Amp      , new NumericalChangeableStateDetails(0, 0, 45       , 0.01, 5 , UnitMeasure. Ampere  ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput. StateDetailsEnum.ExpAmp   , new NumericalChangeableStateDetails(0, 0, 60       , 0.01, 5 , UnitMeasure. Ampere  ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(OutputProcessingLine.StateDetailsEnum.W     , new NumericalChangeableStateDetails(0, 0, 2500     , 1   , 100, UnitMeasure. Watt    ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter     , new NumericalChangeableStateDetails(0, 0, 100      , 0.1 , 1 , UnitMeasure.Volt     ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter    , new NumericalChangeableStateDetails(0, 0, 140      , 0.1 , 1 , UnitMeasure.Volt     ) );
            ChangeableRange[DipSwitch.DipSwitch3].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter    , new NumericalChangeableStateDetails(0, 0, 140      , 0.1 , 1 , UnitMeasure.Volt     ) );
        }

        #endregion Protected Methods

        #region Protected  Details

        /// <inheritdoc/>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <inheritdoc/>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        #endregion Protected  Details
    }
}
