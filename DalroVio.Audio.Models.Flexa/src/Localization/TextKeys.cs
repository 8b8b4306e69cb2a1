namespace DalroVio.Audio.Models.Flexa.Localization {
	/// <summary>
	/// Static holder of lookup keys for localized texts. Each property returns a fixed key, not the
	/// displayed text; the summary above each one shows the caption that key is expected to resolve
	/// to.
	/// </summary>
	public static class TextKeys {
		static TextKeys() {
			// Created once by the static constructor, before any member of this class is first
			// used, so Instance is never null when read from outside.
			Instance = new TextKeysFlexa();
		}

		/// <summary>
		/// Only the static constructor assigns this; the private setter keeps callers from
		/// replacing it.
		/// </summary>
		public static TextKeysFlexa Instance {
			get;
			private set;
		}

		#region Flexa

		/// <summary>
		/// Value= Dynamic EQ
		/// </summary>
		public static string DynamicEq
		{
			get
			{
				// Key strings must match the resource entries exactly, including case; renaming a
				// property is harmless, but changing a returned string breaks the lookup.
				return "TEXT_DynamicEq";
			}
		}

		/// <summary>
		/// Insert Preset Name
		/// </summary>
		public static string TEXT_INSERTPRESETNAME
		{
			get
			{
				return "TEXT_INSERTPRESETNAME";
			}
		}

		/// <summary>
		/// Zones Removed
		/// </summary>
		public static string ZonesRemovedTitle
		{
			get
			{
				return "TITLE_ZonesRemoved";
			}
		}

		/// <summary>
		/// Following zones were removed because they were not active: {0}
		/// </summary>
		public static string ZonesRemovedMessageFormat
		{
			get
			{
				// The "_1" suffix marks a key whose text takes one format argument, {0}, for the
				// list of removed zones.
				return "MSG_ZonesRemoved_1";
			}
		}

		/// <summary>
		/// The selected Preset Name is already in use or too long. Please choose another name or delete some other candidate names from the list of possible Preset Names (35 char. max.).
		/// </summary>
		public static string TEXTWARNING_INSERTPRESETNAME
		{
			get
			{
				return "TEXTWARNING_INSERTPRESETNAME";
			}
		}


		/// <summary>
		/// Some Setting(s) will not be saved because the relative output(s) is not being triggered. The Amplifier Line Output options will be applied only when the amplifier will start playing.
		/// </summary>
		public static string LineOutActiveSpkWarning
		{
			get
			{
				return "TEXT_LineOutActiveSpkWarning";
			}
		}

		/// <summary>
		/// Successfully Saved
		/// </summary>
		public static string SuccessfullySaved
		{
			get
			{
				// Unlike most keys here, this one has no "TEXT_" prefix, so the returned string is
				// not always the property name with a prefix added.
				return "SuccessfullySaved";
			}
		}

		/// <summary>
		/// Pilot Tone
		/// </summary>
		public static string AlarmPilotTone
		{
			get
			{
				return "TEXT_AlarmPilotTone";
			}
		}

		/// <summary>
		/// Successfully Saved on file:
		/// </summary>
		public static string SuccessfullySavedFile
		{
			get
			{
				return "SuccessfullySavedFile";
			}
		}

		/// <summary>
		/// Input is clipping
		/// </summary>
		public static string InputIsClipping
		{
			get
			{
				return "TEXT_InputIsClipping";
			}
		}

		/// <summary>
		/// External Amp GAIN
		/// </summary>
		public static string ExternalAmpGain
		{
			get
			{
				return "TEXT_ExternalAmpGain";
			}
		}

		/// <summary>
		/// Line outputs to
		/// </summary>
		public static string LineOutputsTo
		{
			get
			{
				return "TEXT_LineOutputsTo";
			}
		}

		/// <summary>
		/// Amplifier inputs Referencing Level
		/// </summary>
		public static string TEXT_AmplifierInputsReferencing
		{
			get
			{
				return "TEXT_AmplifierInputsReferencing";
			}
		}

		/// <summary>
		/// Notes:
		/// </summary>
		public static string TEXT_Notes
		{
			get
			{
				return "TEXT_Notes";
			}
		}

		/// <summary>
		/// ATTENTION! The amplifier's AUX inputs are currently active!
		/// </summary>
		public static string AUXInputsActive
		{
			get
			{
				return "TEXT_AUXInputsActive";
			}
		}

		/// <summary>
		/// ATTENTION! The manual SRC selection is currently active!
		/// </summary>
		public static string ManualSrcSelectionActive
		{
			get
			{
				return "TEXT_ManualSrcSelectionActive";
			}
		}

		/// <summary>
		/// Source Selection is set to manual with \"{0}\" selected as source: in this configuration the amplifier's backup and priorities settings are disabled.
		/// </summary>
		public static string ManualSrcSelectionDescription
		{
			// The resolved text contains a {0} placeholder for the source name, so callers must
			// format it with one argument.
			get
			{
				return "TEXT_ManualSrcSelectionDescription";
			}
		}

		/// <summary>
		/// Source Selection is set to manual with \"Dante\" selected as source and \"Fallback\" checkbox enabled: in this configuration you won't be able to detect potential problems with the digital network.
		/// </summary>
		public static string TEXT_NotesSourceSelectionTrueTrue
		{
			get
			{
				return "TEXT_NotesSourceSelectionTrueTrue";
			}
		}

		/// <summary>
		/// Source Selection is set to manual with \"Dante\" selected as source and \"Fallback\" checkbox disabled: in this configuration you might not be able to hear any audio in case of digital network issues.
		/// </summary>
		public static string TEXT_NotesSourceSelectionTrueFalse
		{
			get
			{
				return "TEXT_NotesSourceSelectionTrueFalse";
			}
		}

		/// <summary>
		/// Source selection is set to manual with \"Dante\" selected as source: in this configuration you might not hear any audio in case of digital network issues.
		/// </summary>
		public static string TEXT_NotesSourceSelectionFalse
		{
			get
			{
				return "TEXT_NotesSourceSelectionFalse";
			}
		}

		/// <summary>
		/// Digital Meters dBu referred at [dBu]
		/// </summary>
		public static string TEXT_DigitalMetersdBu
		{
			get
			{
				return "TEXT_DigitalMetersdBu";
			}
		}

		/// <summary>
		/// Make Active
		/// </summary>
		public static string TEXT_MakeActive
		{
			get
			{
				return "TEXT_MakeActive";
			}
		}

		/// <summary>
		/// Apply Matrix
		/// </summary>
		public static string ApplyMatrix
		{
			get
			{
				// ApplyMatrix and ApplyMatrixTitle show the same caption but use separate keys, so
				// each can be translated on its own.
				return "TEXT_APPLY_MATRIX";
			}
		}

		/// <summary>
		/// Some Setting(s) might not be saved because the relative Speaker Path is not being triggered
		/// </summary>
		public static string ApplySpkWarning
		{
			get
			{
				return "TEXT_ApplySpkWarning";
			}
		}



		/// <summary>
		/// Source Selection Strategy
		/// </summary>
		public static string TEXT_SourceSelectionStrategy
		{
			get
			{
				return "TEXT_SourceSelectionStrategy";
			}
		}

		/// <summary>
		/// Strategy
		/// </summary>
		public static string TEXT_Strategy
		{
			get
			{
				return "TEXT_Strategy";
			}
		}

		/// <summary>
		/// Pilot Tone
		/// </summary>
		public static string TEXT_PilotTone
		{
			get
			{
				return "TEXT_PilotTone";
			}
		}

		/// <summary>
		/// Tone
		/// </summary>
		public static string TEXT_Tone
		{
			get
			{
				return "TEXT_Tone";
			}
		}

		/// <summary>
		/// Signal
		/// </summary>
		public static string TEXT_Signal
		{
			get
			{
				return "TEXT_Signal";
			}
		}

		/// <summary>
		/// Priorities
		/// </summary>
		public static string TEXT_Priorities
		{
			get
			{
				return "TEXT_Priorities";
			}
		}

		/// <summary>
		/// Amplifier Settings
		/// </summary>
		public static string TEXT_AmplifierSettings
		{
			get
			{
				return "TEXT_AmplifierSettings";
			}
		}

		/// <summary>
		/// active
		/// </summary>
		public static string TEXT_active
		{
			get
			{
				return "TEXT_active";
			}
		}

		/// <summary>
		/// Backup Mode:
		/// </summary>
		public static string TEXT_BackupMode
		{
			get
			{
				return "TEXT_BackupMode";
			}
		}

		/// <summary>
		/// Source and Priority selection are disabled since backup mode is set to \"Always Backup\"
		/// </summary>
		public static string TEXT_SourceAndProrities
		{
			get
			{
				return "TEXT_SourceAndProrities";
			}
		}

		/// <summary>
		/// Apply Matrix
		/// </summary>
		public static string ApplyMatrixTitle
		{
			get
			{
				return "TEXT_APPLY_MATRIX_TITLE";
			}
		}

		/// <summary>
		/// Changing these settings requires the device to manually be rebooted. If the Dante label is not connected, enable and disable the input to cause a reboot.
		/// </summary>
		public static string TSeriesForcedChangeDanteMsgFormat
		{
			get
			{
				// Keys ending in "_1" expect one format argument, even where the caption in the
				// summary shows no placeholder.
				return "MSG_TSeriesForcedChangeDante_1";
			}
		}

		/// <summary>
		/// Save
		/// </summary>
		public static string TEXT_SAVE
		{
			get
			{
				return "TEXT_SAVE";
			}
		}

		/// <summary>
		/// Copy
		/// </summary>
		public static string TEXT_COPY
		{
			get
			{
				return "TEXT_COPY";
			}
		}

		/// <summary>
		/// Paste
		/// </summary>
		public static string TEXT_PASTE
		{
			get
			{
				return "TEXT_PASTE";
			}
		}

		/// <summary>
		/// Manage
		/// </summary>
		public static string TEXT_MANAGE
		{
			get
			{
				return "TEXT_MANAGE";
			}
		}

		/// <summary>
		/// Refresh
		/// </summary>
		public static string TEXT_REFRESH
		{
			get
			{
				return "TEXT_REFRESH";
			}
		}

		/// <summary>
		/// Enabled
		/// </summary>
		public static string TEXT_ENABLED
		{
			get
			{
				return "TEXT_ENABLED";
			}
		}

		/// <summary>
		/// Disabled
		/// </summary>
		public static string TEXT_DISABLED
		{
			get
			{
				return "TEXT_DISABLED";
			}
		}

		/// <summary>
		/// SubHarm
		/// </summary>
		public static string TITLE_SUBHARMGEN
		{
			get
			{
				return "TITLE_SUBHARMGEN";
			}
		}

		/// <summary>
		/// Harmonics
		/// </summary>
		public static string TITLE_HARMGEN
		{
			get
			{
				return "TITLE_HARMGEN";
			}
		}

		/// <summary>
		/// Dry Gain
		/// </summary>
		public static string TITLE_DRYOUTPUT
		{
			get
			{
				return "TITLE_DRYOUTPUT";
			}
		}

		/// <summary>
		/// Delete
		/// </summary>
		public static string TEXT_Delete
		{
			get
			{
				return "TEXT_Delete";
			}
		}

		/// <summary>
		/// Delete the currently selected Preset?
		/// </summary>
		public static string TEXT_DeleteCurrentPresetMessage
		{
			get
			{
				return "TEXT_DeleteCurrentPresetMessage";
			}
		}

		/// <summary>
		/// Confirm
		/// </summary>
		public static string TEXT_Confirm
		{
			get
			{
				return "TEXT_Confirm";
			}
		}

		/// <summary>
		/// MODE
		/// </summary>
		public static string TEXT_MODE
		{
			get
			{
				return "TEXT_MODE";
			}
		}

		/// <summary>
		/// L.O. PASS SLOPE
		/// </summary>
		public static string TEXT_LOPASSSLOPE
		{
			get
			{
				return "TEXT_LOPASSSLOPE";
			}
		}

		/// <summary>
		/// H.I. PASS SLOPE
		/// </summary>
		public static string TEXT_HIPASSSLOPE
		{
			get
			{
				return "TEXT_HIPASSSLOPE";
			}
		}

		/// <summary>
		/// Harmonic Slope
		/// </summary>
		public static string TEXT_HarmonicSlope
		{
			get
			{
				return "TEXT_HarmonicSlope";
			}
		}

		/// <summary>
		/// HARMONICS
		/// </summary>
		public static string TEXT_HARMONICS
		{
			get
			{
				return "TEXT_HARMONICS";
			}
		}

		/// <summary>
		/// DRY GAIN
		/// </summary>
		public static string TEXT_DRYGAIN
		{
			get
			{
				return "TEXT_DRYGAIN";
			}
		}

		/// <summary>
		/// Enable the Dry Gain control
		/// </summary>
		public static string TEXT_DRYGAINENABLE_DESC
		{
			get
			{
				return "TEXT_DRYGAINENABLE_DESC";
			}
		}

		/// <summary>
		/// SOURCE RANGE
		/// </summary>
		public static string TEXT_SOURCERANGE
		{
			get
			{
				return "TEXT_SOURCERANGE";
			}
		}

		/// <summary>
		/// GAIN
		/// </summary>
		public static string TEXT_HARMGAIN
		{
			get
			{
				return "TEXT_HARMGAIN";
			}
		}

		/// <summary>
		/// HARM. MATRIX PRESET
		/// </summary>
		public static string TEXT_HARMPRESET
		{
			get
			{
				return "TEXT_HARMPRESET";
			}
		}

		/// <summary>
		/// SUB-HARM. MATRIX  PRESET
		/// </summary>
		public static string TEXT_SUBHARMPRESET
		{
			get
			{
				return "TEXT_SUBHARMPRESET";
			}
		}

		/// <summary>
		/// SUB-HARMONICS
		/// </summary>
		public static string TEXT_SUBHARMONICS
		{
			get
			{
				return "TEXT_SUBHARMONICS";
			}
		}

		/// <summary>
		/// RMS
		/// </summary>
		public static string TEXT_RMS
		{
			get
			{
				return "TEXT_RMS";
			}
		}

		/// <summary>
		/// Dante Converter is rebooting
		/// </summary>
		public static string TEXT_DanteIsRebooting
		{
			get
			{
				return "TEXT_DanteIsRebooting";
			}
		}

		/// <summary>
		/// Dante Converter is refreshing
		/// </summary>
		public static string TEXT_DanteIsRefreshing
		{
			get
			{
				return "TEXT_DanteIsRefreshing";
			}
		}

		/// <summary>
		/// Dante Converter is applying
		/// </summary>
		public static string TEXT_DanteIsApplying
		{
			get
			{
				return "TEXT_DanteIsApplying";
			}
		}

		/// <summary>
		/// SUBNET MASK:
		/// </summary>
		public static string TEXT_SubnetMask
		{
			get
			{
				return "TEXT_SubnetMask";
			}
		}

		/// <summary>
		/// IP ADDRESS:
		/// </summary>
		public static string TEXT_IPAddress
		{
			get
			{
				return "TEXT_IPAddress";
			}
		}

		/// <summary>
		/// Attention! Any change you made will result in an amplifier reboot
		/// </summary>
		public static string TEXT_AnyChangesWillReboot
		{
			get
			{
				return "TEXT_AnyChangesWillReboot";
			}
		}

		/// <summary>
		/// Peak[dBFS]
		/// </summary>
		public static string TEXT_Peak
		{
			get
			{
				// TEXT_Peak also returns this same key, so both properties resolve to the same
				// text even though their summaries show different captions.
				return "TEXT_Peak";
			}
		}

		/// <summary>
		/// Clip[dBFS]
		/// </summary>
		public static string TEXT_Clip
		{
			get
			{
				return "TEXT_Clip";
			}
		}

		/// <summary>
		/// Current[A]
		/// </summary>
		public static string TEXT_Current
		{
			get
			{
				// Current returns this same key as well; editing the resource entry changes both
				// labels.
				return "TEXT_Current";
			}
		}

		/// <summary>
		/// Module
		/// </summary>
		public static string TEXT_Module
		{
			get
			{
				return "TEXT_Module";
			}
		}

		/// <summary>
		/// Spk
		/// </summary>
		public static string TEXT_Spk
		{
			get
			{
				return "TEXT_Spk";
			}
		}

		/// <summary>
		/// INs
		/// </summary>
		public static string TEXT_INs
		{
			get
			{
				return "TEXT_INs";
			}
		}

		/// <summary>
		/// Snap Recall to
		/// </summary>
		public static string TEXT_SnapRecallTo
		{
			get
			{
				return "TEXT_SnapRecallTo";
			}
		}

		/// <summary>
		/// Device status
		/// </summary>
		public static string TEXT_DeviceStatus
		{
			get
			{
				return "TEXT_DeviceStatus";
			}
		}

		/// <summary>
		/// Advanced Matrix
		/// </summary>
		public static string TEXT_AdvancedMatrix
		{
			get
			{
				return "TEXT_AdvancedMatrix";
			}
		}

		/// <summary>
		/// Input Level
		/// </summary>
		public static string TEXT_InputLevel
		{
			get
			{
				return "TEXT_InputLevel";
			}
		}

		/// <summary>
		/// Alarm
		/// </summary>
		public static string TEXT_Alarm
		{
			get
			{
				return "TEXT_Alarm";
			}
		}

		/// <summary>
		/// MaskedTextBox
		/// </summary>
		public static string TEXT_MaskedTextBox
		{
			get
			{
				return "TEXT_MaskedTextBox";
			}
		}

		/// <summary>
		/// Speaker
		/// </summary>
		public static string TEXT_Speaker
		{
			get
			{
				return "TEXT_Speaker";
			}
		}

		/// <summary>
		/// SPK EQ
		/// </summary>
		public static string TEXT_SPKEq
		{
			get
			{
				return "TEXT_SPKEq";
			}
		}

		/// <summary>
		/// WAY EQ
		/// </summary>
		public static string TEXT_WAYEq
		{
			get
			{
				return "TEXT_WAYEq";
			}
		}

		/// <summary>
		/// Damping
		/// </summary>
		public static string TEXT_Damping
		{
			get
			{
				return "TEXT_Damping";
			}
		}

		/// <summary>
		/// Limiters
		/// </summary>
		public static string TEXT_Limiters
		{
			get
			{
				return "TEXT_Limiters";
			}
		}

		/// <summary>
		/// True Power
		/// </summary>
		public static string TEXT_TruePower
		{
			get
			{
				return "TEXT_TruePower";
			}
		}

		/// <summary>
		/// PASSWORD:
		/// </summary>
		public static string TEXT_Password
		{
			get
			{
				return "TEXT_Password";
			}
		}

		/// <summary>
		/// Trim:
		/// </summary>
		public static string TEXT_Trim
		{
			get
			{
				return "TEXT_Trim";
			}
		}

		/// <summary>
		/// Reference 0dBFS to:
		/// </summary>
		public static string TEXT_Reference0dBFSto
		{
			get
			{
				return "TEXT_Reference0dBFSto";
			}
		}

		/// <summary>
		/// Auxiliary Input
		/// </summary>
		public static string TEXT_AuxiliaryInput
		{
			get
			{
				return "TEXT_AuxiliaryInput";
			}
		}

		/// <summary>
		/// +16dBu (Analog Input)
		/// </summary>
		public static string Analog
		{
			get
			{
				// The key naming scheme differs from its property name here, so the key cannot be
				// guessed from the property name.
				return "DESCRIPTOR_analogsignalsource_description";
			}
		}

		/// <summary>
		/// MAX.  ATTENUATION
		/// </summary>
		public static string MaxAtten
		{
			get
			{
				return "LABEL_MaxAtten";
			}
		}

		/// <summary>
		/// Signal Presence Check
		/// </summary>
		public static string TEXT_SignalPresence
		{
			get
			{
				return "TEXT_SignalPresence";
			}
		}

		/// <summary>
		/// PICK-POINT[dB]:
		/// </summary>
		public static string TEXT_Pick_point
		{
			get
			{
				return "TEXT_Pick_point";
			}
		}

		/// <summary>
		/// Auto
		/// </summary>
		public static string TEXT_Auto
		{
			get
			{
				return "TEXT_Auto";
			}
		}

		/// <summary>
		/// Force
		/// </summary>
		public static string TEXT_Force
		{
			get
			{
				return "TEXT_Force";
			}
		}

		/// <summary>
		/// Tx CH
		/// </summary>
		public static string TEXT_Trasmitted_channels
		{
			get
			{
				return "TEXT_Trasmitted_channels";
			}
		}

		/// <summary>
		/// Secondary IP:
		/// </summary>
		public static string TEXT_SecondaryIP
		{
			get
			{
				return "TEXT_SecondaryIP";
			}
		}

		/// <summary>
		/// Primary IP:
		/// </summary>
		public static string TEXT_PrimaryIP
		{
			get
			{
				return "TEXT_PrimaryIP";
			}
		}

		/// <summary>
		/// Port mode:
		/// </summary>
		public static string TEXT_Port_mode
		{
			get
			{
				return "TEXT_Port_mode";
			}
		}

		/// <summary>
		/// PORT CONFIG
		/// </summary>
		public static string TEXT_PortConfig
		{
			get
			{
				return "TEXT_PortConfig";
			}
		}

		/// <summary>
		/// AES67 Mode
		/// </summary>
		public static string TEXT_AES67Mode
		{
			get
			{
				return "TEXT_AES67Mode";
			}
		}

		/// <summary>
		/// Latency:
		/// </summary>
		public static string TEXT_Latency
		{
			get
			{
				return "TEXT_Latency";
			}
		}

		/// <summary>
		/// INPUT OUTPUT CONFIG
		/// </summary>
		public static string TEXT_INOUTConfig
		{
			get
			{
				return "TEXT_INOUTConfig";
			}
		}

		/// <summary>
		/// Sample rate [KHz]:
		/// </summary>
		public static string TEXT_Sample_rate
		{
			get
			{
				return "TEXT_Sample_rate";
			}
		}

		/// <summary>
		/// DEVICE CONFIGURATION
		/// </summary>
		public static string TEXT_Device_configuration
		{
			get
			{
				return "TEXT_Device_configuration";
			}
		}

		/// <summary>
		/// FW version:
		/// </summary>
		public static string TEXT_FWversion
		{
			get
			{
				return "TEXT_FWversion";
			}
		}

		/// <summary>
		/// DEVICE DETAILS
		/// </summary>
		public static string TEXT_DeviceDetails
		{
			get
			{
				return "TEXT_DeviceDetails";
			}
		}

		/// <summary>
		/// REBOOT TO APPLY PANEL SETTINGS
		/// </summary>
		public static string TEXT_RebootToApply
		{
			get
			{
				return "TEXT_RebootToApply";
			}
		}

		/// <summary>
		/// Invalid Dante Configuration
		/// </summary>
		public static string TEXT_InvalidDanteConfiguration
		{
			get
			{
				return "TEXT_InvalidDanteConfiguration";
			}
		}

		/// <summary>
		/// SPEAKER NAME
		/// </summary>
		public static string INTERNALROUTING_SpeakerName
		{
			get
			{
				return "INTERNALROUTING_SpeakerName";
			}
		}

		/// <summary>
		/// Dante Firmware Update (APPLY TO ALL MODULES). Warning: This function is intended to update the Dante Converter Firmware. An incorrect firmware update may result in amplifier malfunction.
		/// </summary>
		public static string TOOLTIP_DanteFWUpdate
		{
			get
			{
				return "TOOLTIP_DanteFWUpdate";
			}
		}

		/// <summary>
		/// Cancel
		/// </summary>
		public static string UPLOAD_Cancel
		{
			get
			{
				return "UPLOAD_Cancel";
			}
		}

		/// <summary>
		/// Enabled:
		/// </summary>
		public static string Enabled
		{
			get
			{
				return "Enabled";
			}
		}


		/// <summary>
		/// Disabled:
		/// </summary>
		public static string Disabled
		{
			get
			{
				return "Disabled";
			}
		}

		/// <summary>
		/// Edit
		/// </summary>
		public static string TEXT_Edit
		{
			get
			{
				return "TEXT_Edit";
			}
		}

		/// <summary>
		/// Are you sure to proceed?
		/// </summary>
		public static string MESSAGETITLE_PROCEED
		{
			get
			{
				return "MESSAGETITLE_PROCEED";
			}
		}

		/// <summary>
		/// Updating the Preset Names may cause the Dante network to re-connect.
		/// </summary>
		public static string MESSAGEDESCRIPTION_RenamingDante
		{
			get
			{
				return "MESSAGEDESCRIPTION_RenamingDante";
			}
		}

		/// <summary>
		/// Based on the condition defined by the user, the response to the sweep signal  could be an output only diagnostic or the load itself might be affected. Only mask the frequencies where a response to the sweep might be absent without affecting the expected functionality of the load.
		/// </summary>
		public static string InfoMessage
		{
			get
			{
				return "LIVEIMPEDANCE_INFO";
			}
		}

		/// <summary>
		/// MAGNITUDE
		/// </summary>
		public static string LiveMagnitude
		{
			get
			{
				return "TEXT_LiveMagnitude";
			}
		}

		/// <summary>
		/// PHASE
		/// </summary>
		public static string LivePhase
		{
			get
			{
				return "TEXT_LivePhase";
			}
		}

		/// <summary>
		/// MAGNITUDE
		/// </summary>
		public static string CustomMagnitude
		{
			get
			{
				return "TEXT_CustomMagnitude";
			}
		}

		/// <summary>
		/// PHASE
		/// </summary>
		public static string CustomPhase
		{
			get
			{
				return "TEXT_CustomPhase";
			}
		}

		/// <summary>
		/// MAGNITUDE
		/// </summary>
		public static string PresetMagnitude
		{
			get
			{
				return "TEXT_PresetMagnitude";
			}
		}

		/// <summary>
		/// PHASE
		/// </summary>
		public static string PresetPhase
		{
			get
			{
				return "TEXT_PresetPhase";
			}
		}

		/// <summary>
		/// AMP
		/// </summary>
		public static string TEXT_AMP
		{
			get
			{
				return "TEXT_AMP";
			}
		}

		/// <summary>
		/// Save Failed
		/// </summary>
		public static string LiveImpSaveFailTitle
		{
			get
			{
				return "TEXT_LiveImpSaveFailTitle";
			}
		}

		/// <summary>
		/// A connection error occurred while saving the current load impedance curves to development.
		/// </summary>
		public static string LiveImpSaveFailMessage
		{
			get
			{
				return "TEXT_LiveImpSaveFailMessage";
			}
		}

		/// <summary>
		/// One or more of the modules connected to the amplifier’s back panel modules are currently not in the PWM mode.
		/// </summary>
		public static string EnergySaveModuleStatusWarning
		{
			get
			{
				return "ENERGYSAVE_ModuleStatusWarning";
			}
		}

		/// <summary>
		/// Test
		/// </summary>
		public static string TEXT_TestCommand
		{
			get
			{
				return "TEXT_TestCommand";
			}
		}

		/// <summary>
		/// One or more of the modules connected to the amplifier’s back panel modules are currently not in the PWM mode.
		/// </summary>
		public static string EnergySaveMultiModuleStatusWarning
		{
			get
			{
				return "ENERGYSAVE_MultiModuleStatusWarning";
			}
		}

		/// <summary>
		/// Dip-switch moved to position #{0}
		/// </summary>
		public static string EnergySaveDipSwitchPosition(DalroVio.Entities.DipswitchPositionEn position)
		{
			// Builds the key from the enum member name, giving "ENERGYSAVE_DipSwitch" followed by
			// that name. Every enum member needs a matching resource entry, and renaming a member
			// changes the key.
			return string.Format("ENERGYSAVE_DipSwitch{0}", position.ToString());
		}

		/// <summary>
		/// LIVE CURVES
		/// </summary>
		public static string LiveCurves
		{
			get
			{
				return "TEXT_LiveCurves";
			}
		}

		/// <summary>
		/// CURRENT VALUES:
		/// </summary>
		public static string CurrentValues
		{
			get
			{
				return "TEXT_CurrentValues";
			}
		}

		/// <summary>
		/// Imp
		/// </summary>
		public static string Imp
		{
			get
			{
				return "TEXT_Imp";
			}
		}

		/// <summary>
		/// CUSTOM CURVES
		/// </summary>
		public static string CustomCurves
		{
			get
			{
				return "TEXT_CustomCurves";
			}
		}

		/// <summary>
		/// Y Scale
		/// </summary>
		public static string YScale
		{
			get
			{
				return "TEXT_YScale";
			}
		}

		/// <summary>
		/// Bounds:
		/// </summary>
		public static string Bounds
		{
			get
			{
				return "TEXT_Bounds";
			}
		}

		/// <summary>
		/// Clip on CH {0}
		/// </summary>
		public static string Clip
		{
			get
			{
				// The text has a {0} placeholder for the channel, as do the other "on CH" alarm
				// keys below.
				return "TEXT_ClipOnCh";
			}
		}

		/// <summary>
		/// Low load protection / Diagnostic fault / Load missing / Mains alarms on CH {0}
		/// </summary>
		public static string LowLoadProt
		{
			get
			{
				return "TEXT_LowLoadProt";
			}
		}

		/// <summary>
		/// HW fault alarm
		/// </summary>
		public static string HwFaultAlarm
		{
			get
			{
				return "TEXT_HwFaultAlarm";
			}
		}

		/// <summary>
		/// HW fault alarm on CH {0}
		/// </summary>
		public static string HwFaultAlarmOnChannel
		{
			get
			{
				return "TEXT_HwFaultAlarmOnChannel";
			}
		}

		/// <summary>
		/// Short circuit alarm on CH {0}
		/// </summary>
		public static string ShortCircuitAlarmOnChannel
		{
			get
			{
				return "TEXT_ShortCircuitAlarmOnChannel";
			}
		}

		/// <summary>
		/// Temperature limit alarm
		/// </summary>
		public static string TemperatureLimitAlarm
		{
			get
			{
				return "TEXT_TemperatureLimitAlarm";
			}
		}

		/// <summary>
		/// Overheating
		/// </summary>
		public static string Overheating
		{
			get
			{
				return "TEXT_Overheating";
			}
		}

		/// <summary>
		/// Temperature limit alarm on CH {0}
		/// </summary>
		public static string TemperatureLimitAlarmOnChannel
		{
			get
			{
				return "TEXT_TemperatureLimitAlarmOnChannel";
			}
		}

		/// <summary>
		/// THERMAL PROTECTION
		/// </summary>
		public static string ThermalProtectionAlarm
		{
			get
			{
				return "TEXT_ThermalProtectionAlarm";
			}
		}

		/// <summary>
		/// Thermal Protection alarm on CH {0}
		/// </summary>
		public static string ProtectionAlarmOnChannel
		{
			get
			{
				return "TEXT_ProtectionAlarmOnChannel";
			}
		}

		/// <summary>
		/// Mains phases alarm
		/// </summary>
		public static string MainsPhasesAlarm
		{
			get
			{
				return "TEXT_MainsPhasesAlarm";
			}
		}

		/// <summary>
		/// Out of Range
		/// </summary>
		public static string GPO_OutOfRange
		{
			get
			{
				return "TEXT_OutOfRange";
			}
		}

		/// <summary>
		/// Pilot Tone is not detected
		/// </summary>
		public static string PilotToneNotDetected
		{
			get
			{
				return "TEXT_PilotToneNotDetected";
			}
		}

		/// <summary>
		/// Diagnostic alarm
		/// </summary>
		public static string DiagnosticFault
		{
			get
			{
				return "TEXT_DiagnosticFault";
			}
		}

		/// <summary>
		/// Offline
		/// </summary>
		public static string Offline
		{
			get
			{
				return "TEXT_Offline";
			}
		}

		/// <summary>
		/// Load monitor not detected
		/// </summary>
		public static string LoadMonitorNotDetected
		{
			get
			{
				return "TEXT_LoadMonitorNotDetected";
			}
		}

		/// <summary>
		/// Load not detected
		/// </summary>
		public static string LoadNotDetected
		{
			get
			{
				return "TEXT_LoadNotDetected";
			}
		}

		/// <summary>
		/// FAN ALARM
		/// </summary>
		public static string FanAlarm
		{
			get
			{
				return "TEXT_FanAlarm";
			}
		}

		/// <summary>
		/// Export
		/// </summary>
		public static string Export
		{
			get
			{
				return "TEXT_Export";
			}
		}

		/// <summary>
		/// Reset
		/// </summary>
		public static string Reset
		{
			get
			{
				return "TEXT_Reset";
			}
		}

		/// <summary>
		/// PRESET CURVES
		/// </summary>
		public static string PresetCurves
		{
			get
			{
				return "TEXT_PresetCurves";
			}
		}

		/// <summary>
		/// Store
		/// </summary>
		public static string StoreFromLive
		{
			get
			{
				return "TEXT_StoreFromLive";
			}
		}

		/// <summary>
		/// Store
		/// </summary>
		public static string StoreFromCustom
		{
			get
			{
				return "TEXT_StoreFromCustom";
			}
		}

		/// <summary>
		/// Curves View Options
		/// </summary>
		public static string CurvesVisibility
		{
			get
			{
				return "TEXT_CurvesVisibility";
			}
		}

		/// <summary>
		/// Magnitude Bounds: [{0}-{1}]
		/// </summary>
		public static string MagnitudeBoundsFormat
		{
			get
			{
				// The double underscore and "_1" are part of the key itself, even though the text
				// takes two arguments, {0} and {1}, for the bounds.
				return "TEXT_MagnitudeBounds__1";
			}
		}

		/// <summary>
		/// Phase Bounds: [{0}-{1}]
		/// </summary>
		public static string PhaseBoundsFormat
		{
			get
			{
				return "TEXT_PhaseBounds__1";
			}
		}

		/// <summary>
		/// Import
		/// </summary>
		public static string Import
		{
			get
			{
				return "TEXT_Import";
			}
		}

		/// <summary>
		/// Clear
		/// </summary>
		public static string Clear
		{
			get
			{
				return "TEXT_Clear";
			}
		}

		/// <summary>
		/// FLD WARNING: Input 3 is low quality or no power
		/// </summary>
		public static string GPOOutputAlarm
		{
			get
			{
				// Key named after the way GPO, not after the alarm wording shown in the summary.
				return "WAY_GPO";
			}
		}

		/// <summary>
		/// Voltage [V]
		/// </summary>
		public static string Voltage
		{
			get
			{
				return "TEXT_Voltage";
			}
		}
		/// <summary>
		/// MAIN STATUS
		/// </summary>
		public static string TEXT_MainsStatus
		{
			get
			{
				return "TEXT_MainsStatus";
			}
		}

		/// <summary>
		/// Current [A]
		/// </summary>
		public static string Current
		{
			get
			{
				return "TEXT_Current";
			}
		}

		/// <summary>
		/// PEAK
		/// </summary>
		public static string Peak
		{
			get
			{
				return "TEXT_Peak";
			}
		}


		/// <summary>
		/// RMS
		/// </summary>
		public static string RMS
		{
			get
			{
				// Same key as TEXT_RMS, so both resolve to the same text.
				return "TEXT_RMS";
			}
		}

		/// <summary>
		/// Power [W]
		/// </summary>
		public static string Power
		{
			get
			{
				return "TEXT_Power";
			}
		}

		/// <summary>
		/// Average [W]
		/// </summary>
		public static string Average
		{
			get
			{
				return "TEXT_Average";
			}
		}

		/// <summary>
		/// Phases
		/// </summary>
		public static string Phases
		{
			get
			{
				return "TEXT_Phases";
			}
		}

		/// <summary>
		/// Temperature [°C]
		/// </summary>
		public static string Temperature
		{
			get
			{
				return "TEXT_Temperature";
			}
		}

		/// <summary>
		/// TEMP. MAX
		/// </summary>
		public static string TempMax
		{
			get
			{
				return "TEXT_TempMax";
			}
		}


		/// <summary>
		/// Max Current: 
		/// </summary>
		public static string MaxCurrent
		{
			get
			{
				return "TEXT_MaxCurrent";
			}
		}

		/// <summary>
		/// Max Mains Current:
		/// </summary>
		public static string MaxMainsCurrent
		{
			get
			{
				return "TEXT_MaxMainsCurrent";
			}
		}

		/// <summary>
		/// Max Mains Current Blocked
		/// </summary>
		public static string MaxMainsCurrentBlocked
		{
			get
			{
				return "TEXT_MaxMainsCurrentBlocked";
			}
		}

		#endregion

	}
}
