namespace DalroVio.Audio.Models.Adau.Localization
{
    /// <summary>
    ///   Classe di risorsa fortemente tipizzata per la ricerca delle stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationTable
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationTable()
        {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalroVio.Audio.Models.Adau.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorsa fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string ADAU_ModelReminder {
            get {
                return ResourceManager.GetString("ADAU_ModelReminder", resourceCulture);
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
        
        internal static string AES3NOLINKBEHAVIOUR_Mute {
            get {
                return ResourceManager.GetString("AES3NOLINKBEHAVIOUR_Mute", resourceCulture);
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
        
        internal static string CHANNELSOURCE_Stereo {
            get {
                return ResourceManager.GetString("CHANNELSOURCE_Stereo", resourceCulture);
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
        
        internal static string CROSSOVERFILTERALIGNMENT_Bessel {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_Bessel", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_Butterworth {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_Butterworth", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_FIR {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_FIR", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_HybridFIR {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_HybridFIR", resourceCulture);
            }
        }
        
        internal static string CROSSOVERFILTERALIGNMENT_LinkwitzRiley {
            get {
                return ResourceManager.GetString("CROSSOVERFILTERALIGNMENT_LinkwitzRiley", resourceCulture);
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
        
        internal static string DAMPING_Impedance {
            get {
                return ResourceManager.GetString("DAMPING_Impedance", resourceCulture);
            }
        }
        
        internal static string DAMPING_Resistance {
            get {
                return ResourceManager.GetString("DAMPING_Resistance", resourceCulture);
            }
        }
        
        internal static string DAMPING_WireGauge {
            get {
                return ResourceManager.GetString("DAMPING_WireGauge", resourceCulture);
            }
        }
        
        internal static string DAMPING_WireLength {
            get {
                return ResourceManager.GetString("DAMPING_WireLength", resourceCulture);
            }
        }
        
        internal static string DCELL_MonoSub {
            get {
                return ResourceManager.GetString("DCELL_MonoSub", resourceCulture);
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
        
        internal static string EQ_Slope {
            get {
                return ResourceManager.GetString("EQ_Slope", resourceCulture);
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
        
        internal static string EVENT_GROUP_ID_Protection_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_Protection_Name", resourceCulture);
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
        
        internal static string IMPEDANCE_Value__1 {
            get {
                return ResourceManager.GetString("IMPEDANCE_Value__1", resourceCulture);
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
        
        internal static string LIMITERS_AttackTime {
            get {
                return ResourceManager.GetString("LIMITERS_AttackTime", resourceCulture);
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
        
        internal static string LOCKING_WARNING {
            get {
                return ResourceManager.GetString("LOCKING_WARNING", resourceCulture);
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
        
        internal static string OVERVIEW_Boost {
            get {
                return ResourceManager.GetString("OVERVIEW_Boost", resourceCulture);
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
        
        internal static string OVERVIEW_DeviceName {
            get {
                return ResourceManager.GetString("OVERVIEW_DeviceName", resourceCulture);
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
        
        internal static string OVERVIEW_VAux {
            get {
                return ResourceManager.GetString("OVERVIEW_VAux", resourceCulture);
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
        
        internal static string PARAMETRICFILTERTYPE_BandPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_BandPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_BandStop {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_BandStop", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_HighPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_HighPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_HighShelving {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_HighShelving", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_LowPass {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_LowPass", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_LowShelving {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_LowShelving", resourceCulture);
            }
        }
        
        internal static string PARAMETRICFILTERTYPE_Peaking {
            get {
                return ResourceManager.GetString("PARAMETRICFILTERTYPE_Peaking", resourceCulture);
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
        
        internal static string RMSLIMITER_Title {
            get {
                return ResourceManager.GetString("RMSLIMITER_Title", resourceCulture);
            }
        }
        
        internal static string ROUTING_ChannelSource__1 {
            get {
                return ResourceManager.GetString("ROUTING_ChannelSource__1", resourceCulture);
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
        
        internal static string WARNING_InvalidUICurrentPresetLocked {
            get {
                return ResourceManager.GetString("WARNING_InvalidUICurrentPresetLocked", resourceCulture);
            }
        }
        
        internal static string WARNING_InvalidUIResetPresetButtonText {
            get {
                return ResourceManager.GetString("WARNING_InvalidUIResetPresetButtonText", resourceCulture);
            }
        }
        
        internal static string WARNING_InvalidUIResetPresetPrompt {
            get {
                return ResourceManager.GetString("WARNING_InvalidUIResetPresetPrompt", resourceCulture);
            }
        }
        
        internal static string WARNING_InvalidUIResetPresetTitle {
            get {
                return ResourceManager.GetString("WARNING_InvalidUIResetPresetTitle", resourceCulture);
            }
        }
        
        internal static string WARNING_PresetUnlockingPasswordIsWrong {
            get {
                return ResourceManager.GetString("WARNING_PresetUnlockingPasswordIsWrong", resourceCulture);
            }
        }
    }
}
