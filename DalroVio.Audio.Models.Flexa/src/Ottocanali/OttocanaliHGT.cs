/*
 * Describes a device model whose identity strings and per-switch setting ranges all come from the
 * version string given to the constructor. The constructor creates an outer table keyed by three
 * dip-switch positions. initChangeableRange then fills each position with numeric range details: a
 * block chosen by version prefix (12K4, 8K4 or 4K4), followed by three limiter threshold entries
 * that every version gets. Name, ShortName and SnapshotModel splice m_Version into fixed text.
 * GetMainsPresenceStatus derives a boolean from one value of a slow readings operation.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.Ottocanali
{
    using System;
    using System.Collections.Generic;

    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Equalizers;
    using DalroVio.Audio.Common.Flexa;
    using DalroVio.Audio.Common.Flexa.Operations;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities;
    using DalroVio.Entities.Interfaces;
    using DalroVio.Globalization;

    /// <summary> Represents the OTTOCANALI device. </summary>
    public abstract class OttocanaliHGT : FlexaBasedModel, IEntityModelChangeableRange, ICanChangeSpeakerLayout,
        ISupportGPO, ISupportAlarmDetection, ISupportExternalGain, ISupportMultiEnergySave, ISupportEnergySave,
        ISupportToneGeneration, ISupportAuxInputs, ISupportAdvancedMatrix, ISupportAudioFileManagement,
        IHaveDipswitches, ISupportWebApp, DalroVio.Entities.Interfaces.ISupportLatencyKStyle, Audio.Models.Flexa.Interfaces.IRequireSetTime,
        Audio.Models.Flexa.Interfaces.ISupportLog, Audio.Models.Flexa.Interfaces.ISupportBridge,
        Audio.Models.Flexa.Interfaces.ISupportSpeakerNote, Audio.Models.Flexa.Interfaces.ISupportWayCopyPaste,
        Audio.Models.Flexa.Interfaces.ISupportLogin, Audio.Models.Flexa.Interfaces.ISupportSpeakerEq,
        Audio.Models.Flexa.Interfaces.ISupportAdvancedEq, Audio.Models.Flexa.Interfaces.ISupportAudioPlayer,
        Audio.Models.Flexa.Interfaces.ISupportCurrentLimiter, Audio.Models.Flexa.Interfaces.ISupportTruePowerLimiter,
        Audio.Models.Flexa.Interfaces.ISupportManufacturerEqualizer, DalroVio.Entities.Interfaces.ISupportDiagnostics,
        Audio.Models.Flexa.Interfaces.ISupportDampingControl, Audio.Models.Flexa.Interfaces.ISupportLiveImpedance,
        Audio.Models.Flexa.Interfaces.ISupportLowLoadProtectionAlarm,
        Audio.Models.Flexa.Interfaces.ISupportInternalSignalGenerator, Audio.Models.Flexa.Interfaces.ISupportHarmonics,
        Audio.Models.Flexa.Interfaces.ISupportDspUsage, Audio.Models.Flexa.Interfaces.ISupportLimitersFrequencyShaping,
        Audio.Models.Flexa.Interfaces.ISupportLimitersSoftKnee, Common.Interfaces.ISupportLimitersHold,
        Audio.Models.Flexa.Interfaces.ICanStandby, DalroVio.Entities.Interfaces.ISupportDiagnosticNominalImpedance,
        Audio.Models.Flexa.Interfaces.ISupportDiagnosticsAlarms, Audio.Models.Flexa.Interfaces.ISupportDynamicEq,
        Audio.Windows.InstallSys.ISupportInstSysModel
    {
        public override string Category => "Ottocanali Series";

        // The outer key is a DipSwitch value (First, Second, Third). The inner key is a value of
        // either BaseSignalOutput.StateDetailsEnum or StateDetailsMaxSupportedThresholdEnum,
        // mapped to its numeric range details. The setter is private and only the constructor
        // assigns it, but both dictionary levels remain mutable to callers.
        public Dictionary<Enum, Dictionary<Enum, IStateDetails>> ChangeableRange { get; private set; }

        public override double ImpedanceHizThreshold => 400d;

        // Built from the full version, so "12K4" gives "Ottocanali 12K4"; OttocanaliNoDanteHGT
        // overrides this with a trimmed version and an added suffix.
        public override string Name => "Ottocanali " + m_Version;

        // The only separator is the hyphen, so "12K4" gives "8CH-12K4"; the letter order is the
        // reverse of FirmwareModelFamilyCode.
        public override string ShortName => "8CH-"+ m_Version;

        public override string FirmwareModelFamilyCode => "CH8";

        public override string Description => "An Ottocanali device";

        public DipswitchPositionEn DipswitchPosition => DipswitchPositionEn.Input;

        internal OttocanaliHGT(string version) : base(version)
        {
            // Only the three switch positions created here exist as outer keys.
            // initChangeableRange indexes them directly, so it must run after these Add calls or
            // it throws KeyNotFoundException.
            ChangeableRange = new Dictionary<Enum, Dictionary<Enum, IStateDetails>>();
            ChangeableRange.Add(DipSwitch.First, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(DipSwitch.Second, new Dictionary<Enum, IStateDetails>());
            ChangeableRange.Add(DipSwitch.Third, new Dictionary<Enum, IStateDetails>());
            // C# runs base(version) before this body, so initChangeableRange reads m_Version only
            // after the base constructor has finished.
            initChangeableRange();
        }


        // Adds entries in two stages: a version-dependent block of four entries per switch, then
        // three threshold entries per switch. Dictionary.Add throws ArgumentException on a
        // repeated key, so each key may be added only once per switch. Keys of the two enum types
        // never collide, even with equal underlying values, because Enum equality also compares
        // the type.
        private void initChangeableRange()
        {
            // Matching is by prefix, so "12K4_A" also selects this block. A version that matches
            // none of the three prefixes skips to the shared threshold entries, leaving each
            // switch with three entries instead of seven.
            if (m_Version.StartsWith("12K4"))
            {
                // Across the three version blocks only the First switch differs. No and Imped4Ohm
                // take 85/120 as third argument here, 70/100 for 8K4 and 50/70 for 4K4. Second
                // (70/100), Third (100/140) and every RmsLimit/Icp entry (50, Ampere) are
                // identical in all blocks.
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 85.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 120.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 70.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 140.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
            }
            else if (m_Version.StartsWith("8K4"))
            {
                // These First switch values match the Second switch values of every version; they
                // are the only entries that set 8K4 apart from 4K4.
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 70.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 70.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 140.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
            }
            else if (m_Version.StartsWith("4K4"))
            {
                // The only 4K4 entries that differ from the other versions are these First switch
                // values, 50 and 70.
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 70.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 70.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.No, new NumericalChangeableStateDetails(0.0d, 0.0d, 100.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Imped4Ohm, new NumericalChangeableStateDetails(0.0d, 0.0d, 140.0d, 0.01, 5.0d, UnitMeasure.Volt));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.RmsLimit, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
                ChangeableRange[DipSwitch.Third].Add(BaseSignalOutput.StateDetailsEnum.Icp, new NumericalChangeableStateDetails(0.0d, 0.0d, 50.0d, 0.01, 5.0d, UnitMeasure.Ampere));
            }
            // These are shared by all versions and added after the version block, so they exist
            // even for an unmatched version. They pass 0.1 and 1.0 where the version entries pass
            // 0.01 and 5.0. First and Third switches get 100/140/140 and Second gets 70/100/100.
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 100d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 140d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 140d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 70d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 100d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 100d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 100d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 140d, 0.1, 1.0d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Third].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0.0d, 0.0d, 140d, 0.1, 1.0d, UnitMeasure.Volt));

        }
        // Expression-bodied, so each read creates a new OttocanaliModelFamily instance; two reads
        // are never the same reference.
        public override IDeviceFamily DeviceFamily => new OttocanaliModelFamily();

        public override bool GetMainsPresenceStatus(ReadingsSlowOperation operation)
        {
            // True only when RailPPeakChA of the Ampli entry at index 0 is strictly above 40.0. A
            // value of exactly 40.0 gives false, and later Ampli entries are not consulted.
            return operation.Ampli[0].RailPPeakChA > 40.0d;
        }

        // Reads "8CH" while FirmwareModelFamilyCode reads "CH8"; these are separate overrides, and
        // changing one leaves the other as it is.
        public override string FirmwareModelIdentifier => @"8CH";

        public override string FullpathForTivaReboot => @"/tmp/tiva-pwrdown";

        // The {8} hole interpolates the literal 8, so version "12K4" yields "CH8-8-12K4";
        // OttocanaliNoDanteHGT overrides this with its trimmed version.
        public override string SnapshotModel => $"CH8-{8}-{m_Version}";
    }
}
