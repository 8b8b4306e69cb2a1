/*
 * Describes an abstract family of eight-input, eight-output audio device models built on the Flexa
 * base with Universo support. It exposes fixed identity strings, channel counts and feature flags,
 * mostly as constant getters behind the capability interfaces it implements. Construction passes
 * the version string to the base class, then builds ChangeableRange, a table keyed by dip switch
 * Four, Five and Six whose inner tables map state-detail enums to numeric range descriptors. The
 * version prefix decides which voltage and current entries are added, and three safety threshold
 * entries are added whatever the version. Mains presence is judged from one rail peak reading in a
 * slow readings operation.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using DalroVio.SpeakerPreset;
using System;
using System.Collections.Generic;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Ottocanali
{
    /// <summary>
    /// Abstract, so each concrete version must be a derived class, and because the constructor is
    /// internal only derived classes in this assembly can call it.
    /// </summary>
    public abstract class OttocanaliHGT : FlexaBasedModel.WithUniversoSupport
    , IEntityModelChangeableRange
    , ICanChangeSpeakerLayout
    , ISupportGPO
    , ISupportAlarmDetection
    , ISupportExternalGain
    , ISupportMultiEnergySave
    , ISupportEnergySave
    , ISupportToneGeneration
    , ISupportAuxInputs
    , ISupportAdvancedMatrix
    , ISupportAudioFileManagement
    , IHaveDipswitches
    , DalroVio.Entities.Interfaces.ISupportWebApp
    , ISupportLatencyKStyle
    , IRequireSetTime
    , ISupportLog
    , ISupportBridge
    , ISupportSpeakerNote
    , ISupportWayCopyPaste
    , ISupportLogin
    , ISupportSpeakerEq
    , ISupportAdvancedEq
    , ISupportUserBlock
    , ISupportAudioPlayer
    , ISupportCurrentLimiter
    , ISupportTruePowerLimiter
    , ISupportManufacturerEqualizer
    , ISupportDiagnostics
    , ISupportDampingControl
    , ISupportLiveImpedance
    , ISupportLowLoadProtectionAlarm
    , ISupportInternalSignalGenerator
    , ISupportHarmonics
    , ISupportDspUsage
    , ISupportLimitersFrequencyShaping
    , ISupportLimitersSoftKnee
    , DalroVio.Audio.Common.Interfaces.ISupportLimitersHold
    , ISupportDiagnosticNominalImpedance
    , DalroVio.Audio.Models.Flexa.Interfaces.ISupportDiagnosticsAlarms
    , ISupportDynamicEq
    , ICanSupportInstSysModel
    , ISupportSourceSelectionGPOTrigger
    , ISupportClipLimiterFlags
    , ISupportBlinkViaPilotTone
    , ISupportDiagnosticLoadMonitor
    , ISupportDiagnosticPilotToneGenerator
    , ISupportDiagnosticVoltageMonitor
    {
        #region Properties
        public override string Category { get { return "Ottocanali Series"; } }

        public override string Description { get { return "An Ottocanali device"; } }

        // Builds a new OttocanaliModelFamily on every access rather than returning a cached one,
        // so two reads are not the same reference.
        public override IDeviceFamily DeviceFamily { get { return new OttocanaliModelFamily(); } }

        // Both this name and ShortName append the version string, so a version of "8K4" gives
        // "Ottocanali 8K4" and "8CH-8K4".
        public override string Name { get { return "Ottocanali " + m_Version; } }

        public override string ShortName { get { return "8CH-" + m_Version; } }

        // Get-only and assigned once in the constructor, but the outer and inner dictionaries stay
        // mutable for anyone holding the reference. Outer keys are DipSwitch.Four, Five and Six.
        // For a 12K4, 8K4 or 4K4 version each inner table holds seven entries; for any other
        // version it holds three.
        public Dictionary<Enum, Dictionary<Enum, IStateDetails>> ChangeableRange { get; }

        public DipswitchPositionEn DipswitchPosition { get { return DipswitchPositionEn.Externally; } }

        public int PlayerProcessingLineId { get { return 8; } }

        public int DynamicEqFiltersCount { get { return 3; } }

        public int NumberOfGpo { get { return 8; } }

        public int InternalGeneratorProcessingLineId { get { return 10; } }

        public override string FirmwareModelFamilyCode { get { return "CH8"; } }

        public override string FirmwareModelIdentifier { get { return "8CH"; } }

        public override double ImpedanceHizThreshold { get { return 400; } }

        public override int NumberOfInputChannels { get { return 8; } }

        public override int NumberOfOutputChannels { get { return 8; } }

        // The {8} hole always renders a literal 8, so a version of "4K4" yields "CH8-8-4K4".
        public override string SnapshotModel { get { return $"CH8-{8}-{m_Version}"; } }

        public override SpeakerPresetFeatures SupportedSpkPresetFeatures { get { return SpeakerPresetFeatures.Flexa; } }
        #endregion

        #region Methods
        // Virtual so a derived model can report false; at this level every instance reports true.
        public virtual bool SupportInstSys { get { return true; } }
        #endregion

        #region Constructor
        // The base class receives the version string before any range entry is built.
        internal OttocanaliHGT(string version)
            : base(version)
        {
            ChangeableRange = new Dictionary<Enum, Dictionary<Enum, IStateDetails>>();
            ChangeableRange.Add(DipSwitch.Four, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(DipSwitch.Five, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(DipSwitch.Six, new Dictionary<Enum, IStateDetails>());
            // Must run after the three inner dictionaries are added, because initChangeableRange
            // reaches them through the indexer, which throws KeyNotFoundException for a missing
            // key.
            initChangeableRange();
        }
        #endregion

        #region Private Methods
        // Fills each dip switch table once. Dictionary.Add throws ArgumentException on a repeated
        // key, so a second call on the same instance would fail. Keys of two different enum types
        // share one inner table without clashing, because enum equality also compares the type.
        // Prefix matching uses StartsWith(string), which compares with the current culture.
        private void initChangeableRange()
        {
            // Across the three version branches, DipSwitch.Five always gets 70 and 100 and
            // DipSwitch.Six always gets 100 and 140 as the third argument of the two voltage
            // entries. Only DipSwitch.Four changes: 85 and 120 for 12K4, 70 and 100 for 8K4, 50
            // and 70 for 4K4. The two current entries use 50 everywhere.
            if (m_Version.StartsWith("12K4"))
            {
                // Among these version entries only the third argument and the unit vary; the first
                // two arguments are always 0.0, and the last two are always 0.01 and 5.0.
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 85.0, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 120, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
            }
            else if (m_Version.StartsWith("8K4"))
            {
                // In this branch DipSwitch.Four gets exactly the same values as DipSwitch.Five.
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
            }
            else if (m_Version.StartsWith("4K4"))
            {
                // These DipSwitch.Four voltage values are the lowest of the three branches, while
                // Five and Six match the other branches.
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Four].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 70, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Five].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.AudioVoltRMS,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.RailPlusVoltage,
                    new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.01, 5.0, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeakThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Six].Add(BaseSignalOutput.StateDetailsEnum.CurrentRmsThreshold,
                    new NumericalChangeableStateDetails(0.0, 0.0, 50, 0.01, 5.0, UnitMeasure.Ampere));
            }
            // These entries are added after the branches and without any condition. Every version
            // therefore gets these three safety keys per dip switch, including a version that
            // matched no prefix above. In each table SafetyDefault repeats SafetyHigh's third
            // argument: 140 for Four and Six, and 100 for Five. These entries use 0.1 and 1 where
            // the version entries use 0.01 and 5.0.
            ChangeableRange[DipSwitch.Four].Add(StateDetailsMaxSupportedThresholdEnum.SafetyLow,
                    new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Four].Add(StateDetailsMaxSupportedThresholdEnum.SafetyHigh,
                new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Four].Add(StateDetailsMaxSupportedThresholdEnum.SafetyDefault,
                new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Five].Add(StateDetailsMaxSupportedThresholdEnum.SafetyLow,
                new NumericalChangeableStateDetails(0.0, 0.0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Five].Add(StateDetailsMaxSupportedThresholdEnum.SafetyHigh,
                new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Five].Add(StateDetailsMaxSupportedThresholdEnum.SafetyDefault,
                new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Six].Add(StateDetailsMaxSupportedThresholdEnum.SafetyLow,
                new NumericalChangeableStateDetails(0.0, 0.0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Six].Add(StateDetailsMaxSupportedThresholdEnum.SafetyHigh,
                new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Six].Add(StateDetailsMaxSupportedThresholdEnum.SafetyDefault,
                new NumericalChangeableStateDetails(0.0, 0.0, 140, 0.1, 1, UnitMeasure.Volt));
        }
        #endregion

        // Reads only the first element of Ampli and only its channel A rail peak; other amplifiers
        // and channels in the operation are not consulted. The comparison is strict, so a reading
        // of exactly 40 reports no mains and 40.5 reports mains present.
        public override bool GetMainsPresenceStatus(ReadingsSlowOperation operation)
        {
            return operation.Ampli[0].RailPPeakChA > 40;
        }
    }
}
