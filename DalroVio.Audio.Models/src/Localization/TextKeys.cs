/*
 * Maps C# property names to the fixed string keys used to look up localized text, grouped into
 * regions such as EQ, FIR filters, overview, locking, limiters and GPO widgets. Each member is a
 * static read-only property whose getter returns one string literal, so every call returns the
 * same interned instance and nothing is computed or cached. Most keys start with an upper-case
 * area prefix and an underscore, such as EQ_ or KAESOP_. Most members whose names end in Format
 * have keys ending in a double underscore and a digit. The members are properties, not const
 * fields, so they cannot be used as attribute arguments or switch case labels.
 */
namespace DalroVio.Audio.Models.Localization
{
    /// <summary>
    /// Sets of textys key used for localized string definitions.
    /// </summary>
    public static class TextKeys
    {
        #region [  Identification area  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WaitForSelectedPreset" />
        public static string WaitForSelectedPreset => "INFO_WaitForSelectedPreset";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WaitForPresetMgmt" />
        public static string WaitForPresetMgmt => "INFO_WaitForPresetMgmt";
        #endregion

        #region [  EQ  ]
        #region    [  General  ]        
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MagnitudeBoundsFormat" />
        public static string MagnitudeBoundsFormat => "EQ_MagnitudeBounds__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PhaseBoundsFormat" />
        public static string PhaseBoundsFormat => "EQ_PhaseBounds__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.None" />
        public static string None => "TEXT_None";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SaveEQLayer" />
        public static string SaveEQLayer => "EQ_SaveLayer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LoadEQLayer" />
        public static string LoadEQLayer => "EQ_LoadLayer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CopyEQLayer" />
        public static string CopyEQLayer => "EQ_CopyLayer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PasteEQLayer" />
        public static string PasteEQLayer => "EQ_PasteLayer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Curves" />
        public static string Curves => "EQ_Curves";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Options" />
        public static string Options => "EQ_Options";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.VisibilityOptions" />
        public static string VisibilityOptions => "EQ_VisibilityOptions";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SwitchToLayerModeFormat" />
        public static string SwitchToLayerModeFormat => "EQ_SwitchToLayerMode__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SaveFilters" />
        public static string SaveFilters => "EQ_SaveFilters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LoadFilters" />
        public static string LoadFilters => "EQ_LoadFilters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CopyFilters" />
        public static string CopyFilters => "EQ_CopyFilters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PasteFilters" />
        public static string PasteFilters => "EQ_PasteFilters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RemoveAll" />
        public static string RemoveAll => "EQ_RemoveAll";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RemoveAllButThis" />
        public static string RemoveAllButThis => "EQ_RemoveAllButThis";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DisableAll" />
        public static string DisableAll => "EQ_DisableAll";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnableAll" />
        public static string EnableAll => "EQ_EnableAll";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DefaultLayer" />
        public static string DefaultLayer => "EQ_DefaultLayer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SaveSettings" />
        public static string SaveSettings => "EQ_SaveSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LoadSettings" />
        public static string LoadSettings => "EQ_LoadSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CopySettings" />
        public static string CopySettings => "EQ_CopySettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PasteSettings" />
        public static string PasteSettings => "EQ_PasteSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SelPhase" />
        public static string SelPhase => "EQ_SelPhase";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CustomFIRSettings" />
        public static string CustomFIRSettings => "EQ_CustomFIRSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Freq" />
        public static string Freq => "EQ_Freq";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Slope" />
        public static string Slope => "EQ_Slope";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Gain" />
        public static string Gain => "EQ_Gain";
        #endregion

        #region    [  Filters   ]        
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AllFilters" />
        public static string AllFilters => "EQ_AllFilters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CustomFIR" />
        public static string CustomFIR => "EQ_CustomFIR";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ReversePolarity" />
        public static string ReversePolarity => "EQ_ReversePolarity";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ReversePolarityDisabledGroup" />
        public static string ReversePolarityDisabledGroup => "TOOLTIP_ReversePolarityDisabledGroup";
        #endregion

        #region    [  Messages   ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ConfirmSwitchLayerMode" />
        public static string ConfirmSwitchLayerMode => "MESSAGE_ConfirmSwitchLayerMode";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SwitchLayerModeQuestion" />
        public static string SwitchLayerModeQuestion => "MESSAGE_SwitchLayerModeQuestion";
        #endregion
        #endregion

        #region [  Damping delay  ]

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Imperial" />
        public static string Imperial => "DELAY_Imperial";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.International" />
        public static string International => "DELAY_International";
        #endregion

        #region [  FIR filters  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.TapsBoundsFormat" />
        public static string TapsBoundsFormat => "FIR_TapsBounds__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SampleRate" />
        public static string SampleRate => "FIR_SampleRate";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OptionsAndSelection" />
        public static string OptionsAndSelection => "FIR_OptionsAndSelection";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Taps" />
        public static string Taps => "FIR_Taps";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.FrequencyResponse" />
        public static string FrequencyResponse => "FIR_FrequencyResponse";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SelectedTaps" />
        public static string SelectedTaps => "FIR_SelectedTaps";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Updating" />
        public static string Updating => "FIR_Updating";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Apply" />
        public static string Apply => "FIR_Apply";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WarningFilterCouldBeHarmfulFormat" />
        public static string WarningFilterCouldBeHarmfulFormat => "FIR_FilterCouldBeHarmful__2";

        #region    [  Import taps  ]

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ImportTapsQuestion" />
        public static string ImportTapsQuestion => "FIR_ImportTapsQuestion";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ImportTapsRequirements" />
        public static string ImportTapsRequirements => "FIR_ImportTapsRequirements";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ImportTapsLimitNTaps" />
        public static string ImportTapsLimitNTaps => "FIR_ImportTapsLimitNTaps";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WrongTapsCountFormat" />
        public static string WrongTapsCountFormat => "FIR_WrongTapsCount__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SamplingFrequencyFormat" />
        public static string SamplingFrequencyFormat => "FIR_SamplingFrequency__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InvalidTapsWarning" />
        public static string InvalidTapsWarning => "FIR_InvalidTapsWarning";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WrongTapsSamplingFormat" />
        public static string WrongTapsSamplingFormat => "FIR_WrongTapsSampling__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.UnknownTapsSamplingFormat" />
        public static string UnknownTapsSamplingFormat => "FIR_UnknownTapsSampling__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChooseTapsSampleRate" />
        public static string ChooseTapsSampleRate => "FIR_ChooseTapsSampleRate";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.UnsupportedFIRFileFormat" />
        public static string UnsupportedFIRFileFormat => "FIR_UnsupportedFIRFileFormat__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.UnknownTapsSamplingWarning" />
        public static string UnknownTapsSamplingWarning => "FIR_UnknownTapsSamplingWarning";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SamplingRateNotSupported" />
        public static string SamplingRateNotSupported => "FIR_SamplingRateNotSupported";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.UnknownSampligRate" />
        public static string UnknownSampligRate => "FIR_UnknownSampligRate";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SampligRateAt48kHz" />
        public static string SampligRateAt48kHz => "SAMPLINGRATE_At48kHz";

        #endregion
        #endregion

        #region [  Impedance Widget  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ImpedanceValueFormat" />
        public static string ImpedanceValueFormat => "IMPEDANCE_Value__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Learning" />
        public static string Learning => "IMPEDANCE_Learning";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Unknown" />
        public static string Unknown => "IMPEDANCE_Unknown";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.High" />
        public static string High => "IMPEDANCE_High";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AvgLoad" />
        public static string AvgLoad => "IMPEDANCE_AvgLoad";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ClickToRefreshRefLoadImp" />
        public static string ClickToRefreshRefLoadImp => "IMPEDANCE_ClickToRefreshLoadImpedance";
        #endregion

        #region [  Routing  ]
        #region    [  General  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IfNoAES3Signal" />
        public static string IfNoAES3Signal => "ROUTING_IfNoAES3Signal";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelSourceFormat" />
        public static string ChannelSourceFormat => "ROUTING_ChannelSource__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModuleSourceFormat" />
        public static string ModuleSourceFormat => "MODULEINPUT_Source__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputRoutingSettingsAppliedImmediately" />
        public static string InputRoutingSettingsAppliedImmediately => "ROUTING_SettingsAppliedImmediatelyWarning";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AES3GainTrim" />
        public static string AES3GainTrim => "ROUTING_AES3GainTrim";
        #endregion

        #region    [  Switches  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputSwitch" />
        public static string InputSwitch => "ROUTING_InputSwitch";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LinkSwitch" />
        public static string LinkSwitch => "ROUTING_LinkSwitch";
        #endregion
        #endregion

        #region [  Overview  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.VauxNegative" />
        public static string VauxNegative => "OVERVIEW_VauxNegative";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.VauxPositive" />
        public static string VauxPositive => "OVERVIEW_VauxPositive";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RMSCurrentCh" />
        public static string RMSCurrentCh => "OVERVIEW_RMSCurrent_Ch";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetLoad" />
        public static string PresetLoad => "OVERVIEW_PresetLoad";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetStore" />
        public static string PresetStore => "OVERVIEW_PresetStore";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetSave" />
        public static string PresetSave => "OVERVIEW_PresetSave";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ImpedanceCh" />
        public static string ImpedanceCh => "OVERVIEW_Impedance_Ch";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelSignalPresenceFormat" />
        public static string ChannelSignalPresenceFormat => "OVERVIEW_ChannelSignalPresence__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelProtectionFormat" />
        public static string ChannelProtectionFormat => "OVERVIEW_ChannelProtection__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelMuteFormat" />
        public static string ChannelMuteFormat => "OVERVIEW_ChannelMute__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModuleReadyFormat" />
        public static string ModuleReadyFormat => "OVERVIEW_ModuleReady__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModuleTemperatureFormat" />
        public static string ModuleTemperatureFormat => "OVERVIEW_ModuleTemperature__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModulePowerRailPositiveFormat" />
        public static string ModulePowerRailPositiveFormat => "OVERVIEW_ModulePowerRailPositive__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModulePowerRailNegativeFormat" />
        public static string ModulePowerRailNegativeFormat => "OVERVIEW_ModulePowerRailNegative__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModuleAuxBusPositiveFormat" />
        public static string ModuleAuxBusPositiveFormat => "OVERVIEW_ModuleAuxBusPositive__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModuleAuxBusNegativeFormat" />
        public static string ModuleAuxBusNegativeFormat => "OVERVIEW_ModuleAuxBusNegative__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelPowerRailPositiveFormat" />
        public static string ChannelPowerRailPositiveFormat => "OVERVIEW_ChannelPowerRailPositive__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelPowerRailNegativeFormat" />
        public static string ChannelPowerRailNegativeFormat => "OVERVIEW_ChannelPowerRailNegative__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DeviceName" />
        public static string DeviceName => "OVERVIEW_DeviceName";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LinkId" />
        public static string LinkId => "OVERVIEW_LinkId";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ProtocolId" />
        public static string ProtocolId => "OVERVIEW_ProtocolId";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LinkState" />
        public static string LinkState => "OVERVIEW_LinkState";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DeviceOverview" />
        public static string DeviceOverview => "OVERVIEW_Title";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CurrentPresetFormat" />
        public static string CurrentPresetFormat => "OVERVIEW_CurrentPreset__2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PowerRail" />
        public static string PowerRail => "OVERVIEW_PowerRail";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AuxBus" />
        public static string AuxBus => "OVERVIEW_AuxBus";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.HubVoltage" />
        public static string HubVoltage => "OVERVIEW_HubVoltage";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Aux5V" />
        public static string Aux5V => "OVERVIEW_Aux5V";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Current" />
        public static string Current => "OVERVIEW_Current";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Voltage" />
        public static string Voltage => "OVERVIEW_Voltage";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.VAux" />
        public static string VAux => "OVERVIEW_VAux";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.VAuxProtection" />
        public static string VAuxProtection => "OVERVIEW_VAuxProtection";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IGBT" />
        public static string IGBT => "OVERVIEW_IGBT";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Boost" />
        public static string Boost => "OVERVIEW_Boost";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MuteHw" />
        public static string MuteHw => "OVERVIEW_MuteHw";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MainsMeasures" />
        public static string MainsMeasures => "OVERVIEW_MainsMeasures";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ToggleOnDisplayNameVisualization" />
        public static string ToggleOnDisplayNameVisualization => "OVERVIEW_ToggleOnDisplayNameVisualization";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ToggleDeviceIdentification" />
        public static string ToggleDeviceIdentification => "OVERVIEW_ToggleDeviceIdentification";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Clock" />
        public static string Clock => "TECH_Clock";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.TechStatus" />
        public static string TechStatus => "TECH_Status";
        #endregion

        #region [  GeneralFunctions  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutputAttenuation" />
        public static string OutputAttenuation => "GROUPS_OutputAttenuation";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutAtt" />
        public static string OutAtt => "GROUPS_OutAtt";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputEqualizer" />
        public static string InputEqualizer => "TAB_InputEqualizer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutputEqualizer" />
        public static string OutputEqualizer => "TAB_OutputEqualizer";
        #endregion

        #region [  Damping and Locking  ]
        #region    [  Damping  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Impedance" />
        public static string Impedance => "DAMPING_Impedance";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WireGauge" />
        public static string WireGauge => "DAMPING_WireGauge";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WireLength" />
        public static string WireLength => "DAMPING_WireLength";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Resistance" />
        public static string Resistance => "DAMPING_Resistance";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ActiveControlEnabledWarning" />
        public static string ActiveControlEnabledWarning => "DAMPING_ActiveControlEnabledWarning";
        #endregion

        #region    [  Locking & Security functions  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RemoteLockingStateFormat" />
        public static string RemoteLockingStateFormat => "LOCKING_RemoteLocking__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CommonParameters" />
        public static string CommonParameters => "LOCKING_CommonParameters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Equalizer" />
        public static string Equalizer => "LOCKING_Equalizer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputSection" />
        public static string InputSection => "LOCKING_InputSection";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutputSection" />
        public static string OutputSection => "LOCKING_OutputSection";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.GeneralPresetLocked" />
        public static string GeneralPresetLocked => "LOCKING_GeneralPresetLocked";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Unlock" />
        public static string Unlock => "LOCKING_Unlock";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSPCommonPresetLocked" />
        public static string DSPCommonPresetLocked => "LOCKING_DSPCommonPresetLocked";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSPChannelsParameters" />
        public static string DSPChannelsParameters => "LOCKING_DSPChannelsParameters";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.GlobalPassword" />
        public static string GlobalPassword => "LOCKING_GlobalPassword";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetLockPassword" />
        public static string PresetLockPassword => "LOCKING_PresetLockPassword";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AmplifierPresetIsLocked" />
        public static string AmplifierPresetIsLocked => "LOCKING_AmplifierPresetLocked";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSPChannelPresetLockedFormat" />
        public static string DSPChannelPresetLockedFormat => "LOCKING_DSPChannelPresetLocked__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Filters" />
        public static string Filters => "LOCKING_FiltersTab";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CrossoverFilterFormat" />
        public static string CrossoverFilterFormat => "LOCKING_CrossoverFilter__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ParametricFilterFormat" />
        public static string ParametricFilterFormat => "LOCKING_ParametricFilter__1";
        #endregion
        #endregion

        #region [  Schematic  ]
        #region    [  Block Names  ]        

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputEQ" />
        public static string InputEQ => "SCHEME_InputEQ";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputEQAndDelay" />
        public static string InputEQAndDelay => "SCHEME_InputEQAndDelay";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.XOverAndOutputEQ" />
        public static string XOverAndOutputEQ => "SCHEME_XOverAndOutputEQ";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InputRouting" />
        public static string InputRouting => "SCHEME_InputRouting";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LimitersSettings" />
        public static string LimitersSettings => "SCHEME_LimitersSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DampingControl" />
        public static string DampingControl => "SCHEME_DampingControl";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutputSettings" />
        public static string OutputSettings => "SCHEME_OutputSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.BypassInputProcessing" />
        public static string BypassInputProcessing => "SCHEME_BypassInputProcessing";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.BypassInputProcessingShort" />
        public static string BypassInputProcessingShort => "SCHEME_BypassInputProcessingShort";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetLocking" />
        public static string PresetLocking => "SCHEME_PresetLocking";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.NetworkSettings" />
        public static string NetworkSettings => "SCHEME_NetworkSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MiscellaneousSettings" />
        public static string MiscellaneousSettings => "SCHEME_MiscellaneousSettings";
        #endregion

        #region    [  Rms Limiter    ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnableRMSLimiter" />
        public static string EnableRMSLimiter => "RMSLIMITER_Enable";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RMSLimiter" />
        public static string RMSLimiter => "RMSLIMITER_Title";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PeakLimiter" />
        public static string PeakLimiter => "DESCRIPTOR_PeakLimiter_name";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnableRMSLimiterFrequencyShaping" />
        public static string EnableRMSLimiterFrequencyShaping => "RMSLIMITER_FrequencyShaping";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnablePowerLimiter" />
        public static string EnablePowerLimiter => "POWERLIMITER_Enable";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnablePowerLimiterSoftKnee" />
        public static string EnablePowerLimiterSoftKnee => "POWERLIMITER_EnableSoftKnee";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Threshold" />
        public static string Threshold => "LIMITERS_Threshold";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnablePowerLimitersLinking" />
        public static string EnablePowerLimitersLinking => "LIMITERS_EnablePowerLimitersLinking";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AttackTime" />
        public static string AttackTime => "LIMITERS_AttackTime";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ReleaseTime" />
        public static string ReleaseTime => "LIMITERS_ReleaseTime";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LinkTimes" />
        public static string LinkTimes => "LIMITERS_LinkTimes";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.CrossLimiter" />
        public static string CrossLimiter => "LIMITERS_CrossLimiter";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.HoldTime" />
        public static string HoldTime => "LIMITERS_HoldTime";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Ratio" />
        public static string Ratio => "LIMITERS_Ratio";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Inf" />
        public static string Inf => "LIMITERS_Inf";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EnablePeakLimiter" />
        public static string EnablePeakLimiter => "PEAKLIMITER_Enable";
        #endregion

        #region    [  Peak Limiter   ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ValueRepresentsLimiterInAction" />
        public static string ValueRepresentsLimiterInAction => "ValueRepresentsLimiterInAction";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Headroom" />
        public static string Headroom => "LIMITERS_Headroom";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutputPower" />
        public static string OutputPower => "LIMITERS_OutputPower";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.GainReductionHistory" />
        public static string GainReductionHistory => "LIMITERS_GainReductionHistory";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ClippingStateTooltip" />
        public static string ClippingStateTooltip => "CHANNEL_ClippingStateTooltip";
        #endregion
        #endregion

        #region [  KAESOP  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SignalPresence" />
        public static string SignalPresence => "KAESOP_SignalPresence";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DirectionChanges" />
        public static string DirectionChanges => "KAESOP_DirectionChanges";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.HardwareInformation" />
        public static string HardwareInformation => "KAESOP_HardwareInformation";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MACAddress" />
        public static string MACAddress => "KAESOP_MACAddress";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.FirmwareVersion" />
        public static string FirmwareVersion => "KAESOP_FirmwareVersion";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DAC" />
        public static string DAC => "KAESOP_DAC";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AES3Decoder" />
        public static string AES3Decoder => "KAESOP_AES3Decoder";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.EthernetStatus" />
        public static string EthernetStatus => "KAESOP_EthernetStatus";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AddressType" />
        public static string AddressType => "KAESOP_AddressType";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IPAddress" />
        public static string IPAddress => "KAESOP_IPAddress";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SubnetMask" />
        public static string SubnetMask => "KAESOP_SubnetMask";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Gateway" />
        public static string Gateway => "KAESOP_Gateway";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChangeAddressSettings" />
        public static string ChangeAddressSettings => "KAESOP_ChangeAddressSettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RJ45RearBottom" />
        public static string RJ45RearBottom => "KAESOP_RJ45RearBottom";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RJ45RearTop" />
        public static string RJ45RearTop => "KAESOP_RJ45RearTop";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RJ45FrontLeft" />
        public static string RJ45FrontLeft => "KAESOP_RJ45FrontLeft";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RJ45FrontRight" />
        public static string RJ45FrontRight => "KAESOP_RJ45FrontRight";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AES3RearXLRCH2" />
        public static string AES3RearXLRCH2 => "KAESOP_AES3RearXLRCH2";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Installed" />
        public static string Installed => "KAESOP_Installed";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AES3Support" />
        public static string AES3Support => "KAESOP_AES3Support";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.WarningCouldBreakCommunication" />
        public static string WarningCouldBreakCommunication => "KAESOP_CommunicationBreakWarning";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AddressingMode" />
        public static string AddressingMode => "KAESOP_AddressingMode";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ApplySettings" />
        public static string ApplySettings => "KAESOP_ApplySettings";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IPNotValid" />
        public static string IPNotValid => "KAESOP_IPNotValid";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SubnetMaskNotValid" />
        public static string SubnetMaskNotValid => "KAESOP_SubnetMaskNotValid";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.GatewayNotValid" />
        public static string GatewayNotValid => "KAESOP_GatewayNotValid";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IPAndSubnetMismatchConfirmQuestion" />
        public static string IPAndSubnetMismatchConfirmQuestion => "KAESOP_IPAndSubnetMismatchConfirmQuestion";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChangeSubnetQuestion" />
        public static string ChangeSubnetQuestion => "KAESOP_ChangeSubnetQuestion";
        #endregion

        #region [  MISC  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MaxMainsCurrent" />
        public static string MaxMainsCurrent => "MISC_MaxMainsCurrent";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChannelsIdleDelay" />
        public static string ChannelsIdleDelay => "MISC_ChannelsIdleDelay";
        #endregion

        #region [  Output tab  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetIsCurrentlyLocked" />
        public static string PresetIsCurrentlyLocked => "OUTPUT_PresetIsLocked";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.OutputVoltageSampleOverTime" />
        public static string OutputVoltageSampleOverTime => "OUTPUT_OutVoltageSampleOverTime";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Gate" />
        public static string Gate => "OUTPUT_Gate";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ClipLimiter" />
        public static string ClipLimiter => "OUTPUT_ClipLimiter";
        #endregion

        #region [  Details  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RealignMessage" />
        public static string RealignMessage => "DETAILS_RealigningMessage";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InitializeMessage" />
        public static string InitializeMessage => "DETAILS_InitializingMessage";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InitializeByRealignMessage" />
        public static string InitializeByRealignMessage => "DETAILS_InitializingByRealignMessage";
        #endregion

        #region [  Buttons  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Mute" />
        public static string Mute => "BUTTON_Mute";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Standby" />
        public static string Standby => "BUTTON_Standby";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Solo" />
        public static string Solo => "BUTTON_Solo";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Safe" />
        public static string Safe => "BUTTON_Safe";
        #endregion

        #region [  Headers  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.PresetLockingHeader" />
        public static string PresetLockingHeader => "HEADER_PresetLocking";
        #endregion

        #region [  Common keys  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ChFormat" />
        public static string ChFormat => "COMMON_Ch__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.InFormat" />
        public static string InFormat => "COMMON_In__1";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.LayerFormat" />
        public static string LayerFormat => "COMMON_Layer__1";
        #endregion

        #region [  GPO Widget controls - KDSP  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoInput" />
        public static string KdspGpoInput => "KDSPGPO_Input";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoToneFrequency" />
        public static string KdspGpoToneFrequency => "KDSPGPO_Tone_Frequency";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoGeneratorEnable" />
        public static string KdspGpoGeneratorEnable => "KDSPGPO_Generator_Enable";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoToneAlarm" />
        public static string KdspGpoToneAlarm => "KDSPGPO_Tone_Alarm";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoDetectedImpedance" />
        public static string KdspGpoDetectedImpedance => "KDSPGPO_Detected_Impedance_Alarm";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoDetectedAmplitude" />
        public static string KdspGpoDetectedAmplitude => "KDSPGPO_Detected_Amplitude_Alarm";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoAveragingSpeed" />
        public static string KdspGpoAveragingSpeed => "KDSPGPO_Detected_Averaging_Speed";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoAmplitudeMinimum" />
        public static string KdspGpoAmplitudeMinimum => "KDSPGPO_Amplitude_Minimum";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoAmplitudeMaximum" />
        public static string KdspGpoAmplitudeMaximum => "KDSPGPO_Amplitude_Maximum";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoOutputAmplitude" />
        public static string KdspGpoOutputAmplitude => "KDSPGPO_Output_Amplitude";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoLoadMinimum" />
        public static string KdspGpoLoadMinimum => "KDSPGPO_Load_Minimum";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoLoadMaximum" />
        public static string KdspGpoLoadMaximum => "KDSPGPO_Load_Maximum";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoLoadAlarm" />
        public static string KdspGpoLoadAlarm => "KDSPGPO_Load_Alarm";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoOutput" />
        public static string KdspGpoOutput => "KDSPGPO_Output";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoPtDetectInput" />
        public static string KdspGpoPtDetectInput => "KDSPGPO_Pt_Detect_Input";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoPtDetectOutput" />
        public static string KdspGpoPtDetectOutput => "KDSPGPO_Pt_Detect_Output";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoProcessing" />
        public static string KdspGpoProcessing => "KDSPGPO_Processing";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoPtGenerator" />
        public static string KdspGpoPtGenerator => "KDSPGPO_PtGenerator";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.TEXT_SnapRecallTo" />
        public static string TEXT_SnapRecallTo => "TEXT_SnapRecallTo";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.TEXT_Out" />
        public static string TEXT_Out => "TEXT_Out";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoLoadMonitor" />
        public static string KdspGpoLoadMonitor => "KDSPGPO_Load_Monitor";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoLoadDetect" />
        public static string KdspGpoLoadDetect => "KDSPGPO_Load_Detect";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoDataNotAvailable" />
        public static string KdspGpoDataNotAvailable => "KDSPGPO_Data_Not_Available";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoOutputAlarm" />
        public static string KdspGpoOutputAlarm => "KDSPGPO_Output_Alarm";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.KdspGpoSettings" />
        public static string KdspGpoSettings => "KDSPGPO_Settings";
        #endregion

        #region [  GPO Widget controls ADAU  ]

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AdauGpoClipAdc" />
        public static string AdauGpoClipAdc => "ADAUGPO_ClipAdc";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AdauGpoTransformerPresence" />
        public static string AdauGpoTransformerPresence => "ADAUGPO_TransformerPresence";

        #endregion

        #region [  Channel Source  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.MonoMix" />
        public static string MonoMix => "CHANNELSOURCE_MonoMix";
        #endregion

        #region [  iPAL module  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IpalTemp" />
        public static string IpalTemp => "IPAL_Temp";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IpalSignal" />
        public static string IpalSignal => "IPAL_Signal";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IpalLimit" />
        public static string IpalLimit => "IPAL_Limit";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IpalReady" />
        public static string IpalReady => "IPAL_Ready";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IpalProtect" />
        public static string IpalProtect => "IPAL_Protect";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.IpalEsave" />
        public static string IpalEsave => "IPAL_ESave";
        #endregion

        #region [  DCell  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DcellMonoSub" />
        public static string DcellMonoSub => "DCELL_MonoSub";
        #endregion

        #region [  ADAU module  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.ModuleFormat" />
        public static string ModuleFormat => "ADAU_ModuleFormat";
        #endregion

        #region [  Alarm tab  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.NoAlarms" />
        public static string NoAlarms => "ALARM_NoAlarms";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AES3" />
        public static string AES3 => "ALARM_AES3";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.FirmwareVer" />
        public static string FirmwareVer => "GENERAL_FirmwareVer";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.GpioAlarm" />
        public static string GpioAlarm => "ALARM_Gpio";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.AlarmStatus" />
        public static string AlarmStatus => "ALARM_Status";
        #endregion

        #region [  AES3 NoLinkBehaviour  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DuecanaliAes3NoLinkBehaviour" />
        public static string DuecanaliAes3NoLinkBehaviour => "AES3NOLINKBEHAVIOUR_AnalogCH12";
        #endregion

        #region [  ChannelSource - SignalRoute  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.SignalRoute" />
        public static string SignalRoute => "CHANNELSOURCE_SignalRoute";
        #endregion

        #region [  Locking - DSP 4  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSP4SourceLocked" />
        public static string DSP4SourceLocked => "LOCKING_DSP4SourceLocked";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSP4OutputEqLocked" />
        public static string DSP4OutputEqLocked => "LOCKING_DSP4OutputEqLocked";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSP4ChannelLocked" />
        public static string DSP4ChannelLocked => "LOCKING_DSP4ChannelLocked";
        #endregion

        #region [  Messages  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RemoveTaps" />
        public static string RemoveTaps => "MESSAGE_RemoveTaps";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.RemoveAllTaps" />
        public static string RemoveAllTaps => "MESSAGE_RemoveAllTaps";
        #endregion

        #region [  Network  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.Override" />
        public static string Override => "NETWORK_Override";

        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.NoMacAddress" />
        public static string NoMacAddress => "NETWORK_NoMacAddress";
        #endregion

        #region [  Warning message  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.DSPNotAvailable" />
        public static string DSPNotAvailable => "WARNING_DSPNotAvailable";
        #endregion

        /// <summary>
        /// The key text is identical to the property name and, unlike most keys here, has no
        /// upper-case area prefix. The property sits outside every region. Renaming the property
        /// leaves the key unchanged, but editing the literal changes which localized entry callers
        /// get.
        /// </summary>
        public static string EnergySave_AutomuteAlert => "EnergySave_AutomuteAlert";

        #region [  Other Strings  ]
        /// <inheritdoc cref="DalroVio.Audio.Models.Localization.TextKeys.GainDisabled" />
        public static string GainDisabled => "EQ_GainDisabled";

        /// <summary>
        /// This key and the three that follow share the CHNAME_ prefix. That prefix is separate
        /// from the COMMON_ and OVERVIEW_ keys, so changing one of these keys does not affect the
        /// channel-related format keys elsewhere in the class.
        /// </summary>
        public static string Mono => "CHNAME_Mono";

        /// <summary>
        /// Returns only the key. The localized label for this channel name comes from whatever
        /// resource lookup the caller passes the key to.
        /// </summary>
        public static string Left => "CHNAME_Left";

        /// <summary>
        /// Paired with Left. Both are plain keys with no format suffix, so the resulting text is
        /// used as is rather than as a format string with placeholders.
        /// </summary>
        public static string Right => "CHNAME_Right";

        /// <summary>
        /// Not the same as ChFormat. That member returns "COMMON_Ch__1", a different key with a
        /// format suffix, while this one returns the CHNAME_ key with no suffix, so the two can
        /// resolve to different texts.
        /// </summary>
        public static string Ch => "CHNAME_Ch";

        /// <summary>
        /// This is the only key in the class with the POSITIONNAME_ prefix. Moving it into another
        /// region does not change its key.
        /// </summary>
        public static string Position => "POSITIONNAME_Position";
        #endregion

    }
}
