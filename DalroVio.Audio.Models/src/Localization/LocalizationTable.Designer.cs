namespace DalroVio.Audio.Models.Localization {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe con la localizzazione e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto di Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationTable {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationTable() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalroVio.Audio.Models.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ADAU_ModuleFormat {
            get {
                return ResourceManager.GetString("ADAU_ModuleFormat", resourceCulture);
            }
        }
        
        internal static string ADAUGPO_TransformerPresence {
            get {
                return ResourceManager.GetString("ADAUGPO_TransformerPresence", resourceCulture);
            }
        }
        
        internal static string ADDRESSINGMODE_Auto {
            get {
                return ResourceManager.GetString("ADDRESSINGMODE_Auto", resourceCulture);
            }
        }
        
        internal static string ADDRESSINGMODE_Static {
            get {
                return ResourceManager.GetString("ADDRESSINGMODE_Static", resourceCulture);
            }
        }
        
        internal static string AES3_SUPPORT_False {
            get {
                return ResourceManager.GetString("AES3_SUPPORT_False", resourceCulture);
            }
        }
        
        internal static string AES3_SUPPORT_True {
            get {
                return ResourceManager.GetString("AES3_SUPPORT_True", resourceCulture);
            }
        }
        
        internal static string AES3CHANNELSOURCE_Left {
            get {
                return ResourceManager.GetString("AES3CHANNELSOURCE_Left", resourceCulture);
            }
        }
        
        internal static string AES3CHANNELSOURCE_Right {
            get {
                return ResourceManager.GetString("AES3CHANNELSOURCE_Right", resourceCulture);
            }
        }
        
        internal static string AES3CHANNELSOURCE_Stereo {
            get {
                return ResourceManager.GetString("AES3CHANNELSOURCE_Stereo", resourceCulture);
            }
        }
        
        internal static string AES3NOLINKBEHAVIOUR_AnalogCH1 {
            get {
                return ResourceManager.GetString("AES3NOLINKBEHAVIOUR_AnalogCH1", resourceCulture);
            }
        }
        
        internal static string AES3NOLINKBEHAVIOUR_AnalogCH12 {
            get {
                return ResourceManager.GetString("AES3NOLINKBEHAVIOUR_AnalogCH12", resourceCulture);
            }
        }
        
        internal static string AES3NOLINKBEHAVIOUR_Mute {
            get {
                return ResourceManager.GetString("AES3NOLINKBEHAVIOUR_Mute", resourceCulture);
            }
        }
        
        internal static string ALARM_AES3 {
            get {
                return ResourceManager.GetString("ALARM_AES3", resourceCulture);
            }
        }
        
        internal static string ALARM_Gpio {
            get {
                return ResourceManager.GetString("ALARM_Gpio", resourceCulture);
            }
        }
        
        internal static string ALARM_Status {
            get {
                return ResourceManager.GetString("ALARM_Status", resourceCulture);
            }
        }
        
        internal static string BOOST_ACTIVE_False {
            get {
                return ResourceManager.GetString("BOOST_ACTIVE_False", resourceCulture);
            }
        }
        
        internal static string BOOST_ACTIVE_True {
            get {
                return ResourceManager.GetString("BOOST_ACTIVE_True", resourceCulture);
            }
        }
        
        internal static string BUTTON_Safe {
            get {
                return ResourceManager.GetString("BUTTON_Safe", resourceCulture);
            }
        }
        
        internal static string BUTTON_Solo {
            get {
                return ResourceManager.GetString("BUTTON_Solo", resourceCulture);
            }
        }
        
        internal static string BUTTON_Standby {
            get {
                return ResourceManager.GetString("BUTTON_Standby", resourceCulture);
            }
        }
        
        internal static string CHANNEL_ClippingStateTooltip {
            get {
                return ResourceManager.GetString("CHANNEL_ClippingStateTooltip", resourceCulture);
            }
        }
        
        internal static string CHANNELPROTECTION_Hw {
            get {
                return ResourceManager.GetString("CHANNELPROTECTION_Hw", resourceCulture);
            }
        }
        
        internal static string CHANNELPROTECTION_Iavg {
            get {
                return ResourceManager.GetString("CHANNELPROTECTION_Iavg", resourceCulture);
            }
        }
        
        internal static string CHANNELPROTECTION_IavgHw {
            get {
                return ResourceManager.GetString("CHANNELPROTECTION_IavgHw", resourceCulture);
            }
        }
        
        internal static string CHANNELPROTECTION_None {
            get {
                return ResourceManager.GetString("CHANNELPROTECTION_None", resourceCulture);
            }
        }
        
        internal static string CHANNELSOURCE_Channel1 {
            get {
                return ResourceManager.GetString("CHANNELSOURCE_Channel1", resourceCulture);
            }
        }
        
        internal static string CHANNELSOURCE_Channel2 {
            get {
                return ResourceManager.GetString("CHANNELSOURCE_Channel2", resourceCulture);
            }
        }
        
        internal static string CHANNELSOURCE_MonoMix {
            get {
                return ResourceManager.GetString("CHANNELSOURCE_MonoMix", resourceCulture);
            }
        }
        
        internal static string CHANNELSOURCE_SignalRoute {
            get {
                return ResourceManager.GetString("CHANNELSOURCE_SignalRoute", resourceCulture);
            }
        }
        
        internal static string CHANNELSOURCE_Stereo {
            get {
                return ResourceManager.GetString("CHANNELSOURCE_Stereo", resourceCulture);
            }
        }
        
        internal static string CHNAME_Ch {
            get {
                return ResourceManager.GetString("CHNAME_Ch", resourceCulture);
            }
        }
        
        internal static string CHNAME_Left {
            get {
                return ResourceManager.GetString("CHNAME_Left", resourceCulture);
            }
        }
        
        internal static string CHNAME_Mono {
            get {
                return ResourceManager.GetString("CHNAME_Mono", resourceCulture);
            }
        }
        
        internal static string CHNAME_Right {
            get {
                return ResourceManager.GetString("CHNAME_Right", resourceCulture);
            }
        }
        
        internal static string CLOCK_ACTIVE_False {
            get {
                return ResourceManager.GetString("CLOCK_ACTIVE_False", resourceCulture);
            }
        }
        
        internal static string CLOCK_ACTIVE_True {
            get {
                return ResourceManager.GetString("CLOCK_ACTIVE_True", resourceCulture);
            }
        }
        
        internal static string CLOCK_RUNNING_False {
            get {
                return ResourceManager.GetString("CLOCK_RUNNING_False", resourceCulture);
            }
        }
        
        internal static string CLOCK_RUNNING_True {
            get {
                return ResourceManager.GetString("CLOCK_RUNNING_True", resourceCulture);
            }
        }
        
        internal static string COMMON_Ch__1 {
            get {
                return ResourceManager.GetString("COMMON_Ch__1", resourceCulture);
            }
        }
        
        internal static string COMMON_General {
            get {
                return ResourceManager.GetString("COMMON_General", resourceCulture);
            }
        }
        
        internal static string COMMON_In__1 {
            get {
                return ResourceManager.GetString("COMMON_In__1", resourceCulture);
            }
        }
        
        internal static string COMMON_Layer__1 {
            get {
                return ResourceManager.GetString("COMMON_Layer__1", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_Bessel {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_Bessel", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_Bessel_acronym {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_Bessel_acronym", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_Butterworth {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_Butterworth", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_Butterworth_acronym {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_Butterworth_acronym", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_FIR {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_FIR", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_FIR_acronym {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_FIR_acronym", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_HybridFIR {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_HybridFIR", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_HybridFIR_acronym {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_HybridFIR_acronym", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_LinkwitzRiley {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_LinkwitzRiley", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_LinkwitzRiley_acronym {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_LinkwitzRiley_acronym", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERKIND_HighPass {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERKIND_HighPass", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERKIND_LowPass {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERKIND_LowPass", resourceCulture);
            }
        }
        
        internal static string DAMPING_ActiveControlEnabledWarning {
            get {
                return ResourceManager.GetString("DAMPING_ActiveControlEnabledWarning", resourceCulture);
            }
        }
        
        internal static string DCELL_MonoSub {
            get {
                return ResourceManager.GetString("DCELL_MonoSub", resourceCulture);
            }
        }
        
        internal static string DELAY_Imperial {
            get {
                return ResourceManager.GetString("DELAY_Imperial", resourceCulture);
            }
        }
        
        internal static string DELAY_International {
            get {
                return ResourceManager.GetString("DELAY_International", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_AES3ChannelSource_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_AES3ChannelSource_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_AES3NoLinkBehaviour_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_AES3NoLinkBehaviour_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_AES3Routing_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_AES3Routing_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_AuxiliaryChannelDelay_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_AuxiliaryChannelDelay_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ChannelLockCode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ChannelLockCode_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ChannelSource_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ChannelSource_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ClipLimiterEnable_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ClipLimiterEnable_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ClipLimiterEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ClipLimiterEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CommonLockCode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CommonLockCode_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CrossoverFilter_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CrossoverFilter_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CrossoverFilterAlignment_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CrossoverFilterAlignment_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CrossoverFilterEnabling_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CrossoverFilterEnabling_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CrossoverFilterFrequency_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CrossoverFilterFrequency_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CrossoverFilterSlope_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CrossoverFilterSlope_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CustomFIRFilter_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CustomFIRFilter_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_CustomFIRFilterEnabling_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_CustomFIRFilterEnabling_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DampingControl_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DampingControl_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DampingFactor_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DampingFactor_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DampingMode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DampingMode_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DSPEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSPEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterEnabling_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterEnabling_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterFrequencyA_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterFrequencyA_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterFrequencyB_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterFrequencyB_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterGainA_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterGainA_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterGainB_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterGainB_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterSlopeA_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterSlopeA_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterSlopeB_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterSlopeB_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_DualRaisedCosineShelfFilterType_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DualRaisedCosineShelfFilterType_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_GateEnable_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_GateEnable_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_GateEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_GateEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_GeneralLockCode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_GeneralLockCode_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_IdleTime_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_IdleTime_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputEqualizerDelay_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputEqualizerDelay_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputEqualizerGain_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputEqualizerGain_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputEqualizerGain_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputEqualizerGain_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputGain_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputGain_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputProcessingEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputProcessingEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputRouting_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputRouting_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_InputVoltageLevel_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputVoltageLevel_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_KAESOPAES3Gain_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_KAESOPAES3Gain_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_KDSPAES3Gain_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_KDSPAES3Gain_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_LayerMode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_LayerMode_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_MainDelay_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_MainDelay_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_MaximumOutputVoltage_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_MaximumOutputVoltage_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_MaximumOutputVoltage_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_MaximumOutputVoltage_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_MaxMainsCurrent_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_MaxMainsCurrent_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_MaxOutputVoltage_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_MaxOutputVoltage_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_MiscellaneousStageLocking_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_MiscellaneousStageLocking_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_Mute_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_Mute_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_Mute_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_Mute_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OnOffHardware_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OnOffHardware_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OnOffState_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OnOffState_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OnOffState_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OnOffState_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputAttenuation_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputAttenuation_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputAttenuation_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputAttenuation_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputCurrent_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputCurrent_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputCurrentLevel_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputCurrentLevel_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputEqualizerDelay_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputEqualizerDelay_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputEqualizerFiltersDefinition_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputEqualizerFiltersDefinition_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputEqualizerGain_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputEqualizerGain_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputEqualizerGain_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputEqualizerGain_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputStageLocking_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputStageLocking_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputVoltage_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputVoltage_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_OutputVoltageLevel_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputVoltageLevel_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilter_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilter_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilterEnabling_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilterEnabling_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilterFrequency_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilterFrequency_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilterGain_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilterGain_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilterQ_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilterQ_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilterSlope_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilterSlope_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ParametricFilterType_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ParametricFilterType_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PeakLimiter_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PeakLimiter_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PeakLimiterAttackTime_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PeakLimiterAttackTime_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PeakLimiterDecayTime_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PeakLimiterDecayTime_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PeakLimiterEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PeakLimiterEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PeakLimiterThreshold_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PeakLimiterThreshold_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PhaseReverse_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PhaseReverse_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PhaseReverse_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PhaseReverse_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiter_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiter_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiterAttackTime_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterAttackTime_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiterDecayTime_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterDecayTime_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiterEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiterMode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterMode_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiterSoftKneeEnable_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterSoftKneeEnable_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PowerLimiterThreshold_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterThreshold_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_PresetProtection_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PresetProtection_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_ShowName_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ShowName_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_SignalPresence_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_SignalPresence_description", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_SoundSpeed_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_SoundSpeed_name", resourceCulture);
            }
        }
        
        internal static string DESCRIPTOR_SwitchBehaviour_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_SwitchBehaviour_name", resourceCulture);
            }
        }
        
        internal static string DETAILS_InitializingByRealignMessage {
            get {
                return ResourceManager.GetString("DETAILS_InitializingByRealignMessage", resourceCulture);
            }
        }
        
        internal static string DETAILS_InitializingMessage {
            get {
                return ResourceManager.GetString("DETAILS_InitializingMessage", resourceCulture);
            }
        }
        
        internal static string DETAILS_RealigningMessage {
            get {
                return ResourceManager.GetString("DETAILS_RealigningMessage", resourceCulture);
            }
        }
        
        internal static string DIPSWITCH_High_Z_100V {
            get {
                return ResourceManager.GetString("DIPSWITCH_High_Z_100V", resourceCulture);
            }
        }
        
        internal static string DIPSWITCH_High_Z_70V {
            get {
                return ResourceManager.GetString("DIPSWITCH_High_Z_70V", resourceCulture);
            }
        }
        
        internal static string DIPSWITCH_Low_Z {
            get {
                return ResourceManager.GetString("DIPSWITCH_Low_Z", resourceCulture);
            }
        }
        
        internal static string DIRECTIONSTATE_FromPort1ToPort2 {
            get {
                return ResourceManager.GetString("DIRECTIONSTATE_FromPort1ToPort2", resourceCulture);
            }
        }
        
        internal static string DIRECTIONSTATE_FromPort2ToPort1 {
            get {
                return ResourceManager.GetString("DIRECTIONSTATE_FromPort2ToPort1", resourceCulture);
            }
        }
        
        internal static string EnergySave_AutomuteAlert {
            get {
                return ResourceManager.GetString("EnergySave_AutomuteAlert", resourceCulture);
            }
        }
        
        internal static string EnergySave_ThresholdText {
            get {
                return ResourceManager.GetString("EnergySave_ThresholdText", resourceCulture);
            }
        }
        
        internal static string EQ_AllFilters {
            get {
                return ResourceManager.GetString("EQ_AllFilters", resourceCulture);
            }
        }
        
        internal static string EQ_Curves {
            get {
                return ResourceManager.GetString("EQ_Curves", resourceCulture);
            }
        }
        
        internal static string EQ_CustomFIR {
            get {
                return ResourceManager.GetString("EQ_CustomFIR", resourceCulture);
            }
        }
        
        internal static string EQ_CustomFIRSettings {
            get {
                return ResourceManager.GetString("EQ_CustomFIRSettings", resourceCulture);
            }
        }
        
        internal static string EQ_DefaultLayer {
            get {
                return ResourceManager.GetString("EQ_DefaultLayer", resourceCulture);
            }
        }
        
        internal static string EQ_DisableAll {
            get {
                return ResourceManager.GetString("EQ_DisableAll", resourceCulture);
            }
        }
        
        internal static string EQ_EnableAll {
            get {
                return ResourceManager.GetString("EQ_EnableAll", resourceCulture);
            }
        }
        
        internal static string EQ_Freq {
            get {
                return ResourceManager.GetString("EQ_Freq", resourceCulture);
            }
        }
        
        internal static string EQ_GainDisabled {
            get {
                return ResourceManager.GetString("EQ_GainDisabled", resourceCulture);
            }
        }
        
        internal static string EQ_LoadFilters {
            get {
                return ResourceManager.GetString("EQ_LoadFilters", resourceCulture);
            }
        }
        
        internal static string EQ_MagnitudeBounds__1 {
            get {
                return ResourceManager.GetString("EQ_MagnitudeBounds__1", resourceCulture);
            }
        }
        
        internal static string EQ_PasteFilters {
            get {
                return ResourceManager.GetString("EQ_PasteFilters", resourceCulture);
            }
        }
        
        internal static string EQ_PhaseBounds__1 {
            get {
                return ResourceManager.GetString("EQ_PhaseBounds__1", resourceCulture);
            }
        }
        
        internal static string EQ_RemoveAll {
            get {
                return ResourceManager.GetString("EQ_RemoveAll", resourceCulture);
            }
        }
        
        internal static string EQ_RemoveAllButThis {
            get {
                return ResourceManager.GetString("EQ_RemoveAllButThis", resourceCulture);
            }
        }
        
        internal static string EQ_SaveFilters {
            get {
                return ResourceManager.GetString("EQ_SaveFilters", resourceCulture);
            }
        }
        
        internal static string EQ_SelPhase {
            get {
                return ResourceManager.GetString("EQ_SelPhase", resourceCulture);
            }
        }
        
        internal static string EQ_Slope {
            get {
                return ResourceManager.GetString("EQ_Slope", resourceCulture);
            }
        }
        
        internal static string EQ_VisibilityOptions {
            get {
                return ResourceManager.GetString("EQ_VisibilityOptions", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_HW_FAULT_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_HW_FAULT_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_AES3Lost_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_AES3Lost_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_EasySwap_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_EasySwap_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_ExcessiveDamping_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_ExcessiveDamping_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_GpoAlarm {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_GpoAlarm", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_GpoAlarm_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_GpoAlarm_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_HighTemperature_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_HighTemperature_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_Impedance_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_Impedance_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_MainsLost_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_MainsLost_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_PilotTone_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_PilotTone_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_PowerRedundancy {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_PowerRedundancy", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_Protection_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_Protection_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_AES3Lost_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_AES3Lost_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_EasySwapBackupFailed_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_EasySwapBackupFailed_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_EasySwapBackupFailed_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_EasySwapBackupFailed_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_ExcessiveDampingChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_ExcessiveDampingChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_ExcessiveDampingChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_ExcessiveDampingChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_FanStatus_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_FanStatus_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_FanStatus_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_FanStatus_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Activated_Warning {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Activated_Warning", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GlobalHighTemperature_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GlobalHighTemperature_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoImpedance_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoImpedance_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadDetectChX_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadDetectChX_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoLoadMonitorChX_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoLoadMonitorChX_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoPilotToneDetectChX_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoPilotToneDetectChX_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneIn_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneIn_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_GpoToneOut_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_GpoToneOut_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperature_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperature_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HighTemperatureNotification_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HighTemperatureNotification_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFault_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFault_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_HwFaultOnChannel_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_HwFaultOnChannel_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Impedance_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Impedance_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_ImpedanceAlarmChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_ImpedanceAlarmChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_ImpedanceAlarmChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_ImpedanceAlarmChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_LowLoadProtectionChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_LowLoadProtectionChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_LowLoadProtectionChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_LowLoadProtectionChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsFault_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsFault_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsFault_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsFault_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsLost_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsLost_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsPhases_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsPhases_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsPhases_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsPhases_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsWarning_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsWarning_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MainsWarning_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_MainsWarning_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_PilotToneAlarmChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_PilotToneAlarmChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_PilotToneAlarmChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_PilotToneAlarmChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_PowerRedundancyWarning_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_PowerRedundancyWarning_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_PowerRedundancyWarning_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_PowerRedundancyWarning_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_PowerSupplyThermalLimit_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_PowerSupplyThermalLimit_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_PowerSupplyThermalLimit_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_PowerSupplyThermalLimit_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Activated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Activated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Activated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Activated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Activated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Activated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Deactivated_Email_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Deactivated_Email_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Deactivated_Email_Subject {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Deactivated_Email_Subject", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_Protection_Deactivated_SMS_Body {
            get {
                return ResourceManager.GetString("EVENT_ID_Protection_Deactivated_SMS_Body", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_ShortCircuitChX_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_ShortCircuitChX_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_ShortCircuitChX_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_ShortCircuitChX_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_SourcePilotTone_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_SourcePilotTone_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_SourcePilotTone_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_SourcePilotTone_Deactivated", resourceCulture);
            }
        }
        
        internal static string FIR_ChooseTapsSampleRate {
            get {
                return ResourceManager.GetString("FIR_ChooseTapsSampleRate", resourceCulture);
            }
        }
        
        internal static string FIR_FilterCouldBeHarmful__2 {
            get {
                return ResourceManager.GetString("FIR_FilterCouldBeHarmful__2", resourceCulture);
            }
        }
        
        internal static string FIR_FrequencyResponse {
            get {
                return ResourceManager.GetString("FIR_FrequencyResponse", resourceCulture);
            }
        }
        
        internal static string FIR_ImportTapsLimitNTaps {
            get {
                return ResourceManager.GetString("FIR_ImportTapsLimitNTaps", resourceCulture);
            }
        }
        
        internal static string FIR_ImportTapsQuestion {
            get {
                return ResourceManager.GetString("FIR_ImportTapsQuestion", resourceCulture);
            }
        }
        
        internal static string FIR_ImportTapsRequirements {
            get {
                return ResourceManager.GetString("FIR_ImportTapsRequirements", resourceCulture);
            }
        }
        
        internal static string FIR_InvalidTapsWarning {
            get {
                return ResourceManager.GetString("FIR_InvalidTapsWarning", resourceCulture);
            }
        }
        
        internal static string FIR_SampleRate {
            get {
                return ResourceManager.GetString("FIR_SampleRate", resourceCulture);
            }
        }
        
        internal static string FIR_SamplingFrequency__1 {
            get {
                return ResourceManager.GetString("FIR_SamplingFrequency__1", resourceCulture);
            }
        }
        
        internal static string FIR_SamplingRateNotSupported {
            get {
                return ResourceManager.GetString("FIR_SamplingRateNotSupported", resourceCulture);
            }
        }
        
        internal static string FIR_SelectedTaps {
            get {
                return ResourceManager.GetString("FIR_SelectedTaps", resourceCulture);
            }
        }
        
        internal static string FIR_Taps {
            get {
                return ResourceManager.GetString("FIR_Taps", resourceCulture);
            }
        }
        
        internal static string FIR_TapsBounds__1 {
            get {
                return ResourceManager.GetString("FIR_TapsBounds__1", resourceCulture);
            }
        }
        
        internal static string FIR_UnknownSampligRate {
            get {
                return ResourceManager.GetString("FIR_UnknownSampligRate", resourceCulture);
            }
        }
        
        internal static string FIR_UnknownTapsSamplingWarning {
            get {
                return ResourceManager.GetString("FIR_UnknownTapsSamplingWarning", resourceCulture);
            }
        }
        
        internal static string FIR_UnsupportedFIRFileFormat__1 {
            get {
                return ResourceManager.GetString("FIR_UnsupportedFIRFileFormat__1", resourceCulture);
            }
        }
        
        internal static string FIR_UPDATING_False {
            get {
                return ResourceManager.GetString("FIR_UPDATING_False", resourceCulture);
            }
        }
        
        internal static string FIR_UPDATING_True {
            get {
                return ResourceManager.GetString("FIR_UPDATING_True", resourceCulture);
            }
        }
        
        internal static string FIR_WrongTapsCount__2 {
            get {
                return ResourceManager.GetString("FIR_WrongTapsCount__2", resourceCulture);
            }
        }
        
        internal static string FIR_WrongTapsSampling__2 {
            get {
                return ResourceManager.GetString("FIR_WrongTapsSampling__2", resourceCulture);
            }
        }
        
        internal static string FORMAT_OutX__1 {
            get {
                return ResourceManager.GetString("FORMAT_OutX__1", resourceCulture);
            }
        }
        
        internal static string GENERAL_FirmwareVer {
            get {
                return ResourceManager.GetString("GENERAL_FirmwareVer", resourceCulture);
            }
        }
        
        internal static string GROUPS_OutAtt {
            get {
                return ResourceManager.GetString("GROUPS_OutAtt", resourceCulture);
            }
        }
        
        internal static string GROUPS_OutputAttenuation {
            get {
                return ResourceManager.GetString("GROUPS_OutputAttenuation", resourceCulture);
            }
        }
        
        internal static string HEADER_PresetLocking {
            get {
                return ResourceManager.GetString("HEADER_PresetLocking", resourceCulture);
            }
        }
        
        internal static string IGBT_ACTIVE_False {
            get {
                return ResourceManager.GetString("IGBT_ACTIVE_False", resourceCulture);
            }
        }
        
        internal static string IGBT_ACTIVE_True {
            get {
                return ResourceManager.GetString("IGBT_ACTIVE_True", resourceCulture);
            }
        }
        
        internal static string IMPEDANCE_AvgLoad {
            get {
                return ResourceManager.GetString("IMPEDANCE_AvgLoad", resourceCulture);
            }
        }
        
        internal static string IMPEDANCE_ClickToRefreshLoadImpedance {
            get {
                return ResourceManager.GetString("IMPEDANCE_ClickToRefreshLoadImpedance", resourceCulture);
            }
        }
        
        internal static string IMPEDANCE_High {
            get {
                return ResourceManager.GetString("IMPEDANCE_High", resourceCulture);
            }
        }
        
        internal static string IMPEDANCE_Learning {
            get {
                return ResourceManager.GetString("IMPEDANCE_Learning", resourceCulture);
            }
        }
        
        internal static string IMPEDANCE_Unknown {
            get {
                return ResourceManager.GetString("IMPEDANCE_Unknown", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_AES3AThroughDSPToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_AES3AThroughDSPToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_AES3AToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_AES3AToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_AES3BThroughDSPToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_AES3BThroughDSPToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_AES3BToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_AES3BToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_AnalogThroughDSPToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_AnalogThroughDSPToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_AnalogToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_AnalogToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_RearAES3ThroughDSPToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_RearAES3ThroughDSPToOut", resourceCulture);
            }
        }
        
        internal static string INPUTROUTINGMODE_RearAES3ToOut {
            get {
                return ResourceManager.GetString("INPUTROUTINGMODE_RearAES3ToOut", resourceCulture);
            }
        }
        
        internal static string KAESOP_AddressingMode {
            get {
                return ResourceManager.GetString("KAESOP_AddressingMode", resourceCulture);
            }
        }
        
        internal static string KAESOP_AddressType {
            get {
                return ResourceManager.GetString("KAESOP_AddressType", resourceCulture);
            }
        }
        
        internal static string KAESOP_AES3Decoder {
            get {
                return ResourceManager.GetString("KAESOP_AES3Decoder", resourceCulture);
            }
        }
        
        internal static string KAESOP_AES3Support {
            get {
                return ResourceManager.GetString("KAESOP_AES3Support", resourceCulture);
            }
        }
        
        internal static string KAESOP_ApplySettings {
            get {
                return ResourceManager.GetString("KAESOP_ApplySettings", resourceCulture);
            }
        }
        
        internal static string KAESOP_ChangeAddressSettings {
            get {
                return ResourceManager.GetString("KAESOP_ChangeAddressSettings", resourceCulture);
            }
        }
        
        internal static string KAESOP_ChangeSubnetQuestion {
            get {
                return ResourceManager.GetString("KAESOP_ChangeSubnetQuestion", resourceCulture);
            }
        }
        
        internal static string KAESOP_CommunicationBreakWarning {
            get {
                return ResourceManager.GetString("KAESOP_CommunicationBreakWarning", resourceCulture);
            }
        }
        
        internal static string KAESOP_DAC {
            get {
                return ResourceManager.GetString("KAESOP_DAC", resourceCulture);
            }
        }
        
        internal static string KAESOP_DirectionChanges {
            get {
                return ResourceManager.GetString("KAESOP_DirectionChanges", resourceCulture);
            }
        }
        
        internal static string KAESOP_EthernetStatus {
            get {
                return ResourceManager.GetString("KAESOP_EthernetStatus", resourceCulture);
            }
        }
        
        internal static string KAESOP_FirmwareVersion {
            get {
                return ResourceManager.GetString("KAESOP_FirmwareVersion", resourceCulture);
            }
        }
        
        internal static string KAESOP_GatewayNotValid {
            get {
                return ResourceManager.GetString("KAESOP_GatewayNotValid", resourceCulture);
            }
        }
        
        internal static string KAESOP_HardwareInformation {
            get {
                return ResourceManager.GetString("KAESOP_HardwareInformation", resourceCulture);
            }
        }
        
        internal static string KAESOP_Installed {
            get {
                return ResourceManager.GetString("KAESOP_Installed", resourceCulture);
            }
        }
        
        internal static string KAESOP_IPAndSubnetMismatchConfirmQuestion {
            get {
                return ResourceManager.GetString("KAESOP_IPAndSubnetMismatchConfirmQuestion", resourceCulture);
            }
        }
        
        internal static string KAESOP_IPNotValid {
            get {
                return ResourceManager.GetString("KAESOP_IPNotValid", resourceCulture);
            }
        }
        
        internal static string KAESOP_MACAddress {
            get {
                return ResourceManager.GetString("KAESOP_MACAddress", resourceCulture);
            }
        }
        
        internal static string KAESOP_SignalPresence {
            get {
                return ResourceManager.GetString("KAESOP_SignalPresence", resourceCulture);
            }
        }
        
        internal static string KAESOP_SubnetMaskNotValid {
            get {
                return ResourceManager.GetString("KAESOP_SubnetMaskNotValid", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Amplitude_Maximum {
            get {
                return ResourceManager.GetString("KDSPGPO_Amplitude_Maximum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Amplitude_Minimum {
            get {
                return ResourceManager.GetString("KDSPGPO_Amplitude_Minimum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Data_Not_Available {
            get {
                return ResourceManager.GetString("KDSPGPO_Data_Not_Available", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Detected_Amplitude_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Detected_Amplitude_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Detected_Averaging_Speed {
            get {
                return ResourceManager.GetString("KDSPGPO_Detected_Averaging_Speed", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Detected_Impedance_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Detected_Impedance_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Generator_Enable {
            get {
                return ResourceManager.GetString("KDSPGPO_Generator_Enable", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Detect {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Detect", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Impedence_Maximum {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Impedence_Maximum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Impedence_Minimum {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Impedence_Minimum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Maximum {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Maximum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Minimum {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Minimum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Load_Monitor {
            get {
                return ResourceManager.GetString("KDSPGPO_Load_Monitor", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Output {
            get {
                return ResourceManager.GetString("KDSPGPO_Output", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Output_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Output_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Output_Amplitude {
            get {
                return ResourceManager.GetString("KDSPGPO_Output_Amplitude", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Processing {
            get {
                return ResourceManager.GetString("KDSPGPO_Processing", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Pt_Detect_Input {
            get {
                return ResourceManager.GetString("KDSPGPO_Pt_Detect_Input", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Pt_Detect_Output {
            get {
                return ResourceManager.GetString("KDSPGPO_Pt_Detect_Output", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_PtGenerator {
            get {
                return ResourceManager.GetString("KDSPGPO_PtGenerator", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Frequency {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Frequency", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Input_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Input_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Input_Amplitude_Maximum {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Input_Amplitude_Maximum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Input_Amplitude_Minimum {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Input_Amplitude_Minimum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_input_Frequency {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_input_Frequency", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Output_Alarm {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Output_Alarm", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Output_Amplitude {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Output_Amplitude", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Output_Amplitude_Minimum {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Output_Amplitude_Minimum", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Output_Enable {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Output_Enable", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Output_Frequency {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Output_Frequency", resourceCulture);
            }
        }
        
        internal static string KDSPGPO_Tone_Output_Frequency_Maximum {
            get {
                return ResourceManager.GetString("KDSPGPO_Tone_Output_Frequency_Maximum", resourceCulture);
            }
        }
        
        internal static string LIMITERS_ActivationTime {
            get {
                return ResourceManager.GetString("LIMITERS_ActivationTime", resourceCulture);
            }
        }
        
        internal static string LIMITERS_AttackTime {
            get {
                return ResourceManager.GetString("LIMITERS_AttackTime", resourceCulture);
            }
        }
        
        internal static string LIMITERS_EnablePowerLimitersLinking {
            get {
                return ResourceManager.GetString("LIMITERS_EnablePowerLimitersLinking", resourceCulture);
            }
        }
        
        internal static string LIMITERS_GainReductionHistory {
            get {
                return ResourceManager.GetString("LIMITERS_GainReductionHistory", resourceCulture);
            }
        }
        
        internal static string LIMITERS_Headroom {
            get {
                return ResourceManager.GetString("LIMITERS_Headroom", resourceCulture);
            }
        }
        
        internal static string LIMITERS_HoldTime {
            get {
                return ResourceManager.GetString("LIMITERS_HoldTime", resourceCulture);
            }
        }
        
        internal static string LIMITERS_Inf {
            get {
                return ResourceManager.GetString("LIMITERS_Inf", resourceCulture);
            }
        }
        
        internal static string LIMITERS_LinkTimes {
            get {
                return ResourceManager.GetString("LIMITERS_LinkTimes", resourceCulture);
            }
        }
        
        internal static string LIMITERS_OutputPower {
            get {
                return ResourceManager.GetString("LIMITERS_OutputPower", resourceCulture);
            }
        }
        
        internal static string LIMITERS_Ratio {
            get {
                return ResourceManager.GetString("LIMITERS_Ratio", resourceCulture);
            }
        }
        
        internal static string LIMITERS_ReleaseTime {
            get {
                return ResourceManager.GetString("LIMITERS_ReleaseTime", resourceCulture);
            }
        }
        
        internal static string LIMITERS_Threshold {
            get {
                return ResourceManager.GetString("LIMITERS_Threshold", resourceCulture);
            }
        }
        
        internal static string LINKSTATE_Active {
            get {
                return ResourceManager.GetString("LINKSTATE_Active", resourceCulture);
            }
        }
        
        internal static string LINKSTATE_NotActive {
            get {
                return ResourceManager.GetString("LINKSTATE_NotActive", resourceCulture);
            }
        }
        
        internal static string LINKSTATE_NotLinked {
            get {
                return ResourceManager.GetString("LINKSTATE_NotLinked", resourceCulture);
            }
        }
        
        internal static string LOCKING_AmplifierPresetLocked {
            get {
                return ResourceManager.GetString("LOCKING_AmplifierPresetLocked", resourceCulture);
            }
        }
        
        internal static string LOCKING_CommonParameters {
            get {
                return ResourceManager.GetString("LOCKING_CommonParameters", resourceCulture);
            }
        }
        
        internal static string LOCKING_CrossoverFilter__1 {
            get {
                return ResourceManager.GetString("LOCKING_CrossoverFilter__1", resourceCulture);
            }
        }
        
        internal static string LOCKING_DSP4ChannelLocked {
            get {
                return ResourceManager.GetString("LOCKING_DSP4ChannelLocked", resourceCulture);
            }
        }
        
        internal static string LOCKING_DSP4OutputEqLocked {
            get {
                return ResourceManager.GetString("LOCKING_DSP4OutputEqLocked", resourceCulture);
            }
        }
        
        internal static string LOCKING_DSP4SourceLocked {
            get {
                return ResourceManager.GetString("LOCKING_DSP4SourceLocked", resourceCulture);
            }
        }
        
        internal static string LOCKING_DSPChannelPresetLocked__1 {
            get {
                return ResourceManager.GetString("LOCKING_DSPChannelPresetLocked__1", resourceCulture);
            }
        }
        
        internal static string LOCKING_DSPChannelsParameters {
            get {
                return ResourceManager.GetString("LOCKING_DSPChannelsParameters", resourceCulture);
            }
        }
        
        internal static string LOCKING_DSPCommonPresetLocked {
            get {
                return ResourceManager.GetString("LOCKING_DSPCommonPresetLocked", resourceCulture);
            }
        }
        
        internal static string LOCKING_Equalizer {
            get {
                return ResourceManager.GetString("LOCKING_Equalizer", resourceCulture);
            }
        }
        
        internal static string LOCKING_FiltersTab {
            get {
                return ResourceManager.GetString("LOCKING_FiltersTab", resourceCulture);
            }
        }
        
        internal static string LOCKING_GeneralPresetLocked {
            get {
                return ResourceManager.GetString("LOCKING_GeneralPresetLocked", resourceCulture);
            }
        }
        
        internal static string LOCKING_GlobalPassword {
            get {
                return ResourceManager.GetString("LOCKING_GlobalPassword", resourceCulture);
            }
        }
        
        internal static string LOCKING_InputSection {
            get {
                return ResourceManager.GetString("LOCKING_InputSection", resourceCulture);
            }
        }
        
        internal static string LOCKING_OutputSection {
            get {
                return ResourceManager.GetString("LOCKING_OutputSection", resourceCulture);
            }
        }
        
        internal static string LOCKING_ParametricFilter__1 {
            get {
                return ResourceManager.GetString("LOCKING_ParametricFilter__1", resourceCulture);
            }
        }
        
        internal static string LOCKING_PresetLockPassword {
            get {
                return ResourceManager.GetString("LOCKING_PresetLockPassword", resourceCulture);
            }
        }
        
        internal static string LOCKING_RemoteLocking__1 {
            get {
                return ResourceManager.GetString("LOCKING_RemoteLocking__1", resourceCulture);
            }
        }
        
        internal static string LOCKING_Unlock {
            get {
                return ResourceManager.GetString("LOCKING_Unlock", resourceCulture);
            }
        }
        
        internal static string LOCKINGTYPE_Locked {
            get {
                return ResourceManager.GetString("LOCKINGTYPE_Locked", resourceCulture);
            }
        }
        
        internal static string LOCKINGTYPE_ReadOnly {
            get {
                return ResourceManager.GetString("LOCKINGTYPE_ReadOnly", resourceCulture);
            }
        }
        
        internal static string LOCKINGTYPE_Unlocked {
            get {
                return ResourceManager.GetString("LOCKINGTYPE_Unlocked", resourceCulture);
            }
        }
        
        internal static string MAINS_PRESENT_False {
            get {
                return ResourceManager.GetString("MAINS_PRESENT_False", resourceCulture);
            }
        }
        
        internal static string MAINS_PRESENT_True {
            get {
                return ResourceManager.GetString("MAINS_PRESENT_True", resourceCulture);
            }
        }
        
        internal static string MESSAGE_ConfirmSwitchLayerMode {
            get {
                return ResourceManager.GetString("MESSAGE_ConfirmSwitchLayerMode", resourceCulture);
            }
        }
        
        internal static string MESSAGE_SwitchLayerModeQuestion {
            get {
                return ResourceManager.GetString("MESSAGE_SwitchLayerModeQuestion", resourceCulture);
            }
        }
        
        internal static string METRICSYSTEM_Imperial {
            get {
                return ResourceManager.GetString("METRICSYSTEM_Imperial", resourceCulture);
            }
        }
        
        internal static string METRICSYSTEM_International {
            get {
                return ResourceManager.GetString("METRICSYSTEM_International", resourceCulture);
            }
        }
        
        internal static string MISC_ChannelsIdleDelay {
            get {
                return ResourceManager.GetString("MISC_ChannelsIdleDelay", resourceCulture);
            }
        }
        
        internal static string MISC_MaxMainsCurrent {
            get {
                return ResourceManager.GetString("MISC_MaxMainsCurrent", resourceCulture);
            }
        }
        
        internal static string MODULEINPUT_Source__2 {
            get {
                return ResourceManager.GetString("MODULEINPUT_Source__2", resourceCulture);
            }
        }
        
        internal static string MODULEINPUTSOURCE_First {
            get {
                return ResourceManager.GetString("MODULEINPUTSOURCE_First", resourceCulture);
            }
        }
        
        internal static string MODULEINPUTSOURCE_MonoMix {
            get {
                return ResourceManager.GetString("MODULEINPUTSOURCE_MonoMix", resourceCulture);
            }
        }
        
        internal static string MODULEINPUTSOURCE_Second {
            get {
                return ResourceManager.GetString("MODULEINPUTSOURCE_Second", resourceCulture);
            }
        }
        
        internal static string MODULEINPUTSOURCE_Stereo {
            get {
                return ResourceManager.GetString("MODULEINPUTSOURCE_Stereo", resourceCulture);
            }
        }
        
        internal static string MUTE_False {
            get {
                return ResourceManager.GetString("MUTE_False", resourceCulture);
            }
        }
        
        internal static string MUTE_True {
            get {
                return ResourceManager.GetString("MUTE_True", resourceCulture);
            }
        }
        
        internal static string NETWORK_NoMacAddress {
            get {
                return ResourceManager.GetString("NETWORK_NoMacAddress", resourceCulture);
            }
        }
        
        internal static string NETWORK_Override {
            get {
                return ResourceManager.GetString("NETWORK_Override", resourceCulture);
            }
        }
        
        internal static string OUTPUT_ClipLimiter {
            get {
                return ResourceManager.GetString("OUTPUT_ClipLimiter", resourceCulture);
            }
        }
        
        internal static string OUTPUT_Gate {
            get {
                return ResourceManager.GetString("OUTPUT_Gate", resourceCulture);
            }
        }
        
        internal static string OUTPUT_OutVoltageSampleOverTime {
            get {
                return ResourceManager.GetString("OUTPUT_OutVoltageSampleOverTime", resourceCulture);
            }
        }
        
        internal static string OUTPUT_PresetIsLocked {
            get {
                return ResourceManager.GetString("OUTPUT_PresetIsLocked", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Aux5V {
            get {
                return ResourceManager.GetString("OVERVIEW_Aux5V", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Boost {
            get {
                return ResourceManager.GetString("OVERVIEW_Boost", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ChannelMute__1 {
            get {
                return ResourceManager.GetString("OVERVIEW_ChannelMute__1", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ChannelPowerRailNegative__1 {
            get {
                return ResourceManager.GetString("OVERVIEW_ChannelPowerRailNegative__1", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ChannelPowerRailPositive__1 {
            get {
                return ResourceManager.GetString("OVERVIEW_ChannelPowerRailPositive__1", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ChannelProtection__1 {
            get {
                return ResourceManager.GetString("OVERVIEW_ChannelProtection__1", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ChannelSignalPresence__1 {
            get {
                return ResourceManager.GetString("OVERVIEW_ChannelSignalPresence__1", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Current {
            get {
                return ResourceManager.GetString("OVERVIEW_Current", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_CurrentPreset__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_CurrentPreset__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_DeviceName {
            get {
                return ResourceManager.GetString("OVERVIEW_DeviceName", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_HubVoltage {
            get {
                return ResourceManager.GetString("OVERVIEW_HubVoltage", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_IGBT {
            get {
                return ResourceManager.GetString("OVERVIEW_IGBT", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Impedance_Ch {
            get {
                return ResourceManager.GetString("OVERVIEW_Impedance_Ch", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_LinkId {
            get {
                return ResourceManager.GetString("OVERVIEW_LinkId", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_LinkState {
            get {
                return ResourceManager.GetString("OVERVIEW_LinkState", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_MainsMeasures {
            get {
                return ResourceManager.GetString("OVERVIEW_MainsMeasures", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ModuleAuxBusNegative__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_ModuleAuxBusNegative__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ModuleAuxBusPositive__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_ModuleAuxBusPositive__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ModulePowerRailNegative__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_ModulePowerRailNegative__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ModulePowerRailPositive__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_ModulePowerRailPositive__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ModuleReady__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_ModuleReady__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ModuleTemperature__2 {
            get {
                return ResourceManager.GetString("OVERVIEW_ModuleTemperature__2", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_MuteHw {
            get {
                return ResourceManager.GetString("OVERVIEW_MuteHw", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_PowerRail {
            get {
                return ResourceManager.GetString("OVERVIEW_PowerRail", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_PresetLoad {
            get {
                return ResourceManager.GetString("OVERVIEW_PresetLoad", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_PresetSave {
            get {
                return ResourceManager.GetString("OVERVIEW_PresetSave", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_PresetStore {
            get {
                return ResourceManager.GetString("OVERVIEW_PresetStore", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Protection {
            get {
                return ResourceManager.GetString("OVERVIEW_Protection", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ProtocolId {
            get {
                return ResourceManager.GetString("OVERVIEW_ProtocolId", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_RMSCurrent {
            get {
                return ResourceManager.GetString("OVERVIEW_RMSCurrent", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_RMSCurrent_Ch {
            get {
                return ResourceManager.GetString("OVERVIEW_RMSCurrent_Ch", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Title {
            get {
                return ResourceManager.GetString("OVERVIEW_Title", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ToggleDeviceIdentification {
            get {
                return ResourceManager.GetString("OVERVIEW_ToggleDeviceIdentification", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_ToggleOnDisplayNameVisualization {
            get {
                return ResourceManager.GetString("OVERVIEW_ToggleOnDisplayNameVisualization", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_VAux {
            get {
                return ResourceManager.GetString("OVERVIEW_VAux", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_VauxNegative {
            get {
                return ResourceManager.GetString("OVERVIEW_VauxNegative", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_VauxPositive {
            get {
                return ResourceManager.GetString("OVERVIEW_VauxPositive", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_VAuxProtection {
            get {
                return ResourceManager.GetString("OVERVIEW_VAuxProtection", resourceCulture);
            }
        }
        
        internal static string OVERVIEW_Voltage {
            get {
                return ResourceManager.GetString("OVERVIEW_Voltage", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_AllPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_AllPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_AllPass_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_AllPass_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_BandPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_BandPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_BandPass_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_BandPass_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_BandStop {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_BandStop", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_BandStop_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_BandStop_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_HighPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_HighPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_HighPass_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_HighPass_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_HighShelving {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_HighShelving", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_HighShelving_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_HighShelving_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_LowPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_LowPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_LowPass_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_LowPass_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_LowShelving {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_LowShelving", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_LowShelving_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_LowShelving_acronym", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_Peaking {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_Peaking", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_Peaking_acronym {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_Peaking_acronym", resourceCulture);
            }
        }
        
        internal static string PEAKLIMITER_Enable {
            get {
                return ResourceManager.GetString("PEAKLIMITER_Enable", resourceCulture);
            }
        }
        
        internal static string POSITIONNAME_Position {
            get {
                return ResourceManager.GetString("POSITIONNAME_Position", resourceCulture);
            }
        }
        
        internal static string POWER_ON_False {
            get {
                return ResourceManager.GetString("POWER_ON_False", resourceCulture);
            }
        }
        
        internal static string POWER_ON_True {
            get {
                return ResourceManager.GetString("POWER_ON_True", resourceCulture);
            }
        }
        
        internal static string POWERLIMITER_Enable {
            get {
                return ResourceManager.GetString("POWERLIMITER_Enable", resourceCulture);
            }
        }
        
        internal static string POWERLIMITER_EnableSoftKnee {
            get {
                return ResourceManager.GetString("POWERLIMITER_EnableSoftKnee", resourceCulture);
            }
        }
        
        internal static string POWERLIMITERMODE_PowerVsCurrentAt8Ohm {
            get {
                return ResourceManager.GetString("POWERLIMITERMODE_PowerVsCurrentAt8Ohm", resourceCulture);
            }
        }
        
        internal static string POWERLIMITERMODE_PowerVsVoltageAt8Ohm {
            get {
                return ResourceManager.GetString("POWERLIMITERMODE_PowerVsVoltageAt8Ohm", resourceCulture);
            }
        }
        
        internal static string POWERLIMITERMODE_TruePower {
            get {
                return ResourceManager.GetString("POWERLIMITERMODE_TruePower", resourceCulture);
            }
        }
        
        internal static string PRESET_MODIFIED_False {
            get {
                return ResourceManager.GetString("PRESET_MODIFIED_False", resourceCulture);
            }
        }
        
        internal static string PRESET_MODIFIED_True {
            get {
                return ResourceManager.GetString("PRESET_MODIFIED_True", resourceCulture);
            }
        }
        
        internal static string PROTECTIONTYPE_Both {
            get {
                return ResourceManager.GetString("PROTECTIONTYPE_Both", resourceCulture);
            }
        }
        
        internal static string PROTECTIONTYPE_None {
            get {
                return ResourceManager.GetString("PROTECTIONTYPE_None", resourceCulture);
            }
        }
        
        internal static string PROTECTIONTYPE_Overload {
            get {
                return ResourceManager.GetString("PROTECTIONTYPE_Overload", resourceCulture);
            }
        }
        
        internal static string PROTECTIONTYPE_Rails {
            get {
                return ResourceManager.GetString("PROTECTIONTYPE_Rails", resourceCulture);
            }
        }
        
        internal static string RATEDPOWERTAPSVOLTAGE_V100 {
            get {
                return ResourceManager.GetString("RATEDPOWERTAPSVOLTAGE_V100", resourceCulture);
            }
        }
        
        internal static string RATEDPOWERTAPSVOLTAGE_V25 {
            get {
                return ResourceManager.GetString("RATEDPOWERTAPSVOLTAGE_V25", resourceCulture);
            }
        }
        
        internal static string RATEDPOWERTAPSVOLTAGE_V50 {
            get {
                return ResourceManager.GetString("RATEDPOWERTAPSVOLTAGE_V50", resourceCulture);
            }
        }
        
        internal static string RATEDPOWERTAPSVOLTAGE_V70 {
            get {
                return ResourceManager.GetString("RATEDPOWERTAPSVOLTAGE_V70", resourceCulture);
            }
        }
        
        internal static string READY_False {
            get {
                return ResourceManager.GetString("READY_False", resourceCulture);
            }
        }
        
        internal static string READY_True {
            get {
                return ResourceManager.GetString("READY_True", resourceCulture);
            }
        }
        
        internal static string RJ45_PRESENT_False {
            get {
                return ResourceManager.GetString("RJ45_PRESENT_False", resourceCulture);
            }
        }
        
        internal static string RJ45_PRESENT_True {
            get {
                return ResourceManager.GetString("RJ45_PRESENT_True", resourceCulture);
            }
        }
        
        internal static string RJ45LINKSTATE_Active {
            get {
                return ResourceManager.GetString("RJ45LINKSTATE_Active", resourceCulture);
            }
        }
        
        internal static string RJ45LINKSTATE_Listening {
            get {
                return ResourceManager.GetString("RJ45LINKSTATE_Listening", resourceCulture);
            }
        }
        
        internal static string RJ45LINKSTATE_NoLink {
            get {
                return ResourceManager.GetString("RJ45LINKSTATE_NoLink", resourceCulture);
            }
        }
        
        internal static string RMSLIMITER_Enable {
            get {
                return ResourceManager.GetString("RMSLIMITER_Enable", resourceCulture);
            }
        }
        
        internal static string RMSLIMITER_FrequencyShaping {
            get {
                return ResourceManager.GetString("RMSLIMITER_FrequencyShaping", resourceCulture);
            }
        }
        
        internal static string RMSLIMITER_Title {
            get {
                return ResourceManager.GetString("RMSLIMITER_Title", resourceCulture);
            }
        }
        
        internal static string ROUTING_AES3GainTrim {
            get {
                return ResourceManager.GetString("ROUTING_AES3GainTrim", resourceCulture);
            }
        }
        
        internal static string ROUTING_ChannelSource__1 {
            get {
                return ResourceManager.GetString("ROUTING_ChannelSource__1", resourceCulture);
            }
        }
        
        internal static string ROUTING_IfNoAES3Signal {
            get {
                return ResourceManager.GetString("ROUTING_IfNoAES3Signal", resourceCulture);
            }
        }
        
        internal static string ROUTING_InputSwitch {
            get {
                return ResourceManager.GetString("ROUTING_InputSwitch", resourceCulture);
            }
        }
        
        internal static string ROUTING_LinkSwitch {
            get {
                return ResourceManager.GetString("ROUTING_LinkSwitch", resourceCulture);
            }
        }
        
        internal static string ROUTING_SettingsAppliedImmediatelyWarning {
            get {
                return ResourceManager.GetString("ROUTING_SettingsAppliedImmediatelyWarning", resourceCulture);
            }
        }
        
        internal static string SAMPLINGRATE_At48kHz {
            get {
                return ResourceManager.GetString("SAMPLINGRATE_At48kHz", resourceCulture);
            }
        }
        
        internal static string SAMPLINGRATE_At48kHz_label {
            get {
                return ResourceManager.GetString("SAMPLINGRATE_At48kHz_label", resourceCulture);
            }
        }
        
        internal static string SAMPLINGRATE_At96kHz {
            get {
                return ResourceManager.GetString("SAMPLINGRATE_At96kHz", resourceCulture);
            }
        }
        
        internal static string SAMPLINGRATE_At96kHz_label {
            get {
                return ResourceManager.GetString("SAMPLINGRATE_At96kHz_label", resourceCulture);
            }
        }
        
        internal static string SCHEME_AndDelay {
            get {
                return ResourceManager.GetString("SCHEME_AndDelay", resourceCulture);
            }
        }
        
        internal static string SCHEME_BypassInputProcessing {
            get {
                return ResourceManager.GetString("SCHEME_BypassInputProcessing", resourceCulture);
            }
        }
        
        internal static string SCHEME_BypassInputProcessingShort {
            get {
                return ResourceManager.GetString("SCHEME_BypassInputProcessingShort", resourceCulture);
            }
        }
        
        internal static string SCHEME_DampingControl {
            get {
                return ResourceManager.GetString("SCHEME_DampingControl", resourceCulture);
            }
        }
        
        internal static string SCHEME_InputEQ {
            get {
                return ResourceManager.GetString("SCHEME_InputEQ", resourceCulture);
            }
        }
        
        internal static string SCHEME_InputEQAndDelay {
            get {
                return ResourceManager.GetString("SCHEME_InputEQAndDelay", resourceCulture);
            }
        }
        
        internal static string SCHEME_InputRouting {
            get {
                return ResourceManager.GetString("SCHEME_InputRouting", resourceCulture);
            }
        }
        
        internal static string SCHEME_LimitersSettings {
            get {
                return ResourceManager.GetString("SCHEME_LimitersSettings", resourceCulture);
            }
        }
        
        internal static string SCHEME_MiscellaneousSettings {
            get {
                return ResourceManager.GetString("SCHEME_MiscellaneousSettings", resourceCulture);
            }
        }
        
        internal static string SCHEME_NetworkSettings {
            get {
                return ResourceManager.GetString("SCHEME_NetworkSettings", resourceCulture);
            }
        }
        
        internal static string SCHEME_OutputSettings {
            get {
                return ResourceManager.GetString("SCHEME_OutputSettings", resourceCulture);
            }
        }
        
        internal static string SCHEME_PresetLocking {
            get {
                return ResourceManager.GetString("SCHEME_PresetLocking", resourceCulture);
            }
        }
        
        internal static string SCHEME_XOverAndOutputEQ {
            get {
                return ResourceManager.GetString("SCHEME_XOverAndOutputEQ", resourceCulture);
            }
        }
        
        internal static string SIGNAL_PRESENT_False {
            get {
                return ResourceManager.GetString("SIGNAL_PRESENT_False", resourceCulture);
            }
        }
        
        internal static string SIGNAL_PRESENT_True {
            get {
                return ResourceManager.GetString("SIGNAL_PRESENT_True", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_CardioStack {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_CardioStack", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_Ceiling {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_Ceiling", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_Column {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_Column", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_DoubleSub {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_DoubleSub", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_LineArray {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_LineArray", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_MediumSub {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_MediumSub", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_Mover {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_Mover", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_PointSource {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_PointSource", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_SingleSub {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_SingleSub", resourceCulture);
            }
        }
        
        internal static string SPEAKERMODELTYPE_Wedge {
            get {
                return ResourceManager.GetString("SPEAKERMODELTYPE_Wedge", resourceCulture);
            }
        }
        
        internal static string SWITCHBEHAVIOUR_Repeater {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_Repeater", resourceCulture);
            }
        }
        
        internal static string SWITCHBEHAVIOUR_XLRToAES3A {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_XLRToAES3A", resourceCulture);
            }
        }
        
        internal static string SWITCHBEHAVIOUR_XLRToAES3AB {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_XLRToAES3AB", resourceCulture);
            }
        }
        
        internal static string SWITCHBEHAVIOUR_XLRToAES3B {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_XLRToAES3B", resourceCulture);
            }
        }
        
        internal static string TAB_InputEqualizer {
            get {
                return ResourceManager.GetString("TAB_InputEqualizer", resourceCulture);
            }
        }
        
        internal static string TAB_OutputEqualizer {
            get {
                return ResourceManager.GetString("TAB_OutputEqualizer", resourceCulture);
            }
        }
        
        internal static string TECH_Clock {
            get {
                return ResourceManager.GetString("TECH_Clock", resourceCulture);
            }
        }
        
        internal static string TECH_Status {
            get {
                return ResourceManager.GetString("TECH_Status", resourceCulture);
            }
        }
        
        internal static string TEXT_HighTemperatureAlarm {
            get {
                return ResourceManager.GetString("TEXT_HighTemperatureAlarm", resourceCulture);
            }
        }
        
        internal static string TEXT_HighTemperatureAlarmOnChannel {
            get {
                return ResourceManager.GetString("TEXT_HighTemperatureAlarmOnChannel", resourceCulture);
            }
        }
        
        internal static string TEXT_HwFaultAlarm {
            get {
                return ResourceManager.GetString("TEXT_HwFaultAlarm", resourceCulture);
            }
        }
        
        internal static string TEXT_None {
            get {
                return ResourceManager.GetString("TEXT_None", resourceCulture);
            }
        }
        
        internal static string TEXT_OverTemperatureAlarm {
            get {
                return ResourceManager.GetString("TEXT_OverTemperatureAlarm", resourceCulture);
            }
        }
        
        internal static string TEXT_OverTemperatureAlarmOnChannel {
            get {
                return ResourceManager.GetString("TEXT_OverTemperatureAlarmOnChannel", resourceCulture);
            }
        }
        
        internal static string TEXT_PortSlashProtocol {
            get {
                return ResourceManager.GetString("TEXT_PortSlashProtocol", resourceCulture);
            }
        }
        
        internal static string TEXT_Protocol {
            get {
                return ResourceManager.GetString("TEXT_Protocol", resourceCulture);
            }
        }
        
        internal static string TEXT_SourceIsFirst {
            get {
                return ResourceManager.GetString("TEXT_SourceIsFirst", resourceCulture);
            }
        }
        
        internal static string TEXT_SourceIsNotFirst {
            get {
                return ResourceManager.GetString("TEXT_SourceIsNotFirst", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_ReversePolarityDisabledGroup {
            get {
                return ResourceManager.GetString("TOOLTIP_ReversePolarityDisabledGroup", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Amp_plural {
            get {
                return ResourceManager.GetString("UNITMEASURE_Amp_plural", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Amp_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Amp_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Amp_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Amp_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Celsius_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Celsius_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Decibel_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Decibel_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Decibel_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Decibel_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_DecibelToFS_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_DecibelToFS_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_DecibelToFS_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_DecibelToFS_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_DecibelUnspecified_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_DecibelUnspecified_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Dimensionless_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Dimensionless_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Dimensionless_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Dimensionless_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Foot_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Foot_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Foot_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Foot_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_GainReduction_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_GainReduction_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Hertz_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Hertz_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Hertz_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Hertz_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Meter_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Meter_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Meter_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Meter_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Millisecond_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Millisecond_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Millisecond_symbol_1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Millisecond_symbol_1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Minute_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Minute_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Ohm_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Ohm_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Ohm_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Ohm_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Percentage_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Percentage_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Percentage_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Percentage_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Second_milli_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Second_milli_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Second_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Second_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Second_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Second_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_SquaredMillimiter_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_SquaredMillimiter_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Volt_plural {
            get {
                return ResourceManager.GetString("UNITMEASURE_Volt_plural", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Volt_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Volt_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Volt_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Volt_symbol__1", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Watt_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Watt_symbol", resourceCulture);
            }
        }
        
        internal static string UNITMEASURE_Watt_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Watt_symbol__1", resourceCulture);
            }
        }
        
        internal static string ValueRepresentsLimiterInAction {
            get {
                return ResourceManager.GetString("ValueRepresentsLimiterInAction", resourceCulture);
            }
        }
        
        internal static string VAUX_OK_False {
            get {
                return ResourceManager.GetString("VAUX_OK_False", resourceCulture);
            }
        }
        
        internal static string VAUX_OK_True {
            get {
                return ResourceManager.GetString("VAUX_OK_True", resourceCulture);
            }
        }
        
        internal static string VAUXPROTECTION_Negative {
            get {
                return ResourceManager.GetString("VAUXPROTECTION_Negative", resourceCulture);
            }
        }
        
        internal static string VAUXPROTECTION_None {
            get {
                return ResourceManager.GetString("VAUXPROTECTION_None", resourceCulture);
            }
        }
        
        internal static string VAUXPROTECTION_Positive {
            get {
                return ResourceManager.GetString("VAUXPROTECTION_Positive", resourceCulture);
            }
        }
        
        internal static string VAUXPROTECTION_PositiveNegative {
            get {
                return ResourceManager.GetString("VAUXPROTECTION_PositiveNegative", resourceCulture);
            }
        }
        
        internal static string WARNING_DSPNotAvailable {
            get {
                return ResourceManager.GetString("WARNING_DSPNotAvailable", resourceCulture);
            }
        }
    }
}
