/*
 * Supplies the DSP4 model's localized text keys as static read-only properties. Each getter passes
 * a fixed key string to getKey, which resolves it through BaseTextKeys.GetKey against
 * Helper.LocalizationSource. The lookup runs again on every access, and nothing is cached here.
 * The class is abstract and declares only static members, so callers reach the keys by type name,
 * such as TextKeysDsp4.Headroom.
 */
using DalroVio.Audio.Models.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.DSP4.Localization
{
    /// <summary>
    /// Deriving from TextKeysAudioModels lets callers reach the shared audio-model keys and these
    /// DSP4 keys through one type name. The key strings below must match the resource names
    /// exactly, so a typo yields a different key rather than a compile error.
    /// </summary>
    public abstract class TextKeysDsp4 : TextKeysAudioModels
    {
        #region [R] DSP4LoadAlarm : TextKey

        /// <summary>
        /// Belongs to the TEXT_ family. Unlike most keys here, its string repeats the model name.
        /// </summary>
        public static TextKey DSP4LoadAlarm
        {
            get { return getKey("TEXT_DSP4LoadAlarm"); }
        }

        #endregion

        #region [R] NoGps : TextKey

        /// <summary>
        /// The key string uses underscores (OVERVIEW_No_Gps) although the property name does not,
        /// so renaming the property must not touch the string.
        /// </summary>
        public static TextKey NoGps
        {
            get { return getKey("OVERVIEW_No_Gps"); }
        }

        #endregion

        #region [R] ExternalVoltage : TextKey

        public static TextKey ExternalVoltage
        {
            get { return getKey("OVERVIEW_ExternalVoltage"); }
        }

        #endregion
        #region [R] FlatPresetName : TextKey

        /// <summary>
        /// The key spells "Presetname" with a lower-case n, unlike the property name, and that
        /// spelling is what is looked up.
        /// </summary>
        public static TextKey FlatPresetName
        {
            get { return getKey("PRESET_FlatPresetname"); }
        }

        #endregion

        #region [R] PowerLed : TextKey

        /// <summary>
        /// Status indicators shown in the OVERVIEW_ family share that prefix. The key tail mirrors
        /// the property name here.
        /// </summary>
        public static TextKey PowerLed
        {
            get { return getKey("OVERVIEW_PowerLed"); }
        }

        #endregion

        #region [R] LimitersEngaged : TextKey

        public static TextKey LimitersEngaged
        {
            get { return getKey("OVERVIEW_LimitersEngaged"); }
        }

        #endregion
        #region [R] DampingEngaged : TextKey

        public static TextKey DampingEngaged
        {
            get { return getKey("OVERVIEW_DampingEngaged"); }
        }

        #endregion

        #region [R] DSPLoad : TextKey

        public static TextKey DSPLoad
        {
            get { return getKey("OVERVIEW_DSPLoad"); }
        }

        #endregion

        #region [R] Headroom : TextKey

        /// <summary>
        /// Meter labels use the METERS_ prefix, which only this key and OutputPower use.
        /// </summary>
        public static TextKey Headroom
        {
            get { return getKey("METERS_Headroom"); }
        }

        #endregion

        #region [R] OutputPower : TextKey

        public static TextKey OutputPower
        {
            get { return getKey("METERS_OutputPower"); }
        }

        #endregion

        #region [R] MuteCaption : TextKey

        /// <summary>
        /// CAPTION_Mute is a different key from OVERVIEW_Mute used by ChannelMute, so the two texts
        /// can differ.
        /// </summary>
        public static TextKey MuteCaption
        {
            get { return getKey("CAPTION_Mute"); }
        }

        #endregion

        #region [R] Analog : TextKey

        /// <summary>
        /// CAPTION_Analog and the INPUT_Analog key used by AnalogMeter are separate entries, even
        /// though both tails read Analog.
        /// </summary>
        public static TextKey Analog
        {
            get { return getKey("CAPTION_Analog"); }
        }

        #endregion

        #region [R] Digital : TextKey

        public static TextKey Digital
        {
            get { return getKey("CAPTION_Digital"); }
        }

        #endregion

        #region [R] PreOutputEqualizerCaption : TextKey

        /// <summary>
        /// This caption key and the HEADER_ key behind PreOutputEqualizer are distinct. Pick the
        /// property by where the text appears, not by its name alone.
        /// </summary>
        public static TextKey PreOutputEqualizerCaption
        {
            get { return getKey("CAPTION_PreOutputEqualizer"); }
        }

        #endregion

        #region [R] NetworkSettingsCaption : TextKey

        public static TextKey NetworkSettingsCaption
        {
            get { return getKey("CAPTION_NetworkSettings"); }
        }

        #endregion

        #region [R] InputRoutingTooltip : TextKey

        public static TextKey InputRoutingTooltip
        {
            get { return getKey("TOOLTIP_InputRouting"); }
        }

        #endregion

        #region [R] InputRoutingTitle : TextKey

        /// <summary>
        /// TITLE_ keys cover the window or panel titles, and each title here has no matching
        /// CAPTION_ or TOOLTIP_ twin except InputRouting, which has a tooltip key above.
        /// </summary>
        public static TextKey InputRoutingTitle
        {
            get { return getKey("TITLE_InputRouting"); }
        }

        #endregion

        #region [R] NetworkSettingsTitle : TextKey

        public static TextKey NetworkSettingsTitle
        {
            get { return getKey("TITLE_NetworkSettings"); }
        }

        #endregion

        #region [R] LimitersSettingsTitle : TextKey

        public static TextKey LimitersSettingsTitle
        {
            get { return getKey("TITLE_LimitersSettings"); }
        }

        #endregion

        #region [R] DampingControlTitle : TextKey

        public static TextKey DampingControlTitle
        {
            get { return getKey("TITLE_DampingControl"); }
        }

        #endregion

        #region [R] SafeCaption : TextKey

        public static TextKey SafeCaption
        {
            get { return getKey("CAPTION_Safe"); }
        }

        #endregion

        #region [R] GeneralHeader : TextKey

        /// <summary>
        /// The HEADER_ family starts here and also covers PreOutputEqualizer and LiveImpedance
        /// below.
        /// </summary>
        public static TextKey GeneralHeader
        {
            get { return getKey("HEADER_General"); }
        }

        #endregion

        #region [R] SchemeHeader : TextKey

        public static TextKey SchemeHeader
        {
            get { return getKey("HEADER_Scheme"); }
        }

        #endregion

        #region [R] PreOutputEqualizer : TextKey

        public static TextKey PreOutputEqualizer
        {
            get { return getKey("HEADER_PreOutputEqualizer"); }
        }

        #endregion

        #region [R] LiveImpedance : TextKey

        public static TextKey LiveImpedance
        {
            get { return getKey("HEADER_LiveImpedance"); }
        }

        #endregion

        #region [R] SignalPresenceLeft : TextKey

        /// <summary>
        /// The left and right presence labels are separate LABEL_ keys, not one key with a side
        /// parameter.
        /// </summary>
        public static TextKey SignalPresenceLeft
        {
            get { return getKey("LABEL_SignalPresenceLeft"); }
        }

        #endregion

        #region [R] SignalPresenceRight : TextKey

        public static TextKey SignalPresenceRight
        {
            get { return getKey("LABEL_SignalPresenceRight"); }
        }

        #endregion

        #region [R] V12Positive : TextKey

        /// <summary>
        /// The key tail is upper case (V12POSITIVE), and lookups use it exactly as written.
        /// </summary>
        public static TextKey V12Positive
        {
            get { return getKey("OVERVIEW_V12POSITIVE"); }
        }

        #endregion

        #region [R] V12Negative : TextKey

        public static TextKey V12Negative
        {
            get { return getKey("OVERVIEW_V12NEGATIVE"); }
        }

        #endregion

        #region [R] XAxis : TextKey

        /// <summary>
        /// The axis keys use single-letter tails X, Y and Z under OVERVIEW_.
        /// </summary>
        public static TextKey XAxis
        {
            get { return getKey("OVERVIEW_X"); }
        }

        #endregion

        #region [R] YAxis : TextKey

        public static TextKey YAxis
        {
            get { return getKey("OVERVIEW_Y"); }
        }

        #endregion
        #region [R] ZAxis : TextKey

        public static TextKey ZAxis
        {
            get { return getKey("OVERVIEW_Z"); }
        }

        #endregion

        #region [R] CurrentPreset : TextKey

        /// <summary>
        /// The key has an extra underscore inside its tail (Current_Preset), unlike the property
        /// name.
        /// </summary>
        public static TextKey CurrentPreset
        {
            get { return getKey("PRESET_Current_Preset"); }
        }

        #endregion

        #region [R] PresetModified : TextKey

        public static TextKey PresetModified
        {
            get { return getKey("PRESET_Modified"); }
        }

        #endregion

        #region [R] LockingInputSourceRouting : TextKey

        /// <summary>
        /// LOCKING_ keys are only these two. The tail DSPX is kept as it stands.
        /// </summary>
        public static TextKey LockingInputSourceRouting
        {
            get { return getKey("LOCKING_InputSourceRouting"); }
        }

        #endregion

        #region [R] LockingDSPX : TextKey

        public static TextKey LockingDSPX
        {
            get { return getKey("LOCKING_DSPX"); }
        }

        #endregion

        #region [R] ChannelMute : TextKey

        /// <summary>
        /// The property name adds "Channel", but the key does not. OVERVIEW_Mute,
        /// OVERVIEW_Protection and OVERVIEW_SignalPresence are looked up without it.
        /// </summary>
        public static TextKey ChannelMute
        {
            get { return getKey("OVERVIEW_Mute"); }
        }

        #endregion

        #region [R] ChannelProtection : TextKey

        public static TextKey ChannelProtection
        {
            get { return getKey("OVERVIEW_Protection"); }
        }

        #endregion

        #region [R] ChannelSignalPresence : TextKey

        public static TextKey ChannelSignalPresence
        {
            get { return getKey("OVERVIEW_SignalPresence"); }
        }

        #endregion

        #region [R] AnalogMeter : TextKey

        /// <summary>
        /// The meter properties drop the word Meter from their keys. For example, AnalogMeter
        /// resolves INPUT_Analog and NoneMeter resolves INPUT_None.
        /// </summary>
        public static TextKey AnalogMeter
        {
            get { return getKey("INPUT_Analog"); }
        }

        #endregion

        #region [R] BackupAnalogMeter : TextKey

        public static TextKey BackupAnalogMeter
        {
            get { return getKey("INPUT_BackupAnalog"); }
        }

        #endregion

        #region [R] XlrMeter : TextKey

        public static TextKey XlrMeter
        {
            get { return getKey("INPUT_Xlr"); }
        }

        #endregion

        #region [R] DigitalAMeter : TextKey

        public static TextKey DigitalAMeter
        {
            get { return getKey("INPUT_DigitalA"); }
        }

        #endregion

        #region [R] DigitalBMeter : TextKey

        public static TextKey DigitalBMeter
        {
            get { return getKey("INPUT_DigitalB"); }
        }

        #endregion

        #region [R] DigitalLeft : TextKey

        /// <summary>
        /// Digital inputs have a label key and a separate tooltip key per side. Both tooltip keys
        /// stay in the INPUT_ family rather than TOOLTIP_.
        /// </summary>
        public static TextKey DigitalLeft
        {
            get { return getKey("INPUT_DigitalLeft"); }
        }

        #endregion

        #region [R] DigitalLeftTooltip : TextKey

        public static TextKey DigitalLeftTooltip
        {
            get { return getKey("INPUT_DigitalLeftTooltip"); }
        }
        #endregion

        #region [R] DigitalRight : TextKey

        public static TextKey DigitalRight
        {
            get { return getKey("INPUT_DigitalRight"); }
        }

        #endregion

        #region [R] DigitalRightTooltip : TextKey

        public static TextKey DigitalRightTooltip
        {
            get { return getKey("INPUT_DigitalRightTooltip"); }
        }
        #endregion

        #region [R] NoneMeter : TextKey

        /// <summary>
        /// Resolves INPUT_None, an ordinary key string under the INPUT_ prefix.
        /// </summary>
        public static TextKey NoneMeter
        {
            get { return getKey("INPUT_None"); }
        }

        #endregion

        #region [R] BackupMute : TextKey

        public static TextKey BackupMute
        {
            get { return getKey("INPUT_BackupMute"); }
        }

        #endregion

        #region [R] Alarms : TextKey

        public static TextKey Alarms
        {
            get { return getKey("OVERVIEW_Alarms"); }
        }

        #endregion

        #region [R] InputEQ : TextKey

        /// <summary>
        /// LABEL_InputEQ is the only LABEL_ key besides the two signal presence labels.
        /// </summary>
        public static TextKey InputEQ
        {
            get { return getKey("LABEL_InputEQ"); }
        }

        #endregion

        #region [R] YScale : TextKey

        /// <summary>
        /// The TEXT_ keys from here to Clear back the curve view: scale, bounds, import and export,
        /// live and custom curves.
        /// </summary>
        public static TextKey YScale
        {
            get { return getKey("TEXT_YScale"); }
        }

        #endregion

        #region [R] Bounds : TextKey

        public static TextKey Bounds
        {
            get { return getKey("TEXT_Bounds"); }
        }

        #endregion

        #region [R] Export : TextKey

        public static TextKey Export
        {
            get { return getKey("TEXT_Export"); }
        }

        #endregion

        #region [R] MagnitudeBoundsFormat : TextKey

        /// <summary>
        /// The property name calls this a format. The "__1" suffix is part of the key string and
        /// must be kept exactly as written, as in PhaseBoundsFormat below.
        /// </summary>
        public static TextKey MagnitudeBoundsFormat
        {
            get { return getKey("TEXT_MagnitudeBounds__1"); }
        }

        #endregion

        #region [R] PhaseBoundsFormat : TextKey

        public static TextKey PhaseBoundsFormat
        {
            get { return getKey("TEXT_PhaseBounds__1"); }
        }

        #endregion

        #region [R] LiveMagnitude : TextKey

        /// <summary>
        /// The live and custom magnitude and phase keys come in pairs, and LiveCurves and
        /// CustomCurves group them.
        /// </summary>
        public static TextKey LiveMagnitude
        {
            get { return getKey("TEXT_LiveMagnitude"); }
        }

        #endregion

        #region [R] LivePhase : TextKey

        public static TextKey LivePhase
        {
            get { return getKey("TEXT_LivePhase"); }
        }

        #endregion

        #region [R] CustomMagnitude : TextKey

        public static TextKey CustomMagnitude
        {
            get { return getKey("TEXT_CustomMagnitude"); }
        }

        #endregion

        #region [R] CustomPhase : TextKey

        public static TextKey CustomPhase
        {
            get { return getKey("TEXT_CustomPhase"); }
        }

        #endregion

        #region [R] CustomCurves : TextKey

        public static TextKey CustomCurves
        {
            get { return getKey("TEXT_CustomCurves"); }
        }

        #endregion

        #region [R] LiveCurves : TextKey

        public static TextKey LiveCurves
        {
            get { return getKey("TEXT_LiveCurves"); }
        }

        #endregion

        #region [R] Import : TextKey

        public static TextKey Import
        {
            get { return getKey("TEXT_Import"); }
        }

        #endregion

        #region [R] Clear : TextKey

        public static TextKey Clear
        {
            get { return getKey("TEXT_Clear"); }
        }

        #endregion

        #region [R] InfoMessage : TextKey

        /// <summary>
        /// The property name does not appear in the key. InfoMessage resolves LIVEIMPEDANCE_INFO,
        /// the only key with that prefix.
        /// </summary>
        public static TextKey InfoMessage
        {
            get { return getKey("LIVEIMPEDANCE_INFO"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The single lookup path for every property above. Changing the localization source here
        /// changes where all keys in this class resolve.
        /// </summary>
        private static TextKey getKey(string keyName)
        {
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }

        #endregion
    }
}
