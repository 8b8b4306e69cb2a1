using DalroVio.Audio;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Localization;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Localization
{
    public class TextKeysFlexa : TextKeysAudioModels
    {
        #region Internal Methods

        /// <summary>
        /// Every member passes its key through this one helper, so they all resolve against
        /// Helper.LocalizationSource rather than any other source the base types may use. Changing
        /// the source here moves every key in the class at once.
        /// </summary>
        private static TextKey getKey( string keyName ) => BaseTextKeys.GetKey( keyName, Helper.LocalizationSource );

        #endregion

        #region Public Properties

        /// <summary>
        /// Key: ENERGYSAVE_DipSwitch{position}
        /// </summary>
        public static TextKey EnergySaveDipSwitchPosition( DipswitchPositionEn position ) => getKey( $"ENERGYSAVE_DipSwitch{position}" );
        /// <summary>
        /// Key: TEXT_AllowOnGarsalin
        /// Default value: Allow On Garsalin
        /// </summary>
        public static TextKey AllowOnGarsalin => getKey( "TEXT_AllowOnGarsalin" );
        /// <summary>
        /// Key: TEXT_AllOutputsMuted
        /// Default value: Audio Muted
        /// </summary>
        public static TextKey AllOutputsMuted => getKey( "TEXT_AllOutputsMuted" );
        /// <summary>
        /// Key: TEXT_HarmonicaNotDetected
        /// Default value: Control board not detected
        /// </summary>
        public static TextKey HarmonicaNotDetected => getKey( "TEXT_HarmonicaNotDetected" );
        /// <summary>
        /// Key: TEXT_HarmonicaDiscovery
        /// Default value: Control board discovery
        /// </summary>
        public static TextKey HarmonicaDiscovery => getKey( "TEXT_HarmonicaDiscovery" );
        /// <summary>
        /// Key: TEXT_HarmonicaDiscoveryRequiresReboot
        /// Default value: Version discovered, requires device reboot to update
        /// </summary>
        public static TextKey HarmonicaDiscoveryRequiresReboot => getKey( "TEXT_HarmonicaDiscoveryRequiresReboot" );
        /// <summary>
        /// Key: TEXT_HarmonicaPresent
        /// Default value: Present
        /// </summary>
        public static TextKey HarmonicaPresent => getKey( "TEXT_HarmonicaPresent" );
        /// <summary>
        /// Key: TEXT_HarmonicaVersion
        /// Default value: Version
        /// </summary>
        public static TextKey HarmonicaVersion => getKey( "TEXT_HarmonicaVersion" );
        /// <summary>
        /// Key: TEXT_HarmonicaUpdateButton
        /// Default value: Upgrade
        /// </summary>
        public static TextKey HarmonicaUpdateButton => getKey( "TEXT_HarmonicaUpdateButton" );
        /// <summary>
        /// Key: TEXT_HarmonicaCurrentVersionTooltip
        /// Default value: Version of the control board in the device
        /// </summary>
        public static TextKey HarmonicaCurrentVersionTooltip => getKey( "TEXT_HarmonicaCurrentVersionTooltip" );
        /// <summary>
        /// Key: TEXT_HarmonicaUpdateInProgress
        /// Default value: Update in progress, please wait …
        /// </summary>
        public static TextKey HarmonicaUpdateInProgress => getKey( "TEXT_HarmonicaUpdateInProgress" );
        /// <summary>
        /// Key: TEXT_HarmonicaUpdateConfirmTitle
        /// Default value: Confirm Control board Update
        /// </summary>
        public static TextKey HarmonicaUpdateConfirmTitle => getKey( "TEXT_HarmonicaUpdateConfirmTitle" );
        /// <summary>
        /// Key: TEXT_HarmonicaUpdateConfirmMessage
        /// Default value: Are you sure to update the Control Board of the device?
        ///The device will be rebooted.
        /// </summary>
        public static TextKey HarmonicaUpdateConfirmMessage => getKey( "TEXT_HarmonicaUpdateConfirmMessage" );
        /// <summary>
        /// Key: TEXT_LibraryFilteredCompatibleWithDevice
        /// Default value: Library Filtered compatible with device
        /// </summary>
        public static TextKey LibraryFilteredCompatibleWithDevice => getKey( "TEXT_LibraryFilteredCompatibleWithDevice" );
        /// <summary>
        /// Key: TEXT_LiveCurves
        /// Default value: Live Curves
        /// </summary>
        public static TextKey LiveCurves => getKey( "TEXT_LiveCurves" );
        /// <summary>
        /// Key: TEXT_DspLoad
        /// Default value: DSP Load
        /// </summary>
        public static TextKey DspLoad => getKey( "TEXT_DspLoad" );
        /// <summary>
        /// Key: TEXT_UploadedAudioFiles
        /// Default value: uploaded audio files
        /// </summary>
        public static TextKey UploadedAudioFiles => getKey( "TEXT_UploadedAudioFiles" );
        /// <summary>
        /// Key: TEXT_Lookahead
        /// Default value: Lookahead
        /// </summary>
        public static TextKey Lookahead => getKey( "TEXT_Lookahead" );
        /// <summary>
        /// Key: TEXT_CurrentValues
        /// Default value: Current Values
        /// </summary>
        public static TextKey CurrentValues => getKey( "TEXT_CurrentValues" );
        /// <summary>
        /// Key: TEXT_Imp
        /// Default value: Imp.
        /// </summary>
        public static TextKey Imp => getKey( "TEXT_Imp" );
        /// <summary>
        /// Key: TEXT_CustomCurves
        /// Default value: Custom Curves
        /// </summary>
        public static TextKey CustomCurves => getKey( "TEXT_CustomCurves" );
        /// <summary>
        /// Key: TEXT_YScale
        /// Default value: Y Scale
        /// </summary>
        public static TextKey YScale => getKey( "TEXT_YScale" );
        /// <summary>
        /// Key: TEXT_Bounds
        /// Default value: Bounds
        /// </summary>
        public static TextKey Bounds => getKey( "TEXT_Bounds" );
        /// <summary>
        /// Key: TEXT_ClipOnCh
        /// Default value: Clip On {0}
        /// </summary>
        public static TextKey ClipOnCh => getKey( "TEXT_ClipOnCh" );
        /// <summary>
        /// Key: TEXT_LowLoadProt
        /// Default value: Low Load prot. on {0}
        /// </summary>
        public static TextKey LowLoadProt => getKey( "TEXT_LowLoadProt" );
        /// <summary>
        /// Key: TEXT_DSPLoadAlarm
        /// </summary>
        public static TextKey DspLoadAlarm => getKey( "TEXT_DSPLoadAlarm" );
        /// <summary>
        /// Key: TEXT_CompatibilityNote
        /// </summary>
        public static TextKey CompatibilityNote => getKey( "TEXT_CompatibilityNote" );
        /// <summary>
        /// Key: TEXT_DspLoadWarning
        /// Default value: The device is using more than 95% of available resources.
        ///When changing configuration, amplifier may reboot.
        /// </summary>
        public static TextKey DspLoadWarning => getKey( "TEXT_DspLoadWarning" );
        /// <summary>
        /// Key: TEXT_Understood
        /// Default value: Understood
        /// </summary>
        public static TextKey Understood => getKey( "TEXT_Understood" );
        /// <summary>
        /// Key: TEXT_DynamicEqResourceIntenseWarning
        /// Default value: This plugin may cause the amplifier to be unstable in extreme load conditions.
        /// </summary>
        public static TextKey DynamicEqResourceIntenseWarning => getKey( "TEXT_DynamicEqResourceIntenseWarning" );
        /// <summary>
        /// Key: TEXT_VerifyDspLoadWarning
        /// Default value: This change may generate a DSP LOAD condition when DSP Load goes beyond 95%.
        ///Verify before apply, that damage to the acoustic system is not possible.
        /// </summary>
        public static TextKey VerifyDspLoadWarning => getKey( "TEXT_VerifyDspLoadWarning" );
        /// <summary>
        /// Key: TEXT_HwFaultAlarmOnChannel
        /// Default value: Hw fault alarm on {0}
        /// </summary>
        public static TextKey HwFaultAlarmOnChannel => getKey( "TEXT_HwFaultAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_InputXClip
        /// Default value: Input {0} Clip
        /// </summary>
        public static TextKey InputXClip => getKey( "TEXT_InputXClip" );
        /// <summary>
        /// Key: TEXT_ShortCircuitAlarmOnChannel
        /// Default value: Short circuit alarm on {0}
        /// </summary>
        public static TextKey ShortCircuitAlarmOnChannel => getKey( "TEXT_ShortCircuitAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_ExcessiveDampingAlarmOnChannel
        /// Default value: Excessive damping alarm on {0}
        /// </summary>
        public static TextKey ExcessiveDampingAlarmOnChannel => getKey( "TEXT_ExcessiveDampingAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_PilotToneOutAlarmOnChannel
        /// Default value: Pilot tone out of range alarm on {0}
        /// </summary>
        public static TextKey PilotToneOutAlarmOnChannel => getKey( "TEXT_PilotToneOutAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_NominalImpedanceOutAlarmOnChannel
        /// Default value: Nominal impedance X Y out-of-range alarm on {0}
        /// </summary>
        public static TextKey NominalImpedanceOutAlarmOnChannel => getKey( "TEXT_NominalImpedanceOutAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_LoadAlarmOnChannel
        /// Default value: Load alarm on {0}
        /// </summary>
        public static TextKey LoadAlarmOnChannel => getKey( "TEXT_LoadAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_ThermalProtectionAlarm
        /// Default value: Thermal protection alarm
        /// </summary>
        public static TextKey ThermalProtectionAlarm => getKey( "TEXT_ThermalProtectionAlarm" );
        /// <summary>
        /// Key: TEXT_ProtectionAlarmOnChannel
        /// Default value: Protection alarm on {0}
        /// </summary>
        public static TextKey ProtectionAlarmOnChannel => getKey( "TEXT_ProtectionAlarmOnChannel" );
        /// <summary>
        /// Key: TEXT_MainsPhasesAlarm
        /// Default value: Mains phases alarm
        /// </summary>
        public static TextKey MainsPhasesAlarm => getKey( "TEXT_MainsPhasesAlarm" );
        /// <summary>
        /// Key: TEXT_OutOfRange
        /// Default value: Out of range
        /// </summary>
        public static TextKey GPO_OutOfRange => getKey( "TEXT_OutOfRange" );
        /// <summary>
        /// Key: TEXT_PilotToneNotDetected
        /// Default value: Pilot tone not detected
        /// </summary>
        public static TextKey PilotToneNotDetected => getKey( "TEXT_PilotToneNotDetected" );
        /// <summary>
        /// Key: TEXT_DiagnosticFault
        /// Default value: Diagnostic failure
        /// </summary>
        public static TextKey DiagnosticFault => getKey( "TEXT_DiagnosticFault" );
        /// <summary>
        /// Key: TEXT_FanAlarm
        /// Default value: Fan alarm
        /// </summary>
        public static TextKey FanAlarm => getKey( "TEXT_FanAlarm" );
        /// <summary>
        /// Key: TEXT_Export
        /// Default value: Export
        /// </summary>
        public static TextKey Export => getKey( "TEXT_Export" );
        /// <summary>
        /// Key: TEXT_Reset
        /// Default value: Reset
        /// </summary>
        public static TextKey Reset => getKey( "TEXT_Reset" );
        /// <summary>
        /// Key: TEXT_PresetCurves
        /// Default value: Preset Curves
        /// </summary>
        public static TextKey PresetCurves => getKey( "TEXT_PresetCurves" );
        /// <summary>
        /// Key: TEXT_StoreFromLive
        /// Default value: Store from Live
        /// </summary>
        public static TextKey StoreFromLive => getKey( "TEXT_StoreFromLive" );
        /// <summary>
        /// Key: TEXT_StoreFromCustom
        /// Default value: Store from Custom
        /// </summary>
        public static TextKey StoreFromCustom => getKey( "TEXT_StoreFromCustom" );
        /// <summary>
        /// Key: TEXT_MagnitudeBounds__1
        /// Default value: Magnitude Bounds: {0}
        /// </summary>
        public static TextKey MagnitudeBoundsFormat => getKey( "TEXT_MagnitudeBounds__1" );
        /// <summary>
        /// Key: TEXT_PhaseBounds__1
        /// Default value: Phase Bounds: {0}
        /// </summary>
        public static TextKey PhaseBoundsFormat => getKey( "TEXT_PhaseBounds__1" );
        /// <summary>
        /// Key: TEXT_Import
        /// Default value: Import
        /// </summary>
        public static TextKey Import => getKey( "TEXT_Import" );
        /// <summary>
        /// Key: TEXT_Clear
        /// Default value: Clear
        /// </summary>
        public static TextKey Clear => getKey( "TEXT_Clear" );
		/// <summary>
		/// Key: WAY_GPO
		/// Default value: GPO Outputs
		/// </summary>
		public static TextKey GPOOutputAlarm => getKey( "WAY_GPO" );
        /// <summary>
        /// Key: TEXT_Voltage
        /// Default value: Voltage
        /// </summary>
        public static TextKey Voltage => getKey( "TEXT_Voltage" );
        /// <summary>
        /// Key: TEXT_MainsStatus
        /// Default value: Mains Status
        /// </summary>
        public static TextKey TEXT_MainsStatus => getKey( "TEXT_MainsStatus" );
        /// <summary>
        /// Key: TEXT_Current
        /// Default value: Current
        /// </summary>
        public static TextKey Current => getKey( "TEXT_Current" );
        /// <summary>
        /// Key: TEXT_Peak
        /// Default value: Peak
        /// </summary>
        public static TextKey Peak => getKey( "TEXT_Peak" );
        /// <summary>
        /// Key: TEXT_RMS
        /// Default value: RMS
        /// </summary>
        public static TextKey RMS => getKey( "TEXT_RMS" );
        /// <summary>
        /// Key: TEXT_Power
        /// Default value: Power
        /// </summary>
        public static TextKey Power => getKey( "TEXT_Power" );
        /// <summary>
        /// Key: TEXT_Average
        /// Default value: Average
        /// </summary>
        public static TextKey Average => getKey( "TEXT_Average" );
        /// <summary>
        /// Key: TEXT_Phases
        /// Default value: Phases
        /// </summary>
        public static TextKey Phases => getKey( "TEXT_Phases" );
        /// <summary>
        /// Key: TEXT_Temperature
        /// Default value: Temperature
        /// </summary>
        public static TextKey Temperature => getKey( "TEXT_Temperature" );
        /// <summary>
        /// Key: TEXT_TempMax
        /// Default value: Temp Max
        /// </summary>
        public static TextKey TempMax => getKey( "TEXT_TempMax" );
        /// <summary>
        /// Key: TEXT_MaxCurrent
        /// Default value: Max Current
        /// </summary>
        public static TextKey MaxCurrent => getKey( "TEXT_MaxCurrent" );
        /// <summary>
        /// Key: TEXT_MaxMainsCurrent
        /// Default value: Max Mains Current
        /// </summary>
        public static TextKey MaxMainsCurrent => getKey( "TEXT_MaxMainsCurrent" );
        /// <summary>
        /// Key: TEXT_MaxMainsCurrentBlocked
        /// Default value: Max Mains Current (Blocked)
        /// </summary>
        public static TextKey MaxMainsCurrentBlocked => getKey( "TEXT_MaxMainsCurrentBlocked" );
        /// <summary>
        /// Key: TEXT_DynamicEq
        /// Default value: Dynamic EQ
        /// </summary>
        public static TextKey DynamicEq => getKey( "TEXT_DynamicEq" );
        /// <summary>
        /// Key: TEXT_INSERTPRESETNAME
        /// Default value: Insert the new name for the preset
        /// </summary>
        public static TextKey TEXT_INSERTPRESETNAME => getKey( "TEXT_INSERTPRESETNAME" );
        /// <summary>
        /// Key: TITLE_ZonesRemoved
        /// Default value: Zones Removed
        /// </summary>
        public static TextKey ZonesRemovedTitle => getKey( "TITLE_ZonesRemoved" );
        /// <summary>
        /// Key: MSG_ZonesRemoved_1
        /// Default value: This device is not anymore part of: {0}
        /// </summary>
        public static TextKey ZonesRemovedMessageFormat => getKey( "MSG_ZonesRemoved_1" );
        /// <summary>
        /// Key: TEXTWARNING_INSERTPRESETNAME
        /// Default value: Insert a valid File name.
        ///You are allowed to use alphanumeric characters only.
        /// </summary>
        public static TextKey TEXTWARNING_INSERTPRESETNAME => getKey( "TEXTWARNING_INSERTPRESETNAME" );
        /// <summary>
        /// Key: TEXT_LineOutActiveSpkWarning
        /// Default value: Line outputs must be and remain inactive ({0}) in order to calibrate the line output source level, muted outputs are now un-muted.
        /// </summary>
        public static TextKey LineOutActiveSpkWarning => getKey( "TEXT_LineOutActiveSpkWarning" );
        /// <summary>
        /// Key: SuccessfullySaved
        /// Default value: Successfully saved
        /// </summary>
        public static TextKey SuccessfullySaved => getKey( "SuccessfullySaved" );
        /// <summary>
        /// Key: TEXT_AlarmPilotTone
        /// Default value: Pilot Tone Alarm
        /// </summary>
        public static TextKey AlarmPilotTone => getKey( "TEXT_AlarmPilotTone" );
        /// <summary>
        /// Key: SuccessfullySavedFile
        /// Default value: Successfully saved file
        /// </summary>
        public static TextKey SuccessfullySavedFile => getKey( "SuccessfullySavedFile" );
        /// <summary>
        /// Key: TEXT_InputIsClipping
        /// Default value: Input {0} is clipping
        /// </summary>
        public static TextKey InputIsClipping => getKey( "TEXT_InputIsClipping" );
        /// <summary>
        /// Key: TEXT_ExternalAmpGain
        /// Default value: External Amp Gain
        /// </summary>
        public static TextKey ExternalAmpGain => getKey( "TEXT_ExternalAmpGain" );
        /// <summary>
        /// Key: TEXT_LineOutputsTo
        /// Default value: Line Outputs to
        /// </summary>
        public static TextKey LineOutputsTo => getKey( "TEXT_LineOutputsTo" );
        /// <summary>
        /// Key: TEXT_Notes
        /// Default value: Notes
        /// </summary>
        public static TextKey TEXT_Notes => getKey( "TEXT_Notes" );
        /// <summary>
        /// Key: TEXT_AUXInputsActive
        /// Default value: AUX input selection's locked: Unavailable AUX configuration
        /// </summary>
        public static TextKey AUXInputsActive => getKey( "TEXT_AUXInputsActive" );
        /// <summary>
        /// Key: TEXT_ManualSrcSelectionActive
        /// Default value: Level monitoring might not respond correctly
        /// </summary>
        public static TextKey ManualSrcSelectionActive => getKey( "TEXT_ManualSrcSelectionActive" );
        /// <summary>
        /// Key: TEXT_ManualSrcSelectionDescription
        /// Default value: Manual Source selection active: level monitoring might not respond correctly
        /// </summary>
        public static TextKey ManualSrcSelectionDescription => getKey( "TEXT_ManualSrcSelectionDescription" );
        /// <summary>
        /// Key: TEXT_NotesSourceSelectionTrueTrue
        /// Default value: Source-Selection Notes
        ///
        ///Selection always follows
        ///Priorities let AUX1 be selected if present,
        ///and no different selection occurs within the change-over delay,
        ///regardless of ANLG and/or DNte conditions.
        ///
        ///Mono mix always selected when BACKUP well present.
        /// </summary>
        public static TextKey TEXT_NotesSourceSelectionTrueTrue => getKey( "TEXT_NotesSourceSelectionTrueTrue" );
        /// <summary>
        /// Key: TEXT_NotesSourceSelectionTrueTrueNoTrigger
        /// Default value: Source-Selection Notes
        ///
        ///Selection always follows
        ///Priorities let AUX1 be selected if present,
        ///and no different selection occurs within the change-over delay,
        ///regardless of ANLG and/or DNte conditions.
        ///
        ///Mono mix never selected when BACKUP well present.
        /// </summary>
        public static TextKey TEXT_NotesSourceSelectionTrueTrueNoTrigger => getKey( "TEXT_NotesSourceSelectionTrueTrueNoTrigger" );
        /// <summary>
        /// Key: TEXT_NotesSourceSelectionTrueFalse
        /// Default value: Source-Selection Notes
        ///
        ///Selection leads to the alphabetically
        ///first source having a tone above the
        ///threshold level. If none is available, selection
        ///leads to the alphabetically first among idle
        ///sources, saving the selection for the
        ///immediately following occurrence of a source
        ///having a tone above the threshold level.
        ///AUX1 leadership has same priorities as
        ///above. Mono mix never selected when BACKUP
        ///well present.
        /// </summary>
        public static TextKey TEXT_NotesSourceSelectionTrueFalse => getKey( "TEXT_NotesSourceSelectionTrueFalse" );
        /// <summary>
        /// Key: TEXT_NotesSourceSelectionFalse
        /// Default value: Source-Selection Notes
        ///
        ///Selection leads to the alphabetically
        ///first source having a tone above the
        ///threshold level. If none is available, selection
        ///leads to the alphabetically first among idle
        ///sources, saving the selection for the
        ///immediately following occurrence of a source
        ///having a tone above the threshold level.
        /// </summary>
        public static TextKey TEXT_NotesSourceSelectionFalse => getKey( "TEXT_NotesSourceSelectionFalse" );
        /// <summary>
        /// Key: TEXT_DigitalMetersdBu
        /// </summary>
        public static TextKey TEXT_DigitalMetersdBu => getKey( "TEXT_DigitalMetersdBu" );
        /// <summary>
        /// Key: TEXT_MakeActive
        /// Default value: Make active
        /// </summary>
        public static TextKey TEXT_MakeActive => getKey( "TEXT_MakeActive" );
        /// <summary>
        /// Key: TEXT_ApplySpkWarning
        /// Default value: After confirming, consider that "make active" option is available on Live Impedance speaker's graph page.
        /// </summary>
        public static TextKey ApplySpkWarning => getKey( "TEXT_ApplySpkWarning" );
        /// <summary>
        /// Key: TEXT_SourceSelectionStrategy
        /// Default value: Source Selection Strategy
        /// </summary>
        public static TextKey TEXT_SourceSelectionStrategy => getKey( "TEXT_SourceSelectionStrategy" );
        /// <summary>
        /// Key: TEXT_PilotTone
        /// Default value: Pilot Tone
        /// </summary>
        public static TextKey TEXT_PilotTone => getKey( "TEXT_PilotTone" );
        /// <summary>
        /// Key: TEXT_Tone
        /// Default value: Tone
        /// </summary>
        public static TextKey TEXT_Tone => getKey( "TEXT_Tone" );
        /// <summary>
        /// Key: TEXT_Signal
        /// Default value: Signal
        /// </summary>
        public static TextKey TEXT_Signal => getKey( "TEXT_Signal" );
        /// <summary>
        /// Key: TEXT_Priorities
        /// Default value: Priorities
        /// </summary>
        public static TextKey TEXT_Priorities => getKey( "TEXT_Priorities" );
        /// <summary>
        /// Key: TEXT_AmplifierSettings
        /// Default value: Amplifier Settings
        /// </summary>
        public static TextKey TEXT_AmplifierSettings => getKey( "TEXT_AmplifierSettings" );
        /// <summary>
        /// Key: TEXT_active
        /// Default value: active
        /// </summary>
        public static TextKey TEXT_active => getKey( "TEXT_active" );
        /// <summary>
        /// Key: TEXT_BackupMode
        /// Default value: Backup mode
        /// </summary>
        public static TextKey TEXT_BackupMode => getKey( "TEXT_BackupMode" );
        /// <summary>
        /// Key: MSG_TSeriesForcedChangeDante_1
        /// Default value: A dante change has been executed in {0}
        /// </summary>
        public static TextKey TSeriesForcedChangeDanteMsgFormat => getKey( "MSG_TSeriesForcedChangeDante_1" );
        /// <summary>
        /// Key: TITLE_SUBHARMGEN
        /// Default value: Subharmonics Generator
        /// </summary>
        public static TextKey TITLE_SUBHARMGEN => getKey( "TITLE_SUBHARMGEN" );
        /// <summary>
        /// Key: TITLE_DRYOUTPUT
        /// Default value: Dry Output
        /// </summary>
        public static TextKey TITLE_DRYOUTPUT => getKey( "TITLE_DRYOUTPUT" );
        /// <summary>
        /// Key: TEXT_DeleteCurrentPresetMessage
        /// Default value: Are you sure to delete the selected preset?
        /// </summary>
        public static TextKey TEXT_DeleteCurrentPresetMessage => getKey( "TEXT_DeleteCurrentPresetMessage" );
        /// <summary>
        /// Key: TEXT_Confirm
        /// Default value : Confirm
        /// </summary>
        public static TextKey TEXT_Confirm => getKey( "TEXT_Confirm" );
		/// <summary>
		/// Key: TEXT_LOPASSSLOPE
		/// Default value : Low-Pass Filter Slope
		/// </summary>
		public static TextKey TEXT_LOPASSSLOPE => getKey("TEXT_LOPASSSLOPE");
		/// <summary>
		/// Key: TEXT_HIPASSSLOPE
		/// Default value : HighPass Filter Slope
		/// </summary>
		public static TextKey TEXT_HIPASSSLOPE => getKey("TEXT_HIPASSSLOPE");
		/// <summary>
		/// Key: TEXT_DRYGAINENABLE_DESC
		/// Default value : Allow the system to flat the gain output in the frequency range of the input filters. 
		/// </summary>
		public static TextKey TEXT_DRYGAINENABLE_DESC => getKey("TEXT_DRYGAINENABLE_DESC");
		/// <summary>
		/// Key: TEXT_SOURCERANGE
		/// Default value : Frequency Range
		/// </summary>
		public static TextKey TEXT_SOURCERANGE => getKey("TEXT_SOURCERANGE");
		/// <summary>
		/// Key: TEXT_SUBHARMPRESET
		/// Default value : Presets
		/// </summary>
		public static TextKey TEXT_SUBHARMPRESET => getKey("TEXT_SUBHARMPRESET");
		/// <summary>
		/// Key: TEXT_SUBHARMONICS
		/// Default value : Subharmonics
		/// </summary>
		public static TextKey TEXT_SUBHARMONICS => getKey("TEXT_SUBHARMONICS");

		/// <summary>
		/// Key: TEXT_DanteIsRebooting
		/// Default value: The device is rebooting.
		/// Any interaction with it is not advised.
		/// </summary>
		public static TextKey TEXT_DanteIsRebooting => getKey("TEXT_DanteIsRebooting");

		/// <summary>
		/// Key: TEXT_AnyChangesWillReboot
		/// Default value: Any changes will reboot Dante. Please check Dante Controller after turning MIC back on.
		/// </summary>
		public static TextKey TEXT_AnyChangesWillReboot => getKey("TEXT_AnyChangesWillReboot");

		/// <summary>
		/// Key: TEXT_Clip
		/// Default value: Clip
		/// </summary>
		public static TextKey Clip => getKey("TEXT_Clip");
        /// <summary>
        /// Key: TEXT_Current
        /// Default value: Current
        /// </summary>
        public static TextKey TEXT_Current => getKey( "TEXT_Current" );
        /// <summary>
        /// Key: TEXT_Spk
        /// Default value: Spk.
        /// </summary>
        public static TextKey TEXT_Spk => getKey( "TEXT_Spk" );
        /// <summary>
        /// Key: TEXT_INs
        /// Default value: INs
        /// </summary>
        public static TextKey TEXT_INs => getKey( "TEXT_INs" );
        /// <summary>
        /// Key: TEXT_DeviceStatus
        /// Default value: Device Status
        /// </summary>
        public static TextKey TEXT_DeviceStatus => getKey( "TEXT_DeviceStatus" );
        /// <summary>
        /// Key: TEXT_AdvancedMatrix
        /// Default value: Advanced Matrix
        /// </summary>
        public static TextKey TEXT_AdvancedMatrix => getKey( "TEXT_AdvancedMatrix" );
        /// <summary>
        /// Key: TEXT_InputLevel
        /// Default value: Input Level
        /// </summary>
        public static TextKey TEXT_InputLevel => getKey( "TEXT_InputLevel" );
        /// <summary>
        /// Key: TEXT_Alarm
        /// Default value: Alarm
        /// </summary>
        public static TextKey TEXT_Alarm => getKey( "TEXT_Alarm" );
        /// <summary>
        /// Key: TEXT_Speaker
        /// Default value: Speaker
        /// </summary>
        public static TextKey TEXT_Speaker => getKey( "TEXT_Speaker" );
        /// <summary>
        /// Key: TEXT_SPKEq
        /// Default value: SPK EQ
        /// </summary>
        public static TextKey TEXT_SPKEq => getKey( "TEXT_SPKEq" );
        /// <summary>
        /// Key: TEXT_WAYEq
        /// Default value: WAY EQ
        /// </summary>
        public static TextKey TEXT_WAYEq => getKey( "TEXT_WAYEq" );
        /// <summary>
        /// Key: TEXT_Damping
        /// Default value: Damping
        /// </summary>
        public static TextKey TEXT_Damping => getKey( "TEXT_Damping" );
        /// <summary>
        /// Key: TEXT_Limiters
        /// Default value: Limiters
        /// </summary>
        public static TextKey TEXT_Limiters => getKey( "TEXT_Limiters" );
        /// <summary>
        /// Key: TEXT_TruePower
        /// Default value: TRUE POWER
        /// </summary>
        public static TextKey TEXT_TruePower => getKey( "TEXT_TruePower" );
        /// <summary>
        /// Key: TEXT_Trim
        /// Default value: Trim
        /// </summary>
        public static TextKey TEXT_Trim => getKey( "TEXT_Trim" );
        /// <summary>
        /// Key: TEXT_Reference0dBFSto
        /// Default value: Ref. 0dBFS [OUT]
        /// </summary>
        public static TextKey TEXT_Reference0dBFSto => getKey( "TEXT_Reference0dBFSto" );
        /// <summary>
        /// Key: TEXT_AuxiliaryInput
        /// Default value: Auxiliary input
        /// </summary>
        public static TextKey TEXT_AuxiliaryInput => getKey( "TEXT_AuxiliaryInput" );
        /// <summary>
        /// Key: DESCRIPTOR_analogsignalsource_description
        /// Default value: analog signal source
        /// </summary>
        public static TextKey Analog => getKey( "DESCRIPTOR_analogsignalsource_description" );
        /// <summary>
        /// Key: LABEL_MaxAtten
        /// Default value: Max Atten.
        /// </summary>
        public static TextKey MaxAtten => getKey( "LABEL_MaxAtten" );
        /// <summary>
        /// Key: TEXT_SignalPresence
        /// Default value: Signal Presence
        /// </summary>
        public static TextKey TEXT_SignalPresence => getKey( "TEXT_SignalPresence" );
        /// <summary>
        /// Key: TEXT_Pick_point
        /// Default value: Pick point
        /// </summary>
        public static TextKey TEXT_Pick_point => getKey( "TEXT_Pick_point" );
        /// <summary>
        /// Key: TEXT_Auto
        /// Default value: Auto
        /// </summary>
        public static TextKey TEXT_Auto => getKey( "TEXT_Auto" );
        /// <summary>
        /// Key: TEXT_Force
        /// Default value: Force
        /// </summary>
        public static TextKey TEXT_Force => getKey( "TEXT_Force" );
        /// <summary>
        /// Key: TEXT_Trasmitted_channels
        /// Default value: Trasmitted channels
        /// </summary>
        public static TextKey TEXT_Trasmitted_channels => getKey( "TEXT_Trasmitted_channels" );
        /// <summary>
        /// Key: TEXT_SecondaryIP
        /// Default value: Secondary IP
        /// </summary>
        public static TextKey TEXT_SecondaryIP => getKey( "TEXT_SecondaryIP" );
        /// <summary>
        /// Key: TEXT_PrimaryIP
        /// Default value: Primary IP
        /// </summary>
        public static TextKey TEXT_PrimaryIP => getKey( "TEXT_PrimaryIP" );
        /// <summary>
        /// Key: TEXT_Port_mode
        /// Default value: Port mode
        /// </summary>
        public static TextKey TEXT_Port_mode => getKey( "TEXT_Port_mode" );
        /// <summary>
        /// Key: FORMAT_PortX__1
        /// Default value: Port {0}
        /// </summary>
        public static TextKey FORMAT_PortX => getKey( "FORMAT_PortX__1" );
        /// <summary>
        /// Key: TEXT_AES67Mode
        /// Default value: AES67 Mode
        /// </summary>
        public static TextKey TEXT_AES67Mode => getKey( "TEXT_AES67Mode" );
        /// <summary>
        /// Key: TEXT_PtpSlaveOnly
        /// Default value: PTP slave only
        /// </summary>
        public static TextKey PtpSlaveOnly => getKey( "TEXT_PtpSlaveOnly" );
        /// <summary>
        /// Key: TEXT_DisableTx
        /// Default value: Disable Tx
        /// </summary>
        public static TextKey DisableTx => getKey( "TEXT_DisableTx" );
        /// <summary>
        /// Key: TEXT_Latency
        /// Default value: Latency
        /// </summary>
        public static TextKey TEXT_Latency => getKey( "TEXT_Latency" );
        /// <summary>
        /// Key: TEXT_PtpDomain
        /// Default value: PTP Domain
        /// </summary>
        public static TextKey PtpDomain => getKey( "TEXT_PtpDomain" );
        /// <summary>
        /// Key: TEXT_PtpPriority1
        /// Default value: PTP Priority 1
        /// </summary>
        public static TextKey PtpPriority1 => getKey( "TEXT_PtpPriority1" );
        /// <summary>
        /// Key: TEXT_PtpPriority2
        /// Default value: PTP Priority 2
        /// </summary>
        public static TextKey PtpPriority2 => getKey( "TEXT_PtpPriority2" );
        /// <summary>
        /// Key: TEXT_INOUTConfig
        /// Default value: IN/OUT Config
        /// </summary>
        public static TextKey TEXT_INOUTConfig => getKey( "TEXT_INOUTConfig" );
        /// <summary>
        /// Key: TEXT_Sample_rate
        /// Default value: Sample rate
        /// </summary>
        public static TextKey TEXT_Sample_rate => getKey( "TEXT_Sample_rate" );
        /// <summary>
        /// Key: TEXT_Device_configuration
        /// Default value: Device configuration
        /// </summary>
        public static TextKey TEXT_Device_configuration => getKey( "TEXT_Device_configuration" );
        /// <summary>
        /// Key: TEXT_FWversion
        /// Default value: FW Version
        /// </summary>
        public static TextKey TEXT_FWversion => getKey( "TEXT_FWversion" );
        /// <summary>
        /// Key: TEXT_DeviceDetails
        /// Default value: Device Details
        /// </summary>
        public static TextKey TEXT_DeviceDetails => getKey( "TEXT_DeviceDetails" );
        /// <summary>
        /// Key: TEXT_RebootToApply
        /// Default value: Changes will be applied after reboot
        /// </summary>
        public static TextKey TEXT_RebootToApply => getKey( "TEXT_RebootToApply" );
        /// <summary>
        /// Key: TEXT_InvalidDanteConfiguration
        /// Default value: Invalid Dante configuration: The number of channels on Dante/AES67 side does not correspond to the available outputs
        /// </summary>
        public static TextKey TEXT_InvalidDanteConfiguration => getKey( "TEXT_InvalidDanteConfiguration" );
        /// <summary>
        /// Key: TOOLTIP_DanteFWUpdate
        /// Default value: Updating the DFW will also update the Controller to the latest version
        /// </summary>
        public static TextKey TOOLTIP_DanteFWUpdate => getKey( "TOOLTIP_DanteFWUpdate" );
        /// <summary>
        /// Key: TEXT_Edit
        /// Default value: Edit
        /// </summary>
        public static TextKey TEXT_Edit => getKey( "TEXT_Edit" );
        /// <summary>
        /// Key: MESSAGETITLE_PROCEED
        /// Default value: This is required if changes affect the AUX input trigger source or affect the configuration of the physical inputs or outputs.
        ///The port(s) will be in Pending Changes status  and cannot be further modified until another dialog has been accepted.
        /// </summary>
        public static TextKey MESSAGETITLE_PROCEED => getKey( "MESSAGETITLE_PROCEED" );
        /// <summary>
        /// Key: MESSAGEDESCRIPTION_RenamingDante
        /// Default value: This is required if changes affect the AUX input trigger source or affect the configuration of the physical inputs or outputs.
        ///Proceed?
        /// </summary>
        public static TextKey MESSAGEDESCRIPTION_RenamingDante => getKey( "MESSAGEDESCRIPTION_RenamingDante" );
        /// <summary>
        /// Key: MESSAGEDESCRIPTION_ChangePTPMessage
        /// Default value: A change on PTP Settings will force AES67 and/or DANTE reboot. Dependent sessions will be disconnected.
        /// </summary>
        public static TextKey ChangePTPMessage => getKey( "MESSAGEDESCRIPTION_ChangePTPMessage" );
        /// <summary>
        /// Key: MESSAGETITLE_ChangePTPTitle
        /// Default value: change on PTP settings
        /// </summary>
        public static TextKey ChangePTPTitle => getKey( "MESSAGETITLE_ChangePTPTitle" );
        /// <summary>
        /// Key: LIVEIMPEDANCE_INFO
        /// Default value: Note: make sure a speaker/way abstract filter is not applied
        /// </summary>
        public static TextKey InfoMessage => getKey( "LIVEIMPEDANCE_INFO" );
        /// <summary>
        /// Key: TEXT_LiveMagnitude
        /// Default value: Live Magnitude
        /// </summary>
        public static TextKey LiveMagnitude => getKey( "TEXT_LiveMagnitude" );
        /// <summary>
        /// Key: TEXT_LivePhase
        /// Default value: Live Phase
        /// </summary>
        public static TextKey LivePhase => getKey( "TEXT_LivePhase" );
        /// <summary>
        /// Key: TEXT_CustomMagnitude
        /// Default value: Custom Magnitude
        /// </summary>
        public static TextKey CustomMagnitude => getKey( "TEXT_CustomMagnitude" );
        /// <summary>
        /// Key: TEXT_CustomPhase
        /// Default value: Custom Phase
        /// </summary>
        public static TextKey CustomPhase => getKey( "TEXT_CustomPhase" );
        /// <summary>
        /// Key: TEXT_PresetMagnitude
        /// Default value: Preset Magnitude
        /// </summary>
        public static TextKey PresetMagnitude => getKey( "TEXT_PresetMagnitude" );
        /// <summary>
        /// Key: TEXT_PresetPhase
        /// Default value: Preset Phase
        /// </summary>
        public static TextKey PresetPhase => getKey( "TEXT_PresetPhase" );
        /// <summary>
        /// Key: TEXT_AMP
        /// Default value: AMP
        /// </summary>
        public static TextKey TEXT_AMP => getKey( "TEXT_AMP" );
        /// <summary>
        /// Key: TEXT_LiveImpSaveFailTitle
        /// Default value: Preset Not Saved
        /// </summary>
        public static TextKey LiveImpSaveFailTitle => getKey( "TEXT_LiveImpSaveFailTitle" );
        /// <summary>
        /// Key: TEXT_LiveImpSaveFailMessage
        /// Default value: There has been an error saving the preset
        /// </summary>
        public static TextKey LiveImpSaveFailMessage => getKey( "TEXT_LiveImpSaveFailMessage" );
        /// <summary>
        /// Key: ENERGYSAVE_ModuleStatusWarning
        /// Default value: Energy Saving Mode for the channel {0} will be disabled
        /// </summary>
        public static TextKey EnergySaveModuleStatusWarning => getKey( "ENERGYSAVE_ModuleStatusWarning" );
        /// <summary>
        /// Key: TEXT_TestCommand
        /// Default value: Test command
        /// </summary>
        public static TextKey TEXT_TestCommand => getKey( "TEXT_TestCommand" );
        /// <summary>
        /// Key: ENERGYSAVE_MultiModuleStatusWarning
        /// Default value: Energy Saving Mode for the channel(s) {0} will be disabled
        /// </summary>
        public static TextKey EnergySaveMultiModuleStatusWarning => getKey( "ENERGYSAVE_MultiModuleStatusWarning" );
        /// <summary>
        /// Key: LABEL_MainsLimit
        /// Default value: Mains Limit
        /// </summary>
        public static TextKey MainsLimit => getKey( "LABEL_MainsLimit" );
        /// <summary>
        /// Key: TOOLTIP_FirmwareNotUpdated
        /// Default value: Please use D-TOOL to upload the latest firmware
        /// </summary>
        public static TextKey FirmwareNotUpdated => getKey( "TOOLTIP_FirmwareNotUpdated" );
        /// <summary>
        /// Key: LABEL_AesWebAppLink
        /// Default value: {0} WebApp
        /// </summary>
        public static TextKey AesWebAppLink => getKey( "LABEL_AesWebAppLink" );
        /// <summary>
        /// Key: LABEL_DSPLatency
        /// Default value: DSP Latency
        /// </summary>
        public static TextKey DSPLatency => getKey( "LABEL_DSPLatency" );
        /// <summary>
        /// Key: LABEL_KSeries
        /// Default value: KSeries
        /// </summary>
        public static TextKey KSeries => getKey( "LABEL_KSeries" );
        /// <summary>
        /// Key: TOOLTIP_MaxNumberOfLimiters
        /// Default value: Max Number Of Limiters: 1
        /// </summary>
        public static TextKey MaxNumberOfLimiters => getKey( "TOOLTIP_MaxNumberOfLimiters" );
        /// <summary>
        /// Key: TOOLTIP_DynamicEQLocked
        /// Default value: Max Number: 1
        /// </summary>
        public static TextKey DynamicEQLocked => getKey( "TOOLTIP_DynamicEQLocked" );
        /// <summary>
        /// Key: TOOLTIP_TruePowerLocked
        /// Default value: Max Number: 2
        /// </summary>
        public static TextKey TruePowerLocked => getKey( "TOOLTIP_TruePowerLocked" );
        /// <summary>
        /// Key: TOOLTIP_CurrentLimiterLocked
        /// Default value: Max Number: 1
        /// </summary>
        public static TextKey CurrentLimiterLocked => getKey( "TOOLTIP_CurrentLimiterLocked" );
        /// <summary>
        /// Key: TOOLTIP_LimiterAlreadyDisplayed
        /// Default value: This limiter layout is already choosen
        /// </summary>
        public static TextKey LimiterAlreadyDisplayed => getKey( "TOOLTIP_LimiterAlreadyDisplayed" );
        /// <summary>
        /// Key: LABEL_AutoStandby
        /// Default value: Auto Standby
        /// </summary>
        public static TextKey AutoStandby => getKey( "LABEL_AutoStandby" );
        /// <summary>
        /// Key: LABEL_AutoTurnOn
        /// Default value: Auto Turn On
        /// </summary>
        public static TextKey AutoTurnOn => getKey( "LABEL_AutoTurnOn" );
        /// <summary>
        /// Key: LABEL_UserThresholds
        /// Default value: User Thresholds
        /// </summary>
        public static TextKey UserThresholds => getKey( "LABEL_UserThresholds" );
        /// <summary>
        /// Key: LABEL_UserThreshold
        /// Default value: User Threshold
        /// </summary>
        public static TextKey UserThreshold => getKey( "LABEL_UserThreshold" );
        /// <summary>
        /// Key: MSG_InvalidDefaultCurveErrorMessage
        /// Default value: Reupload the library to update pilot tones reference or contact PSPK support for device working
        /// </summary>
        public static TextKey InvalidDefaultCurveErrorMessage => getKey( "MSG_InvalidDefaultCurveErrorMessage" );
        /// <summary>
        /// Key: TEXT_ImproveTextReadability
        /// Default value: Improve text readability
        /// </summary>
        public static TextKey ImproveTextReadability => getKey( "TEXT_ImproveTextReadability" );
        /// <summary>
        /// Key: TEXT_PilotToneBlink
        /// Default value: Pilot Tone Blink
        /// </summary>
        public static TextKey PilotToneBlink => getKey( "TEXT_PilotToneBlink" );
        /// <summary>
        /// Key: TEXT_HpfLabel
        /// Default value: HIGH PASS FILTER
        /// </summary>
        public static TextKey HpfLabel => getKey( "TEXT_HpfLabel" );
        /// <summary>
        /// Key: TEXT_HpfTooltip
        /// Default value: HPF frequency can be changed from Output Processing Page, Eq Settings.
        /// </summary>
        public static TextKey HpfTooltip => getKey( "TEXT_HpfTooltip" );
        /// <summary>
        /// Key: TEXT_SupportsDynamicCutOff
        /// Default value: Supports dynamic cut-off
        /// </summary>
        public static TextKey SupportsDynamicCutOff => getKey( "TEXT_SupportsDynamicCutOff" );
        /// <summary>
        /// Key: TEXT_CutOffFrequency
        /// Default value: Cut-off frequency
        /// </summary>
        public static TextKey CutOffFrequency => getKey( "TEXT_CutOffFrequency" );
        /// <summary>
        /// Key: TEXT_CutOffFrequencyTooltip
        /// Default value: Set the trigger point frequency below which the protection becomes active
        /// </summary>
        public static TextKey CutOffFrequencyTooltip => getKey( "TEXT_CutOffFrequencyTooltip" );
        /// <summary>
        /// Key: TEXT_SupportsDynamicCutOffDisabledTooltip
        /// Default value: Low Load protection can be enabled only on the channels on which the Peak Hold feature is disabled.
        /// </summary>
        public static TextKey SupportsDynamicCutOffDisabledTooltip => getKey( "TEXT_SupportsDynamicCutOffDisabledTooltip" );
        /// <summary>
        /// Key: TEXT_PresetDetails
        /// Default value: Preset Details
        /// </summary>
        public static TextKey PresetDetails => getKey( "TEXT_PresetDetails" );
        /// <summary>
        /// Key: TEXT_LinkToOut
        /// Default value: Link to Out
        /// </summary>
        public static TextKey LinkToOut => getKey( "TEXT_LinkToOut" );
        /// <summary>
        /// Key: TEXT_WayName
        /// Default value: Way name
        /// </summary>
        public static TextKey WayName => getKey( "TEXT_WayName" );
        /// <summary>
        /// Key: TEXT_AmpOrder
        /// Default value: Amp order
        /// </summary>
        public static TextKey AmpOrder => getKey( "TEXT_AmpOrder" );
        /// <summary>
        /// Key: TEXT_Division
        /// Default value: Division
        /// </summary>
        public static TextKey Division => getKey( "TEXT_Division" );
        /// <summary>
        /// Key: TEXT_WaysLayout
        /// Default value: Ways layout
        /// </summary>
        public static TextKey WaysLayout => getKey( "TEXT_WaysLayout" );
        /// <summary>
        /// Key: TEXT_ImagePreview
        /// Default value: Image preview
        /// </summary>
        public static TextKey ImagePreview => getKey( "TEXT_ImagePreview" );
        /// <summary>
        /// Key: TEXT_HizCapable
        /// Default value: Hi-Z capable
        /// </summary>
        public static TextKey HizCapable => getKey( "TEXT_HizCapable" );
        /// <summary>
        /// Key: TEXT_BYP
        /// Default value: BYP
        /// </summary>
        public static TextKey BYP => getKey( "TEXT_BYP" );
        /// <summary>
        /// Key: TEXT_LoZ
        /// Default value: Lo-Z
        /// </summary>
        public static TextKey LoZ => getKey( "TEXT_LoZ" );
        /// <summary>
        /// Key: TEXT_RatedPower
        /// Default value: Rated Power
        /// </summary>
        public static TextKey RatedPower => getKey( "TEXT_RatedPower" );
        /// <summary>
        /// Key: TEXT_InputsDb
        /// Default value: Input(s) dB
        /// </summary>
        public static TextKey InputsDb => getKey( "TEXT_InputsDb" );
        /// <summary>
        /// Key: TEXT_InputsOnOff
        /// Default value: Input(s) On/Off
        /// </summary>
        public static TextKey InputsOnOff => getKey( "TEXT_InputsOnOff" );
        /// <summary>
        /// Key: TOOLTIP_TapsNotFitting
        /// Default value: These number of taps does not fit in the available memory
        /// </summary>
        public static TextKey TapsNotFittingTooltip => getKey( "TOOLTIP_TapsNotFitting" );
        /// <summary>
        /// Key: INTERNALROUTING_FlatCurveAvailability
        /// Default value: Flat Curve Availability
        /// </summary>
        public static TextKey FlatCurveAvailability => getKey( "INTERNALROUTING_FlatCurveAvailability" );
        /// <summary>
        /// Key: TEXT_MeqShortName
        /// Default value: MEQ
        /// </summary>
        public static TextKey MeqShortName => getKey( "TEXT_MeqShortName" );
        /// <summary>
        /// Key: TEXT_RaisedCosineEq
        /// Default value: Raised Cosine Eq
        /// </summary>
        public static TextKey RaisedCosineEq => getKey( "TEXT_RaisedCosineEq" );
        /// <summary>
        /// Key: TEXT_MeqLongName
        /// Default value: PARAMETRIC (PEQ)
        /// </summary>
        public static TextKey MeqLongName => getKey( "TEXT_MeqLongName" );
        /// <summary>
        /// Key: TEXT_MeqMidName
        /// Default value: MODIFIED
        /// </summary>
        public static TextKey MeqMidName => getKey( "TEXT_MeqMidName" );
        /// <summary>
        /// Key: TOOLTIP_NotAvailableDanteSourceWarning
        /// Default value: Not Available as this channel may use the ANLG source or have not enough space in DSP
        /// </summary>
        public static TextKey NotAvailableDanteSourceWarning => getKey( "TOOLTIP_NotAvailableDanteSourceWarning" );
        /// <summary>
        /// Key: TOOLTIP_AvailableOnlyOnline
        /// Default value: Available only when connected to a device
        /// </summary>
        public static TextKey AvailableOnlyOnline => getKey( "TOOLTIP_AvailableOnlyOnline" );
        /// <summary>
        /// Key: INTERNALROUTING_SelectAnOption
        /// Default value: Select an Option...
        /// </summary>
        public static TextKey SelectAnOption => getKey( "INTERNALROUTING_SelectAnOption" );
        /// <summary>
        /// Key: INTERNALROUTING_NoChanges
        /// Default value: No Changes
        /// </summary>
        public static TextKey NoChanges => getKey( "INTERNALROUTING_NoChanges" );
        /// <summary>
        /// Key: ONBOARDFPSPK_Title
        /// Default value: On-Board Speakers' List
        /// </summary>
        public static TextKey OnBoardFpspkTitle => getKey( "ONBOARDFPSPK_Title" );
        /// <summary>
        /// Key: NAVIGATION_Overview
        /// Default value: Overview
        /// </summary>
        public static TextKey NavigationOverview => getKey( "NAVIGATION_Overview" );
        /// <summary>
        /// Key: INPUTMATRIX_Mute
        /// Default value: Mute
        /// </summary>
        public static TextKey InputMatrixMute => getKey( "INPUTMATRIX_Mute" );
        /// <summary>
        /// Key: IPADDRESS_WebAppLink
        /// Default value: Amplifier WebApp
        /// </summary>
        public static TextKey WebAppLink => getKey( "IPADDRESS_WebAppLink" );
        /// <summary>
        /// Key: BRIDGEMODE_BridgedOutputs
        /// Default value: Bridged Outputs
        /// </summary>
        public static TextKey BridgedOutputs => getKey( "BRIDGEMODE_BridgedOutputs" );
        /// <summary>
        /// Key: BRIDGEMODE_OutputPins
        /// Default value: Output pins
        /// </summary>
        public static TextKey OutputPins => getKey( "BRIDGEMODE_OutputPins" );
        /// <summary>
        /// Key: BRIDGEMODE_OutputPinsInstallation
        /// Default value: Output pins accessible only from installation
        /// </summary>
        public static TextKey OutputPinsInstallation => getKey( "BRIDGEMODE_OutputPinsInstallation" );
        /// <summary>
        /// Key: INTERNALROUTING_CloseWarningTitle
        /// Default value: Close Warning
        /// </summary>
        public static TextKey InternalRoutingCloseWarningTitle => getKey( "INTERNALROUTING_CloseWarningTitle" );
        /// <summary>
        /// Key: INTERNALROUTING_CloseWarningMessage
        /// Default value: There are unsaved changes! Close anyway?
        /// </summary>
        public static TextKey InternalRoutingCloseWarningMessage => getKey( "INTERNALROUTING_CloseWarningMessage" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerConfiguration
        /// Default value: Speaker Configuration
        /// </summary>
        public static TextKey SpeakerConfiguration => getKey( "INTERNALROUTING_SpeakerConfiguration" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerSaveNotVendor
        /// Default value: When saving a Speaker preset, please type a value in the Vendor box of your speaker.
        /// </summary>
        public static TextKey SpeakerSaveNotVendor => getKey( "INTERNALROUTING_SpeakerSaveNotVendor" );
        /// <summary>
        /// Key: PSPK_Loading
        /// Default value: LOADING TEXT HERE
        /// </summary>
        public static TextKey Loading => getKey( "PSPK_Loading" );
        /// <summary>
        /// Key: INTERNALROUTING_ActualizeStatusApplied
        /// Default value: Applied
        /// </summary>
        public static TextKey ActualizeStatusApplied => getKey( "INTERNALROUTING_ActualizeStatusApplied" );
        /// <summary>
        /// Key: INTERNALROUTING_ClearFilters
        /// Default value: Clear filters
        /// </summary>
        public static TextKey ClearFilters => getKey( "INTERNALROUTING_ClearFilters" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerBrand
        /// Default value: Speaker Brand
        /// </summary>
        public static TextKey SpeakerBrand => getKey( "INTERNALROUTING_SpeakerBrand" );
        /// <summary>
        /// Key: INTERNALROUTING_PresetName
        /// Default value: Preset Name
        /// </summary>
        public static TextKey PresetName => getKey( "INTERNALROUTING_PresetName" );
        /// <summary>
        /// Key: INTERNALROUTING_Revision
        /// Default value: Revision
        /// </summary>
        public static TextKey Revision => getKey( "INTERNALROUTING_Revision" );
        /// <summary>
        /// Key: INTERNALROUTING_ApplicationNotes
        /// Default value: Application Notes
        /// </summary>
        public static TextKey ApplicationNotes => getKey( "INTERNALROUTING_ApplicationNotes" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerModel
        /// Default value: Speaker Model
        /// </summary>
        public static TextKey SpeakerModel => getKey( "INTERNALROUTING_SpeakerModel" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerApplication
        /// Default value: Speaker Application
        /// </summary>
        public static TextKey SpeakerApplication => getKey( "INTERNALROUTING_SpeakerApplication" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerDescription
        /// Default value: Speaker Description
        /// </summary>
        public static TextKey SpeakerDescription => getKey( "INTERNALROUTING_SpeakerDescription" );
        /// <summary>
        /// Key: SPEAKER_SpeakerNote
        /// Default value: Speaker Note
        /// </summary>
        public static TextKey SpeakerNote => getKey( "SPEAKER_SpeakerNote" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerFamily
        /// Default value: Speaker Family
        /// </summary>
        public static TextKey SpeakerFamily => getKey( "INTERNALROUTING_SpeakerFamily" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerWays
        /// Default value: Speaker Ways
        /// </summary>
        public static TextKey SpeakerWays => getKey( "INTERNALROUTING_SpeakerWays" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakersModel
        /// Default value: Speakers' List
        /// </summary>
        public static TextKey SpeakersModel => getKey( "INTERNALROUTING_SpeakersModel" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerWaysType
        /// Default value: Speaker Ways' Type
        /// </summary>
        public static TextKey SpeakerWaysType => getKey( "INTERNALROUTING_SpeakerWaysType" );
        /// <summary>
        /// Key: INTERNALROUTING_SpeakerLibraryFiltersHeader
        /// Default value: Speaker Library Filters
        /// </summary>
        public static TextKey SpeakerLibraryFiltersHeader => getKey( "INTERNALROUTING_SpeakerLibraryFiltersHeader" );
        /// <summary>
        /// Key: INTERNALROUTING_ShowOnlySnappable
        /// Default value: Show Only Snappable
        /// </summary>
        public static TextKey ShowOnlySnappable => getKey( "INTERNALROUTING_ShowOnlySnappable" );
        /// <summary>
        /// Key: INTERNALROUTING_Join
        /// Default value: Join
        /// </summary>
        public static TextKey Join => getKey( "INTERNALROUTING_Join" );
        /// <summary>
        /// Key: INTERNALROUTING_Bridge
        /// Default value: Bridge
        /// </summary>
        public static TextKey Bridge => getKey( "INTERNALROUTING_Bridge" );
        /// <summary>
        /// Key: INTERNALROUTING_Unbridge
        /// Default value: Unbridge
        /// </summary>
        public static TextKey Unbridge => getKey( "INTERNALROUTING_Unbridge" );
        /// <summary>
        /// Key: INTERNALROUTING_Split
        /// Default value: Split
        /// </summary>
        public static TextKey Split => getKey( "INTERNALROUTING_Split" );
        /// <summary>
        /// Key: INTERNALROUTING_SplitOrReset
        /// Default value: Split / Reset
        /// </summary>
        public static TextKey SplitOrReset => getKey( "INTERNALROUTING_SplitOrReset" );
        /// <summary>
        /// Key: SCHEME_InputRouting
        /// Default value: Input Routing
        /// </summary>
        public static TextKey InputRouting => getKey( "SCHEME_InputRouting" );
        /// <summary>
        /// Key: Load_Monitor
        /// Default value: Load monitor
        /// </summary>
        public static TextKey LoadMonitor => getKey( "Load_Monitor" );
        /// <summary>
        /// Key: SCHEME_DampingControl
        /// Default value: Damping Control
        /// </summary>
        public static TextKey DampingControl => getKey( "SCHEME_DampingControl" );
        /// <summary>
        /// Key: BACKUP_ToneMode
        /// Default value: TONE
        /// </summary>
        public static TextKey BackupTone => getKey( "BACKUP_ToneMode" );
        /// <summary>
        /// Key: BACKUP_AuxInput
        /// Default value: AUX INPUT
        /// </summary>
        public static TextKey BackupAuxInput => getKey( "BACKUP_AuxInput" );
        /// <summary>
        /// Key: TEXT_AnalogAuxInputs
        /// Default value: Analog AUX inputs
        /// </summary>
        public static TextKey AnalogAuxInputs => getKey( "TEXT_AnalogAuxInputs" );
        /// <summary>
        /// Key: BACKUP_SourceSelection
        /// Default value: SOURCE SELECTION
        /// </summary>
        public static TextKey BackupSource => getKey( "BACKUP_SourceSelection" );
        /// <summary>
        /// Key: BACKUP_PhysicalIn
        /// Default value: PHYSICAL IN
        /// </summary>
        public static TextKey PhysicalIn => getKey( "BACKUP_PhysicalIn" );
        /// <summary>
        /// Key: BACKUP_MonoMix
        /// Default value: MONO MIX
        /// </summary>
        public static TextKey MonoMix => getKey( "BACKUP_MonoMix" );
        /// <summary>
        /// Key: DANTEROUTE_OutputCurrent
        /// Default value: Output Current
        /// </summary>
        public static TextKey OutputCurrent => getKey( "DANTEROUTE_OutputCurrent" );
        /// <summary>
        /// Key: DANTEROUTE_OutputVoltage
        /// Default value: Output Voltage
        /// </summary>
        public static TextKey OutputVoltage => getKey( "DANTEROUTE_OutputVoltage" );
        /// <summary>
        /// Key: BACKUP_AmplifierSettings
        /// Default value: Amplifier settings
        /// </summary>
        public static TextKey BackupAmplifierSettings => getKey( "BACKUP_AmplifierSettings" );
        /// <summary>
        /// Key: BACKUP_ActiveSource
        /// Default value: ACTIVE
        /// </summary>
        public static TextKey BackupActive => getKey( "BACKUP_ActiveSource" );
        /// <summary>
        /// Key: FIRMWARE_Version
        /// Default value: Firmware Version
        /// </summary>
        public static TextKey FirmwareVersion => getKey( "FIRMWARE_Version" );
        /// <summary>
        /// Key: DNS
        /// Default value: DNS
        /// </summary>
        public static TextKey DNS => getKey( "DNS" );
        /// <summary>
        /// Key: NTP
        /// Default value: NTP
        /// </summary>
        public static TextKey NTP => getKey( "NTP" );
        /// <summary>
        /// Key: DIAGNOSIS_POWERSUPPLY_TEMP
        /// Default value: Power Supply Temp.
        /// </summary>
        public static TextKey DiagnosisPowerSupplyTemp => getKey( "DIAGNOSIS_POWERSUPPLY_TEMP" );
        /// <summary>
        /// Key: DIAGNOSIS_CHANNEL_TEMP
        /// Default value: Channel Temp
        /// </summary>
        public static TextKey DiagnosisChannelTemp => getKey( "DIAGNOSIS_CHANNEL_TEMP" );
        /// <summary>
        /// Key: DIAGNOSIS_FAN_STATUS
        /// Default value: Fan Status
        /// </summary>
        public static TextKey DiagnosisFanStatus => getKey( "DIAGNOSIS_FAN_STATUS" );
        /// <summary>
        /// Key: DIAGNOSIS_PROTECTION
        /// Default value: {0} Protection
        /// </summary>
        public static TextKey DiagnosisProtection => getKey( "DIAGNOSIS_PROTECTION" );
        /// <summary>
        /// Key: DIAGNOSIS_HW_FAULT
        /// Default value: {0} HW Fault
        /// </summary>
        public static TextKey DiagnosisHwFault => getKey( "DIAGNOSIS_HW_FAULT" );
        /// <summary>
        /// Key: DIAGNOSIS_MAINS_STATUS
        /// Default value: Mains Status
        /// </summary>
        public static TextKey DiagnosisMainsStatus => getKey( "DIAGNOSIS_MAINS_STATUS" );
        /// <summary>
        /// Key: DIAGNOSIS_LOW_LOAD_PROTECTION
        /// Default value: Low Load Protection ON {0}
        /// </summary>
        public static TextKey DiagnosisLowLoadProtection => getKey( "DIAGNOSIS_LOW_LOAD_PROTECTION" );
        /// <summary>
        /// Key: TEXT_SSID
        /// Default value: SSID
        /// </summary>
        public static TextKey SSID => getKey( "TEXT_SSID" );
        /// <summary>
        /// Key: TEXT_Scheme
        /// Default value: Scheme
        /// </summary>
        public static TextKey TEXT_Scheme => getKey( "TEXT_Scheme" );
        /// <summary>
        /// Key: DANTEROUTING_Matrix
        /// Default value: Matrix
        /// </summary>
        public static TextKey DANTEROUTING_Matrix => getKey( "DANTEROUTING_Matrix" );
        /// <summary>
        /// Key: TEXT_SpeakerEq
        /// Default value: Speaker Eq
        /// </summary>
        public static TextKey TEXT_SpeakerEq => getKey( "TEXT_SpeakerEq" );
        /// <summary>
        /// Key: TEXT_AdvEq
        /// Default value: Adv Eq
        /// </summary>
        public static TextKey TEXT_AdvEq => getKey( "TEXT_AdvEq" );
        /// <summary>
        /// Key: TEXT_UserBlock
        /// Default value: User Block
        /// </summary>
        public static TextKey TEXT_UserBlock => getKey( "TEXT_UserBlock" );
        /// <summary>
        /// Key: TEXT_UserEq
        /// Default value: User Eq
        /// </summary>
        public static TextKey TEXT_UserEq => getKey( "TEXT_UserEq" );
        /// <summary>
        /// Key: TEXT_Ways
        /// Default value: Ways
        /// </summary>
        public static TextKey TEXT_Ways => getKey( "TEXT_Ways" );
        /// <summary>
        /// Key: TEXT_Band
        /// Default value: Band
        /// </summary>
        public static TextKey Band => getKey( "TEXT_Band" );
        /// <summary>
        /// Key: TEXT_Security
        /// Default value: Security
        /// </summary>
        public static TextKey Security => getKey( "TEXT_Security" );
        /// <summary>
        /// Key: WIFIREGION
        /// Default value: WiFi region
        /// </summary>
        public static TextKey WifiRegion => getKey( "WIFIREGION" );
        /// <summary>
        /// Key: LANCONFIG
        /// Default value: LAN
        /// </summary>
        public static TextKey LanConfig => getKey( "LANCONFIG" );
        /// <summary>
        /// Key: ENERGYSAVECONFIG
        /// Default value: ENERGY SAVE CONFIGURATION
        /// </summary>
        public static TextKey EnergySaveConfig => getKey( "ENERGYSAVECONFIG" );
        /// <summary>
        /// Key: ENERGYSAVE_Threshold
        /// Default value: ACTIVATION THRESHOLD
        /// </summary>
        public static TextKey EnergySaveActivationThreshold => getKey( "ENERGYSAVE_Threshold" );
        /// <summary>
        /// Key: ENERGYSAVE_Time
        /// Default value: ACTIVATION TIME
        /// </summary>
        public static TextKey EnergySaveActivationTime => getKey( "ENERGYSAVE_Time" );
        /// <summary>
        /// Key: ENERGYSAVE_FilterEnable
        /// Default value: USE FILTERED SIGNAL
        /// </summary>
        public static TextKey EnergySaveFilterEnable => getKey( "ENERGYSAVE_FilterEnable" );
        /// <summary>
        /// Key: ENERGYSAVE_FilterFrequency
        /// Default value: FILTER FREQUENCY
        /// </summary>
        public static TextKey EnergySaveFilterFrequency => getKey( "ENERGYSAVE_FilterFrequency" );
        /// <summary>
        /// Key: ENERGYSAVE_Modules
        /// Default value: MODULES
        /// </summary>
        public static TextKey EnergySaveModules => getKey( "ENERGYSAVE_Modules" );
        /// <summary>
        /// Key: ENERGYSAVE_ModuleActive
        /// Default value: ACTIVE
        /// </summary>
        public static TextKey EnergySaveModuleActive => getKey( "ENERGYSAVE_ModuleActive" );
        /// <summary>
        /// Key: ADDRESSINGMODE
        /// Default value: ADDRESSING MODE
        /// </summary>
        public static TextKey AddressingMode => getKey( "ADDRESSINGMODE" );
        /// <summary>
        /// Key: WIFI_Hotspot
        /// Default value: Hotspot
        /// </summary>
        public static TextKey WIFIHotspot => getKey( "WIFI_Hotspot" );
        /// <summary>
        /// Key: TEXT_WiFi
        /// Default value: WiFi
        /// </summary>
        public static TextKey WIFI => getKey( "TEXT_WiFi" );
        /// <summary>
        /// Key: PASSWORD_NOT_MATCHING
        /// Default value: Password Not Matching
        /// </summary>
        public static TextKey PasswordNotMatching => getKey( "PASSWORD_NOT_MATCHING" );
        /// <summary>
        /// Key: IP_CHANGING
        /// Default value: IP address is being changed or system is on standby. Please wait
        /// </summary>
        public static TextKey IPChanging => getKey( "IP_CHANGING" );
        /// <summary>
        /// Key: INVALID_WIFI_CHANNEL_SELECTED
        /// Default value: Invalid Wi-Fi channel selected for the current Wi-Fi region
        /// </summary>
        public static TextKey InvalidWifiChannelSelected => getKey( "INVALID_WIFI_CHANNEL_SELECTED" );
        /// <summary>
        /// Key: WIFI_TOOLTIP
        /// Default value: ATTENTION: Restart of the Wi-Fi
        ///is required for the changes to take effect
        /// </summary>
        public static TextKey WifiTooltip => getKey( "WIFI_TOOLTIP" );
        /// <summary>
        /// Key: INVALID_PASSWORD_LENGTH
        /// Default value: Invalid Password Length
        /// </summary>
        public static TextKey InvalidPasswordLength => getKey( "INVALID_PASSWORD_LENGTH" );
        /// <summary>
        /// Key: IP_NOT_IN_SUBNET
        /// Default value: IP not in the subnet
        /// </summary>
        public static TextKey IpNotInSubnet => getKey( "IP_NOT_IN_SUBNET" );
        /// <summary>
        /// Key: TEXT_MayNotControlInSubnet
        /// Default value: You may not control the device anymore because it is not in Station subnet
        /// </summary>
        public static TextKey MayNotControlInSubnet => getKey( "TEXT_MayNotControlInSubnet" );
        /// <summary>
        /// Key: TEXT_NetAudioWillBeInterrupted
        /// Default value: The network audio will be interrupted and the amplifier will be turned in standby for 10s
        /// </summary>
        public static TextKey NetAudioWillBeInterrupted => getKey( "TEXT_NetAudioWillBeInterrupted" );
        /// <summary>
        /// Key: LOCKING_InvalidPasswordTitle
        /// Default value: Invalid Password
        /// </summary>
        public static TextKey LockingInvalidPasswordTitle => getKey( "LOCKING_InvalidPasswordTitle" );
        /// <summary>
        /// Key: LOCKING_InvalidPasswordMessage
        /// Default value: The password is incorrect.
        /// Please try again.
        /// </summary>
        public static TextKey LockingInvalidPasswordMessage => getKey( "LOCKING_InvalidPasswordMessage" );
        /// <summary>
        /// Key: LOCKING_LockUnlock
        /// Default value: Lock / Unlock
        /// </summary>
        public static TextKey LockingLockUnlock => getKey( "LOCKING_LockUnlock" );
        /// <summary>
        /// Key: LOCKING_All
        /// Default value: ALL
        /// </summary>
        public static TextKey LockingAll => getKey( "LOCKING_All" );
        /// <summary>
        /// Key: SPEAKER_SpeakerNotSelected
        /// Default value: Select a speaker from the library as a starting point before setting way details.
        /// </summary>
        public static TextKey SpeakerNotSelected => getKey( "SPEAKER_SpeakerNotSelected" );
        /// <summary>
        /// Key: SPEAKER_SpeakerNotSelectedTitle
        /// Default value: No Speakers Selected
        /// </summary>
        public static TextKey SpeakerNotSelectedTitle => getKey( "SPEAKER_SpeakerNotSelectedTitle" );
        /// <summary>
        /// Key: SPEAKER_SpeakerSelectedMoreThanOne
        /// Default value: Select only one speaker from the library.
        /// Selecting a parent speaker coincides with the reset function
        /// of all its selected children
        /// </summary>
        public static TextKey SpeakerSelectedMoreThanOne => getKey( "SPEAKER_SpeakerSelectedMoreThanOne" );
        /// <summary>
        /// Key: SPEAKER_SpeakerSelectedMoreThanOneTitle
        /// Default value: Multiple Speakers Selected
        /// </summary>
        public static TextKey SpeakerSelectedMoreThanOneTitle => getKey( "SPEAKER_SpeakerSelectedMoreThanOneTitle" );
        /// <summary>
        /// Key: SPEAKER_DeletingDefaulSpeakertPreset
        /// Default value: The speaker preset is not removable
        /// </summary>
        public static TextKey SpeakerDeletingDefaulSpeakertPreset => getKey( "SPEAKER_DeletingDefaulSpeakertPreset" );
        /// <summary>
        /// Key: SPEAKER_SpeakerPresetSaveOverwrite
        /// Default value: The speaker preset already exists.
        /// Items that do not match the existing name
        /// will be removed. Proceed?
        /// </summary>
        public static TextKey SpeakerPresetSaveOverwrite => getKey( "SPEAKER_SpeakerPresetSaveOverwrite" );
        /// <summary>
        /// Key: SPEAKER_SpeakerPresetSaveErrorTitle
        /// Default value: Error
        /// </summary>
        public static TextKey SpeakerPresetSaveErrorTitle => getKey( "SPEAKER_SpeakerPresetSaveErrorTitle" );
        /// <summary>
        /// Key: SPEAKER_SpeakerPresetSaveError
        /// Default value: It was not possible to open the speaker preset, please retry
        /// </summary>
        public static TextKey SpeakerPresetSaveError => getKey( "SPEAKER_SpeakerPresetSaveError" );
        /// <summary>
        /// Key: SPEAKER_SpeakerPresetSaveErrorFilePathTooLong
        /// Default value: Error, file path too long
        /// </summary>
        public static TextKey SpeakerPresetSaveErrorFilePathTooLong => getKey( "SPEAKER_SpeakerPresetSaveErrorFilePathTooLong" );
        /// <summary>
        /// Key: SPEAKER_SpeakerPresetManufacturerError
        /// Default value: Please open and edit details in the Speaker Preset, then save modifications
        /// </summary>
        public static TextKey SpeakerPresetManufacturerError => getKey( "SPEAKER_SpeakerPresetManufacturerError" );
        /// <summary>
        /// Key: SPEAKER_SpeakerPresetSaveConfirm
        /// Default value: Preset saved
        /// </summary>
        public static TextKey SpeakerPresetSaveConfirm => getKey( "SPEAKER_SpeakerPresetSaveConfirm" );
        /// <summary>
        /// Key: SPEAKER_ActiveSpeakerPresetDeleteConfirmTitle
        /// Default value: Deleting Active Speaker Preset
        /// </summary>
        public static TextKey ActiveSpeakerPresetDeleteConfirmTitle => getKey( "SPEAKER_ActiveSpeakerPresetDeleteConfirmTitle" );
        /// <summary>
        /// Key: SPEAKER_ActiveSpeakerPresetDeleteConfirm
        /// Default value: Delete the active speaker preset?
        /// </summary>
        public static TextKey ActiveSpeakerPresetDeleteConfirm => getKey( "SPEAKER_ActiveSpeakerPresetDeleteConfirm" );
        /// <summary>
        /// Key: SPEAKER_SpeakerWaysNoStatusLoaded
        /// Default value: Speaker ways status not loaded please retry.
        /// </summary>
        public static TextKey SpeakerWaysNoStatusLoaded => getKey( "SPEAKER_SpeakerWaysNoStatusLoaded" );
        /// <summary>
        /// Key: SPEAKER_DeletingDefaulSpeakertPresetTitle
        /// Default value: The speaker preset error
        /// </summary>
        public static TextKey SpeakerDeletingDefaulSpeakertPresetTitle => getKey( "SPEAKER_DeletingDefaulSpeakertPresetTitle" );
        /// <summary>
        /// Key: OVERVIEW_LinkState
        /// Default value: Link State
        /// </summary>
        public static TextKey LinkState => getKey( "OVERVIEW_LinkState" );
        /// <summary>
        /// Key: OVERVIEW_FeaturesTooltip
        /// Default value: This is a static list of features available.
        /// But features states can be set easily and dynamically throughout Garsalin's S.W.
        /// </summary>
        public static TextKey FeaturesTooltip => getKey( "OVERVIEW_FeaturesTooltip" );
        /// <summary>
        /// Key: OVERVIEW_SpeakerConfigurationTooltip
        /// Default value: Configuration applied lastly on this amplifier
        /// </summary>
        public static TextKey SpeakerConfigurationTooltip => getKey( "OVERVIEW_SpeakerConfigurationTooltip" );
        /// <summary>
        /// Key: OVERVIEW_PresetLockingTooltip
        /// Default value: Speaker identification is advised in order for different controller to store and restore quickly speakers settings.  Inject your brand and model or select them from library search box.
        /// </summary>
        public static TextKey PresetLockingTooltip => getKey( "OVERVIEW_PresetLockingTooltip" );
        /// <summary>
        /// Key: SPEAKER_SaveSpeakerSettings
        /// Default value: SAVE THE CURRENT SETTING
        /// </summary>
        public static TextKey SaveSpeakerSettings => getKey( "SPEAKER_SaveSpeakerSettings" );
        /// <summary>
        /// Key: SPEAKER_LoadSpeakerSettings
        /// Default value: LOAD THE SELECTED SETTING
        /// </summary>
        public static TextKey LoadSpeakerSettings => getKey( "SPEAKER_LoadSpeakerSettings" );
        /// <summary>
        /// Key: SPEAKER_OpenSpeakerFolder
        /// Default value: OPEN SPEAKER LIBRARY FOLDER
        /// </summary>
        public static TextKey OpenSpeakerFolder => getKey( "SPEAKER_OpenSpeakerFolder" );
        /// <summary>
        /// Key: SPEAKER_DeleteFromLibrary
        /// Default value: REMOVE SETTING FROM LIBRARY
        /// </summary>
        public static TextKey DeleteFromLibrary => getKey( "SPEAKER_DeleteFromLibrary" );
        /// <summary>
        /// Key: SPEAKER_EditModelDetails
        /// Default value: EDIT MODEL INFO
        /// </summary>
        public static TextKey EditModelDetails => getKey( "SPEAKER_EditModelDetails" );
        /// <summary>
        /// Key: SPEAKER_EditSpeakerNote
        /// Default value: EDIT PRESET NOTE
        /// </summary>
        public static TextKey EditSpeakerNote => getKey( "SPEAKER_EditSpeakerNote" );
        /// <summary>
        /// Key: SPEAKER_EditWayDetails
        /// Default value: EDIT WAY INFO
        /// </summary>
        public static TextKey EditWayDetails => getKey( "SPEAKER_EditWayDetails" );
        /// <summary>
        /// Key: SPEAKER_OverlayWayDescriptionLabel
        /// Default value: Way Description
        /// </summary>
        public static TextKey OverlayWayDescriptionLabel => getKey( "SPEAKER_OverlayWayDescriptionLabel" );
        /// <summary>
        /// Key: SPEAKER_OverlayTitleWayDetails
        /// Default value: Way Details
        /// </summary>
        public static TextKey OverlayTitleWayDetails => getKey( "SPEAKER_OverlayTitleWayDetails" );
        /// <summary>
        /// Key: SPEAKER_OverlayTitleSpeakerDetails
        /// Default value: Speaker Details
        /// </summary>
        public static TextKey OverlayTitleSpeakerDetails => getKey( "SPEAKER_OverlayTitleSpeakerDetails" );
        /// <summary>
        /// Key: SPEAKER_OverlaySpeakerModelLabel
        /// Default value: Speaker Model
        /// </summary>
        public static TextKey OverlaySpeakerModelLabel => getKey( "SPEAKER_OverlaySpeakerModelLabel" );
        /// <summary>
        /// Key: SPEAKER_OverlaySpeakerApplicationLabel
        /// Default value: Speaker Application
        /// </summary>
        public static TextKey OverlaySpeakerApplicationLabel => getKey( "SPEAKER_OverlaySpeakerApplicationLabel" );
        /// <summary>
        /// Key: SPEAKER_OverlaySpeakerTypeLabel
        /// Default value: Speaker Type
        /// </summary>
        public static TextKey OverlaySpeakerTypeLabel => getKey( "SPEAKER_OverlaySpeakerTypeLabel" );
        /// <summary>
        /// Key: SPEAKER_OverlaySpeakerBrandLabel
        /// Default value: Speaker Brand
        /// </summary>
        public static TextKey OverlaySpeakerBrandLabel => getKey( "SPEAKER_OverlaySpeakerBrandLabel" );
        /// <summary>
        /// Key: SPEAKER_OverlaySpeakerFamilyLabel
        /// Default value: Speaker Family
        /// </summary>
        public static TextKey OverlaySpeakerFamilyLabel => getKey( "SPEAKER_OverlaySpeakerFamilyLabel" );
        /// <summary>
        /// Key: SPEAKER_OverlaySpeakerDescriptionLabel
        /// Default value: Speaker Description
        /// </summary>
        public static TextKey OverlaySpeakerDescriptionLabel => getKey( "SPEAKER_OverlaySpeakerDescriptionLabel" );
        /// <summary>
        /// Key: INTERNALROUTING_WaysDescription
        /// Default value: Select a Way to show routing selections
        /// </summary>
        public static TextKey WaysDescription => getKey( "INTERNALROUTING_WaysDescription" );
        /// <summary>
        /// Key: INTERNALROUTING_Speaker
        /// Default value: Speaker: {0}
        /// </summary>
        public static TextKey Speaker => getKey( "INTERNALROUTING_Speaker" );
        /// <summary>
        /// Key: INTERNALROUTING_Way
        /// Default value: Way: {0}
        /// </summary>
        public static TextKey Way => getKey( "INTERNALROUTING_Way" );
        /// <summary>
        /// Key: INTERNALROUTING_CurrentPreset
        /// Default value: Current Preset: {0}
        /// </summary>
        public static TextKey CurrentPreset => getKey( "INTERNALROUTING_CurrentPreset" );
        /// <summary>
        /// Key: INTERNALROUTING_PresetToLoad
        /// Default value: Preset To Load: {0}
        /// </summary>
        public static TextKey PresetToLoad => getKey( "INTERNALROUTING_PresetToLoad" );
        /// <summary>
        /// Key: INTERNALROUTING_SelPresDetails
        /// Default value: Way: {0}
        ///Current Preset: {1}
        ///Preset To Load: {2}
        /// </summary>
        public static TextKey SelPresDetails => getKey( "INTERNALROUTING_SelPresDetails" );
        /// <summary>
        /// Key: INTERNALROUTING_VisibleQuestion
        /// Default value: Set as visible?
        /// </summary>
        public static TextKey VisibleQuestion => getKey( "INTERNALROUTING_VisibleQuestion" );
        /// <summary>
        /// Key: INTERNALROUTING_AmplifierConnected
        /// Default value: Amplifier connected
        /// </summary>
        public static TextKey AmplifierConnected => getKey( "INTERNALROUTING_AmplifierConnected" );
        /// <summary>
        /// Key: INTERNALROUTING_OutputConfig
        /// Default value: Output Configuration
        /// </summary>
        public static TextKey OutputConfig => getKey( "INTERNALROUTING_OutputConfig" );
        /// <summary>
        /// Key: INTERNALROUTING_PhysicalOutputs
        /// Default value: Physical Outputs
        /// </summary>
        public static TextKey PhysicalOutputs => getKey( "INTERNALROUTING_PhysicalOutputs" );
        /// <summary>
        /// Key: LATENCY_K_STYLE
        /// Default value: K-Style
        /// </summary>
        public static TextKey LatencyKStyle => getKey( "LATENCY_K_STYLE" );
        /// <summary>
        /// Key: STANDBY
        /// Default value: Standby
        /// </summary>
        public static TextKey Standby => getKey( "STANDBY" );
        /// <summary>
        /// Key: LATENCY_COMPENSATION
        /// Default value: Latency Compensation
        /// </summary>
        public static TextKey LatencyCompensation => getKey( "LATENCY_COMPENSATION" );
        /// <summary>
        /// Key: SPEAKER_ASSIGNED_TO_GROUP_OR_ZONE_ERROR
        /// Default value: Speaker assigned to a group or zones, we can't change at runtime
        /// </summary>
        public static TextKey SpeakerAssignedToGroupOrZoneError => getKey( "SPEAKER_ASSIGNED_TO_GROUP_OR_ZONE_ERROR" );
        /// <summary>
        /// Key: SPEAKER_ASSIGNED_TO_GROUP_OR_ZONE_ERROR_TITLE
        /// Default value: Error
        /// </summary>
        public static TextKey SpeakerAssignedToGroupOrZoneErrorTitle => getKey( "SPEAKER_ASSIGNED_TO_GROUP_OR_ZONE_ERROR_TITLE" );
        /// <summary>
        /// Key: SPEAKER_InvalidCharacterModel
        /// Default value: Speaker model name can only contain alphanumeric characters.
        /// </summary>
        public static TextKey SpeakerInvalidCharacterModel => getKey( "SPEAKER_InvalidCharacterModel" );
        /// <summary>
        /// Key: SPEAKER_InvalidCharacterApplication
        /// Default value: Speaker application name can only contain alphanumeric characters.
        /// </summary>
        public static TextKey SpeakerInvalidCharacterApplication => getKey( "SPEAKER_InvalidCharacterApplication" );
        /// <summary>
        /// Key: SPEAKER_InvalidCharacterBrand
        /// Default value: Speaker brand name can only contain alphanumeric characters.
        /// </summary>
        public static TextKey SpeakerInvalidCharacterBrand => getKey( "SPEAKER_InvalidCharacterBrand" );
        /// <summary>
        /// Key: SPEAKER_InvalidCharacterFamily
        /// Default value: Speaker family name can only contain alphanumeric characters.
        /// </summary>
        public static TextKey SpeakerInvalidCharacterFamily => getKey( "SPEAKER_InvalidCharacterFamily" );
        /// <summary>
        /// Key: SPEAKER_InvalidCharacterWay
        /// Default value: Way name can only contain alphanumeric characters.
        /// </summary>
        public static TextKey SpeakerInvalidCharacterWay => getKey( "SPEAKER_InvalidCharacterWay" );
        /// <summary>
        /// Key: SPEAKER_ExternalGain
        /// Default value: External Gain [dB]
        /// </summary>
        public static TextKey ExternalGain => getKey( "SPEAKER_ExternalGain" );
        /// <summary>
        /// Key: DANTEROUTING_SourceSelection
        /// Default value: Source Selection
        /// </summary>
        public static TextKey DanteRouting_SourceSelection => getKey( "DANTEROUTING_SourceSelection" );
        /// <summary>
        /// Key: DANTEROUTING_Matrix
        /// Default value: Matrix
        /// </summary>
        public static TextKey DanteRouting_Matrix => getKey( "DANTEROUTING_Matrix" );
        /// <summary>
        /// Key: DANTEROUTING_None
        /// Default value: None
        /// </summary>
        public static TextKey DanteRouting_None => getKey( "DANTEROUTING_None" );
        /// <summary>
        /// Key: DANTEROUTING_Out
        /// Default value: OUT
        /// </summary>
        public static TextKey DanteRouting_Out => getKey( "DANTEROUTING_Out" );
        /// <summary>
        /// Key: GREYBOX_AmpGain
        /// Default value: Amp. Gain
        /// </summary>
        public static TextKey GreyBox_AmpGain => getKey( "GREYBOX_AmpGain" );
        /// <summary>
        /// Key: GREYBOX_AmpPower
        /// Default value: Amp. Power
        /// </summary>
        public static TextKey GreyBox_AmpPower => getKey( "GREYBOX_AmpPower" );
        /// <summary>
        /// Key: GREYBOX_Impedence
        /// Default value: Impedance
        /// </summary>
        public static TextKey GreyBox_Impedence => getKey( "GREYBOX_Impedence" );
        /// <summary>
        /// Key: GREYBOX_AmpMaxVolt
        /// Default value: Amp. Max Volt.
        /// </summary>
        public static TextKey GreyBox_AmpMaxVolt => getKey( "GREYBOX_AmpMaxVolt" );

        /// <summary>
        /// Key: GREYBOX_ListenerDistance
        /// Default value: Listener Distance
        /// </summary>
        public static TextKey GreyBox_ListenerDistance => getKey( "GREYBOX_ListenerDistance" );
        /// <summary>
        /// Key: GREYBOX_HPFilterFreq
        /// Default value: HPF freq.
        /// </summary>
        public static TextKey GREYBOX_HPFilterFreq => getKey( "GREYBOX_HPFilterFreq" );
        /// <summary>
        /// Key: GREYBOXNOTE_gainAdvEQDescription
        /// Default value: Gain description on the Greybox Advanced Eq
        /// </summary>
        public static TextKey GreyBox_GainDesc => getKey( "GREYBOXNOTE_gainAdvEQDescription" );
        /// <summary>
        /// Key: GREYBOXNOTE_peakingSpkEQDescription
        /// Default value: Peaking description on the Greybox Speaker Eq
        /// </summary>
        public static TextKey GreyBox_PeakingDesc => getKey( "GREYBOXNOTE_peakingSpkEQDescription" );
        /// <summary>
        /// Key: GREYBOX_AmplifierType
        /// Default value: Amplifier Type
        /// </summary>
        public static TextKey Greybox_AmplifierType => getKey( "GREYBOX_AmplifierType" );
        
        /// <summary>
        /// Key: GREYBOX_GainConsidered
        /// Default value: Gain considered
        /// </summary>
        public static TextKey Greybox_GainConsidered => getKey( "GREYBOX_GainConsidered" );
        
        /// <summary>
        /// Key: AUDIOFILES_DeviceSettings
        /// Default value: DEVICE STATUS
        /// </summary>
        public static TextKey DeviceSettings => getKey( "AUDIOFILES_DeviceSettings" );
        /// <summary>
        /// Key: AUDIOFILES_FileName
        /// Default value: FILE
        /// </summary>
        public static TextKey FileName => getKey( "AUDIOFILES_FileName" );
        /// <summary>
        /// Key: AUDIOFILES_Duration
        /// Default value: DURATION
        /// </summary>
        public static TextKey Duration => getKey( "AUDIOFILES_Duration" );
        /// <summary>
        /// Key: AUDIOFILES_Size
        /// Default value: SIZE
        /// </summary>
        public static TextKey Size => getKey( "AUDIOFILES_Size" );
        /// <summary>
        /// Key: AUDIOFILES_AudioFiles
        /// Default value: AUDIO FILES
        /// </summary>
        public static TextKey AudioFiles => getKey( "AUDIOFILES_AudioFiles" );
        /// <summary>
        /// Key: AUDIOFILES_NothingUploadedYet
        /// Default value: NOTHING UPLOADED YET
        /// </summary>
        public static TextKey NothingUploadedYet => getKey( "AUDIOFILES_NothingUploadedYet" );
        /// <summary>
        /// Key: AUDIOFILES_AvailableDiskSpace
        /// Default value: AVAILABLE DISK SPACE
        /// </summary>
        public static TextKey AvailableDiskSpace => getKey( "AUDIOFILES_AvailableDiskSpace" );
        /// <summary>
        /// Key: AUDIOFILES_Add
        /// Default value: ADD
        /// </summary>
        public static TextKey Add => getKey( "AUDIOFILES_Add" );

        
        /// <summary>
        /// Key: AUDIOFILES_RemoveAudioFile_BoxTitle
        /// Default value: File removed
        /// </summary>
        public static TextKey RemoveAudioFile_BoxTitle => getKey( "AUDIOFILES_RemoveAudioFile_BoxTitle" );
        /// <summary>
        /// Key: AUDIOFILES_RemoveAudioFile_BoxMessage
        /// Default value: {0} removed. List of audio files refreshed
        /// </summary>
        public static TextKey RemoveAudioFile_BoxMessage => getKey( "AUDIOFILES_RemoveAudioFile_BoxMessage" );
        /// <summary>
        /// Key: AUDIOFILES_Backup
        /// Default value: Backup
        /// </summary>
        public static TextKey Backup => getKey( "AUDIOFILES_Backup" );
        /// <summary>
        /// Key: UPLOAD_Upload
        /// Default value: Upload
        /// </summary>
        public static TextKey Upload => getKey( "UPLOAD_Upload" );

        /// <summary>
        /// Key: UPLOAD_Canceling
        /// Default value: Canceling
        /// </summary>
        public static TextKey Canceling => getKey("UPLOAD_Canceling");

        /// <summary>
        /// Key: BackupComplete_BoxTitle
        /// Default value: Backup Complete
        /// </summary>
        public static TextKey BackupComplete_BoxTitle => getKey( "BackupComplete_BoxTitle" );
        /// <summary>
        /// Key: BackupComplete_BoxMessage
        /// Default value: The backup was saved at {0}
        /// </summary>
        public static TextKey BackupComplete_BoxMessage => getKey( "BackupComplete_BoxMessage" );
        /// <summary>
        /// Key: BackupComplete_Error_BoxTitle
        /// Default value: Error Backing Up
        /// </summary>
        public static TextKey BackupComplete_Error_BoxTitle => getKey( "BackupComplete_Error_BoxTitle" );
        /// <summary>
        /// Key: BackupComplete_Error_BoxMessage
        /// Default value: The files were not saved correctly at {0}
        /// </summary>
        public static TextKey BackupComplete_Error_BoxMessage => getKey( "BackupComplete_Error_BoxMessage" );
        /// <summary>
        /// Key: BACKUP_BackupInProgress
        /// Default value: Backup in Progress
        /// </summary>
        public static TextKey BackupInProgress => getKey( "BACKUP_BackupInProgress" );
        /// <summary>
        /// Key: RESTORE_Restoring
        /// Default value: Restoring
        /// </summary>
        public static TextKey Restoring => getKey( "RESTORE_Restoring" );
        /// <summary>
        /// Key: DEVICE_Offline
        /// Default value: The device is offline
        /// </summary>
        public static TextKey DeviceOffline => getKey( "DEVICE_Offline" );
        /// <summary>
        /// Key: RestoreComplete_Error_BoxTitle
        /// Default value: Error Restoring
        /// </summary>
        public static TextKey RestoreComplete_Error_BoxTitle => getKey( "RestoreComplete_Error_BoxTitle" );
        /// <summary>
        /// Key: RestoreComplete_Error_BoxMessage
        /// Default value: There was a problem restoring the settings.
        /// </summary>
        public static TextKey RestoreComplete_Error_BoxMessage => getKey( "RestoreComplete_Error_BoxMessage" );
        /// <summary>
        /// Key: RestoreComplete_BoxTitle
        /// Default value: Restore Complete
        /// </summary>
        public static TextKey RestoreComplete_BoxTitle => getKey( "RestoreComplete_BoxTitle" );
        /// <summary>
        /// Key: RestoreComplete_BoxMessage
        /// Default value: This view's settings were restored.
        /// </summary>
        public static TextKey RestoreComplete_BoxMessage => getKey( "RestoreComplete_BoxMessage" );
        /// <summary>
        /// Key: TOOLTIP_OnBoardMemory
        /// Default value: On Board Memory: {0} per channel
        /// </summary>
        public static TextKey OnBoardMemory => getKey( "TOOLTIP_OnBoardMemory" );
        /// <summary>
        /// Key: LABEL_Product
        /// Default value: Product
        /// </summary>
        public static TextKey Product => getKey( "LABEL_Product" );
        /// <summary>
        /// Key: LABEL_DanteSettings
        /// Default value: Dante Settings
        /// </summary>
        public static TextKey DanteSettings => getKey( "LABEL_DanteSettings" );
        /// <summary>
        /// Key: LABEL_AES67Settings
        /// Default value: AES67 Settings
        /// </summary>
        public static TextKey AES67Settings => getKey( "LABEL_AES67Settings" );
        /// <summary>
        /// Key: TEXT_SwitchMatrixToSimple_MessageBox_Title
        /// Default value: Errors
        /// </summary>
        public static TextKey SwitchMatrixToSimple_MessageBox_Title => getKey( "TEXT_SwitchMatrixToSimple_MessageBox_Title" );
        /// <summary>
        /// Key: TEXT_SwitchMatrixToSimple_MessageBox_Message
        /// Default value: Switching display to Simple Mode will remove the following routing:
        /// </summary>
        public static TextKey SwitchMatrixToSimple_MessageBox_Message => getKey( "TEXT_SwitchMatrixToSimple_MessageBox_Message" );
        /// <summary>
        /// Key: TEXT_SwitchMatrixToSimple_MessageBox_SubMessage
        /// Default value: Proceed?
        /// </summary>
        public static TextKey SwitchMatrixToSimple_MessageBox_SubMessage => getKey( "TEXT_SwitchMatrixToSimple_MessageBox_SubMessage" );
        /// <summary>
        /// Key: TEXT_SwitchMatrixToSimple_MessageBox_Confirm
        /// Default value: Switch to Simple Mode
        /// </summary>
        public static TextKey SwitchMatrixToSimple_MessageBox_Confirm => getKey( "TEXT_SwitchMatrixToSimple_MessageBox_Confirm" );
        /// <summary>
        /// Key: MATRIXMODE_Simple
        /// Default value: SIMPLE
        /// </summary>
        public static TextKey Simple => getKey( "MATRIXMODE_Simple" );
        /// <summary>
        /// Key: MATRIXMODE_Advanced
        /// Default value: ADVANCED
        /// </summary>
        public static TextKey Advanced => getKey( "MATRIXMODE_Advanced" );
        /// <summary>
        /// Key: LABEL_Network
        /// Default value: NETWORK
        /// </summary>
        public static TextKey Network => getKey( "LABEL_Network" );
        /// <summary>
        /// Key: LABEL_EnergySave
        /// Default value: ENERGY SAVE
        /// </summary>
        public static TextKey EnergySave => getKey( "LABEL_EnergySave" );
        /// <summary>
        /// Key: LABEL_GUIManagement
        /// Default value: GUI MANAGEMENT
        /// </summary>
        public static TextKey GUIManagement => getKey( "LABEL_GUIManagement" );
        /// <summary>
        /// Key: LABEL_PowerConfig
        /// Default value: POWER CONFIG
        /// </summary>
        public static TextKey PowerConfig => getKey( "LABEL_PowerConfig" );
        /// <summary>
        /// Key: LABEL_DanteRouting
        /// Default value: DANTE ROUTING
        /// </summary>
        public static TextKey DanteRouting => getKey( "LABEL_DanteRouting" );
        /// <summary>
        /// Key: LABEL_DanteInfo
        /// Default value: DANTE INFO
        /// </summary>
        public static TextKey DanteInfo => getKey( "LABEL_DanteInfo" );
        /// <summary>
        /// Key: LABEL_DanteConfiguration
        /// Default value: DANTE CONFIGURATION
        /// </summary>
        public static TextKey DanteConfiguration => getKey( "LABEL_DanteConfiguration" );
        /// <summary>
        /// Key: LABEL_AudinateVersion
        /// Default value: AUDINATE VERSION
        /// </summary>
        public static TextKey AudinateVersion => getKey( "LABEL_AudinateVersion" );
        /// <summary>
        /// Key: LABEL_DanteName
        /// Default value: DANTE NAME
        /// </summary>
        public static TextKey DanteName => getKey( "LABEL_DanteName" );
        /// <summary>
        /// Key: MSG_DanteUpdateFailed
        /// Default value: Dante Update Failed
        /// </summary>
        public static TextKey DanteUpdateFailed => getKey( "MSG_DanteUpdateFailed" );
        /// <summary>
        /// Key: ConfigureProcessing
        /// Default value: Configure {0}-Processing
        /// </summary>
        public static TextKey ConfigureProcessing => getKey( "ConfigureProcessing" );
        /// <summary>
        /// Key: AddDynamicEQ
        /// Default value: Add Dynamic EQ ({0}/{1})
        /// </summary>
        public static TextKey AddDynamicEQ => getKey( "AddDynamicEQ" );
        /// <summary>
        /// Key: AddTruePowerLimiter
        /// Default value: Add True Power Limiter ({0}/{1})
        /// </summary>
        public static TextKey AddTruePowerLimiter => getKey( "AddTruePowerLimiter" );
        /// <summary>
        /// Key: AddCurrentLimiter
        /// Default value: Add Current Limiter ({0}/{1})
        /// </summary>
        public static TextKey AddCurrentLimiter => getKey( "AddCurrentLimiter" );
        /// <summary>
        /// Key: Generic
        /// Default value: Generic
        /// </summary>
        public static TextKey Generic => getKey( "Generic" );
        /// <summary>
        /// Key: HFRMS
        /// Default value: HF RMS
        /// </summary>
        public static TextKey HFRMS => getKey( "HFRMS" );
        /// <summary>
        /// Key: ForPassive2WayDesign
        /// Default value: For passive 2 way design
        /// </summary>
        public static TextKey ForPassive2WayDesign => getKey( "ForPassive2WayDesign" );
        /// <summary>
        /// Key: HFPeak
        /// Default value: HF Peak
        /// </summary>
        public static TextKey HFPeak => getKey( "HFPeak" );
        /// <summary>
        /// Key: LFExcursionControl
        /// Default value: LF Excursion Control
        /// </summary>
        public static TextKey LFExcursionControl => getKey( "LFExcursionControl" );
        /// <summary>
        /// Key: ForVentedDesign
        /// Default value: For vented design
        /// </summary>
        public static TextKey ForVentedDesign => getKey( "ForVentedDesign" );
        /// <summary>
        /// Key: CalculateRMSPeakAndClip
        /// Default value: Calculate RMS, Peak and Clip
        /// </summary>
        public static TextKey CalculateRMSPeakAndClip => getKey( "CalculateRMSPeakAndClip" );
        /// <summary>
        /// Key: Wizards
        /// Default value: Wizards
        /// </summary>
        public static TextKey Wizards => getKey( "Wizards" );
        /// <summary>
        /// Key: LimiterCalculator
        /// Default value: Limiter calculator
        /// </summary>
        public static TextKey LimiterCalculator => getKey( "LimiterCalculator" );
        /// <summary>
        /// Key: LoudspeakerData
        /// Default value: Loudspeaker Data
        /// </summary>
        public static TextKey LoudspeakerData => getKey( "LoudspeakerData" );
        /// <summary>
        /// Key: AESPowerAndImpedance
        /// Default value: AES Power and Impedance
        /// </summary>
        public static TextKey AESPowerAndImpedance => getKey( "AESPowerAndImpedance" );
        /// <summary>
        /// Key: OperatingBandwidth
        /// Default value: Operating Bandwidth
        /// </summary>
        public static TextKey OperatingBandwidth => getKey( "OperatingBandwidth" );
        /// <summary>
        /// Key: FineTuning
        /// Default value: Fine Tuning
        /// </summary>
        public static TextKey FineTuning => getKey( "FineTuning" );
        /// <summary>
        /// Key: Fast
        /// Default value: Fast
        /// </summary>
        public static TextKey Fast => getKey( "Fast" );
        /// <summary>
        /// Key: Slow
        /// Default value: Slow
        /// </summary>
        public static TextKey Slow => getKey( "Slow" );
        /// <summary>
        /// Key: GoBack
        /// Default value: Go back
        /// </summary>
        public static TextKey GoBack => getKey( "GoBack" );
        /// <summary>
        /// Key: ApplyParameters
        /// Default value: Apply Parameters
        /// </summary>
        public static TextKey ApplyParameters => getKey( "ApplyParameters" );
        /// <summary>
        /// Key: FilterSettings
        /// Default value: Filter Settings
        /// </summary>
        public static TextKey FilterSettings => getKey( "FilterSettings" );
        /// <summary>
        /// Key: LoShelf
        /// Default value: LO-SHELF
        /// </summary>
        public static TextKey LoShelf => getKey( "LoShelf" );
        /// <summary>
        /// Key: HiShelf
        /// Default value: HI-SHELF
        /// </summary>
        public static TextKey HiShelf => getKey( "HiShelf" );
        /// <summary>
        /// Key: Peaking
        /// Default value: PEAKING
        /// </summary>
        public static TextKey Peaking => getKey( "Peaking" );
        /// <summary>
        /// Key: TextFrequency
        /// Default value: Frequency
        /// </summary>
        public static TextKey TextFrequency => getKey( "TextFrequency" );
        /// <summary>
        /// Key: QFactor
        /// Default value: Q Factor
        /// </summary>
        public static TextKey QFactor => getKey( "QFactor" );
        /// <summary>
        /// Key: Behavior
        /// Default value: Behavior
        /// </summary>
        public static TextKey Behavior => getKey( "Behavior" );
        /// <summary>
        /// Key: Ratio
        /// Default value: Ratio
        /// </summary>
        public static TextKey Ratio => getKey( "Ratio" );
        /// <summary>
        /// Key: Slope
        /// Default value: Slope
        /// </summary>
        public static TextKey Slope => getKey( "Slope" );
        /// <summary>
        /// Key: GPIO_Pins
        /// Default value: GPIO Pins
        /// </summary>
        public static TextKey GPIO_Pins => getKey( "GPIO_Pins" );
        /// <summary>
        /// Key: GPX_NoPinHasBeenSelected
        /// Default value: No pin has been selected
        /// </summary>
        public static TextKey GPX_NoPinHasBeenSelected => getKey( "GPX_NoPinHasBeenSelected" );
        /// <summary>
        /// Key: GPX_VCA
        /// Default value: VCA
        /// </summary>
        public static TextKey GPX_VCA => getKey( "GPX_VCA" );
        /// <summary>
        /// Key: GPX_None
        /// Default value: NONE
        /// </summary>
        public static TextKey GPX_None => getKey( "GPX_None" );
        /// <summary>
        /// Key: GPX_DMD
        /// Default value: DMD
        /// </summary>
        public static TextKey GPX_DMD => getKey( "GPX_DMD" );
        /// <summary>
        /// Key: GPX_Mute
        /// Default value: MUTE
        /// </summary>
        public static TextKey GPX_Mute => getKey( "GPX_Mute" );
        /// <summary>
        /// Key: GPX_SourceSelection
        /// Default value: SOURCE SELECTION
        /// </summary>
        public static TextKey GPX_SourceSelection => getKey( "GPX_SourceSelection" );
        /// <summary>
        /// Key: GPX_LoadMonitoring
        /// Default value: LOAD MONITORING
        /// </summary>
        public static TextKey GPX_LoadMonitoring => getKey( "GPX_LoadMonitoring" );
        /// <summary>
        /// Key: GPX_InputMonitoring
        /// Default value: INPUT MONITORING
        /// </summary>
        public static TextKey GPX_InputMonitoring => getKey( "GPX_InputMonitoring" );
        /// <summary>
        /// Key: GPX_ExternalBlink
        /// Default value: EXTERNAL BLINK
        /// </summary>
        public static TextKey GPX_ExternalBlink => getKey( "GPX_ExternalBlink" );
        /// <summary>
        /// Key: GPX_5VDuringFaults
        /// Default value: 5V DURING FAULTS
        /// </summary>
        public static TextKey GPX_5VDuringFaults => getKey( "GPX_5VDuringFaults" );
        /// <summary>
        /// Key: GPX_0VDuringFaults
        /// Default value: 0V DURING FAULTS
        /// </summary>
        public static TextKey GPX_0VDuringFaults => getKey( "GPX_0VDuringFaults" );
        /// <summary>
        /// Key: GPX_ActionGt3
        /// Default value: Action &gt; 3dB
        /// </summary>
        public static TextKey GPX_ActionGt3 => getKey( "GPX_ActionGt3" );
        /// <summary>
        /// Key: GPX_ActionLt1d
        /// Default value: Action &lt; -1d
        /// </summary>
        public static TextKey GPX_ActionLt1d => getKey( "GPX_ActionLt1d" );
        /// <summary>
        /// Key: GPX_Ground
        /// Default value: GROUND
        /// </summary>
        public static TextKey GPX_Ground => getKey( "GPX_Ground" );
        /// <summary>
        /// Key: GPX_TargetSlot
        /// Default value: TARGET SLOT
        /// </summary>
        public static TextKey GPX_TargetSlot => getKey( "GPX_TargetSlot" );
        /// <summary>
        /// Key: GPX_DeviceFault
        /// Default value: DEVICE FAULT
        /// </summary>
        public static TextKey GPX_DeviceFault => getKey( "GPX_DeviceFault" );
        /// <summary>
        /// Key: GPX_5VDC
        /// Default value: 5V DC
        /// </summary>
        public static TextKey GPX_5VDC => getKey( "GPX_5VDC" );
        /// <summary>
        /// Key: GPX_PinMode
        /// Default value: PIN MODE
        /// </summary>
        public static TextKey GPX_PinMode => getKey( "GPX_PinMode" );
        /// <summary>
        /// Key: GPX_Action
        /// Default value: ACTION
        /// </summary>
        public static TextKey GPX_Action => getKey( "GPX_Action" );
        /// <summary>
        /// Key: GPX_TargetChannel
        /// Default value: TARGET CHANNEL
        /// </summary>
        public static TextKey GPX_TargetChannel => getKey( "GPX_TargetChannel" );
        /// <summary>
        /// Key: GPX_ApplyChanges
        /// Default value: APPLYING CHANGES
        /// </summary>
        public static TextKey GPX_ApplyChanges => getKey( "GPX_ApplyChanges" );
        /// <summary>
        /// Key: SampleRateWillBeLimited
        /// Default value: Sample Rate will be limited to 48 kHz.
        /// </summary>
        public static TextKey SampleRateWillBeLimited => getKey( "SampleRateWillBeLimited" );
        /// <summary>
        /// Key: LatencyOfAes67WillBeSetAt2ms
        /// Default value: Latency of AES67 will be set at 2 ms.
        /// </summary>
        public static TextKey LatencyOfAes67WillBeSetAt2ms => getKey( "LatencyOfAes67WillBeSetAt2ms" );
        /// <summary>
        /// Key: ChName
        /// Default value: CH {0}
        /// </summary>
        public static TextKey ChName => getKey( "ChName" );
        /// <summary>
        /// Key: ConfirmEnablingAES67
        /// Default value: Confirm enabling AES67
        /// </summary>
        public static TextKey ConfirmEnablingAES67 => getKey( "ConfirmEnablingAES67" );
        /// <summary>
        /// Key: DanteSettingsForOnlineDeviceOnly
        /// Default value: Dante Settings for online device only
        /// </summary>
        public static TextKey DanteSettingsForOnlineDeviceOnly => getKey( "DanteSettingsForOnlineDeviceOnly" );
        /// <summary>
        /// Key: Aes67SettingsForOnlineDeviceOnly
        /// Default value: AES67 Settings for online device only
        /// </summary>
        public static TextKey Aes67SettingsForOnlineDeviceOnly => getKey( "Aes67SettingsForOnlineDeviceOnly" );
        /// <summary>
        /// Key: TEXT_UploadAudio
        /// Default value: Uploading audio
        /// </summary>
        public static TextKey UploadAudio => getKey( "TEXT_UploadAudio" );

        #endregion
    }
}
