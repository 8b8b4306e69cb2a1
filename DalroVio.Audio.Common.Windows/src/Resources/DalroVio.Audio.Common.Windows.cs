/*
 * Exposes entries of the cached resource dictionary as static read-only properties, each indexing
 * m_cachedResources with a string key spelled exactly like its own property name. Because
 * m_cachedResources is a static field, the first access to any property here runs the class's
 * static initialization, and that builds a Resources instance and loads the whole dictionary at
 * once. Each get does a fresh lookup and returns the stored object itself. A key that is absent
 * throws KeyNotFoundException only at that moment, and every value comes back typed as object, so
 * the caller must cast it to its real type.
 */
namespace DalroVio.Audio.Common.Windows.Resources
{
    public partial class Resources
    {
        /// <summary>
        /// The key is a plain string literal, not tied to the property name. Renaming a property
        /// leaves the old key in place, and renaming the XAML key breaks the getter only at run
        /// time, the first time it is read.
        /// </summary>
        public static object TextBrightFg => m_cachedResources["TextBrightFg"];

        public static object TextMediumFg => m_cachedResources["TextMediumFg"];

        public static object TextDarkFg => m_cachedResources["TextDarkFg"];

        public static object FillBg6 => m_cachedResources["FillBg6"];

        public static object FillBg5 => m_cachedResources["FillBg5"];

        public static object FillBg4 => m_cachedResources["FillBg4"];

        /// <summary>
        /// The underscore belongs to the key, so the XAML entry must be named with exactly the same
        /// characters.
        /// </summary>
        public static object FillBg3_5 => m_cachedResources["FillBg3_5"];

        public static object FillBg3 => m_cachedResources["FillBg3"];

        public static object FillBg2 => m_cachedResources["FillBg2"];

        public static object FillBg1 => m_cachedResources["FillBg1"];

        public static object FillBgTransparentMid => m_cachedResources["FillBgTransparentMid"];

        public static object FillButtonAltBg => m_cachedResources["FillButtonAltBg"];

        public static object FillButtonRedBg => m_cachedResources["FillButtonRedBg"];

        public static object FillButtonAlt2Bg => m_cachedResources["FillButtonAlt2Bg"];

        public static object FillButtonPrimaryBg => m_cachedResources["FillButtonPrimaryBg"];

        public static object StrokeButtonPrimary => m_cachedResources["StrokeButtonPrimary"];

        public static object StrokeDivisorLight => m_cachedResources["StrokeDivisorLight"];

        public static object StrokeTransparentMid => m_cachedResources["StrokeTransparentMid"];

        public static object FillBgPopup => m_cachedResources["FillBgPopup"];

        public static object FillInputTextField => m_cachedResources["FillInputTextField"];

        public static object StrokeInputTextField => m_cachedResources["StrokeInputTextField"];

        /// <summary>
        /// Pill entries come in groups of three per colour: background, background fill and
        /// foreground. Nothing here checks that a group is complete, and each getter fails on its
        /// own if its key is absent.
        /// </summary>
        public static object PillBlueBg => m_cachedResources["PillBlueBg"];

        public static object PillBlueBgFill => m_cachedResources["PillBlueBgFill"];

        public static object PillBlueFg => m_cachedResources["PillBlueFg"];

        public static object PillGreenBg => m_cachedResources["PillGreenBg"];

        public static object PillGreenBgFill => m_cachedResources["PillGreenBgFill"];

        public static object PillGreenFg => m_cachedResources["PillGreenFg"];

        public static object PillYellowBg => m_cachedResources["PillYellowBg"];

        public static object PillYellowBgFill => m_cachedResources["PillYellowBgFill"];

        public static object PillYellowFg => m_cachedResources["PillYellowFg"];

        public static object PillRedBg => m_cachedResources["PillRedBg"];

        public static object PillRedBgFill => m_cachedResources["PillRedBgFill"];

        public static object PillRedFg => m_cachedResources["PillRedFg"];

        public static object PillGrayBg => m_cachedResources["PillGrayBg"];

        public static object PillGrayBgFill => m_cachedResources["PillGrayBgFill"];

        public static object PillGrayFg => m_cachedResources["PillGrayFg"];

        public static object PillPurpleBg => m_cachedResources["PillPurpleBg"];

        public static object PillPurpleBgFill => m_cachedResources["PillPurpleBgFill"];

        public static object PillPurpleFg => m_cachedResources["PillPurpleFg"];

        public static object PillOrangeBg => m_cachedResources["PillOrangeBg"];

        public static object PillOrangeBgFill => m_cachedResources["PillOrangeBgFill"];

        public static object PillOrangeFg => m_cachedResources["PillOrangeFg"];

        public static object PillBlinkingBg => m_cachedResources["PillBlinkingBg"];

        public static object PillBlinkingBgFill => m_cachedResources["PillBlinkingBgFill"];

        public static object PillBlinkingFg => m_cachedResources["PillBlinkingFg"];

        /// <summary>
        /// Like the other entries, these four come back as object, and a wrong cast at the call
        /// site fails at run time with InvalidCastException rather than at compile time.
        /// </summary>
        public static object AmpliStatusBg => m_cachedResources["AmpliStatusBg"];

        public static object AmpliStatusBgFill => m_cachedResources["AmpliStatusBgFill"];

        public static object AmpliStatusBorderBrush => m_cachedResources["AmpliStatusBorderBrush"];

        public static object AmpliStatusFg => m_cachedResources["AmpliStatusFg"];
        public static object MatrixBoxCyan => m_cachedResources["MatrixBoxCyan"];

        public static object BRUSH_BorderWithInnerCheckBox_DefaultBackground => m_cachedResources["BRUSH_BorderWithInnerCheckBox_DefaultBackground"];
        
        public static object BRUSH_BorderWithInnerCheckBox_HoverBackground => m_cachedResources["BRUSH_BorderWithInnerCheckBox_HoverBackground"];

        public static object SimpleBoxWithInnerCheckBox_BorderBrush => m_cachedResources["SimpleBoxWithInnerCheckBox_BorderBrush"];

        public static object BRUSH_SoftBlack => m_cachedResources["BRUSH_SoftBlack"];

        public static object BRUSH_MuteRed => m_cachedResources["BRUSH_MuteRed"];

        /// <summary>
        /// Despite the prefix, this is returned as object like every other entry, so a caller must
        /// unbox or cast it to whatever type the dictionary actually stores.
        /// </summary>
        public static object INT_BOX_SIZE => m_cachedResources["INT_BOX_SIZE"];

        public static object MatrixChangesButton => m_cachedResources["MatrixChangesButton"];

        public static object PopupPresetBorder => m_cachedResources["PopupPresetBorder"];

        public static object PopupPresetBorderInnerText => m_cachedResources["PopupPresetBorderInnerText"];

        /// <summary>
        /// Whatever collection is stored under this key is handed to every caller as the same
        /// instance, so a write to one of its elements is seen by every other reader.
        /// </summary>
        public static object ARRAY_LinkStateBrushes => m_cachedResources["ARRAY_LinkStateBrushes"];

        public static object LinkActiveBrush => m_cachedResources["LinkActiveBrush"];

        public static object LinkNotActiveBrush => m_cachedResources["LinkNotActiveBrush"];

        public static object NotLinkedBrush => m_cachedResources["NotLinkedBrush"];


        public static object GrayMismatch => m_cachedResources["GrayMismatch"];

        public static object GreenButtonBackground => m_cachedResources["GreenButtonBackground"];


        public static object SoftOrange => m_cachedResources["SoftOrange"];

        /// <summary>
        /// Styles are looked up through the same shared dictionary and returned uncast, so the
        /// caller chooses the target type.
        /// </summary>
        public static object HeaderStyle => m_cachedResources["HeaderStyle"];
        public static object BlinkBrush => m_cachedResources["BlinkBrush"];
        public static object StandbyBrush => m_cachedResources["StandbyBrush"];
        public static object NotAuthenticatedBrush => m_cachedResources["NotAuthenticatedBrush"];
        public static object ErrorBrush => m_cachedResources["ErrorBrush"];
        public static object BRUSH_GroupAssign => m_cachedResources["BRUSH_GroupAssign"];
        public static object BusyBrush => m_cachedResources["BusyBrush"];
        public static object BRUSH_GainReduction => m_cachedResources["BRUSH_GainReduction"];
        public static object BRUSH_GainReductionMeter => m_cachedResources["BRUSH_GainReductionMeter"];
        public static object BRUSH_BackgroundVOut => m_cachedResources["BRUSH_BackgroundVOut"];
        public static object BRUSH_GainReductionReversed => m_cachedResources["BRUSH_GainReductionReversed"];
        public static object BRUSH_Warning => m_cachedResources["BRUSH_Warning"];
        /// <summary>
        /// This value is also shared by reference among all callers, so changing the returned
        /// object changes it for everyone.
        /// </summary>
        public static object ColorsPalette => m_cachedResources["ColorsPalette"];
        public static object STYLE_ZoneNumberedColoredTag => m_cachedResources["STYLE_ZoneNumberedColoredTag"];
        public static object BRUSH_SourceError => m_cachedResources["BRUSH_SourceError"];
        public static object BRUSH_SourceWarning => m_cachedResources["BRUSH_SourceWarning"];
        public static object BRUSH_SourceOk => m_cachedResources["BRUSH_SourceOk"];
        public static object BRUSH_LedGreenLight => m_cachedResources["BRUSH_LedGreenLight"];
        public static object BRUSH_LedYellowLight => m_cachedResources["BRUSH_LedYellowLight"];
        public static object BRUSH_LedRedLight => m_cachedResources["BRUSH_LedRedLight"];
        public static object STYLE_tglBtnMute => m_cachedResources["STYLE_tglBtnMute"];
        public static object YellowPolarityColor => m_cachedResources["YellowPolarityColor"];
        public static object STYLE_tglBtnPolarity => m_cachedResources["STYLE_tglBtnPolarity"];
        public static object STYLE_tglBtnMuteShort => m_cachedResources["STYLE_tglBtnMuteShort"];
        public static object STYLE_tglBtnPolarityShort => m_cachedResources["STYLE_tglBtnPolarityShort"];
        public static object BRUSH_LedGrayLight => m_cachedResources["BRUSH_LedGrayLight"];
        /// <summary>
        /// These collections are shared, uncast objects in the same way as ARRAY_LinkStateBrushes.
        /// </summary>
        public static object ARRAY_ChannelPrimaryBrushes => m_cachedResources["ARRAY_ChannelPrimaryBrushes"];
        public static object ARRAY_ChannelSecondaryBrushes => m_cachedResources["ARRAY_ChannelSecondaryBrushes"];
        public static object ARRAY_BrushesTemperatureState => m_cachedResources["ARRAY_BrushesTemperatureState"];
        public static object BRUSH_AudioPort => m_cachedResources["BRUSH_AudioPort"];
        public static object BRUSH_RJ45Port => m_cachedResources["BRUSH_RJ45Port"];
        public static object BRUSH_Speaker => m_cachedResources["BRUSH_Speaker"];
        /// <summary>
        /// These four are read during static initialization by the ARRAY_LockingBrushes initializer
        /// and cast to Brush there. If any of them is not a Brush, or is absent, the class's static
        /// initialization fails and every property on Resources becomes unusable.
        /// </summary>
        public static object BRUSH_LockedLock => m_cachedResources["BRUSH_LockedLock"];
        public static object BRUSH_UnlockedLock => m_cachedResources["BRUSH_UnlockedLock"];
        public static object BRUSH_ReadOnlyLock => m_cachedResources["BRUSH_ReadOnlyLock"];
        public static object BRUSH_ConstrainedLock => m_cachedResources["BRUSH_ConstrainedLock"];
        public static object BRUSH_Save => m_cachedResources["BRUSH_Save"];
        public static object BRUSH_Open => m_cachedResources["BRUSH_Open"];
        public static object BRUSH_CloseDocument => m_cachedResources["BRUSH_CloseDocument"];
        public static object BRUSH_Refresh => m_cachedResources["BRUSH_Refresh"];
        public static object BRUSH_StandardBackground => m_cachedResources["BRUSH_StandardBackground"];
        public static object ARRAY_ImpedanceThresholds => m_cachedResources["ARRAY_ImpedanceThresholds"];
        public static object DATA_ReferenceLoadImpedance => m_cachedResources["DATA_ReferenceLoadImpedance"];
        public static object DATA_LoadImpedance => m_cachedResources["DATA_LoadImpedance"];
        /// <summary>
        /// Exposing a new resource means adding a getter here whose key string matches the XAML
        /// key.
        /// </summary>
        public static object BRUSH_TooltipSectionTitle => m_cachedResources["BRUSH_TooltipSectionTitle"];
    }
}
