/*
 * Loads a XAML resource dictionary once and keeps every entry whose key is a string and whose
 * value is a Brush in a static, string-keyed cache. Static properties expose those brushes, each
 * by looking up one fixed key. The static constructor builds a private instance, whose
 * InitializeComponent call fills it from its markup, then filters and freezes the brushes and
 * stores them in the cache. It runs once, on the first use of any static member, so every property
 * and ShowAllIcons see the same cache. A property does no work beyond one dictionary lookup and
 * returns the same shared brush object on every read. ShowAllIcons reads the same cache to lay out
 * every stored brush with its key in a window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DalroVio.Audio.Common.Windows.Resources {
  public partial class Images : ResourceDictionary {
    /// <summary>
    /// Filled once by the static constructor and not written anywhere else in this class. Each key
    /// is the resource key exactly as the markup declares it, compared case-sensitively. Each value
    /// is the brush instance from the loaded dictionary, frozen when it could be. Only entries that
    /// passed the string-key and Brush-value filter are present, so non-brush resources cannot be
    /// reached through this cache.
    /// </summary>
    private static readonly Dictionary<string, Brush> m_brushesCache;
    #region Interface to external brush objects
    /// <summary>
    /// Each property below indexes the cache with a hard-coded key. A key that is missing from the
    /// markup, spelled with different case, or attached to a non-Brush resource makes the getter
    /// throw KeyNotFoundException when it is read, not at load time. Getters return the cached
    /// object itself. A frozen brush rejects changes with InvalidOperationException, while one that
    /// could not be frozen is shared, and a change to it shows everywhere it is used.
    /// </summary>
    public static Brush KeepBoth => m_brushesCache["BRUSH_KeepBoth"];
    public static Brush DanteOfflineImg => m_brushesCache["BRUSH_DanteOfflineImg"];
        public static Brush Cloud_Offline => m_brushesCache["BRUSH_Cloud_Offline"];
    public static Brush Discard => m_brushesCache["BRUSH_Discard"];
        public static Brush Overwrite => m_brushesCache["BRUSH_Overwrite"];
        public static Brush SucceededBadge => m_brushesCache["BRUSH_SucceededBadge"];
        public static Brush RadioBtnUnchecked => m_brushesCache["BRUSH_RadioBtnUnchecked"];
    public static Brush RadioBtnChecked => m_brushesCache["BRUSH_RadioBtnChecked"];
        public static Brush UnselectedRoundedCheckbox => m_brushesCache["BRUSH_UnselectedRoundedCheckbox"];
        public static Brush SelectedRoundedCheckbox => m_brushesCache["BRUSH_SelectedRoundedCheckbox"];
        public static Brush CloudShared => m_brushesCache["BRUSH_CloudShared"];
        public static Brush CloudEmpty => m_brushesCache["BRUSH_CloudEmpty"];
        public static Brush FailedStamp => m_brushesCache["BRUSH_FailedStamp"];
        public static Brush QuietMode => m_brushesCache["BRUSH_QuietMode"];
        public static Brush SceneControl => m_brushesCache["BRUSH_SceneControl"];
        public static Brush SceneSelector => m_brushesCache["BRUSH_SceneSelector"];
        public static Brush AstroMan => m_brushesCache["BRUSH_AstroMan"];
        public static Brush Rocket => m_brushesCache["BRUSH_Rocket"];
        public static Brush APlusLogo => m_brushesCache["BRUSH_APlusLogo"];
    public static Brush Share => m_brushesCache["BRUSH_Share"];
    public static Brush Browser => m_brushesCache["BRUSH_Browser"];
    public static Brush DeployReceive => m_brushesCache["BRUSH_DeployReceive"];
    /// <summary>
    /// Unlike the surrounding members, these two sizes are not read from the cache. Each get builds
    /// a new 70 by 42 Size value, so a caller that changes its copy does not affect the next read.
    /// </summary>
    public static Size DeployReceiveSize => new Size(70D, 42D);
    public static Size DeploySendSize => new Size(70D, 42D);
    public static Brush DeploySend => m_brushesCache["BRUSH_DeploySend"];
    public static Brush MultiChannel => m_brushesCache["BRUSH_MultiChannel"];
    public static Brush SumLR => m_brushesCache["BRUSH_SumLR"];
    public static Brush Unmute => m_brushesCache["BRUSH_Unmute"];
    public static Brush Mono => m_brushesCache["BRUSH_Mono"];
    public static Brush Stereo => m_brushesCache["BRUSH_Stereo"];
    public static Brush R => m_brushesCache["BRUSH_R"];
    public static Brush L => m_brushesCache["BRUSH_L"];
    public static Brush Mute => m_brushesCache["BRUSH_Mute"];
    public static Brush Undo => m_brushesCache["BRUSH_Undo"];
    public static Brush QuestionMark24 => m_brushesCache["BRUSH_QuestionMark24"];
    public static Brush CANCEL_TEXTBOX => m_brushesCache["BRUSH_CANCEL_TEXTBOX"];
    /// <summary>
    /// Some properties, such as this one, keep the BRUSH_ prefix in their own name. The lookup key
    /// is still only the string in brackets, so renaming a property needs no markup change, but
    /// changing the key string does.
    /// </summary>
    public static Brush BRUSH_RoleAdmin => m_brushesCache["BRUSH_RoleAdmin"];
    public static Brush BRUSH_ProjectDesigner => m_brushesCache["BRUSH_ProjectDesigner"];
    public static Brush BRUSH_Dante => m_brushesCache["BRUSH_Dante"];
    public static Brush BRUSH_ControlAPP => m_brushesCache["BRUSH_ControlAPP"];
    public static Brush GPS => m_brushesCache["BRUSH_GPS"];
    public static Brush QuestionMark32 => m_brushesCache["BRUSH_QuestionMark32"];
    public static Brush QuestionMarkCircle => m_brushesCache["BRUSH_QuestionMarkCircle"];
    public static Brush VerticalAlignCenter => m_brushesCache["BRUSH_VerticalAlignCenter"];
    public static Brush Underline => m_brushesCache["BRUSH_Underline"];
    public static Brush TextAlignRight => m_brushesCache["BRUSH_TextAlignRight"];
    public static Brush Italic => m_brushesCache["BRUSH_Italic"];
    public static Brush Padding => m_brushesCache["BRUSH_Padding"];
    public static Brush ShapeBubble => m_brushesCache["BRUSH_ShapeBubble"];
    public static Brush ShapeArrow => m_brushesCache["BRUSH_ShapeArrow"];
    public static Brush ShapeTriangle => m_brushesCache["BRUSH_ShapeTriangle"];
    public static Brush ShapeLine => m_brushesCache["BRUSH_ShapeLine"];
    public static Brush ShapeLineDashMed => m_brushesCache["BRUSH_ShapeLineDashMed"];
    public static Brush ShapeLineDashLarge => m_brushesCache["BRUSH_ShapeLineDashLarge"];
    public static Brush ShapeLineDashSmall => m_brushesCache["BRUSH_ShapeLineDashSmall"];
    public static Brush Ellipse => m_brushesCache["BRUSH_Ellipse"];
    public static Brush Scheduler => m_brushesCache["BRUSH_Scheduler"];
    public static Brush GarsalinIcon => m_brushesCache["BRUSH_GarsalinIcon"];
    public static Brush TextAlignmentCenter => m_brushesCache["BRUSH_TextAlignmentCenter"];
    public static Brush Play => m_brushesCache["BRUSH_Play"];
    public static Brush aA => m_brushesCache["BRUSH_aA"];
    public static Brush VerticalAlignmentBottom => m_brushesCache["BRUSH_VerticalAlignmentBottom"];
    public static Brush VerticalAlignTop  => m_brushesCache["BRUSH_VerticalAlignTop"];
    public static Brush FontSize  => m_brushesCache["BRUSH_FontSize"];
    public static Brush StrokeThickness  => m_brushesCache["BRUSH_StrokeThickness"];
    public static Brush Color  => m_brushesCache["BRUSH_Color"];
    public static Brush Corner  => m_brushesCache["BRUSH_Corner"];
    public static Brush ShapeRectangle => m_brushesCache["BRUSH_ShapeRectangle"];
    public static Brush TextAlignmentLeft  => m_brushesCache["BRUSH_TextAlignmentLeft"];
    public static Brush Drag  => m_brushesCache["BRUSH_Drag"];
    public static Brush InfoIcon => m_brushesCache["BRUSH_InfoIcon"];
    public static Brush BRUSH_ZoneSymbol => m_brushesCache["BRUSH_ZoneSymbol"];
    public static Brush BRUSH_SettingsSymbol => m_brushesCache["BRUSH_SettingsSymbol"];
    public static Brush BRUSH_Edit  => m_brushesCache["BRUSH_Edit"];
    public static Brush BRUSH_Floppy => m_brushesCache["BRUSH_Floppy"];
    public static Brush ThirdStateCheckbox => m_brushesCache["BRUSH_ThirdStateCheckbox"];
    public static Brush TouchPanel => m_brushesCache["BRUSH_TouchPanel"];
    public static Brush Selector => m_brushesCache["BRUSH_Selector"];
    public static Brush Level => m_brushesCache["BRUSH_Level"];
    public static Brush ToggleBar => m_brushesCache["BRUSH_ToggleBar"];
    public static Brush BRUSH_EmptyCheckbox => m_brushesCache["BRUSH_EmptyCheckbox"];
    public static Brush BRUSH_Checkbox => m_brushesCache["BRUSH_Checkbox"];
    public static Brush ResetToDefault  => m_brushesCache["BRUSH_ResetToDefault"];
    public static Brush BRUSH_SearchFilter => m_brushesCache["BRUSH_SearchFilter"];
    public static Brush PowerOnOffGreen => m_brushesCache["BRUSH_PowerOnOffGreen"];
    public static Brush ArrowLight => m_brushesCache["BRUSH_ArrowLight"];
    public static Brush Bin => m_brushesCache["BRUSH_Bin"];
    public static Brush BinFull => m_brushesCache["BRUSH_BinFull"];
    public static Brush BRUSH_Ottocanali => m_brushesCache["BRUSH_Ottocanali"];
    public static Brush FWUpdate => m_brushesCache["BRUSH_FWUpdate"];
    public static Brush Select => m_brushesCache["BRUSH_Select"];
    public static Brush Refresh => m_brushesCache["BRUSH_Refresh"];
    public static Brush UpdatePresetList => m_brushesCache["BRUSH_UpdatePresetList"];
    public static Brush PowerOnOffDisabled => m_brushesCache["BRUSH_PowerOnOffDisabled"];
    public static Brush PowerOnOff => m_brushesCache["BRUSH_PowerOnOff"];
    public static Brush PowerOnOffRed => m_brushesCache["BRUSH_PowerOnOffRed"];
    public static Brush BRUSH_arrowMenu => m_brushesCache["BRUSH_arrowMenu"];
    public static Brush DotsMenu => m_brushesCache["BRUSH_DotsMenu"];
    public static Brush BRUSH_NewUser => m_brushesCache["BRUSH_NewUser"];
        public static Brush BRUSH_CollapseAll => m_brushesCache["BRUSH_CollapseAll"];
        public static Brush BRUSH_AddTree => m_brushesCache["BRUSH_AddTree"];
        public static Brush BRUSH_ArrowTree => m_brushesCache["BRUSH_ArrowTree"];
        public static Brush BRUSH_ClearForAll => m_brushesCache["BRUSH_ClearForAll"];
        public static Brush BRUSH_SetForAll => m_brushesCache["BRUSH_SetForAll"];
    public static Brush BRUSH_eye => m_brushesCache["BRUSH_eye"];
    public static Brush BRUSH_Mains => m_brushesCache["BRUSH_Mains"];
        public static Brush BRUSH_eyeHidden => m_brushesCache["BRUSH_eyeHidden"];
    public static Brush BRUSH_HideAll => m_brushesCache["BRUSH_HideAll"];
    public static Brush AddToMeasure => m_brushesCache["BRUSH_AddToMeasure"];
    public static Brush SaveReference => m_brushesCache["BRUSH_SaveReference"];
    public static Brush BRUSH_groupLinked => m_brushesCache["BRUSH_groupLinked"];
    public static Brush BRUSH_ActiveAlarms => m_brushesCache["BRUSH_ActiveAlarms"];
    public static Brush BRUSH_Login => m_brushesCache["BRUSH_Login"];
    public static Brush BRUSH_Install => m_brushesCache["BRUSH_Install"];
    public static Brush BRUSH_Spinner => m_brushesCache["BRUSH_Spinner"];
    public static Brush BRUSH_Logout => m_brushesCache["BRUSH_Logout"];
    public static Brush BRUSH_ClearReference => m_brushesCache["BRUSH_ClearReference"];
    public static Brush BRUSH_Events => m_brushesCache["BRUSH_Events"];
    public static Brush BRUSH_Inputs => m_brushesCache["BRUSH_Inputs"];
    public static Brush BRUSH_Upload => m_brushesCache["BRUSH_Upload"];
    public static Brush BRUSH_AvatarLogin => m_brushesCache["BRUSH_AvatarLogin"];
    public static Brush BRUSH_UpdateAll => m_brushesCache["BRUSH_UpdateAll"];
    public static Brush BRUSH_UpdateMarketplace => m_brushesCache["BRUSH_UpdateMarketplace"];
    public static Brush BRUSH_ArrowLeft => m_brushesCache["BRUSH_ArrowLeft"];
    public static Brush BRUSH_ArrowRight => m_brushesCache["BRUSH_ArrowRight"];
    public static Brush BRUSH_OnlineMarketplace => m_brushesCache["BRUSH_OnlineMarketplace"];
    public static Brush BRUSH_InstalledMarketplace => m_brushesCache["BRUSH_InstalledMarketplace"];
    public static Brush BRUSH_arrowDown => m_brushesCache["BRUSH_arrowDown"];
    public static Brush BRUSH_arrowRight_full => m_brushesCache["BRUSH_arrowRight_full"];
    public static Brush BRUSH_arrowUp => m_brushesCache["BRUSH_arrowUp"];
    public static Brush BRUSH_Warning => m_brushesCache["BRUSH_Warning"];
    public static Brush BRUSH_WarningGray => m_brushesCache["BRUSH_WarningGray"];
    public static Brush BRUSH_zoomToFit => m_brushesCache["BRUSH_zoomToFit"];
    public static Brush BRUSH_zoomLinked => m_brushesCache["BRUSH_zoomLinked"];
    public static Brush BRUSH_zoomUnLinked => m_brushesCache["BRUSH_zoomUnLinked"];
    public static Brush BRUSH_resetZoom => m_brushesCache["BRUSH_resetZoom"];
    public static Brush MuteSystemList => m_brushesCache["BRUSH_MuteSystemList"];
    public static Brush UnMuteSystemList => m_brushesCache["BRUSH_UnMuteSystemList"];
    public static Brush TurnOff => m_brushesCache["BRUSH_TurnOff"];
    public static Brush TurnOn => m_brushesCache["BRUSH_TurnOn"];
    public static Brush DeselectAll => m_brushesCache["BRUSH_DeselectAll"];
    public static Brush UpdateFirmware => m_brushesCache["BRUSH_UpdateFirmware"];
    public static Brush SelectAll => m_brushesCache["BRUSH_SelectAll"];
    public static Brush ResetDefaultView => m_brushesCache["BRUSH_ResetDefaultView"];
    /// <summary>
    /// The key here starts with a lower-case t (BRUSH_turnOnOff) although the property is
    /// TurnOnOff. Because the lookup is case-sensitive, the markup key must match that exact
    /// spelling.
    /// </summary>
    public static Brush TurnOnOff => m_brushesCache["BRUSH_turnOnOff"];
    public static Brush SpeakersOnly => m_brushesCache["BRUSH_SpeakersOnly"];
    public static Brush DualView => m_brushesCache["BRUSH_DualView"];
    public static Brush AmplifiersOnly => m_brushesCache["BRUSH_AmplifiersOnly"];
    public static Brush UserProfile => m_brushesCache["BRUSH_UserProfile"];
    /// <summary>
    /// This key has no BRUSH_ prefix. The cache keeps whatever string the markup declares, so the
    /// prefix is a naming habit and not a rule the loader checks.
    /// </summary>
    public static Brush RackGrill => m_brushesCache["RackGrill"];
    public static Brush Add => m_brushesCache["BRUSH_Add"];
    public static Brush AddAdvGrp => m_brushesCache["BRUSH_AddAdvGrp"];
    public static Brush AddAmp => m_brushesCache["BRUSH_AddAmp"];
    public static Brush AddBasicGrp => m_brushesCache["BRUSH_AddBasicGrp"];
    public static Brush AddImg => m_brushesCache["BRUSH_AddImg"];
    public static Brush AddShape => m_brushesCache["BRUSH_AddShape"];
    public static Brush AddNote => m_brushesCache["BRUSH_AddNote"];
    public static Brush AddSource => m_brushesCache["BRUSH_AddSource"];
    public static Brush AddRack => m_brushesCache["BRUSH_AddRack"];
    public static Brush AddSingleSpk => m_brushesCache["BRUSH_AddSingleSpk"];
    public static Brush AddSpk => m_brushesCache["BRUSH_AddSpk"];
    public static Brush SpkConfig => m_brushesCache["BRUSH_SpkConfig"];
    public static Brush AddPowered => m_brushesCache["BRUSH_AddPowered"];
    public static Brush AddSpkGrp => m_brushesCache["BRUSH_AddSpkGrp"];
    public static Brush AddSpkMultiway => m_brushesCache["BRUSH_AddSpkMultiway"];
    public static Brush AllAmpInSetting => m_brushesCache["BRUSH_AllAmpInSetting"];
    public static Brush AmpInSetting => m_brushesCache["BRUSH_AmpInSetting"];
    public static Brush Arrow => m_brushesCache["BRUSH_Arrow"];
    public static Brush Bridge => m_brushesCache["BRUSH_Bridge"];
    public static Brush ClearAll => m_brushesCache["BRUSH_ClearAll"];
    public static Brush ZoomUnlocked => m_brushesCache["BRUSH_ZoomUnlocked"];
    public static Brush ZoomLocked => m_brushesCache["BRUSH_ZoomLocked"];
    public static Brush Close => m_brushesCache["BRUSH_Close"];
    public static Brush CloseThin => m_brushesCache["BRUSH_CloseThin"];
    public static Brush Copy => m_brushesCache["BRUSH_Copy"];
    public static Brush Delete => m_brushesCache["BRUSH_Delete"];
    public static Brush Discover => m_brushesCache["BRUSH_Discover"];
    public static Brush Export => m_brushesCache["BRUSH_Export"];
    public static Brush Folder => m_brushesCache["BRUSH_Folder"];
    public static Brush Import => m_brushesCache["BRUSH_Import"];
    public static Brush InteractiveTuning => m_brushesCache["BRUSH_InteractiveTuning"];
    public static Brush Lock => m_brushesCache["BRUSH_Lock"];
    public static Brush Max => m_brushesCache["BRUSH_Max"];
    public static Brush Maximize => m_brushesCache["BRUSH_Maximize"];
    public static Brush Minimize => m_brushesCache["BRUSH_Minimize"];
    public static Brush MuteUnMuteMenu => m_brushesCache["BRUSH_MuteUnMuteMenu"];
    public static Brush MuteAll => m_brushesCache["BRUSH_MuteAll"];
    public static Brush Options => m_brushesCache["BRUSH_Options"];
    public static Brush OrderIp => m_brushesCache["BRUSH_OrderIp"];
    public static Brush OrderSerial => m_brushesCache["BRUSH_OrderSerial"];
    public static Brush Paste => m_brushesCache["BRUSH_Paste"];
    public static Brush Search => m_brushesCache["BRUSH_Search"];
    public static Brush Unbridge => m_brushesCache["BRUSH_Unbridge"];
    public static Brush Ungroup => m_brushesCache["BRUSH_Ungroup"];
    public static Brush Unlink => m_brushesCache["BRUSH_Unlink"];
    public static Brush Unlock => m_brushesCache["BRUSH_Unlock"];
    public static Brush Unmatch => m_brushesCache["BRUSH_Unmatch"];
    public static Brush UnmuteAll => m_brushesCache["BRUSH_UnmuteAll"];
    public static Brush Unrack => m_brushesCache["BRUSH_Unrack"];
    public static Brush User => m_brushesCache["BRUSH_User"];
    public static Brush ViewOptions => m_brushesCache["BRUSH_ViewOptions"];
    public static Brush InfoToolTip => m_brushesCache["BRUSH_InfoToolTip"];
    public static Brush ResetLayer => m_brushesCache["BRUSH_ResetLayer"];
    public static Brush Ignore => m_brushesCache["BRUSH_Ignore"];
    public static Brush Zoommable => m_brushesCache["BRUSH_Zoommable"];
    public static Brush Assign => m_brushesCache["BRUSH_Assign"];
    public static Brush Zone => m_brushesCache["BRUSH_Zone"];
    public static Brush SubZone => m_brushesCache["BRUSH_SubZone"];
    public static Brush Extra => m_brushesCache["BRUSH_Extra"];
    public static Brush RightArrow => m_brushesCache["BRUSH_RightArrow"];
    public static Brush Patching => m_brushesCache["BRUSH_Patching"];
    public static Brush RoomContainerIcon => m_brushesCache["BRUSH_RoomContainerIcon"];
    public static Brush RoomContainerSeparator => m_brushesCache["BRUSH_RoomContainerSeparator"];
    public static Brush RoomIcon => m_brushesCache["BRUSH_RoomIcon"];
    public static Brush RoomSeparator => m_brushesCache["BRUSH_RoomSeparator"];
    public static Brush WhiteWarning => m_brushesCache["BRUSH_WhiteWarning"];
    public static Brush GreenWarning => m_brushesCache["BRUSH_GreenWarning"];
    public static Brush RedWarning => m_brushesCache["BRUSH_RedWarning"];
    public static Brush Trash => m_brushesCache["BRUSH_Trash"];
    public static Brush Plus => m_brushesCache["BRUSH_Plus"];
    /// <summary>
    /// The cache compares keys case-sensitively, so BRUSH_Eye here and BRUSH_eye read by the
    /// BRUSH_eye property are two separate entries. Both must exist in the markup for both getters
    /// to succeed.
    /// </summary>
    public static Brush Eye => m_brushesCache["BRUSH_Eye"];
    public static Brush OpenedFolder => m_brushesCache["BRUSH_OpenedFolder"];
    public static Brush ClosedFolder => m_brushesCache["BRUSH_ClosedFolder"];
    public static Brush NewWorkspace => m_brushesCache["BRUSH_NewWorkspace"];
    public static Brush NewWorkspaceAmpli => m_brushesCache["BRUSH_NewWorkspaceAmpli"];
    public static Brush NewFolder => m_brushesCache["BRUSH_NewFolder"];
    public static Brush NewPage => m_brushesCache["BRUSH_NewPage"];
    public static Brush Page => m_brushesCache["BRUSH_Page"];
    public static Brush KnobIco => m_brushesCache["BRUSH_KnobIco"];
    public static Brush ZoomReset => m_brushesCache["BRUSH_ZoomReset"];
    public static Brush DoubleArrowVertical => m_brushesCache["BRUSH_DoubleArrowVertical"];
    public static Brush DoubleArrowHorizontal => m_brushesCache["BRUSH_DoubleArrowHorizontal"];
    /// <summary>
    /// The keys Muted, Unmuted and MuteMismatch, and below them Checked, Check, Unchecked and
    /// several others, are also unprefixed and must appear in the markup under exactly these names.
    /// </summary>
    public static Brush Muted => m_brushesCache["Muted"];
    public static Brush Unmuted => m_brushesCache["Unmuted"];
    public static Brush MuteMismatch=> m_brushesCache["MuteMismatch"];
    public static Brush MultiZone => m_brushesCache["BRUSH_MultiZone"];
    public static Brush Checked => m_brushesCache["Checked"];
    public static Brush Check => m_brushesCache["Check"];
    public static Brush Unchecked => m_brushesCache["Unchecked"];
    public static Brush TurnOnGreen => m_brushesCache["TurnOnGreen"];
    public static Brush TurnOffRed => m_brushesCache["TurnOffRed"];
    public static Brush ArmoniaPlus => m_brushesCache["ArmoniaPlus"];
    public static Brush LocalProjectFolder => m_brushesCache["LocalProjectFolder"];
    public static Brush TemplateProjectFolder => m_brushesCache["TemplateProjectFolder"];
    public static Brush NewProjectInstall => m_brushesCache["NewProjectInstall"];
    public static Brush NewProjectLive => m_brushesCache["NewProjectLive"];
    public static Brush ImportProjectBrowse => m_brushesCache["ImportProjectBrowse"];
    public static Brush ProjectTypeLive => m_brushesCache["ProjectTypeLive"];
    public static Brush ProjectTypeInstall => m_brushesCache["ProjectTypeInstall"];
    public static Brush NoProjectsFound => m_brushesCache["NoProjectsFound"];
    public static Brush MismatchedSelection => m_brushesCache["MismatchedSelection"];
    /// <summary>
    /// This property is written with an explicit get accessor instead of an expression body, but it
    /// behaves the same way: a fresh cache lookup on each read.
    /// </summary>
    public static Brush SourceChannelsTypeUndefined { get => m_brushesCache["BRUSH_SourceChannelsTypeUndefined"]; }
    public static Brush Home => m_brushesCache["BRUSH_Home"];
    public static Brush HomeEmpty => m_brushesCache["BRUSH_HomeEmpty"];
    public static Brush Bookmark => m_brushesCache["BRUSH_Bookmark"];
    public static Brush BookmarkEmpty => m_brushesCache["BRUSH_BookmarkEmpty"];
    public static Brush Feed => m_brushesCache["BRUSH_Feed"];
    public static Brush MyPS => m_brushesCache["BRUSH_MyPS"];
    public static Brush Download => m_brushesCache["BRUSH_Download"];
    public static Brush ViewHostStandalone => m_brushesCache["BRUSH_ViewHostStandalone"];
    public static Brush UnlinkGPI => m_brushesCache["BRUSH_UnlinkGPI"];
    public static Brush UnlinkDevice => m_brushesCache["BRUSH_UnlinkDevice"];
    public static Brush Notebook => m_brushesCache["BRUSH_Notebook"];
    public static Brush Location => m_brushesCache["BRUSH_Location"];
    public static Brush Exclude => m_brushesCache["BRUSH_Exclude"];
    public static Brush Excluded => m_brushesCache["BRUSH_Excluded"];
    public static Brush Broom => m_brushesCache["BRUSH_Broom"];
    public static Brush Star => m_brushesCache["BRUSH_Star"];
        public static Brush PreferredBadge => m_brushesCache["BRUSH_PreferredBadge"];
    public static Brush ExcludedBadge => m_brushesCache["BRUSH_ExcludedBadge"];
    public static Brush RunningViesHostBadge => m_brushesCache["BRUSH_RunningViesHostBadge"];
    public static Brush StarEmpty => m_brushesCache["BRUSH_StarEmpty"];
    public static Brush GreenCheck => m_brushesCache["BRUSH_GreenCheck"];
    public static Brush RedCircleError => m_brushesCache["BRUSH_RedCircleError"];
    public static Brush Mail => m_brushesCache["BRUSH_Mail"];
    public static Brush MailSent => m_brushesCache["BRUSH_MailSent"];
    public static Brush SortAZ => m_brushesCache["BRUSH_SortAZ"];
    public static Brush None => m_brushesCache["BRUSH_None"];
    public static Brush Cloud => m_brushesCache["BRUSH_Cloud"];
    public static Brush Local => m_brushesCache["BRUSH_Local"];
    public static Brush CloudArrows => m_brushesCache["BRUSH_CloudArrows"];
    public static Brush Group => m_brushesCache["BRUSH_Group"];
    public static Brush GroupGrey => m_brushesCache["BRUSH_GroupGrey"];
    public static Brush Question => m_brushesCache["BRUSH_Question"];
    public static Brush Filter => m_brushesCache["BRUSH_Filter"];
        public static Brush WorldGrey => m_brushesCache["BRUSH_WorldGrey"];
        /// <summary>
        /// BigTrashBin is another unprefixed key, read the same way as its prefixed neighbours.
        /// </summary>
        public static Brush BigTrashBin => m_brushesCache["BigTrashBin"];
        public static Brush BRUSH_VolumeLevel => m_brushesCache["BRUSH_VolumeLevel"];
        public static Brush BRUSH_SceneRecall => m_brushesCache["BRUSH_SceneRecall"];
        public static Brush BRUSH_SourceSelection => m_brushesCache["BRUSH_SourceSelection"];
        public static Brush BRUSH_WMTFunctions => m_brushesCache["BRUSH_WMTFunctions"];
        public static Brush BRUSH_Calc => m_brushesCache["BRUSH_Calc"];
        public static Brush BRUSH_LF => m_brushesCache["BRUSH_LF"];
        public static Brush BRUSH_HF => m_brushesCache["BRUSH_HF"];

        #endregion
        /// <summary>
        /// Runs once, before the first access to any static member, on whichever thread touches the
        /// class first. If loading the markup throws, the runtime wraps the failure in a
        /// TypeInitializationException. Every later use of the class then throws again, because a
        /// failed static constructor is not retried.
        /// </summary>
        static Images() {
            // This instance exists only to load the entries and is not kept in a field. Only the
            // brush objects it holds outlive this constructor, through the cache.
            var dictionary = new Images();

            // Enumerating a ResourceDictionary yields DictionaryEntry items. The as casts turn a
            // non-string key (for example a Type used as an implicit style key) or a non-Brush
            // value into null, and the where clause drops that entry. A style or geometry resource
            // is therefore skipped silently instead of failing a cast. ToDictionary then copies
            // the remaining pairs into the cache.
            m_brushesCache = (from DictionaryEntry entry in dictionary
                              let key = entry.Key as string
                              let value = entry.Value as Brush
                              where key != null && value != null
                              select new KeyValuePair<string, Brush>(key, value)).ToDictionary<KeyValuePair<string, Brush>, string, Brush>((KeyValuePair<string, Brush> pair) =>
                              {
                                  // The key selector also freezes the brush as a side effect.
                                  // ToDictionary calls it once per element before storing the
                                  // pair, so each brush is handled once and is frozen before any
                                  // property can hand it out.
                                  var (brushKey, brush) = pair;
                                  // Freeze throws InvalidOperationException when CanFreeze is
                                  // false (for example, a brush holding a binding or an
                                  // animation), so such brushes are cached unfrozen as they are.
                                  // The IsFrozen test skips brushes that are already frozen.
                                  if (brush.CanFreeze && !brush.IsFrozen)
                                  {
                                      // A frozen brush is read-only and may be used from any
                                      // thread. An unfrozen one stays tied to the thread that ran
                                      // this constructor.
                                      brush.Freeze();
                                  }
                                  // The key is returned unchanged, so cache keys are exactly the
                                  // markup keys.
                                  return brushKey;
                              }, ((KeyValuePair<string, Brush> pair) =>
                              {
                                  // The value selector ignores the key and stores the same brush
                                  // instance that the key selector may just have frozen.
                                  var (_, brush) = pair;
                                  return brush;
                              }));
        }
        /// <summary>
        /// Private, so code outside the class cannot create more copies of the dictionary and its
        /// brushes. In this class, the static constructor is its caller.
        /// </summary>
        private Images() {
      // InitializeComponent is the generated loader for the matching markup. It must run before
      // the instance is enumerated; otherwise the dictionary would be empty and every property
      // getter would throw.
      this.InitializeComponent();
    }
    /// <summary>
    /// Builds and shows a window with every cached brush, each drawn in a 48 by 48 square above its
    /// key. It creates WPF elements, so it must be called on an STA thread with a dispatcher, such
    /// as the UI thread. Because it reads the cache, a first call also triggers the static
    /// constructor if no property has been read yet.
    /// </summary>
    public static void ShowAllIcons() {
      // A new window is built on every call, and nothing keeps a reference to it, so repeated
      // calls open independent windows.
      Window window = new Window();
      // The fixed background shows through any part of a swatch that its brush leaves transparent.
      window.Background = Brushes.Chocolate;
      ScrollViewer scrollViewer = new ScrollViewer();
      // With horizontal scrolling disabled, the scroll viewer gives the wrap panel only the
      // visible width, so tiles wrap onto new rows and the list scrolls vertically. With Auto or
      // Visible, the panel would be measured with unlimited width and would lay every tile in one
      // line.
      scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
      WrapPanel wrapPanel = new WrapPanel();
      wrapPanel.Orientation = Orientation.Horizontal;
      // Tiles follow the cache's enumeration order, which the Dictionary type does not promise to
      // match the markup order.
      foreach (var item in m_brushesCache) {
                string key;
                Brush value;
                (key, value) = item;
        // Each entry gets its own vertical stack: the swatch first, then the key text beneath it.
        StackPanel stackPanel = new StackPanel();
        Rectangle rectangle = new Rectangle();
        // The same instance that the properties return is assigned, so the window shows exactly
        // what callers receive.
        rectangle.Fill = value;
        // Both sides are fixed, so every brush is painted into a square, and a tile brush places
        // its content there by its own stretch and alignment settings.
        rectangle.Width = 48.0;
        rectangle.Height = 48.0;
        // WPF margins add up rather than overlap, so 10 units on every side of each swatch leaves
        // 20 units between neighbouring swatches.
        rectangle.Margin = new Thickness(10.0);
        TextBlock textBlock = new TextBlock();
        // The label shows the raw cache key, including any BRUSH_ prefix, not the property name.
        // That text is what to search for in the markup.
        textBlock.Text = key;
        textBlock.Margin = new Thickness(10.0);
        stackPanel.Children.Add(rectangle);
        stackPanel.Children.Add(textBlock);
        // Only the stack is added to the wrap panel; the rectangle and the label reach the window
        // through it.
        wrapPanel.Children.Add(stackPanel);
      }
      // The content is attached after the loop, so the whole element tree is built before it joins
      // the window.
      scrollViewer.Content = wrapPanel;
      window.Content = scrollViewer;
      // Show is not modal and returns at once. The window then lives on the calling thread's
      // dispatcher, so it stays responsive only while that thread keeps running a message loop.
      window.Show();
    }
  }
}
