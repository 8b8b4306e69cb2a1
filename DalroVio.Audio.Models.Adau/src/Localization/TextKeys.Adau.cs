using DalroVio.Audio.Models.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.Localization
{
    /// <summary>
    /// Each property resolves its key on every read through getKey, so the returned TextKey
    /// reflects whatever localization source is current at the time of the call.
    /// </summary>
    public abstract class TextKeysAdau : TextKeysAudioModels
    {
        /// <summary>
        /// Filter Slope.
        /// </summary>
        public static TextKey Slope { get { return getKey("EQ_Slope"); } }
        /// <summary>
        /// Updating.
        /// </summary>
        public static TextKey Updating { get { return getKey("FIR_Updating"); } }
        /// <summary>
        /// Value {0}.
        /// </summary>
        public static TextKey ImpedanceValueFormat { get { return getKey("IMPEDANCE_Value__1"); } }
        /// <summary>
        /// Learning.
        /// </summary>
        public static TextKey Learning { get { return getKey("IMPEDANCE_Learning"); } }
        /// <summary>
        /// Unknown.
        /// </summary>
        public static TextKey Unknown { get { return getKey("IMPEDANCE_Unknown"); } }
        /// <summary>
        /// High.
        /// </summary>
        public static TextKey High { get { return getKey("IMPEDANCE_High"); } }
        /// <summary>
        /// Load.
        /// </summary>
        public static TextKey AvgLoad { get { return getKey("IMPEDANCE_AvgLoad"); } }
        /// <summary>
        /// Click the refresh button to refresh the Reference Load Impedance value.
        /// </summary>
        public static TextKey ClickToRefreshRefLoadImp { get { return getKey("IMPEDANCE_ClickToRefreshLoadImpedance"); } }
        /// <summary>
        /// Ch{0} - S{1}.
        /// </summary>
        public static TextKey ChannelSourceFormat { get { return getKey("ROUTING_ChannelSource__1"); } }
        /// <summary>
        /// Src{0} - S{1}.
        /// </summary>
        public static TextKey ModuleSourceFormat { get { return getKey("MODULEINPUT_Source__2"); } }
        /// <summary>
        /// RMS Current Ch.
        /// </summary>
        public static TextKey RMSCurrentCh { get { return getKey("OVERVIEW_RMSCurrent_Ch"); } }
        /// <summary>
        /// RMS Current.
        /// </summary>
        public static TextKey RMSCurrent { get { return getKey("OVERVIEW_RMSCurrent"); } }
        /// <summary>
        /// Load Preset.
        /// </summary>
        public static TextKey PresetLoad { get { return getKey("OVERVIEW_PresetLoad"); } }
        /// <summary>
        /// Store Preset.
        /// </summary>
        public static TextKey PresetStore { get { return getKey("OVERVIEW_PresetStore"); } }
        /// <summary>
        /// Save Preset.
        /// </summary>
        public static TextKey PresetSave { get { return getKey("OVERVIEW_PresetSave"); } }
        /// <summary>
        /// Impedance Ch.
        /// </summary>
        public static TextKey ImpedanceCh { get { return getKey("OVERVIEW_Impedance_Ch"); } }
        /// <summary>
        /// Ch{0} - Signal Presence.
        /// </summary>
        public static TextKey ChannelSignalPresenceFormat { get { return getKey("OVERVIEW_ChannelSignalPresence__1"); } }
        /// <summary>
        /// Protection.
        /// </summary>
        public static TextKey Protection { get { return getKey("OVERVIEW_Protection"); } }
        /// <summary>
        /// Device Name.
        /// </summary>
        public static TextKey DeviceName { get { return getKey("OVERVIEW_DeviceName"); } }
        /// <summary>
        /// Link Id.
        /// </summary>
        public static TextKey LinkId { get { return getKey("OVERVIEW_LinkId"); } }
        /// <summary>
        /// Protocol Id.
        /// </summary>
        public static TextKey ProtocolId { get { return getKey("OVERVIEW_ProtocolId"); } }
        /// <summary>
        /// Link State.
        /// </summary>
        public static TextKey LinkState { get { return getKey("OVERVIEW_LinkState"); } }
        /// <summary>
        /// Power Rail.
        /// </summary>
        public static TextKey PowerRail { get { return getKey("OVERVIEW_PowerRail"); } }
        /// <summary>
        /// Power vs Voltage at 8Ohm.
        /// </summary>
        public static TextKey PowerLimiter { get { return getKey("POWERLIMITERMODE_PowerVsVoltageAt8Ohm"); } }
        /// <summary>
        /// Current.
        /// </summary>
        public static TextKey Current { get { return getKey("OVERVIEW_Current"); } }
        /// <summary>
        /// Voltage.
        /// </summary>
        public static TextKey Voltage { get { return getKey("OVERVIEW_Voltage"); } }
        /// <summary>
        /// VAux.
        /// </summary>
        public static TextKey VAux { get { return getKey("OVERVIEW_VAux"); } }
        /// <summary>
        /// Boost.
        /// </summary>
        public static TextKey Boost { get { return getKey("OVERVIEW_Boost"); } }
        /// <summary>
        /// Impedance.
        /// </summary>
        public static TextKey Impedance { get { return getKey("DAMPING_Impedance"); } }
        /// <summary>
        /// Wire Gauge.
        /// </summary>
        public static TextKey WireGauge { get { return getKey("DAMPING_WireGauge"); } }
        /// <summary>
        /// Wire Length.
        /// </summary>
        public static TextKey WireLength { get { return getKey("DAMPING_WireLength"); } }
        /// <summary>
        /// Resistance.
        /// </summary>
        public static TextKey Resistance { get { return getKey("DAMPING_Resistance"); } }
        /// <summary>
        /// Active control is currently enabled. Advanced editing of parameters is not available, any change will be overwritten at the next static update.
        /// </summary>
        public static TextKey ActiveControlEnabledWarning { get { return getKey("DAMPING_ActiveControlEnabledWarning"); } }
        /// <summary>
        /// Input equalizers.
        /// </summary>
        public static TextKey InputEQ { get { return getKey("SCHEME_InputEQ"); } }
        /// <summary>
        /// Crossover and output equalizers.
        /// </summary>
        public static TextKey XOverAndOutputEQ { get { return getKey("SCHEME_XOverAndOutputEQ"); } }
        /// <summary>
        /// Input Routing.
        /// </summary>
        public static TextKey InputRouting { get { return getKey("SCHEME_InputRouting"); } }
        /// <summary>
        /// Limiters Settings.
        /// </summary>
        public static TextKey LimitersSettings { get { return getKey("SCHEME_LimitersSettings"); } }
        /// <summary>
        /// Damping Control.
        /// </summary>
        public static TextKey DampingControl { get { return getKey("SCHEME_DampingControl"); } }
        /// <summary>
        /// Output Settings.
        /// </summary>
        public static TextKey OutputSettings { get { return getKey("SCHEME_OutputSettings"); } }
        /// <summary>
        /// Bypass Input Processing.
        /// </summary>
        public static TextKey BypassInputProcessing { get { return getKey("SCHEME_BypassInputProcessing"); } }
        /// <summary>
        /// Preset Locking.
        /// </summary>
        public static TextKey PresetLocking { get { return getKey("SCHEME_PresetLocking"); } }
        /// <summary>
        /// Settings group heading alongside the other SCHEME_ entries; unlike its neighbours it
        /// carries no summary text.
        /// </summary>
        public static TextKey NetworkSettings { get { return getKey("SCHEME_NetworkSettings"); } }
        /// <summary>
        /// Enable RMS Limiter.
        /// </summary>
        public static TextKey EnableRMSLimiter { get { return getKey("RMSLIMITER_Enable"); } }
        /// <summary>
        /// RMS Limiter.
        /// </summary>
        public static TextKey RMSLimiter { get { return getKey("RMSLIMITER_Title"); } }
        /// <summary>
        /// Peak Limiter.
        /// </summary>
        public static TextKey PeakLimiter { get { return getKey("DESCRIPTOR_PeakLimiter_name"); } }
        /// <summary>
        /// Threshold.
        /// </summary>
        public static TextKey Threshold { get { return getKey("LIMITERS_Threshold"); } }
        /// <summary>
        /// Attack Time.
        /// </summary>
        public static TextKey AttackTime { get { return getKey("LIMITERS_AttackTime"); } }
        /// <summary>
        /// This operation is impossible as long as the preset is locked!.
        /// </summary>
        public static TextKey LockingWarning { get { return getKey("LOCKING_WARNING"); } }
        /// <summary>
        /// Release Time.
        /// </summary>
        public static TextKey ReleaseTime { get { return getKey("LIMITERS_ReleaseTime"); } }
        /// <summary>
        /// Hold Time.
        /// </summary>
        public static TextKey HoldTime { get { return getKey("LIMITERS_HoldTime"); } }
        /// <summary>
        /// Ratio.
        /// </summary>
        public static TextKey Ratio { get { return getKey("LIMITERS_Ratio"); } }
        /// <summary>
        /// ∞.
        /// </summary>
        public static TextKey Inf { get { return getKey("LIMITERS_Inf"); } }
        /// <summary>
        /// Headroom.
        /// </summary>
        public static TextKey Headroom { get { return getKey("LIMITERS_Headroom"); } }
        /// <summary>
        /// Output Power.
        /// </summary>
        public static TextKey OutputPower { get { return getKey("LIMITERS_OutputPower"); } }
        /// <summary>
        /// Signal Presence.
        /// </summary>
        public static TextKey SignalPresence { get { return getKey("KAESOP_SignalPresence"); } }
        /// <summary>
        /// Direction Changes.
        /// </summary>
        public static TextKey DirectionChanges { get { return getKey("KAESOP_DirectionChanges"); } }
        /// <summary>
        /// MAC Address.
        /// </summary>
        public static TextKey MACAddress { get { return getKey("KAESOP_MACAddress"); } }
        /// <summary>
        /// Firmware Version.
        /// </summary>
        public static TextKey FirmwareVersion { get { return getKey("KAESOP_FirmwareVersion"); } }
        /// <summary>
        /// DAC.
        /// </summary>
        public static TextKey DAC { get { return getKey("KAESOP_DAC"); } }
        /// <summary>
        /// Ethernet Status.
        /// </summary>
        public static TextKey EthernetStatus { get { return getKey("KAESOP_EthernetStatus"); } }
        /// <summary>
        /// Address Type.
        /// </summary>
        public static TextKey AddressType { get { return getKey("KAESOP_AddressType"); } }
        /// <summary>
        /// Change IP Address Settings.
        /// </summary>
        public static TextKey ChangeAddressSettings { get { return getKey("KAESOP_ChangeAddressSettings"); } }
        /// <summary>
        /// WARNING! If the connection is blocked before applying the settings, it could break the communication with the device. It would not be possible to change the settings or upgrade the device.
        /// </summary>
        public static TextKey WarningCouldBreakCommunication { get { return getKey("KAESOP_CommunicationBreakWarning"); } }
        /// <summary>
        /// Addressing Mode.
        /// </summary>
        public static TextKey AddressingMode { get { return getKey("KAESOP_AddressingMode"); } }
        /// <summary>
        /// Apply Settings.
        /// </summary>
        public static TextKey ApplySettings { get { return getKey("KAESOP_ApplySettings"); } }
        /// <summary>
        /// Max Mains Current.
        /// </summary>
        public static TextKey MaxMainsCurrent { get { return getKey("MISC_MaxMainsCurrent"); } }
        /// <summary>
        /// Channels Idle Delay.
        /// </summary>
        public static TextKey ChannelsIdleDelay { get { return getKey("MISC_ChannelsIdleDelay"); } }
        /// <summary>
        /// Gate.
        /// </summary>
        public static TextKey Gate { get { return getKey("OUTPUT_Gate"); } }
        /// <summary>
        /// Clip Limiter.
        /// </summary>
        public static TextKey ClipLimiter { get { return getKey("OUTPUT_ClipLimiter"); } }
        /// <summary>
        /// Realigning frequency response.  Please wait.
        /// </summary>
        public static TextKey RealignMessage { get { return getKey("DETAILS_RealigningMessage"); } }
        /// <summary>
        /// Initializing the device.  Please wait.
        /// </summary>
        public static TextKey InitializeMessage { get { return getKey("DETAILS_InitializingMessage"); } }
        /// <summary>
        /// Safe.
        /// </summary>
        public static TextKey Safe { get { return getKey("BUTTON_Safe"); } }
        /// <summary>
        /// Ch{0}.
        /// </summary>
        public static TextKey ChFormat { get { return getKey("COMMON_Ch__1"); } }
        /// <summary>
        /// In{0}.
        /// </summary>
        public static TextKey InFormat { get { return getKey("COMMON_In__1"); } }
        /// <summary>
        /// Mono Mix.
        /// </summary>
        public static TextKey MonoMix { get { return getKey("CHANNELSOURCE_MonoMix"); } }
        /// <summary>
        /// Label for a mono sub routing option, read from the DCELL_ key group rather than
        /// CHANNELSOURCE_ like MonoMix above.
        /// </summary>
        public static TextKey DcellMonoSub { get { return getKey("DCELL_MonoSub"); } }
        /// <summary>
        /// The current state on the device is invalid.
        /// </summary>
        public static TextKey InvalidUIResetPresetTitle { get { return getKey("WARNING_InvalidUIResetPresetTitle"); } }
        /// <summary>
        /// This state could perform an unexpected and slow physical response from the device.  We recommend you to reload the currently open preset to re-sync the user interface with the device state.
        /// </summary>
        public static TextKey InvalidUIResetPresetPrompt { get { return getKey("WARNING_InvalidUIResetPresetPrompt"); } }
        /// <summary>
        /// Restore UI state.
        /// </summary>
        public static TextKey InvalidUIResetPresetButtonText { get { return getKey("WARNING_InvalidUIResetPresetButtonText"); } }
        /// <summary>
        /// The current state on the device is invalid.
        /// </summary>
        public static TextKey InvalidUICurrentPresetLocked { get { return getKey("WARNING_InvalidUICurrentPresetLocked"); } }
        /// <summary>
        /// The selected preset cannot be locked since the password used for unlocking the currently open preset does not match.
        /// </summary>
        public static TextKey PresetUnlockingPasswordIsWrong { get { return getKey("WARNING_PresetUnlockingPasswordIsWrong"); } }
        /// <summary>
        /// This device is an ADAU platform. Changing preset on KA7 may cause an incorrect behavior.
        /// Read the product technical manual to update KA7 via ADAU Convert.
        /// </summary>
        public static TextKey AdauBasedModelReminder { get { return getKey("ADAU_ModelReminder"); } }

        #region Helpers

        /// <summary>
        /// All keys in this class are looked up against Helper.LocalizationSource, so a key that
        /// exists only in another source will not be found here even if the name matches.
        /// </summary>
        private static TextKey getKey(string keyName)
        {
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }

        #endregion
    }
}
