/*
 * Gives UI text keys named C# properties, so callers write a member name instead of repeating a
 * string literal. Each property is expression-bodied and returns the same fixed literal on every
 * read, with no state, lookup or ordering between members. The upper-case part of each literal
 * before its first underscore groups keys by kind, such as OVERVIEW_, CAPTION_, TITLE_, HEADER_,
 * LABEL_, INPUT_ and TEXT_.
 */
namespace DalroVio.Audio.Models.DSP4.Localization
{
    /// <summary>
    /// Being static, the class cannot be instantiated, and its members are read as TextKeys.Name.
    /// </summary>
    public static class TextKeys
    {
        public static string DSP4LoadAlarm => "TEXT_DSP4LoadAlarm";
        /// <summary>
        /// Only the text before the first underscore is the group prefix, so the literal keeps both
        /// underscores exactly as written.
        /// </summary>
        public static string NoGps => "OVERVIEW_No_Gps";
        public static string ExternalVoltage => "OVERVIEW_ExternalVoltage";
        /// <summary>
        /// The literal ends in a lower-case "name", unlike the property name, so anything matching
        /// keys by exact string must use the literal as written.
        /// </summary>
        public static string FlatPresetName => "PRESET_FlatPresetname";
        public static string PowerLed => "OVERVIEW_PowerLed";
        public static string LimitersEngaged => "OVERVIEW_LimitersEngaged";
        public static string DampingEngaged => "OVERVIEW_DampingEngaged";
        public static string DSPLoad => "OVERVIEW_DSPLoad";
        public static string Headroom => "METERS_Headroom";
        public static string OutputPower => "METERS_OutputPower";
        /// <summary>
        /// MuteCaption and ChannelMute return different keys (CAPTION_Mute and OVERVIEW_Mute), so
        /// the two are separate entries even though they share a word.
        /// </summary>
        public static string MuteCaption => "CAPTION_Mute";
        public static string Analog => "CAPTION_Analog";
        public static string Digital => "CAPTION_Digital";
        public static string PreOutputEqualizerCaption => "CAPTION_PreOutputEqualizer";
        public static string NetworkSettingsCaption => "CAPTION_NetworkSettings";
        public static string InputRoutingTooltip => "TOOLTIP_InputRouting";
        public static string InputRoutingTitle => "TITLE_InputRouting";
        public static string NetworkSettingsTitle => "TITLE_NetworkSettings";
        public static string LimitersSettingsTitle => "TITLE_LimitersSettings";
        public static string DampingControlTitle => "TITLE_DampingControl";
        public static string SafeCaption => "CAPTION_Safe";
        public static string GeneralHeader => "HEADER_General";
        public static string SchemeHeader => "HEADER_Scheme";
        /// <summary>
        /// These equalizer keys use the HEADER_ prefix, while InputEQ returns the distinct key
        /// LABEL_InputEQ.
        /// </summary>
        public static string InputEqualizer => "HEADER_InputEqualizer";
        public static string PreOutputEqualizer => "HEADER_PreOutputEqualizer";
        public static string OutputEqualizer => "HEADER_OutputEqualizer";
        public static string LiveImpedance => "HEADER_LiveImpedance";
        public static string RJ45Left => "HEADER_RJ45Left";
        public static string RJ45Right => "HEADER_RJ45Right";
        public static string SignalPresenceLeft => "LABEL_SignalPresenceLeft";
        public static string SignalPresenceRight => "LABEL_SignalPresenceRight";
        /// <summary>
        /// These two literals are fully upper-case after the prefix, unlike most keys here, so
        /// their casing must be kept exactly.
        /// </summary>
        public static string V12Positive => "OVERVIEW_V12POSITIVE";
        public static string V12Negative => "OVERVIEW_V12NEGATIVE";
        public static string XAxis => "OVERVIEW_X";
        public static string YAxis => "OVERVIEW_Y";
        public static string ZAxis => "OVERVIEW_Z";
        public static string CurrentPreset => "PRESET_Current_Preset";
        public static string PresetModified => "PRESET_Modified";
        public static string LockingInputSourceRouting => "LOCKING_InputSourceRouting";
        public static string LockingDSPX => "LOCKING_DSPX";
        public static string LockingOutputEqualizer => "LOCKING_OutputEqualizer";
        public static string ChannelMute => "OVERVIEW_Mute";
        public static string ChannelProtection => "OVERVIEW_Protection";
        public static string ChannelSignalPresence => "OVERVIEW_SignalPresence";
        /// <summary>
        /// Properties ending in Meter drop that suffix in their literal; for example, AnalogMeter
        /// returns INPUT_Analog and NoneMeter returns INPUT_None.
        /// </summary>
        public static string AnalogMeter => "INPUT_Analog";
        public static string BackupAnalogMeter => "INPUT_BackupAnalog";
        public static string XlrMeter => "INPUT_Xlr";
        public static string DigitalAMeter => "INPUT_DigitalA";
        public static string DigitalBMeter => "INPUT_DigitalB";
        public static string DigitalLeft => "INPUT_DigitalLeft";
        public static string DigitalLeftTooltip => "INPUT_DigitalLeftTooltip";
        public static string DigitalRight => "INPUT_DigitalRight";
        public static string DigitalRightTooltip => "INPUT_DigitalRightTooltip";
        public static string NoneMeter => "INPUT_None";
        public static string BackupMute => "INPUT_BackupMute";
        public static string Alarms => "OVERVIEW_Alarms";
        public static string InputEQ => "LABEL_InputEQ";
        public static string YScale => "TEXT_YScale";
        public static string Bounds => "TEXT_Bounds";
        public static string Export => "TEXT_Export";
        /// <summary>
        /// These two literals end in "__1", which is part of the key and must be kept whenever the
        /// key is matched.
        /// </summary>
        public static string MagnitudeBoundsFormat => "TEXT_MagnitudeBounds__1";
        public static string PhaseBoundsFormat => "TEXT_PhaseBounds__1";
        public static string CurvesVisibility => "TEXT_CurvesVisibility";
        public static string LiveMagnitude => "TEXT_LiveMagnitude";
        public static string LivePhase => "TEXT_LivePhase";
        public static string CustomMagnitude => "TEXT_CustomMagnitude";
        public static string CustomPhase => "TEXT_CustomPhase";
        public static string CustomCurves => "TEXT_CustomCurves";
        public static string LiveCurves => "TEXT_LiveCurves";
        public static string Import => "TEXT_Import";
        public static string Clear => "TEXT_Clear";
        /// <summary>
        /// This is the only key with the LIVEIMPEDANCE_ prefix, and its body is upper-case, unlike
        /// the mixed-case keys around it.
        /// </summary>
        public static string InfoMessage => "LIVEIMPEDANCE_INFO";
    }
}
