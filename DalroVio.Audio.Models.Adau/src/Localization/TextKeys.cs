/*
 * Supplies the text-resource key strings for this library as static read-only properties, and each
 * one returns a fixed string literal rather than display text. Every getter is an expression body
 * over a literal, so nothing is stored or computed, and there is no initialization order and no
 * failure path. Keys are grouped by an upper-case prefix before the first underscore, and the
 * prefixes are interleaved rather than sorted. A property whose name ends in Format returns a key
 * ending in __1 or __2, and no other property does. Changing a literal changes what every caller
 * receives, while renaming a property only breaks compilation.
 */
namespace DalroVio.Audio.Models.Adau.Localization
{ 
    /// <summary>
    /// The members are properties, not const fields. A const value is copied into each calling
    /// assembly at compile time, while these getters run at call time, so an edited literal reaches
    /// callers without rebuilding them. In exchange, none of these values can be used where C#
    /// demands a constant, such as attribute arguments or switch case labels.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// These two keys are the only ones here with the INFO_ prefix.
        /// </summary>
        public static string WaitForSelectedPreset => "INFO_WaitForSelectedPreset";

        public static string WaitForPresetMgmt => "INFO_WaitForPresetMgmt";

        /// <summary>
        /// EQ_ keys cover only slope and gain. The equalizer tab titles use TAB_ further down, and
        /// the locking equalizer key uses LOCKING_.
        /// </summary>
        public static string Slope => "EQ_Slope";

        public static string Gain => "EQ_Gain";

        /// <summary>
        /// These are the only two MESSAGE_ keys.
        /// </summary>
        public static string ConfirmSwitchLayerMode => "MESSAGE_ConfirmSwitchLayerMode";

        public static string SwitchLayerModeQuestion => "MESSAGE_SwitchLayerModeQuestion";

        public static string Updating => "FIR_Updating";

        public static string Apply => "FIR_Apply";

        /// <summary>
        /// The trailing __1 is part of the literal and must be kept on any edit. Channel-level
        /// format keys end in __1, while the module-level ones and CurrentPresetFormat end in __2.
        /// </summary>
        public static string ImpedanceValueFormat => "IMPEDANCE_Value__1";

        public static string Learning => "IMPEDANCE_Learning";

        public static string Unknown => "IMPEDANCE_Unknown";

        public static string High => "IMPEDANCE_High";

        public static string AvgLoad => "IMPEDANCE_AvgLoad";

        /// <summary>
        /// The property name ends in RefLoadImp, but the literal ends in LoadImpedance. Search by
        /// the literal, not the property name, when matching this key against its text.
        /// </summary>
        public static string ClickToRefreshRefLoadImp => "IMPEDANCE_ClickToRefreshLoadImpedance";

        public static string IfNoAES3Signal => "ROUTING_IfNoAES3Signal";

        public static string ChannelSourceFormat => "ROUTING_ChannelSource__1";

        /// <summary>
        /// Unlike the ROUTING_ keys around it, this key uses the MODULEINPUT_ prefix and ends in
        /// __2, like the Module-named format keys below.
        /// </summary>
        public static string ModuleSourceFormat => "MODULEINPUT_Source__2";

        public static string InputRoutingSettingsAppliedImmediately => "ROUTING_SettingsAppliedImmediatelyWarning";

        public static string AES3GainTrim => "ROUTING_AES3GainTrim";

        public static string InputSwitch => "ROUTING_InputSwitch";

        public static string LinkSwitch => "ROUTING_LinkSwitch";

        /// <summary>
        /// The OVERVIEW_ group runs from here to ToggleDeviceIdentification. PowerLimiter is the
        /// one property inside it that returns a different prefix.
        /// </summary>
        public static string VauxNegative => "OVERVIEW_VauxNegative";

        public static string VauxPositive => "OVERVIEW_VauxPositive";

        /// <summary>
        /// The Ch variant differs from RMSCurrent only by a _Ch suffix with a single underscore. It
        /// is not a format key, so it carries no __ digit.
        /// </summary>
        public static string RMSCurrentCh => "OVERVIEW_RMSCurrent_Ch";

        public static string RMSCurrent => "OVERVIEW_RMSCurrent";

        public static string PresetLoad => "OVERVIEW_PresetLoad";

        public static string PresetStore => "OVERVIEW_PresetStore";

        public static string PresetSave => "OVERVIEW_PresetSave";

        /// <summary>
        /// This key shares the _Ch suffix pattern with RMSCurrentCh. It is separate from the
        /// IMPEDANCE_ group above and from the DAMPING_ Impedance key below.
        /// </summary>
        public static string ImpedanceCh => "OVERVIEW_Impedance_Ch";

        public static string ChannelSignalPresenceFormat => "OVERVIEW_ChannelSignalPresence__1";

        public static string ChannelProtectionFormat => "OVERVIEW_ChannelProtection__1";

        public static string Protection => "OVERVIEW_Protection";

        public static string ChannelMuteFormat => "OVERVIEW_ChannelMute__1";

        /// <summary>
        /// Every Module-named format key from here through the aux-bus negative one ends in __2.
        /// The two channel power-rail keys that follow end in __1.
        /// </summary>
        public static string ModuleReadyFormat => "OVERVIEW_ModuleReady__2";

        public static string ModuleTemperatureFormat => "OVERVIEW_ModuleTemperature__2";

        public static string ModulePowerRailPositiveFormat => "OVERVIEW_ModulePowerRailPositive__2";

        public static string ModulePowerRailNegativeFormat => "OVERVIEW_ModulePowerRailNegative__2";

        public static string ModuleAuxBusPositiveFormat => "OVERVIEW_ModuleAuxBusPositive__2";

        public static string ModuleAuxBusNegativeFormat => "OVERVIEW_ModuleAuxBusNegative__2";

        public static string ChannelPowerRailPositiveFormat => "OVERVIEW_ChannelPowerRailPositive__1";

        public static string ChannelPowerRailNegativeFormat => "OVERVIEW_ChannelPowerRailNegative__1";
        
        public static string DeviceName => "OVERVIEW_DeviceName";

        public static string LinkId => "OVERVIEW_LinkId";

        public static string ProtocolId => "OVERVIEW_ProtocolId";

        public static string LinkState => "OVERVIEW_LinkState";

        /// <summary>
        /// The property is named DeviceOverview, but the literal ends in Title.
        /// </summary>
        public static string DeviceOverview => "OVERVIEW_Title";

        public static string CurrentPresetFormat => "OVERVIEW_CurrentPreset__2";

        public static string PowerRail => "OVERVIEW_PowerRail";

        /// <summary>
        /// Although it sits among OVERVIEW_ keys, this returns the only POWERLIMITERMODE_ key. Its
        /// literal names power against voltage at 8 ohm rather than repeating the property name.
        /// </summary>
        public static string PowerLimiter => "POWERLIMITERMODE_PowerVsVoltageAt8Ohm";

        public static string AuxBus => "OVERVIEW_AuxBus";

        public static string HubVoltage => "OVERVIEW_HubVoltage";

        public static string Aux5V => "OVERVIEW_Aux5V";

        public static string Current => "OVERVIEW_Current";

        public static string Voltage => "OVERVIEW_Voltage";

        public static string VAux => "OVERVIEW_VAux";

        public static string VAuxProtection => "OVERVIEW_VAuxProtection";

        public static string IGBT => "OVERVIEW_IGBT";

        public static string Boost => "OVERVIEW_Boost";

        public static string MuteHw => "OVERVIEW_MuteHw";
        
        public static string MainsMeasures => "OVERVIEW_MainsMeasures";

        public static string ToggleOnDisplayNameVisualization => "OVERVIEW_ToggleOnDisplayNameVisualization";

        public static string ToggleDeviceIdentification => "OVERVIEW_ToggleDeviceIdentification";

        /// <summary>
        /// These are the only two TECH_ keys.
        /// </summary>
        public static string Clock => "TECH_Clock";

        public static string TechStatus => "TECH_Status";

        /// <summary>
        /// The two TAB_ keys return input and output equalizer titles. They are distinct from the
        /// SCHEME_ InputEQ key further down.
        /// </summary>
        public static string InputEqualizer => "TAB_InputEqualizer";

        public static string OutputEqualizer => "TAB_OutputEqualizer";

        /// <summary>
        /// The DAMPING_ group runs through ActiveControlEnabledWarning. This Impedance key is
        /// separate from ImpedanceCh and from the IMPEDANCE_ group.
        /// </summary>
        public static string Impedance => "DAMPING_Impedance";

        public static string WireGauge => "DAMPING_WireGauge";

        public static string WireLength => "DAMPING_WireLength";

        public static string Resistance => "DAMPING_Resistance";

        public static string ActiveControlEnabledWarning => "DAMPING_ActiveControlEnabledWarning";

        /// <summary>
        /// The LOCKING_ group runs from here to ParametricFilterFormat. One more LOCKING_ key, with
        /// an all upper-case literal, sits among the limiter keys below.
        /// </summary>
        public static string RemoteLockingStateFormat => "LOCKING_RemoteLocking__1";

        public static string CommonParameters => "LOCKING_CommonParameters";

        public static string Equalizer => "LOCKING_Equalizer";

        public static string InputSection => "LOCKING_InputSection";

        public static string OutputSection => "LOCKING_OutputSection";

        public static string GeneralPresetLocked => "LOCKING_GeneralPresetLocked";

        public static string Unlock => "LOCKING_Unlock";

        public static string DSPCommonPresetLocked => "LOCKING_DSPCommonPresetLocked";

        public static string DSPChannelsParameters => "LOCKING_DSPChannelsParameters";

        public static string GlobalPassword => "LOCKING_GlobalPassword";

        public static string PresetLockPassword => "LOCKING_PresetLockPassword";

        /// <summary>
        /// The property name contains IsLocked, but the literal drops the Is.
        /// </summary>
        public static string AmplifierPresetIsLocked => "LOCKING_AmplifierPresetLocked";

        public static string DSPChannelPresetLockedFormat => "LOCKING_DSPChannelPresetLocked__1";

        /// <summary>
        /// The property is named Filters, but the literal ends in FiltersTab.
        /// </summary>
        public static string Filters => "LOCKING_FiltersTab";

        public static string CrossoverFilterFormat => "LOCKING_CrossoverFilter__1";

        public static string ParametricFilterFormat => "LOCKING_ParametricFilter__1";

        /// <summary>
        /// The SCHEME_ group runs through MiscellaneousSettings.
        /// </summary>
        public static string InputEQ => "SCHEME_InputEQ";

        public static string InputEQAndDelay => "SCHEME_InputEQAndDelay";

        public static string XOverAndOutputEQ => "SCHEME_XOverAndOutputEQ";

        public static string InputRouting => "SCHEME_InputRouting";

        public static string LimitersSettings => "SCHEME_LimitersSettings";

        public static string DampingControl => "SCHEME_DampingControl";

        public static string OutputSettings => "SCHEME_OutputSettings";

        public static string BypassInputProcessing => "SCHEME_BypassInputProcessing";

        /// <summary>
        /// This SCHEME_ key and PresetLockingHeader below share a suffix but differ in prefix, so
        /// they are two separate keys.
        /// </summary>
        public static string PresetLocking => "SCHEME_PresetLocking";

        public static string NetworkSettings => "SCHEME_NetworkSettings";

        public static string MiscellaneousSettings => "SCHEME_MiscellaneousSettings";

        /// <summary>
        /// Limiter keys are spread across four prefixes: RMSLIMITER_, POWERLIMITER_, PEAKLIMITER_
        /// and LIMITERS_, with one DESCRIPTOR_ key among them. Check the literal rather than the
        /// neighbouring lines when editing one.
        /// </summary>
        public static string EnableRMSLimiter => "RMSLIMITER_Enable"; 

        public static string RMSLimiter => "RMSLIMITER_Title";

        /// <summary>
        /// This is the only DESCRIPTOR_ key, and its literal ends in a lower-case _name suffix.
        /// </summary>
        public static string PeakLimiter => "DESCRIPTOR_PeakLimiter_name"; 

        public static string EnableRMSLimiterFrequencyShaping => "RMSLIMITER_FrequencyShaping";

        public static string EnablePowerLimiter => "POWERLIMITER_Enable";

        public static string EnablePowerLimiterSoftKnee => "POWERLIMITER_EnableSoftKnee";

        public static string Threshold => "LIMITERS_Threshold";

        public static string EnablePowerLimitersLinking => "LIMITERS_EnablePowerLimitersLinking";

        public static string AttackTime => "LIMITERS_AttackTime";

        /// <summary>
        /// Placed among the limiter keys, this returns an all upper-case LOCKING_WARNING literal.
        /// That literal differs in case from every other LOCKING_ key.
        /// </summary>
        public static string LockingWarning => "LOCKING_WARNING";

        public static string ReleaseTime => "LIMITERS_ReleaseTime";

        public static string LinkTimes => "LIMITERS_LinkTimes";

        public static string HoldTime => "LIMITERS_HoldTime";

        public static string Ratio => "LIMITERS_Ratio";

        public static string Inf => "LIMITERS_Inf";

        public static string EnablePeakLimiter => "PEAKLIMITER_Enable";

        /// <summary>
        /// This is the only key with no prefix. Its literal is identical to the property name.
        /// </summary>
        public static string ValueRepresentsLimiterInAction => "ValueRepresentsLimiterInAction";

        public static string Headroom => "LIMITERS_Headroom";

        public static string OutputPower => "LIMITERS_OutputPower";

        public static string GainReductionHistory => "LIMITERS_GainReductionHistory";

        /// <summary>
        /// The KAESOP_ group runs from here to ChangeSubnetQuestion.
        /// </summary>
        public static string SignalPresence => "KAESOP_SignalPresence";

        public static string DirectionChanges => "KAESOP_DirectionChanges";

        public static string HardwareInformation => "KAESOP_HardwareInformation";

        public static string MACAddress => "KAESOP_MACAddress";

        public static string FirmwareVersion => "KAESOP_FirmwareVersion";

        public static string DAC => "KAESOP_DAC";

        public static string AES3Decoder => "KAESOP_AES3Decoder";

        public static string EthernetStatus => "KAESOP_EthernetStatus";

        public static string AddressType => "KAESOP_AddressType";

        public static string IPAddress => "KAESOP_IPAddress";

        public static string SubnetMask => "KAESOP_SubnetMask";

        public static string Gateway => "KAESOP_Gateway";

        public static string ChangeAddressSettings => "KAESOP_ChangeAddressSettings";

        public static string RJ45RearBottom => "KAESOP_RJ45RearBottom";

        public static string RJ45RearTop => "KAESOP_RJ45RearTop";

        public static string RJ45FrontLeft => "KAESOP_RJ45FrontLeft";

        public static string RJ45FrontRight => "KAESOP_RJ45FrontRight";

        public static string AES3RearXLRCH2 => "KAESOP_AES3RearXLRCH2";

        public static string Installed => "KAESOP_Installed";

        public static string AES3Support => "KAESOP_AES3Support";

        /// <summary>
        /// The literal reverses the word order of the property name and ends in
        /// CommunicationBreakWarning.
        /// </summary>
        public static string WarningCouldBreakCommunication => "KAESOP_CommunicationBreakWarning";

        public static string AddressingMode => "KAESOP_AddressingMode";

        public static string ApplySettings => "KAESOP_ApplySettings";

        public static string IPNotValid => "KAESOP_IPNotValid";

        public static string SubnetMaskNotValid => "KAESOP_SubnetMaskNotValid";

        public static string GatewayNotValid => "KAESOP_GatewayNotValid";

        public static string IPAndSubnetMismatchConfirmQuestion => "KAESOP_IPAndSubnetMismatchConfirmQuestion";

        public static string ChangeSubnetQuestion => "KAESOP_ChangeSubnetQuestion";

        /// <summary>
        /// These are the only two MISC_ keys.
        /// </summary>
        public static string MaxMainsCurrent => "MISC_MaxMainsCurrent";

        public static string ChannelsIdleDelay => "MISC_ChannelsIdleDelay";

        /// <summary>
        /// This key is distinct from LOCKING_AmplifierPresetLocked and from
        /// WARNING_InvalidUICurrentPresetLocked. The literal uses the OUTPUT_ prefix and drops
        /// Currently.
        /// </summary>
        public static string PresetIsCurrentlyLocked => "OUTPUT_PresetIsLocked";

        public static string OutputVoltageSampleOverTime => "OUTPUT_OutVoltageSampleOverTime";

        public static string Gate => "OUTPUT_Gate";

        public static string ClipLimiter => "OUTPUT_ClipLimiter";

        /// <summary>
        /// All three DETAILS_ literals use Realigning or Initializing, while the property names use
        /// Realign or Initialize.
        /// </summary>
        public static string RealignMessage => "DETAILS_RealigningMessage";

        public static string InitializeMessage => "DETAILS_InitializingMessage";

        public static string InitializeByRealignMessage => "DETAILS_InitializingByRealignMessage";

        /// <summary>
        /// Mute and Safe are the only BUTTON_ keys.
        /// </summary>
        public static string Mute => "BUTTON_Mute";

        public static string Safe => "BUTTON_Safe";

        /// <summary>
        /// This is the only HEADER_ key.
        /// </summary>
        public static string PresetLockingHeader => "HEADER_PresetLocking";

        /// <summary>
        /// Both COMMON_ keys are format keys ending in __1.
        /// </summary>
        public static string ChFormat => "COMMON_Ch__1";

        public static string InFormat => "COMMON_In__1";

        /// <summary>
        /// The KDSPGPO_ literals separate words with underscores, and the property names drop them.
        /// Search by the literal form when matching these keys.
        /// </summary>
        public static string KdspGpoInput => "KDSPGPO_Input";

        public static string KdspGpoToneFrequency => "KDSPGPO_Tone_Frequency";

        public static string KdspGpoGeneratorEnable => "KDSPGPO_Generator_Enable";

        public static string KdspGpoToneAlarm => "KDSPGPO_Tone_Alarm";

        /// <summary>
        /// The property name ends in DetectedImpedance, but the literal adds _Alarm. The amplitude
        /// key below follows the same pattern.
        /// </summary>
        public static string KdspGpoDetectedImpedance => "KDSPGPO_Detected_Impedance_Alarm";

        public static string KdspGpoDetectedAmplitude => "KDSPGPO_Detected_Amplitude_Alarm";

        /// <summary>
        /// The property name says AveragingSpeed, but the literal carries Detected_Averaging_Speed.
        /// </summary>
        public static string KdspGpoAveragingSpeed => "KDSPGPO_Detected_Averaging_Speed";

        public static string KdspGpoAmplitudeMinimum => "KDSPGPO_Amplitude_Minimum";

        public static string KdspGpoAmplitudeMaximum => "KDSPGPO_Amplitude_Maximum";

        public static string KdspGpoOutputAmplitude => "KDSPGPO_Output_Amplitude";

        public static string KdspGpoLoadMinimum => "KDSPGPO_Load_Minimum";

        public static string KdspGpoLoadMaximum => "KDSPGPO_Load_Maximum";

        public static string KdspGpoLoadAlarm => "KDSPGPO_Load_Alarm";

        public static string KdspGpoOutput => "KDSPGPO_Output";

        public static string KdspGpoPtDetectInput => "KDSPGPO_Pt_Detect_Input";

        public static string KdspGpoPtDetectOutput => "KDSPGPO_Pt_Detect_Output";

        public static string KdspGpoProcessing => "KDSPGPO_Processing";

        public static string KdspGpoPtGenerator => "KDSPGPO_PtGenerator";

        public static string KdspGpoLoadMonitor => "KDSPGPO_Load_Monitor";

        public static string KdspGpoOutputAlarm => "KDSPGPO_Output_Alarm";

        public static string KdspGpoSettings => "KDSPGPO_Settings";

        /// <summary>
        /// This is the only CHANNELSOURCE_ key. It is separate from the ROUTING_ format key for
        /// channel source.
        /// </summary>
        public static string MonoMix => "CHANNELSOURCE_MonoMix";

        /// <summary>
        /// The IPAL_ group runs through IpalEsave, whose literal capitalises the S as ESave.
        /// </summary>
        public static string IpalTemp => "IPAL_Temp";

        public static string IpalSignal => "IPAL_Signal";

        public static string IpalLimit => "IPAL_Limit";

        public static string IpalReady => "IPAL_Ready";

        public static string IpalProtect => "IPAL_Protect";

        public static string IpalEsave => "IPAL_ESave";

        /// <summary>
        /// This is the only DCELL_ key.
        /// </summary>
        public static string DcellMonoSub => "DCELL_MonoSub";

        /// <summary>
        /// WARNING_ keys appear here and again from SelectedSlotIsLocked onward, with the GPO_ keys
        /// between them.
        /// </summary>
        public static string CouldNotLoadPreset => "WARNING_CouldNotLoadPreset";

        /// <summary>
        /// GPO_ is a separate prefix from KDSPGPO_, so these alarm keys do not collide with the
        /// KDSPGPO_ alarm keys above.
        /// </summary>
        public static string GpoToneInAlarm => "GPO_ToneIn_Alarm";

        public static string GpoToneOutAlarm => "GPO_ToneOut_Alarm";

        public static string GpoImpedanceAlarm => "GPO_Impedance_Alarm";

        public static string SelectedSlotIsLocked => "WARNING_SelectedSlotIsLocked";

        public static string InvalidUI => "WARNING_InvalidUI";

        public static string InvalidUIResetPresetTitle => "WARNING_InvalidUIResetPresetTitle";
        
        public static string InvalidUIResetPresetPrompt => "WARNING_InvalidUIResetPresetPrompt";

        public static string InvalidUIResetPresetButtonText => "WARNING_InvalidUIResetPresetButtonText";

        public static string InvalidUICurrentPresetLocked => "WARNING_InvalidUICurrentPresetLocked";

        public static string PresetUnlockingPasswordIsWrong => "WARNING_PresetUnlockingPasswordIsWrong";

        /// <summary>
        /// This is the only ADAU_ key, and its literal shortens the property name to ModelReminder.
        /// </summary>
        public static string AdauBasedModelReminder => "ADAU_ModelReminder";
    }
}
