namespace DalroVio.Audio.Models.DSP4.Localization {
    /// <summary>
    ///   Una classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalroVio.Audio.Models.DSP4.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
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
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analog.
        /// </summary>
        internal static string CAPTION_Analog {
            get {
                return ResourceManager.GetString("CAPTION_Analog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Digital.
        /// </summary>
        internal static string CAPTION_Digital {
            get {
                return ResourceManager.GetString("CAPTION_Digital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mute.
        /// </summary>
        internal static string CAPTION_Mute {
            get {
                return ResourceManager.GetString("CAPTION_Mute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Network Settings.
        /// </summary>
        internal static string CAPTION_NetworkSettings {
            get {
                return ResourceManager.GetString("CAPTION_NetworkSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pre-output Equalizer.
        /// </summary>
        internal static string CAPTION_PreOutputEqualizer {
            get {
                return ResourceManager.GetString("CAPTION_PreOutputEqualizer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Safe.
        /// </summary>
        internal static string CAPTION_Safe {
            get {
                return ResourceManager.GetString("CAPTION_Safe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Output current (IOut).
        /// </summary>
        internal static string DESCRIPTOR_ChannelMeterIOut_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ChannelMeterIOut_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Total Limiters Gain Reduction.
        /// </summary>
        internal static string DESCRIPTOR_ChannelMeterTotalLimiterGainReduction_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_ChannelMeterTotalLimiterGainReduction_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Damping Controller Locking.
        /// </summary>
        internal static string DESCRIPTOR_DampingControllerLocking_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DampingControllerLocking_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Input Source.
        /// </summary>
        internal static string DESCRIPTOR_DSP4ARoutingMode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSP4ARoutingMode_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Backup.
        /// </summary>
        internal static string DESCRIPTOR_DSP4DigitalBackup_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSP4DigitalBackup_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Gain Trim.
        /// </summary>
        internal static string DESCRIPTOR_DSP4DigitalGainTrim_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSP4DigitalGainTrim_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Source.
        /// </summary>
        internal static string DESCRIPTOR_DSP4DigitalMode_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSP4DigitalMode_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Source.
        /// </summary>
        internal static string DESCRIPTOR_DSP4InputSelection_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSP4InputSelection_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Signal Presence.
        /// </summary>
        internal static string DESCRIPTOR_DSP4SignalPresence_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_DSP4SignalPresence_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Input Attenuation and Mute.
        /// </summary>
        internal static string DESCRIPTOR_InputChannelGainMute_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_InputChannelGainMute_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Output current (IOut).
        /// </summary>
        internal static string DESCRIPTOR_OutputCurrent_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputCurrent_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pre-output Equalizers mute.
        /// </summary>
        internal static string DESCRIPTOR_OutputEqualizerMute_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputEqualizerMute_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Output voltage (VOut).
        /// </summary>
        internal static string DESCRIPTOR_OutputVoltage_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_OutputVoltage_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Peak Limiter Locking.
        /// </summary>
        internal static string DESCRIPTOR_PeakLimiterLocking_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PeakLimiterLocking_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Phase Reverse.
        /// </summary>
        internal static string DESCRIPTOR_PhaseReverse_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PhaseReverse_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Power Limiter Locking.
        /// </summary>
        internal static string DESCRIPTOR_PowerLimiterLocking_name {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PowerLimiterLocking_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pre-output Equalizer Gain.
        /// </summary>
        internal static string DESCRIPTOR_PreOutputEqualizerGain_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PreOutputEqualizerGain_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pre-output Equalizer Mute.
        /// </summary>
        internal static string DESCRIPTOR_PreOutputEqualizerMute_description {
            get {
                return ResourceManager.GetString("DESCRIPTOR_PreOutputEqualizerMute_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analog.
        /// </summary>
        internal static string DIGITALBACKUPENUM_Analog {
            get {
                return ResourceManager.GetString("DIGITALBACKUPENUM_Analog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mute.
        /// </summary>
        internal static string DIGITALBACKUPENUM_Mute {
            get {
                return ResourceManager.GetString("DIGITALBACKUPENUM_Mute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Standard.
        /// </summary>
        internal static string DSP4PEAKLIMITERMODE_Standard {
            get {
                return ResourceManager.GetString("DSP4PEAKLIMITERMODE_Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a XStyle.
        /// </summary>
        internal static string DSP4PEAKLIMITERMODE_XStyle {
            get {
                return ResourceManager.GetString("DSP4PEAKLIMITERMODE_XStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Power vs Current at 8 Ohm.
        /// </summary>
        internal static string DSP4POWERLIMITERMODE_PowerVsCurrentAt8Ohm {
            get {
                return ResourceManager.GetString("DSP4POWERLIMITERMODE_PowerVsCurrentAt8Ohm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Power vs Voltage at 8 Ohm.
        /// </summary>
        internal static string DSP4POWERLIMITERMODE_PowerVsVoltageAt8Ohm {
            get {
                return ResourceManager.GetString("DSP4POWERLIMITERMODE_PowerVsVoltageAt8Ohm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Power vs Voltage at 8 Ohm XStyle.
        /// </summary>
        internal static string DSP4POWERLIMITERMODE_PowerVsVoltageAt8OhmXStyle {
            get {
                return ResourceManager.GetString("DSP4POWERLIMITERMODE_PowerVsVoltageAt8OhmXStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a True Power.
        /// </summary>
        internal static string DSP4POWERLIMITERMODE_TruePower {
            get {
                return ResourceManager.GetString("DSP4POWERLIMITERMODE_TruePower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Activated.
        /// </summary>
        internal static string EVENT_ID_DspLoad_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_DspLoad_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Activated_Warning.
        /// </summary>
        internal static string EVENT_ID_DspLoad_Activated_Warning {
            get {
                return ResourceManager.GetString("EVENT_ID_DspLoad_Activated_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Deactivated.
        /// </summary>
        internal static string EVENT_ID_DspLoad_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_DspLoad_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a General.
        /// </summary>
        internal static string HEADER_General {
            get {
                return ResourceManager.GetString("HEADER_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Live Impedance.
        /// </summary>
        internal static string HEADER_LiveImpedance {
            get {
                return ResourceManager.GetString("HEADER_LiveImpedance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pre-Output Equalizer.
        /// </summary>
        internal static string HEADER_PreOutputEqualizer {
            get {
                return ResourceManager.GetString("HEADER_PreOutputEqualizer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scheme.
        /// </summary>
        internal static string HEADER_Scheme {
            get {
                return ResourceManager.GetString("HEADER_Scheme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analog.
        /// </summary>
        internal static string INPUT_Analog {
            get {
                return ResourceManager.GetString("INPUT_Analog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analog.
        /// </summary>
        internal static string INPUT_BackupAnalog {
            get {
                return ResourceManager.GetString("INPUT_BackupAnalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mute.
        /// </summary>
        internal static string INPUT_BackupMute {
            get {
                return ResourceManager.GetString("INPUT_BackupMute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Digital A.
        /// </summary>
        internal static string INPUT_DigitalA {
            get {
                return ResourceManager.GetString("INPUT_DigitalA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Digital B.
        /// </summary>
        internal static string INPUT_DigitalB {
            get {
                return ResourceManager.GetString("INPUT_DigitalB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Left.
        /// </summary>
        internal static string INPUT_DigitalLeft {
            get {
                return ResourceManager.GetString("INPUT_DigitalLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mapped to Channel 1.
        /// </summary>
        internal static string INPUT_DigitalLeftTooltip {
            get {
                return ResourceManager.GetString("INPUT_DigitalLeftTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Right.
        /// </summary>
        internal static string INPUT_DigitalRight {
            get {
                return ResourceManager.GetString("INPUT_DigitalRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mapped to Channel 2.
        /// </summary>
        internal static string INPUT_DigitalRightTooltip {
            get {
                return ResourceManager.GetString("INPUT_DigitalRightTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a None.
        /// </summary>
        internal static string INPUT_None {
            get {
                return ResourceManager.GetString("INPUT_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Xlr.
        /// </summary>
        internal static string INPUT_Xlr {
            get {
                return ResourceManager.GetString("INPUT_Xlr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analog Input.
        /// </summary>
        internal static string INPUTCHANNELSELECTIONENUM_AnalogInput {
            get {
                return ResourceManager.GetString("INPUTCHANNELSELECTIONENUM_AnalogInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stream A AES3 Input.
        /// </summary>
        internal static string INPUTCHANNELSELECTIONENUM_StreamAAes3Input {
            get {
                return ResourceManager.GetString("INPUTCHANNELSELECTIONENUM_StreamAAes3Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stream B AES3 Input.
        /// </summary>
        internal static string INPUTCHANNELSELECTIONENUM_StreamBAes3Input {
            get {
                return ResourceManager.GetString("INPUTCHANNELSELECTIONENUM_StreamBAes3Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Xlr AES3 Input.
        /// </summary>
        internal static string INPUTCHANNELSELECTIONENUM_XlrAes3Input {
            get {
                return ResourceManager.GetString("INPUTCHANNELSELECTIONENUM_XlrAes3Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Input EQ.
        /// </summary>
        internal static string LABEL_InputEQ {
            get {
                return ResourceManager.GetString("LABEL_InputEQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Signal presence ({0}).
        /// </summary>
        internal static string LABEL_SignalPresenceLeft {
            get {
                return ResourceManager.GetString("LABEL_SignalPresenceLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Signal presence ({0}).
        /// </summary>
        internal static string LABEL_SignalPresenceRight {
            get {
                return ResourceManager.GetString("LABEL_SignalPresenceRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Live Impedance capacities are measured in dsP2 subchannels..
        /// </summary>
        internal static string LIVEIMPEDANCE_INFO {
            get {
                return ResourceManager.GetString("LIVEIMPEDANCE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Locking is set on dsP2, cause [{0}].
        /// </summary>
        internal static string LOCKING_DSPX {
            get {
                return ResourceManager.GetString("LOCKING_DSPX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a On changing input source, the unit is in alarm and requires a restart..
        /// </summary>
        internal static string LOCKING_InputSourceRouting {
            get {
                return ResourceManager.GetString("LOCKING_InputSourceRouting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Headroom.
        /// </summary>
        internal static string METERS_Headroom {
            get {
                return ResourceManager.GetString("METERS_Headroom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Output Power.
        /// </summary>
        internal static string METERS_OutputPower {
            get {
                return ResourceManager.GetString("METERS_OutputPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a DHCP or Auto-IP.
        /// </summary>
        internal static string NETWORKMODEENUM_DhcpOrAutoIp {
            get {
                return ResourceManager.GetString("NETWORKMODEENUM_DhcpOrAutoIp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Manual Settings.
        /// </summary>
        internal static string NETWORKMODEENUM_ManualSettings {
            get {
                return ResourceManager.GetString("NETWORKMODEENUM_ManualSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Alarms.
        /// </summary>
        internal static string OVERVIEW_Alarms {
            get {
                return ResourceManager.GetString("OVERVIEW_Alarms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Damping Engaged.
        /// </summary>
        internal static string OVERVIEW_DampingEngaged {
            get {
                return ResourceManager.GetString("OVERVIEW_DampingEngaged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a DSP4 Load.
        /// </summary>
        internal static string OVERVIEW_DSPLoad {
            get {
                return ResourceManager.GetString("OVERVIEW_DSPLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a External Voltage.
        /// </summary>
        internal static string OVERVIEW_ExternalVoltage {
            get {
                return ResourceManager.GetString("OVERVIEW_ExternalVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Limiters Engaged.
        /// </summary>
        internal static string OVERVIEW_LimitersEngaged {
            get {
                return ResourceManager.GetString("OVERVIEW_LimitersEngaged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mute.
        /// </summary>
        internal static string OVERVIEW_Mute {
            get {
                return ResourceManager.GetString("OVERVIEW_Mute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a No gps.
        /// </summary>
        internal static string OVERVIEW_No_Gps {
            get {
                return ResourceManager.GetString("OVERVIEW_No_Gps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Power Led.
        /// </summary>
        internal static string OVERVIEW_PowerLed {
            get {
                return ResourceManager.GetString("OVERVIEW_PowerLed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Protection.
        /// </summary>
        internal static string OVERVIEW_Protection {
            get {
                return ResourceManager.GetString("OVERVIEW_Protection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Signal Presence.
        /// </summary>
        internal static string OVERVIEW_SignalPresence {
            get {
                return ResourceManager.GetString("OVERVIEW_SignalPresence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a -12V.
        /// </summary>
        internal static string OVERVIEW_V12NEGATIVE {
            get {
                return ResourceManager.GetString("OVERVIEW_V12NEGATIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a +12V.
        /// </summary>
        internal static string OVERVIEW_V12POSITIVE {
            get {
                return ResourceManager.GetString("OVERVIEW_V12POSITIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a X.
        /// </summary>
        internal static string OVERVIEW_X {
            get {
                return ResourceManager.GetString("OVERVIEW_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Y.
        /// </summary>
        internal static string OVERVIEW_Y {
            get {
                return ResourceManager.GetString("OVERVIEW_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Z.
        /// </summary>
        internal static string OVERVIEW_Z {
            get {
                return ResourceManager.GetString("OVERVIEW_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Current Preset.
        /// </summary>
        internal static string PRESET_Current_Preset {
            get {
                return ResourceManager.GetString("PRESET_Current_Preset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a &lt;flat&gt;.
        /// </summary>
        internal static string PRESET_FlatPresetname {
            get {
                return ResourceManager.GetString("PRESET_FlatPresetname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a *.
        /// </summary>
        internal static string PRESET_Modified {
            get {
                return ResourceManager.GetString("PRESET_Modified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a False.
        /// </summary>
        internal static string PROTECTION_False {
            get {
                return ResourceManager.GetString("PROTECTION_False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a True.
        /// </summary>
        internal static string PROTECTION_True {
            get {
                return ResourceManager.GetString("PROTECTION_True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Left.
        /// </summary>
        internal static string REPRODUCTIONMODEENUM_Left {
            get {
                return ResourceManager.GetString("REPRODUCTIONMODEENUM_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mono mix.
        /// </summary>
        internal static string REPRODUCTIONMODEENUM_Monomix {
            get {
                return ResourceManager.GetString("REPRODUCTIONMODEENUM_Monomix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Right.
        /// </summary>
        internal static string REPRODUCTIONMODEENUM_Right {
            get {
                return ResourceManager.GetString("REPRODUCTIONMODEENUM_Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Repeater.
        /// </summary>
        internal static string SWITCHBEHAVIOUR_Repeater {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_Repeater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a XLR To AES3A.
        /// </summary>
        internal static string SWITCHBEHAVIOUR_XLRToAES3A {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_XLRToAES3A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a XLR To AES3AB.
        /// </summary>
        internal static string SWITCHBEHAVIOUR_XLRToAES3AB {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_XLRToAES3AB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a XLR To AES3B.
        /// </summary>
        internal static string SWITCHBEHAVIOUR_XLRToAES3B {
            get {
                return ResourceManager.GetString("SWITCHBEHAVIOUR_XLRToAES3B", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Bounds.
        /// </summary>
        internal static string TEXT_Bounds {
            get {
                return ResourceManager.GetString("TEXT_Bounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Clear.
        /// </summary>
        internal static string TEXT_Clear {
            get {
                return ResourceManager.GetString("TEXT_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Custom curves.
        /// </summary>
        internal static string TEXT_CustomCurves {
            get {
                return ResourceManager.GetString("TEXT_CustomCurves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Custom magnitude.
        /// </summary>
        internal static string TEXT_CustomMagnitude {
            get {
                return ResourceManager.GetString("TEXT_CustomMagnitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Custom phase.
        /// </summary>
        internal static string TEXT_CustomPhase {
            get {
                return ResourceManager.GetString("TEXT_CustomPhase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a DSP4 Load Alarm.
        /// </summary>
        internal static string TEXT_DSP4LoadAlarm {
            get {
                return ResourceManager.GetString("TEXT_DSP4LoadAlarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Export.
        /// </summary>
        internal static string TEXT_Export {
            get {
                return ResourceManager.GetString("TEXT_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Import.
        /// </summary>
        internal static string TEXT_Import {
            get {
                return ResourceManager.GetString("TEXT_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Live curves.
        /// </summary>
        internal static string TEXT_LiveCurves {
            get {
                return ResourceManager.GetString("TEXT_LiveCurves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Live magnitude.
        /// </summary>
        internal static string TEXT_LiveMagnitude {
            get {
                return ResourceManager.GetString("TEXT_LiveMagnitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Live phase.
        /// </summary>
        internal static string TEXT_LivePhase {
            get {
                return ResourceManager.GetString("TEXT_LivePhase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a +50dB Magnitude Bounds +50dB.
        /// </summary>
        internal static string TEXT_MagnitudeBounds__1 {
            get {
                return ResourceManager.GetString("TEXT_MagnitudeBounds__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a +360 degrees Phase Bounds +360 degrees.
        /// </summary>
        internal static string TEXT_PhaseBounds__1 {
            get {
                return ResourceManager.GetString("TEXT_PhaseBounds__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Y Scale.
        /// </summary>
        internal static string TEXT_YScale {
            get {
                return ResourceManager.GetString("TEXT_YScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Damping Control.
        /// </summary>
        internal static string TITLE_DampingControl {
            get {
                return ResourceManager.GetString("TITLE_DampingControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Source.
        /// </summary>
        internal static string TITLE_InputRouting {
            get {
                return ResourceManager.GetString("TITLE_InputRouting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Limiters Settings.
        /// </summary>
        internal static string TITLE_LimitersSettings {
            get {
                return ResourceManager.GetString("TITLE_LimitersSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Network Settings.
        /// </summary>
        internal static string TITLE_NetworkSettings {
            get {
                return ResourceManager.GetString("TITLE_NetworkSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The input source can be routed to the outputs amplifiers..
        /// </summary>
        internal static string TOOLTIP_InputRouting {
            get {
                return ResourceManager.GetString("TOOLTIP_InputRouting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a °C.
        /// </summary>
        internal static string UNITMEASURE_Celsius_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Celsius_symbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a dB.
        /// </summary>
        internal static string UNITMEASURE_Decibel_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Decibel_symbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a dB Gain.
        /// </summary>
        internal static string UNITMEASURE_Decibel_symbol__1 {
            get {
                return ResourceManager.GetString("UNITMEASURE_Decibel_symbol__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a °.
        /// </summary>
        internal static string UNITMEASURE_Degree_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Degree_symbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a /.
        /// </summary>
        internal static string UNITMEASURE_Dimensionless_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Dimensionless_symbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a V.
        /// </summary>
        internal static string UNITMEASURE_Volt_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Volt_symbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a W.
        /// </summary>
        internal static string UNITMEASURE_Watt_symbol {
            get {
                return ResourceManager.GetString("UNITMEASURE_Watt_symbol", resourceCulture);
            }
        }
    }
}
