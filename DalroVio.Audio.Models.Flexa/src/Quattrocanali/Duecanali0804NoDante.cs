/*
 * Describes one amplifier model by giving it a display name, a snapshot model string and the value
 * ranges that its states allow. A static constructor fills two shared tables once: one keyed by
 * state enum values and one keyed by state descriptors. Both TryExtractStateDetails overrides look
 * in these tables first and fall back to the base class only when the key is missing.
 * initChangeableRange fills ChangeableRange with eight entries for each of the three DipSwitch
 * settings, so the allowed maximums depend on the switch position.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using static DalroVio.Audio.Common.OutputProcessingLine;
using static DalroVio.Entities.Components.BaseDeviceStateStore.BaseDeviceStateStoreImpl;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Duecanali0804NoDante : DuecanaliNoDante
    {
        /// <summary>
        /// Holds the details looked up by descriptor. It has a single entry and is read by the
        /// descriptor overload of TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Holds the details looked up by enum value and is read by the enum overload of
        /// TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        public override int SortingIndex => -497;
        /// <summary>
        /// Formats to "CH4-2-3".
        /// </summary>
        public override string SnapshotModel => System.String.Format("CH4-{0}-{1}", 2, 3);
        public override string Name => "Duecanali 804 DSP";

        /// <summary>
        /// Runs once for the type, before it is first used, so every instance shares the same two
        /// tables.
        /// </summary>
        static Duecanali0804NoDante()
        {
            // Also covers PowerLimiter and CurrentLimiter thresholds, which have no per-switch
            // entries in initChangeableRange. The RMS, peak and clip maximums here (100, 140, 140)
            // equal those of DipSwitch._0 and DipSwitch._2, not those of DipSwitch._1.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                { StateDetailsMaxSupportedThresholdEnum.RmsLimiter               , new Components.Details.NumericalChangeableStateDetails(0, 0, 100.00000, 0.1000000, 1.000000, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PeakLimiter              , new Components.Details.NumericalChangeableStateDetails(0,0, 140.00000, 0.1000000, 1.000000, UnitMeasure.Volt)},
                { StateDetailsMaxSupportedThresholdEnum.ClipLimiter              , new Components.Details.NumericalChangeableStateDetails(0,0, 140.00000, 0.1000000, 1.000000, UnitMeasure.Volt)  },
                { StateDetailsMaxSupportedThresholdEnum.PowerLimiter             , new Components.Details.NumericalChangeableStateDetails(0,0, 800.00000, 0.1000000, 1.000000, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter           , new Components.Details.NumericalChangeableStateDetails(0,0,  30.00000, 0.1000000, 1.000000, UnitMeasure.Ampere)  },
            };

            // Unlike the enum-keyed entries, this constructor call takes the descriptor itself as
            // its first argument, followed by six numbers.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                { MaxMainsCurrentStateDescriptor.Instance        , new Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9.00000, 3.00000, 9.00000, 1.00000, 3.00000, UnitMeasure.Ampere) }
            };
        }

        public Duecanali0804NoDante() : base("Q", "0804-1604", "0804") {}
        /// <summary>
        /// Each DipSwitch setting gets the same eight keys, and each key appears once per setting.
        /// Only the maximums change between settings, while the step and unit of each key stay the
        /// same.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch._0].Add(BaseSignalOutput.StateDetailsEnum.Amplifier                         , new Components.Details.NumericalChangeableStateDetails( 0, 0, 70 ,    0.01 , 5.0 , UnitMeasure.Volt ));
            ChangeableRange[DipSwitch._0].Add(BaseSignalOutput.StateDetailsEnum.CurrentLimiter                    , new Components.Details.NumericalChangeableStateDetails( 0, 0, 80 ,    0.01 , 5.0 , UnitMeasure.Volt ));
            ChangeableRange[DipSwitch._0].Add(BaseSignalOutput.StateDetailsEnum.OutputCurrent                     , new Components.Details.NumericalChangeableStateDetails( 0, 0, 30 ,    0.01 , 5.0, UnitMeasure.Ampere ));
            ChangeableRange[DipSwitch._0].Add(BaseSignalOutput.StateDetailsEnum.OutputCurrentRMS                  , new Components.Details.NumericalChangeableStateDetails( 0, 0, 45 ,    0.01 , 5.0, UnitMeasure.Ampere ));
            ChangeableRange[DipSwitch._0].Add(OutputProcessingLine.StateDetailsEnum.W                             , new Components.Details.NumericalChangeableStateDetails( 0, 0, 1500,    1, 100.0, UnitMeasure.Watt ));
            ChangeableRange[DipSwitch._0].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter                    , new Components.Details.NumericalChangeableStateDetails( 0,0, 100.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._0].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter                   , new Components.Details.NumericalChangeableStateDetails( 0,0, 140.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter                   , new Components.Details.NumericalChangeableStateDetails( 0,0, 140.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            
            // Compared with DipSwitch._0, CurrentLimiter rises from 80 to 100, but the RMS, peak
            // and clip threshold maximums drop to 70, 100 and 100.
            ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.Amplifier                         , new Components.Details.NumericalChangeableStateDetails( 0,0, 70, 0.01000, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.CurrentLimiter                    , new Components.Details.NumericalChangeableStateDetails( 0,0,100, 0.01000, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.OutputCurrent                     , new Components.Details.NumericalChangeableStateDetails( 0,0, 30, 0.01000, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.OutputCurrentRMS                  , new Components.Details.NumericalChangeableStateDetails( 0,0, 45, 0.01000, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch._1].Add(OutputProcessingLine.StateDetailsEnum.W                             , new Components.Details.NumericalChangeableStateDetails( 0, 0, 1500,    1, 100.0, UnitMeasure.Watt ));
            ChangeableRange[DipSwitch._1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter                    , new Components.Details.NumericalChangeableStateDetails( 0,0, 70.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter                   , new Components.Details.NumericalChangeableStateDetails( 0,0,100.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter                   , new Components.Details.NumericalChangeableStateDetails( 0,0,100.00000, 0.1000000, 1.000000, UnitMeasure.Volt));

            // This setting has the widest voltage ranges: Amplifier goes up to 100, CurrentLimiter
            // to 140, and the thresholds return to 100, 140 and 140. The current and watt maximums
            // are the same for all three settings.
            ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.Amplifier                         , new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01000, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.CurrentLimiter                    , new Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.01000, 5.0, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.OutputCurrent                     , new Components.Details.NumericalChangeableStateDetails(0, 0, 30, 0.01000, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.OutputCurrentRMS                  , new Components.Details.NumericalChangeableStateDetails(0, 0, 45, 0.01000, 5.0, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch._2].Add(OutputProcessingLine.StateDetailsEnum.W                             , new Components.Details.NumericalChangeableStateDetails( 0, 0, 1500,    1, 100.0, UnitMeasure.Watt ));
            ChangeableRange[DipSwitch._2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter                    , new Components.Details.NumericalChangeableStateDetails( 0,0,100.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter                   , new Components.Details.NumericalChangeableStateDetails( 0,0,140.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
            ChangeableRange[DipSwitch._2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter                   , new Components.Details.NumericalChangeableStateDetails( 0,0,140.00000, 0.1000000, 1.000000, UnitMeasure.Volt));
        }

        /// <summary>
        /// The || operator short-circuits, so the base class is asked only when the local table
        /// misses. MaxMainsCurrentStateDescriptor.Instance therefore always resolves to the local
        /// entry. For any other descriptor, the default value written by the failed TryGetValue is
        /// overwritten by the base call.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// The model table wins over the base class. For example,
        /// StateDetailsMaxSupportedThresholdEnum.PowerLimiter returns the local entry with a
        /// maximum of 800 in watts, and the base class is never consulted. Keys missing from the
        /// table fall through to the base implementation.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
