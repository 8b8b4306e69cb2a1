/*
 * Turns fixed localization key strings into TextKey values for the audio models. Each static
 * property hands its own literal key string to the private getKey helper. That helper passes the
 * string, together with Helper.LocalizationSource, to BaseTextKeys.GetKey, so every key in this
 * class resolves against that one source. The class declares no fields and keeps no state, and
 * each property read makes a new getKey call. Most key strings start with an upper-case prefix and
 * an underscore. Keys declared on the inherited AudioCommonTextKeys can also be reached through
 * this type's name.
 */
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Localization
{
	/// <summary>
	/// Container Class for the transalations keys related to the Audio default namespace
	/// </summary>
	public abstract class TextKeysAudioModels : Audio.Common.Localization.AudioCommonTextKeys
	{
		#region Public properties

		/// <summary>
		/// The lookup uses only the literal string, never the property name. Renaming a property
		/// leaves the fetched text unchanged, but editing the string changes which resource entry
		/// is fetched. The string must therefore match an entry in the localization source
		/// character for character.
		/// </summary>
		public static TextKey SourceIsFirst
		{
			get { return getKey("TEXT_SourceIsFirst"); }
		}

		/// <summary>
		/// SourceIsFirst and SourceIsNotFirst are two separate keys rather than one key with an
		/// argument, so each wording is translated on its own and the caller picks the matching
		/// property.
		/// </summary>
		public static TextKey SourceIsNotFirst
		{
			get { return getKey("TEXT_SourceIsNotFirst"); }
		}

		public static TextKey HwFaultAlarm
		{
			get { return getKey("TEXT_HwFaultAlarm"); }
		}

		public static TextKey HighTemperatureAlarm
		{
			get { return getKey("TEXT_HighTemperatureAlarm"); }
		}

		public static TextKey OverTemperatureAlarm
		{
			get { return getKey("TEXT_OverTemperatureAlarm"); }
		}

		/// <summary>
		/// The OnChannel variants are separate keys from the plain HighTemperatureAlarm and
		/// OverTemperatureAlarm above. Changing the wording of one does not change the other, and
		/// both entries must exist in the source.
		/// </summary>
		public static TextKey HighTemperatureAlarmOnChannel
		{
			get { return getKey("TEXT_HighTemperatureAlarmOnChannel"); }
		}

		public static TextKey OverTemperatureAlarmOnChannel
		{
			get { return getKey("TEXT_OverTemperatureAlarmOnChannel"); }
		}

		/// <summary>
		/// The double-underscore numeric suffix, "__1" here, is part of the key string itself, and
		/// dropping it would look up a different entry. A Format ending on the property name
		/// doesn't always mean the key has a suffix: ModuleFormat maps to "ADAU_ModuleFormat",
		/// which has none.
		/// </summary>
		public static TextKey MagnitudeBoundsFormat
		{
			get { return getKey("EQ_MagnitudeBounds__1"); }
		}

		public static TextKey PhaseBoundsFormat
		{
			get { return getKey("EQ_PhaseBounds__1"); }
		}

		/// <summary>
		/// None maps to "TEXT_None". Other generic-looking names, such as Unknown and High, map to
		/// keys under the IMPEDANCE_ prefix, so pick the property by its key, not by its name.
		/// </summary>
		public static TextKey None
		{
			get { return getKey("TEXT_None"); }
		}

		public static TextKey Protocol
		{
			get { return getKey("TEXT_Protocol"); }
		}

		public static TextKey PortSlashProtocol
		{
			get { return getKey("TEXT_PortSlashProtocol"); }
		}

		/// <summary>
		/// OutXFormat is the only key here with the FORMAT_ prefix. It carries the "__1" suffix
		/// like the other formatted keys.
		/// </summary>
		public static TextKey OutXFormat
		{
			get { return getKey("FORMAT_OutX__1"); }
		}

		#region EQ Scheme

		/// <summary>
		/// The EQ Scheme region folds several EQ_ keys together, but MagnitudeBoundsFormat,
		/// PhaseBoundsFormat and GainDisabled also use EQ_ and sit outside it. The region only
		/// folds code in the editor and has no effect on lookup.
		/// </summary>
		public static TextKey Curves
		{
			get { return getKey("EQ_Curves"); }
		}

		public static TextKey VisibilityOptions
		{
			get { return getKey("EQ_VisibilityOptions"); }
		}

		public static TextKey SaveFilters
		{
			get { return getKey("EQ_SaveFilters"); }
		}

		public static TextKey LoadFilters
		{
			get { return getKey("EQ_LoadFilters"); }
		}

		public static TextKey PasteFilters
		{
			get { return getKey("EQ_PasteFilters"); }
		}

		public static TextKey RemoveAll
		{
			get { return getKey("EQ_RemoveAll"); }
		}

		public static TextKey RemoveAllButThis
		{
			get { return getKey("EQ_RemoveAllButThis"); }
		}

		public static TextKey DisableAll
		{
			get { return getKey("EQ_DisableAll"); }
		}

		public static TextKey EnableAll
		{
			get { return getKey("EQ_EnableAll"); }
		}

		public static TextKey DefaultLayer
		{
			get { return getKey("EQ_DefaultLayer"); }
		}

		public static TextKey SelPhase
		{
			get { return getKey("EQ_SelPhase"); }
		}

		public static TextKey CustomFIRSettings
		{
			get { return getKey("EQ_CustomFIRSettings"); }
		}

        public static TextKey Freq
        {
            get { return getKey("EQ_Freq"); }
        }

        public static TextKey Slope
        {
            get { return getKey("EQ_Slope"); }
        }

        public static TextKey AllFilters
        {
            get { return getKey("EQ_AllFilters"); }
        }

        /// <summary>
        /// CustomFIR and CustomFIRSettings resolve "EQ_CustomFIR" and "EQ_CustomFIRSettings", two
        /// independent entries; translating one leaves the other as it was.
        /// </summary>
        public static TextKey CustomFIR
        {
            get { return getKey("EQ_CustomFIR"); }
        }
		#endregion EQ Scheme

		/// <summary>
		/// The TOOLTIP_ prefix marks this key's group in the resource. The property name carries no
		/// such marker, so search by the key string when locating the entry.
		/// </summary>
		public static TextKey ReversePolarityDisabledGroup
		{
			get { return getKey("TOOLTIP_ReversePolarityDisabledGroup"); }
		}

		public static TextKey ConfirmSwitchLayerMode
		{
			get { return getKey("MESSAGE_ConfirmSwitchLayerMode"); }
		}

		public static TextKey SwitchLayerModeQuestion
		{
			get { return getKey("MESSAGE_SwitchLayerModeQuestion"); }
		}

		/// <summary>
		/// Imperial and International resolve keys under DELAY_, which the property names don't
		/// show. A search of the resource by property name alone will not find them.
		/// </summary>
		public static TextKey Imperial
		{
			get { return getKey("DELAY_Imperial"); }
		}

		public static TextKey International
		{
			get { return getKey("DELAY_International"); }
		}

		public static TextKey TapsBoundsFormat
		{
			get { return getKey("FIR_TapsBounds__1"); }
		}

		public static TextKey SampleRate
		{
			get { return getKey("FIR_SampleRate"); }
		}

		public static TextKey Taps
		{
			get { return getKey("FIR_Taps"); }
		}

		public static TextKey FrequencyResponse
		{
			get { return getKey("FIR_FrequencyResponse"); }
		}

		public static TextKey SelectedTaps
		{
			get { return getKey("FIR_SelectedTaps"); }
		}

		/// <summary>
		/// The key ends in "__2", while most other formatted keys in this file end in "__1".
		/// </summary>
		public static TextKey WarningFilterCouldBeHarmfulFormat
		{
			get { return getKey("FIR_FilterCouldBeHarmful__2"); }
		}

		public static TextKey ImportTapsQuestion
		{
			get { return getKey("FIR_ImportTapsQuestion"); }
		}

		public static TextKey ImportTapsRequirements
		{
			get { return getKey("FIR_ImportTapsRequirements"); }
		}

		public static TextKey ImportTapsLimitNTaps
		{
			get { return getKey("FIR_ImportTapsLimitNTaps"); }
		}

		public static TextKey WrongTapsCountFormat
		{
			get { return getKey("FIR_WrongTapsCount__2"); }
		}

		public static TextKey SamplingFrequencyFormat
		{
			get { return getKey("FIR_SamplingFrequency__1"); }
		}

		public static TextKey InvalidTapsWarning
		{
			get { return getKey("FIR_InvalidTapsWarning"); }
		}

		public static TextKey WrongTapsSamplingFormat
		{
			get { return getKey("FIR_WrongTapsSampling__2"); }
		}

		public static TextKey ChooseTapsSampleRate
		{
			get { return getKey("FIR_ChooseTapsSampleRate"); }
		}

		public static TextKey UnsupportedFIRFileFormat
		{
			get { return getKey("FIR_UnsupportedFIRFileFormat__1"); }
		}

		public static TextKey UnknownTapsSamplingWarning
		{
			get { return getKey("FIR_UnknownTapsSamplingWarning"); }
		}

		public static TextKey SamplingRateNotSupported
		{
			get { return getKey("FIR_SamplingRateNotSupported"); }
		}

		/// <summary>
		/// Callers bind to this exact property name, and the key string must stay exactly as
		/// written to keep matching its resource entry. Change both sides together or neither.
		/// </summary>
		public static TextKey UnknownSampligRate
		{
			get { return getKey("FIR_UnknownSampligRate"); }
		}

		/// <summary>
		/// Learning, Unknown, High and AvgLoad all resolve IMPEDANCE_ keys. Using Unknown or High
		/// in an unrelated context will still show the impedance-area wording.
		/// </summary>
		public static TextKey Learning
		{
			get { return getKey("IMPEDANCE_Learning"); }
		}

		public static TextKey Unknown
		{
			get { return getKey("IMPEDANCE_Unknown"); }
		}

		public static TextKey High
		{
			get { return getKey("IMPEDANCE_High"); }
		}

		public static TextKey AvgLoad
		{
			get { return getKey("IMPEDANCE_AvgLoad"); }
		}

		/// <summary>
		/// The property name and the key differ: ClickToRefreshRefLoadImp fetches
		/// "IMPEDANCE_ClickToRefreshLoadImpedance".
		/// </summary>
		public static TextKey ClickToRefreshRefLoadImp
		{
			get { return getKey("IMPEDANCE_ClickToRefreshLoadImpedance"); }
		}

		public static TextKey IfNoAES3Signal
		{
			get { return getKey("ROUTING_IfNoAES3Signal"); }
		}

		public static TextKey ChannelSourceFormat
		{
			get { return getKey("ROUTING_ChannelSource__1"); }
		}

		/// <summary>
		/// Among the ROUTING_ keys, ModuleSourceFormat alone resolves a MODULEINPUT_ key, and it
		/// ends in "__2", not "__1" like ChannelSourceFormat.
		/// </summary>
		public static TextKey ModuleSourceFormat
		{
			get { return getKey("MODULEINPUT_Source__2"); }
		}

		/// <summary>
		/// The key adds a "Warning" ending and drops "InputRouting" compared with the property
		/// name: "ROUTING_SettingsAppliedImmediatelyWarning".
		/// </summary>
		public static TextKey InputRoutingSettingsAppliedImmediately
		{
			get { return getKey("ROUTING_SettingsAppliedImmediatelyWarning"); }
		}

		public static TextKey AES3GainTrim
		{
			get { return getKey("ROUTING_AES3GainTrim"); }
		}

		/// <summary>
		/// The getter spans several lines but does the same single getKey call as the one-line
		/// getters.
		/// </summary>
		public static TextKey InputSwitch
		{
			get
			{
				return getKey("ROUTING_InputSwitch");
			}
		}

		public static TextKey LinkSwitch
		{
			get { return getKey("ROUTING_LinkSwitch"); }
		}

		/// <summary>
		/// VauxNegative and VauxPositive are separate entries from VAux and VAuxProtection further
		/// down, although all four use the OVERVIEW_ prefix.
		/// </summary>
		public static TextKey VauxNegative
		{
			get { return getKey("OVERVIEW_VauxNegative"); }
		}

		public static TextKey VauxPositive
		{
			get { return getKey("OVERVIEW_VauxPositive"); }
		}

		/// <summary>
		/// RMSCurrentCh and ImpedanceCh resolve keys ending in "_Ch" with no numeric suffix. This
		/// differs from the channel formats below, which end in "__1".
		/// </summary>
		public static TextKey RMSCurrentCh
		{
			get { return getKey("OVERVIEW_RMSCurrent_Ch"); }
		}

		public static TextKey PresetLoad
		{
			get { return getKey("OVERVIEW_PresetLoad"); }
		}

		public static TextKey PresetStore
		{
			get { return getKey("OVERVIEW_PresetStore"); }
		}

		public static TextKey PresetSave
		{
			get { return getKey("OVERVIEW_PresetSave"); }
		}

		public static TextKey ImpedanceCh
		{
			get { return getKey("OVERVIEW_Impedance_Ch"); }
		}

		public static TextKey ChannelSignalPresenceFormat
		{
			get { return getKey("OVERVIEW_ChannelSignalPresence__1"); }
		}

		public static TextKey ChannelProtectionFormat
		{
			get { return getKey("OVERVIEW_ChannelProtection__1"); }
		}

		public static TextKey ChannelMuteFormat
		{
			get { return getKey("OVERVIEW_ChannelMute__1"); }
		}

		/// <summary>
		/// The Module formats from here on resolve keys ending in "__2", while the Channel
		/// power-rail formats that follow end in "__1".
		/// </summary>
		public static TextKey ModuleReadyFormat
		{
			get { return getKey("OVERVIEW_ModuleReady__2"); }
		}

		public static TextKey ModuleTemperatureFormat
		{
			get { return getKey("OVERVIEW_ModuleTemperature__2"); }
		}

		public static TextKey ModulePowerRailPositiveFormat
		{
			get { return getKey("OVERVIEW_ModulePowerRailPositive__2"); }
		}

		public static TextKey ModulePowerRailNegativeFormat
		{
			get { return getKey("OVERVIEW_ModulePowerRailNegative__2"); }
		}

		public static TextKey ModuleAuxBusPositiveFormat
		{
			get { return getKey("OVERVIEW_ModuleAuxBusPositive__2"); }
		}

		public static TextKey ModuleAuxBusNegativeFormat
		{
			get { return getKey("OVERVIEW_ModuleAuxBusNegative__2"); }
		}

		public static TextKey ChannelPowerRailPositiveFormat
		{
			get { return getKey("OVERVIEW_ChannelPowerRailPositive__1"); }
		}

		public static TextKey ChannelPowerRailNegativeFormat
		{
			get { return getKey("OVERVIEW_ChannelPowerRailNegative__1"); }
		}

		public static TextKey DeviceName
		{
			get { return getKey("OVERVIEW_DeviceName"); }
		}

		public static TextKey LinkId
		{
			get { return getKey("OVERVIEW_LinkId"); }
		}

		public static TextKey ProtocolId
		{
			get { return getKey("OVERVIEW_ProtocolId"); }
		}

		public static TextKey LinkState
		{
			get { return getKey("OVERVIEW_LinkState"); }
		}

		/// <summary>
		/// DeviceOverview fetches "OVERVIEW_Title", so the name of the entry in the resource
		/// differs from the property.
		/// </summary>
		public static TextKey DeviceOverview
		{
			get { return getKey("OVERVIEW_Title"); }
		}

		public static TextKey CurrentPresetFormat
		{
			get { return getKey("OVERVIEW_CurrentPreset__2"); }
		}

		public static TextKey PowerRail
		{
			get { return getKey("OVERVIEW_PowerRail"); }
		}

		public static TextKey HubVoltage
		{
			get { return getKey("OVERVIEW_HubVoltage"); }
		}

		public static TextKey Aux5V
		{
			get { return getKey("OVERVIEW_Aux5V"); }
		}

		public static TextKey Current
		{
			get { return getKey("OVERVIEW_Current"); }
		}

		public static TextKey Voltage
		{
			get { return getKey("OVERVIEW_Voltage"); }
		}

		public static TextKey VAux
		{
			get { return getKey("OVERVIEW_VAux"); }
		}

		public static TextKey VAuxProtection
		{
			get { return getKey("OVERVIEW_VAuxProtection"); }
		}

		public static TextKey IGBT
		{
			get { return getKey("OVERVIEW_IGBT"); }
		}

		public static TextKey Boost
		{
			get { return getKey("OVERVIEW_Boost"); }
		}

		public static TextKey MuteHw
		{
			get { return getKey("OVERVIEW_MuteHw"); }
		}

		public static TextKey MainsMeasures
		{
			get { return getKey("OVERVIEW_MainsMeasures"); }
		}

		public static TextKey ToggleOnDisplayNameVisualization
		{
			get { return getKey("OVERVIEW_ToggleOnDisplayNameVisualization"); }
		}

		public static TextKey ToggleDeviceIdentification
		{
			get { return getKey("OVERVIEW_ToggleDeviceIdentification"); }
		}

		public static TextKey Clock
		{
			get { return getKey("TECH_Clock"); }
		}

		public static TextKey TechStatus
		{
			get { return getKey("TECH_Status"); }
		}

		/// <summary>
		/// OutputAttenuation and OutAtt are two distinct GROUPS_ keys, so each can be translated at
		/// its own length.
		/// </summary>
		public static TextKey OutputAttenuation
		{
			get { return getKey("GROUPS_OutputAttenuation"); }
		}

		public static TextKey OutAtt
		{
			get { return getKey("GROUPS_OutAtt"); }
		}

		/// <summary>
		/// InputEqualizer and OutputEqualizer use the TAB_ prefix. Equalizer further down resolves
		/// a LOCKING_ key instead, so the three properties are not interchangeable.
		/// </summary>
		public static TextKey InputEqualizer
		{
			get { return getKey("TAB_InputEqualizer"); }
		}

		public static TextKey OutputEqualizer
		{
			get { return getKey("TAB_OutputEqualizer"); }
		}

		/// <summary>
		/// Impedance fetches "DAMPING_Impedance", which is unrelated to ImpedanceCh
		/// ("OVERVIEW_Impedance_Ch") and to the IMPEDANCE_ group.
		/// </summary>
		public static TextKey Impedance
		{
			get { return getKey("DAMPING_Impedance"); }
		}

		public static TextKey ActiveControlEnabledWarning
		{
			get { return getKey("DAMPING_ActiveControlEnabledWarning"); }
		}

		public static TextKey RemoteLockingStateFormat
		{
			get { return getKey("LOCKING_RemoteLocking__1"); }
		}

		public static TextKey CommonParameters
		{
			get { return getKey("LOCKING_CommonParameters"); }
		}

		public static TextKey Equalizer
		{
			get { return getKey("LOCKING_Equalizer"); }
		}

		public static TextKey InputSection
		{
			get { return getKey("LOCKING_InputSection"); }
		}

		public static TextKey OutputSection
		{
			get { return getKey("LOCKING_OutputSection"); }
		}

		public static TextKey GeneralPresetLocked
		{
			get { return getKey("LOCKING_GeneralPresetLocked"); }
		}

		public static TextKey Unlock
		{
			get { return getKey("LOCKING_Unlock"); }
		}

		public static TextKey DSPCommonPresetLocked
		{
			get { return getKey("LOCKING_DSPCommonPresetLocked"); }
		}

		public static TextKey DSPChannelsParameters
		{
			get { return getKey("LOCKING_DSPChannelsParameters"); }
		}

		public static TextKey GlobalPassword
		{
			get { return getKey("LOCKING_GlobalPassword"); }
		}

		public static TextKey PresetLockPassword
		{
			get { return getKey("LOCKING_PresetLockPassword"); }
		}

		/// <summary>
		/// AmplifierPresetIsLocked fetches "LOCKING_AmplifierPresetLocked". That is a different
		/// entry from PresetIsCurrentlyLocked, which uses the OUTPUT_ prefix.
		/// </summary>
		public static TextKey AmplifierPresetIsLocked
		{
			get { return getKey("LOCKING_AmplifierPresetLocked"); }
		}

		public static TextKey DSPChannelPresetLockedFormat
		{
			get { return getKey("LOCKING_DSPChannelPresetLocked__1"); }
		}

		/// <summary>
		/// Filters fetches "LOCKING_FiltersTab", whose key ends in "Tab" although the property name
		/// does not.
		/// </summary>
		public static TextKey Filters
		{
			get { return getKey("LOCKING_FiltersTab"); }
		}

		public static TextKey CrossoverFilterFormat
		{
			get { return getKey("LOCKING_CrossoverFilter__1"); }
		}

		public static TextKey ParametricFilterFormat
		{
			get { return getKey("LOCKING_ParametricFilter__1"); }
		}

		public static TextKey InputEQ
		{
			get { return getKey("SCHEME_InputEQ"); }
		}

		public static TextKey InputEQAndDelay
		{
			get { return getKey("SCHEME_InputEQAndDelay"); }
		}

		public static TextKey XOverAndOutputEQ
		{
			get { return getKey("SCHEME_XOverAndOutputEQ"); }
		}

		public static TextKey InputRouting
		{
			get { return getKey("SCHEME_InputRouting"); }
		}

		public static TextKey LimitersSettings
		{
			get { return getKey("SCHEME_LimitersSettings"); }
		}

		public static TextKey DampingControl
		{
			get { return getKey("SCHEME_DampingControl"); }
		}

		public static TextKey OutputSettings
		{
			get { return getKey("SCHEME_OutputSettings"); }
		}

		public static TextKey BypassInputProcessing
		{
			get { return getKey("SCHEME_BypassInputProcessing"); }
		}

		public static TextKey BypassInputProcessingShort
		{
			get { return getKey("SCHEME_BypassInputProcessingShort"); }
		}

		public static TextKey PresetLocking
		{
			get { return getKey("SCHEME_PresetLocking"); }
		}

		public static TextKey NetworkSettings
		{
			get { return getKey("SCHEME_NetworkSettings"); }
		}

		public static TextKey MiscellaneousSettings
		{
			get { return getKey("SCHEME_MiscellaneousSettings"); }
		}

		public static TextKey EnableRMSLimiter
		{
			get { return getKey("RMSLIMITER_Enable"); }
		}

		public static TextKey RMSLimiter
		{
			get { return getKey("RMSLIMITER_Title"); }
		}

		/// <summary>
		/// PeakLimiter fetches "DESCRIPTOR_PeakLimiter_name", the only DESCRIPTOR_ key here.
		/// EnablePeakLimiter uses a separate "PEAKLIMITER_Enable" entry.
		/// </summary>
		public static TextKey PeakLimiter
		{
			get { return getKey("DESCRIPTOR_PeakLimiter_name"); }
		}

		public static TextKey EnableRMSLimiterFrequencyShaping
		{
			get { return getKey("RMSLIMITER_FrequencyShaping"); }
		}

		public static TextKey EnablePowerLimiter
		{
			get { return getKey("POWERLIMITER_Enable"); }
		}

		public static TextKey EnablePowerLimiterSoftKnee
		{
			get { return getKey("POWERLIMITER_EnableSoftKnee"); }
		}

		public static TextKey Threshold
		{
			get { return getKey("LIMITERS_Threshold"); }
		}

		public static TextKey ActivationTime
		{
			get { return getKey("LIMITERS_ActivationTime"); }
		}

		public static TextKey EnablePowerLimitersLinking
		{
			get { return getKey("LIMITERS_EnablePowerLimitersLinking"); }
		}

		public static TextKey AttackTime
		{
			get { return getKey("LIMITERS_AttackTime"); }
		}

		public static TextKey ReleaseTime
		{
			get { return getKey("LIMITERS_ReleaseTime"); }
		}

		public static TextKey LinkTimes
		{
			get { return getKey("LIMITERS_LinkTimes"); }
		}

		public static TextKey HoldTime
		{
			get { return getKey("LIMITERS_HoldTime"); }
		}

		public static TextKey Ratio
		{
			get { return getKey("LIMITERS_Ratio"); }
		}

		public static TextKey Inf
		{
			get { return getKey("LIMITERS_Inf"); }
		}

		public static TextKey EnablePeakLimiter
		{
			get { return getKey("PEAKLIMITER_Enable"); }
		}

		/// <summary>
		/// This key has no upper-case prefix; its string equals the property name exactly.
		/// </summary>
		public static TextKey ValueRepresentsLimiterInAction
		{
			get { return getKey("ValueRepresentsLimiterInAction"); }
		}

		public static TextKey Headroom
		{
			get { return getKey("LIMITERS_Headroom"); }
		}

		public static TextKey OutputPower
		{
			get { return getKey("LIMITERS_OutputPower"); }
		}

		public static TextKey GainReductionHistory
		{
			get { return getKey("LIMITERS_GainReductionHistory"); }
		}

		public static TextKey ClippingStateTooltip
		{
			get { return getKey("CHANNEL_ClippingStateTooltip"); }
		}

		/// <summary>
		/// The KAESOP_ prefix is shared by the keys from here down to ChangeSubnetQuestion.
		/// </summary>
		public static TextKey SignalPresence
		{
			get { return getKey("KAESOP_SignalPresence"); }
		}

		public static TextKey DirectionChanges
		{
			get { return getKey("KAESOP_DirectionChanges"); }
		}

		public static TextKey HardwareInformation
		{
			get { return getKey("KAESOP_HardwareInformation"); }
		}

		public static TextKey MACAddress
		{
			get { return getKey("KAESOP_MACAddress"); }
		}

		public static TextKey FirmwareVersion
		{
			get { return getKey("KAESOP_FirmwareVersion"); }
		}

		public static TextKey DAC
		{
			get { return getKey("KAESOP_DAC"); }
		}

		public static TextKey AES3Decoder
		{
			get { return getKey("KAESOP_AES3Decoder"); }
		}

		public static TextKey EthernetStatus
		{
			get { return getKey("KAESOP_EthernetStatus"); }
		}

		public static TextKey AddressType
		{
			get { return getKey("KAESOP_AddressType"); }
		}

		public static TextKey ChangeAddressSettings
		{
			get { return getKey("KAESOP_ChangeAddressSettings"); }
		}

		public static TextKey Installed
		{
			get { return getKey("KAESOP_Installed"); }
		}

		public static TextKey AES3Support
		{
			get { return getKey("KAESOP_AES3Support"); }
		}

		public static TextKey WarningCouldBreakCommunication
		{
			get { return getKey("KAESOP_CommunicationBreakWarning"); }
		}

		public static TextKey AddressingMode
		{
			get { return getKey("KAESOP_AddressingMode"); }
		}

		public static TextKey ApplySettings
		{
			get { return getKey("KAESOP_ApplySettings"); }
		}

		public static TextKey IPNotValid
		{
			get { return getKey("KAESOP_IPNotValid"); }
		}

		public static TextKey SubnetMaskNotValid
		{
			get { return getKey("KAESOP_SubnetMaskNotValid"); }
		}

		public static TextKey GatewayNotValid
		{
			get { return getKey("KAESOP_GatewayNotValid"); }
		}

		public static TextKey IPAndSubnetMismatchConfirmQuestion
		{
			get { return getKey("KAESOP_IPAndSubnetMismatchConfirmQuestion"); }
		}

		public static TextKey ChangeSubnetQuestion
		{
			get { return getKey("KAESOP_ChangeSubnetQuestion"); }
		}

		public static TextKey MaxMainsCurrent
		{
			get { return getKey("MISC_MaxMainsCurrent"); }
		}

		public static TextKey ChannelsIdleDelay
		{
			get { return getKey("MISC_ChannelsIdleDelay"); }
		}

		/// <summary>
		/// PresetIsCurrentlyLocked fetches "OUTPUT_PresetIsLocked", which is not the same entry as
		/// GeneralPresetLocked or AmplifierPresetIsLocked.
		/// </summary>
		public static TextKey PresetIsCurrentlyLocked
		{
			get { return getKey("OUTPUT_PresetIsLocked"); }
		}

		public static TextKey OutputVoltageSampleOverTime
		{
			get { return getKey("OUTPUT_OutVoltageSampleOverTime"); }
		}

		public static TextKey Gate
		{
			get { return getKey("OUTPUT_Gate"); }
		}

		public static TextKey ClipLimiter
		{
			get { return getKey("OUTPUT_ClipLimiter"); }
		}

		public static TextKey RealignMessage
		{
			get { return getKey("DETAILS_RealigningMessage"); }
		}

		public static TextKey InitializeMessage
		{
			get { return getKey("DETAILS_InitializingMessage"); }
		}

		public static TextKey InitializeByRealignMessage
		{
			get { return getKey("DETAILS_InitializingByRealignMessage"); }
		}

		public static TextKey Standby
		{
			get { return getKey("BUTTON_Standby"); }
		}

		public static TextKey Solo
		{
			get { return getKey("BUTTON_Solo"); }
		}

		public static TextKey Safe
		{
			get { return getKey("BUTTON_Safe"); }
		}

		public static TextKey PresetLockingHeader
		{
			get { return getKey("HEADER_PresetLocking"); }
		}

		/// <summary>
		/// ChFormat ("COMMON_Ch__1") and Ch ("CHNAME_Ch") are separate entries, so the formatted
		/// and unformatted forms can differ.
		/// </summary>
		public static TextKey ChFormat
		{
			get { return getKey("COMMON_Ch__1"); }
		}

		public static TextKey InFormat
		{
			get { return getKey("COMMON_In__1"); }
		}

		public static TextKey LayerFormat
		{
			get { return getKey("COMMON_Layer__1"); }
		}

		public static TextKey KdspGpoToneFrequency
		{
			get { return getKey("KDSPGPO_Tone_Frequency"); }
		}

		public static TextKey KdspGpoGeneratorEnable
		{
			get { return getKey("KDSPGPO_Generator_Enable"); }
		}

		public static TextKey KdspGpoToneAlarm
		{
			get { return getKey("KDSPGPO_Tone_Alarm"); }
		}

		/// <summary>
		/// The property drops "Alarm" from its key: KdspGpoDetectedImpedance fetches
		/// "KDSPGPO_Detected_Impedance_Alarm", and KdspGpoDetectedAmplitude does the same.
		/// </summary>
		public static TextKey KdspGpoDetectedImpedance
		{
			get { return getKey("KDSPGPO_Detected_Impedance_Alarm"); }
		}

		public static TextKey KdspGpoDetectedAmplitude
		{
			get { return getKey("KDSPGPO_Detected_Amplitude_Alarm"); }
		}

		/// <summary>
		/// KdspGpoAveragingSpeed fetches "KDSPGPO_Detected_Averaging_Speed", so "Detected" appears
		/// in the key but not in the name.
		/// </summary>
		public static TextKey KdspGpoAveragingSpeed
		{
			get { return getKey("KDSPGPO_Detected_Averaging_Speed"); }
		}

		public static TextKey KdspGpoAmplitudeMinimum
		{
			get { return getKey("KDSPGPO_Amplitude_Minimum"); }
		}

		public static TextKey KdspGpoAmplitudeMaximum
		{
			get { return getKey("KDSPGPO_Amplitude_Maximum"); }
		}
		
		public static TextKey KdspGpoOutputAmplitude
		{
			get { return getKey("KDSPGPO_Output_Amplitude"); }
		}

		public static TextKey KdspGpoLoadMinimum
		{
			get { return getKey("KDSPGPO_Load_Minimum"); }
		}

		public static TextKey KdspGpoLoadMaximum
		{
			get { return getKey("KDSPGPO_Load_Maximum"); }
		}

		public static TextKey KdspGpoLoadAlarm
		{
			get { return getKey("KDSPGPO_Load_Alarm"); }
		}

		public static TextKey KdspGpoOutput
		{
			get { return getKey("KDSPGPO_Output"); }
		}

		public static TextKey KdspGpoPtDetectInput
		{
			get { return getKey("KDSPGPO_Pt_Detect_Input"); }
		}
		
		public static TextKey KdspGpoPtDetectOutput
		{
			get { return getKey("KDSPGPO_Pt_Detect_Output"); }
		}

		public static TextKey KdspGpoProcessing
		{
			get { return getKey("KDSPGPO_Processing"); }
		}

		public static TextKey KdspGpoPtGenerator
		{
			get { return getKey("KDSPGPO_PtGenerator"); }
		}

		public static TextKey KdspGpoLoadMonitor
		{
			get { return getKey("KDSPGPO_Load_Monitor"); }
		}

		public static TextKey KdspGpoLoadDetect
		{
			get { return getKey("KDSPGPO_Load_Detect"); }
		}

		public static TextKey KdspGpoDataNotAvailable
		{
			get { return getKey("KDSPGPO_Data_Not_Available"); }
		}

		public static TextKey KdspGpoOutputAlarm
		{
			get { return getKey("KDSPGPO_Output_Alarm"); }
		}

		public static TextKey AdauGpoTransformerPresence
		{
			get { return getKey("ADAUGPO_TransformerPresence"); }
		}

        public static TextKey MonoMix
        {
            get { return getKey("CHANNELSOURCE_MonoMix"); }
        }

        public static TextKey DcellMonoSub
        {
            get { return getKey("DCELL_MonoSub"); }
        }

		public static TextKey ModuleFormat
		{
			get { return getKey("ADAU_ModuleFormat"); }
		}

		public static TextKey AES3
		{
			get { return getKey("ALARM_AES3"); }
		}

		public static TextKey FirmwareVer
		{
			get { return getKey("GENERAL_FirmwareVer"); }
		}

		public static TextKey GpioAlarm
		{
			get { return getKey("ALARM_Gpio"); }
		}

		public static TextKey AlarmStatus
		{
			get { return getKey("ALARM_Status"); }
		}

		/// <summary>
		/// The property name and key diverge completely here: DuecanaliAes3NoLinkBehaviour fetches
		/// "AES3NOLINKBEHAVIOUR_AnalogCH12".
		/// </summary>
		public static TextKey DuecanaliAes3NoLinkBehaviour
		{
			get { return getKey("AES3NOLINKBEHAVIOUR_AnalogCH12"); }
		}

		public static TextKey SignalRoute
		{
			get { return getKey("CHANNELSOURCE_SignalRoute"); }
		}

		public static TextKey DSP4SourceLocked
		{
			get { return getKey("LOCKING_DSP4SourceLocked"); }
		}

		public static TextKey DSP4OutputEqLocked
		{
			get { return getKey("LOCKING_DSP4OutputEqLocked"); }
		}

		public static TextKey DSP4ChannelLocked
		{
			get { return getKey("LOCKING_DSP4ChannelLocked"); }
		}

		public static TextKey Override
		{
			get { return getKey("NETWORK_Override"); }
		}

		public static TextKey NoMacAddress
		{
			get { return getKey("NETWORK_NoMacAddress"); }
		}

		public static TextKey DSPNotAvailable
		{
			get { return getKey("WARNING_DSPNotAvailable"); }
		}

		/// <summary>
		/// The EnergySave_ properties keep the underscore in their names, and each key string
		/// equals its property name exactly.
		/// </summary>
		public static TextKey EnergySave_AutomuteAlert
		{
			get { return getKey("EnergySave_AutomuteAlert"); }
		}

		public static TextKey EnergySave_ThresholdText
		{
			get { return getKey("EnergySave_ThresholdText"); }
		}

		public static TextKey GainDisabled
		{
			get { return getKey("EQ_GainDisabled"); }
		}

		/// <summary>
		/// Mono, Left, Right and Ch all resolve keys under the CHNAME_ prefix.
		/// </summary>
		public static TextKey Mono
		{
			get { return getKey("CHNAME_Mono"); }
		}

		public static TextKey Left
		{
			get { return getKey("CHNAME_Left"); }
		}

		public static TextKey Right
		{
			get { return getKey("CHNAME_Right"); }
		}

		public static TextKey Ch
		{
			get { return getKey("CHNAME_Ch"); }
		}

		public static TextKey Position
		{
			get { return getKey("POSITIONNAME_Position"); }
		}
		#endregion Public properties

		/// <summary>
		/// Abstract with a protected constructor, so only a derived class can create an instance.
		/// Every member is static, so callers use the type name and never need one.
		/// </summary>
		protected TextKeysAudioModels() { }

		private static TextKey getKey(string keyName)
		{
			// Helper.LocalizationSource is read on each call rather than captured once, and every
			// property in this class resolves through this one line. getKey is private, so a
			// derived class that adds keys must supply its own helper.
			return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
		}
	}
}
