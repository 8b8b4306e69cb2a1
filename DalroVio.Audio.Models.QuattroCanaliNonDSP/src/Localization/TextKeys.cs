/*
 * Exposes fixed string keys as read-only static properties, so callers name a key by property
 * instead of repeating the literal. Each getter returns the same literal on every call, with no
 * shared state or call order. The key prefixes sort them into groups: METERS_, CAPTION_, TITLE_,
 * HEADER_, OVERVIEW_ and ALARM_.
 */
namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization
{
    public static class TextKeys
    {
        public static string HighPass => "METERS_HighPass";
        public static string OutputPower => "METERS_OutputPower";
        public static string MuteCaption => "CAPTION_Mute";
        public static string NetworkSettingsTitle => "TITLE_NetworkSettings";

        public static string GeneralHeader => "HEADER_General";

        public static string RMSCurrent => "OVERVIEW_RMSCurrent";
        public static string ChannelMute => "OVERVIEW_Mute";
        /// <summary>
        /// ChannelReady and Ready (below) both return "OVERVIEW_Ready", so either one resolves to
        /// identical text; editing one literal separates them.
        /// </summary>
        public static string ChannelReady => "OVERVIEW_Ready";
        public static string ChannelProtection => "OVERVIEW_Protection";
        public static string Alarms => "OVERVIEW_Alarms";
        public static string Ready => "OVERVIEW_Ready";
        /// <summary>
        /// From here through GlobalFault, the part after the prefix is upper case, unlike the other
        /// keys, so keep that casing exactly as written wherever the keys are matched.
        /// </summary>
        public static string TempPowerSupply => "OVERVIEW_TEMPPOWERSUPPLY";
        public static string TempAmplifier => "OVERVIEW_TEMPAMPLIFIER";
        public static string TempCPU => "OVERVIEW_TEMPCPU";
        public static string FanSpeed => "OVERVIEW_FANSPEED";
        public static string MainsV => "OVERVIEW_MAINSV";
        public static string MainsV_Aux => "OVERVIEW_MAINSV_AUX";
        public static string MainsStatus => "OVERVIEW_MAINSSTATUS";
        public static string GlobalFault => "OVERVIEW_GLOBALFAULT";
        public static string FanFault => "ALARM_FanFault";
        public static string TempPsFault => "ALARM_TempPsFault";
        public static string VauxFault => "ALARM_VauxFault";
        public static string TempAmpAlarm => "ALARM_TempAmp";
        public static string ChannelProtectionAlarm => "ALARM_ChannelProtectionAlarm";
        public static string ChannelClipping => "ALARM_ChannelClipping";

    }
}
