/*
 * Maps readable static properties to localization key strings for the workspace screens. Each
 * property, when read, hands its key string to the private getKey helper, which forwards it with
 * Helper.LocalizationSource to BaseTextKeys.GetKey and returns the TextKey that comes back. A key
 * is written either as a verbatim literal or as nameof of a property; with nameof, the key text is
 * exactly that identifier. Every property is expression-bodied, so the lookup runs again on each
 * read and is not stored here. The class is abstract and extends TextKeysAudioModels, and callers
 * reach these keys statically through the type name.
 */
using DalroVio.Audio.Models.Localization;
using DalroVio.Globalization;

namespace Armonia.Workspace.Localization {

    /// <summary>
    /// Explicit declaration of text keys
    /// </summary>
    public abstract class TextKeysWorkspace : TextKeysAudioModels {
        /// <summary>
        /// Literal keys like this one are independent of the property name, so renaming
        /// IncompatibleSelection still requests "TEXT_IncompatibleSelection". To find the matching
        /// translation, search for the literal, not the property name.
        /// </summary>
        public static TextKey IncompatibleSelection => getKey(@"TEXT_IncompatibleSelection");

        /// <summary>
        /// The key for ItemDeleted carries a TEXT_ prefix that the property name lacks.
        /// ImageDeleted near the end of the class uses nameof and so requests the unprefixed
        /// "ImageDeleted".
        /// </summary>
        public static TextKey ItemDeleted => getKey(@"TEXT_ItemDeleted");

        /// <summary>
        /// The literal keeps the key stable even if this property is renamed or moved into another
        /// group of keys.
        /// </summary>
        public static TextKey Config_Routing => getKey(@"TEXT_Config_Routing");

        public static TextKey SourceNotPatched => getKey(@"TEXT_SourceNotPatched");

        public static TextKey CannotEditMixedEqs => getKey(@"TEXT_CannotEditMixedEqs");

        public static TextKey Rotation => getKey(@"TEXT_Rotation");

        public static TextKey Prev => getKey(@"TEXT_Prev");

        public static TextKey Next => getKey(@"TEXT_Next");

        public static TextKey Text => getKey(@"TEXT_Text");

        /// <summary>
        /// nameof is resolved at compile time to the bare identifier, so this key is
        /// "DESCRIPTION_SceneActive". Renaming the property also changes the string sent to GetKey,
        /// so any text stored under the old key would stop being requested.
        /// </summary>
        public static TextKey DESCRIPTION_SceneActive => getKey(nameof(DESCRIPTION_SceneActive));

        public static TextKey RecallScene => getKey(@"TEXT_RecallScene");

        /// <summary>
        /// The property name already carries the TEXT_ prefix, so nameof yields the complete key
        /// "TEXT_Border" with no literal needed.
        /// </summary>
        public static TextKey TEXT_Border => getKey(nameof(TEXT_Border));

        public static TextKey Shape => getKey(@"TEXT_Shape");

        public static TextKey Shapes => getKey(@"TEXT_Shapes");

        /// <summary>
        /// The three mismatch-preset keys in this run are all nameof-based, so each key equals its
        /// property name exactly, for example "TEXT_MsgMismatchManufacturerPreset".
        /// </summary>
        public static TextKey TEXT_MsgMismatchPreset => getKey(nameof(TEXT_MsgMismatchPreset));

        public static TextKey TEXT_MsgMismatchManufacturerPreset => getKey(nameof(TEXT_MsgMismatchManufacturerPreset));

        public static TextKey TEXT_MsgMismatchWaysCountPreset => getKey(nameof(TEXT_MsgMismatchWaysCountPreset));

        /// <summary>
        /// Busy reads as a plain word, but its key is the prefixed literal "TEXT_Busy".
        /// </summary>
        public static TextKey Busy => getKey(@"TEXT_Busy");

        /// <summary>
        /// This property yields "TEXT_None", while the property None further down yields "None".
        /// They are two distinct keys that can carry different texts.
        /// </summary>
        public static TextKey TEXT_None => getKey(nameof(TEXT_None));

        public static TextKey TEXT_UpdateScenes => getKey(nameof(TEXT_UpdateScenes));

        public static TextKey TEXT_Groups => getKey(nameof(TEXT_Groups));

        public static TextKey TEXT_Zones => getKey(nameof(TEXT_Zones));

        /// <summary>
        /// The three "ThereAreNo…Yet" keys follow the same nameof pattern. Adding a similar
        /// empty-list message means adding a property whose name is the exact key.
        /// </summary>
        public static TextKey TEXT_ThereAreNoScenesYet => getKey(nameof(TEXT_ThereAreNoScenesYet));

        public static TextKey TEXT_ThereAreNoGroupsYet => getKey(nameof(TEXT_ThereAreNoGroupsYet));

        public static TextKey TEXT_ThereAreNoZonesYet => getKey(nameof(TEXT_ThereAreNoZonesYet));

        public static TextKey CaptureScene => getKey(@"TEXT_CaptureScene");

        /// <summary>
        /// NeedUpdateSceneBoxText has no prefix in its name, so its key is the bare
        /// "NeedUpdateSceneBoxText". Unlike most neighbours, it does not start with TEXT_.
        /// </summary>
        public static TextKey NeedUpdateSceneBoxText => getKey(nameof(NeedUpdateSceneBoxText));

        public static TextKey TEXT_ChooseSettings => getKey(nameof(TEXT_ChooseSettings));

        public static TextKey TEXT_MismatchDetected => getKey(nameof(TEXT_MismatchDetected));

        public static TextKey TEXT_Settings => getKey(nameof(TEXT_Settings));

        public static TextKey TEXT_Functions => getKey(nameof(TEXT_Functions));

        public static TextKey TEXT_Timer => getKey(nameof(TEXT_Timer));

        public static TextKey TEXT_UnlockPin => getKey(nameof(TEXT_UnlockPin));

        public static TextKey TEXT_Code => getKey(nameof(TEXT_Code));

        /// <summary>
        /// Only the key "TEXT_MustBe4Digits" is requested here. Any digit check itself happens
        /// wherever this message is shown, not in this class.
        /// </summary>
        public static TextKey TEXT_MustBe4Digits => getKey(nameof(TEXT_MustBe4Digits));

        public static TextKey Rename => getKey(@"TEXT_Rename");

        public static TextKey Duplicate => getKey(@"TEXT_Duplicate");

        public static TextKey Recapture => getKey(@"TEXT_Recapture");

        public static TextKey TEXT_ClickPossibleActions => getKey(nameof(TEXT_ClickPossibleActions));

        public static TextKey TEXT_SelMismatch => getKey(nameof(TEXT_SelMismatch));

        public static TextKey TEXT_ClickToReset => getKey(nameof(TEXT_ClickToReset));

        public static TextKey DESCRIPTION_DeviceOffline => getKey(nameof(DESCRIPTION_DeviceOffline));

        public static TextKey TEXT_WallPanelFunctions => getKey(nameof(TEXT_WallPanelFunctions));

        public static TextKey TEXT_MismatchTouchPanelZonesDescription => getKey(nameof(TEXT_MismatchTouchPanelZonesDescription));

        public static TextKey TEXT_MismatchTouchPanelZonesDescription2 => getKey(nameof(TEXT_MismatchTouchPanelZonesDescription2));

        /// <summary>
        /// The key is "TEXT_Proceed", which is distinct from the Proceed property in the font
        /// region, whose key is "Proceed".
        /// </summary>
        public static TextKey TEXT_Proceed => getKey(nameof(TEXT_Proceed));

        /// <summary>
        /// The literal is passed to GetKey verbatim with its mixed-case prefix. Nothing in this
        /// class changes its case first.
        /// </summary>
        public static TextKey UserThreshold => getKey(@"TeXT_UserThreshold");

        /// <summary>
        /// Design_Controls is nameof-based, so its key is "Design_Controls", while Design_Left and
        /// Design_Right below use literals that add a TEXT_ prefix.
        /// </summary>
        public static TextKey Design_Controls => getKey(nameof(Design_Controls));

        public static TextKey Scenes => getKey(@"TEXT_Scenes");

        public static TextKey Level => getKey(@"TEXT_Level");

        public static TextKey ZoneLevel => getKey(@"TEXT_ZoneLevel");

        public static TextKey SceneRecall => getKey(@"TEXT_SceneRecall");

        /// <summary>
        /// MuteUnmute yields the bare key "MuteUnmute". MuteOutputs and UnMuteOutputs further down
        /// follow the same unprefixed nameof pattern.
        /// </summary>
        public static TextKey MuteUnmute => getKey(nameof(MuteUnmute));

        public static TextKey SystemOnOff => getKey(@"TEXT_SystemOnOff");

        public static TextKey ScreenLock => getKey(@"TEXT_ScreenLock");

        public static TextKey ScreenSaver => getKey(@"TEXT_ScreenSaver");

        public static TextKey SourceSelection => getKey(@"TEXT_SourceSelection");

        public static TextKey Global => getKey(@"TEXT_Global");

        /// <summary>
        /// nameof(TEXT_Groups) resolves to "TEXT_Groups", the same key TEXT_Groups requests. Groups
        /// and TEXT_Groups therefore always resolve to one shared text, and changing that text
        /// affects both.
        /// </summary>
        public static TextKey Groups => getKey(nameof(TEXT_Groups));

        public static TextKey MultiEqDisableInteract => getKey(@"TEXT_MultiEqDisableInteract");

        public static TextKey PilotTone => getKey(@"TEXT_PilotTone");

        public static TextKey SignalBased => getKey(@"TEXT_SignalBased");

        public static TextKey Force => getKey(@"TEXT_Force");

        public static TextKey TEXT_DESCRIPTIONSOLO => getKey(nameof(TEXT_DESCRIPTIONSOLO));

        public static TextKey TEXT_UseAutomaticViewMode => getKey(nameof(TEXT_UseAutomaticViewMode));

        public static TextKey TEXT_TitlePasteConfirm => getKey(nameof(TEXT_TitlePasteConfirm));

        /// <summary>
        /// MuteOutputs and UnMuteOutputs produce keys that differ only in the "Un" part,
        /// "MuteOutputs" and "UnMuteOutputs".
        /// </summary>
        public static TextKey MuteOutputs => getKey(nameof(MuteOutputs));

        public static TextKey UnMuteOutputs => getKey(nameof(UnMuteOutputs));

        public static TextKey MainsLimit => getKey(nameof(MainsLimit));

        public static TextKey BreakerSize => getKey(nameof(BreakerSize));

        public static TextKey TEXT_MsgMismatchInput => getKey(nameof(TEXT_MsgMismatchInput));

        public static TextKey TEXT_MsgMismatchConfigIp => getKey(nameof(TEXT_MsgMismatchConfigIp));

        public static TextKey TEXT_DescriptionPasteConfirm => getKey(nameof(TEXT_DescriptionPasteConfirm));

        /// <summary>
        /// The property name omits the TOOLTIP_ prefix that the literal key carries, so the key is
        /// "TOOLTIP_ReversePolarityDisabledGroup".
        /// </summary>
        public static TextKey ReversePolarityDisabledGroup => getKey(@"TOOLTIP_ReversePolarityDisabledGroup");

        // CONFIG
        public static TextKey INPUT_Priorities => getKey(nameof(TextKeysWorkspace.INPUT_Priorities));

        /// <summary>
        /// The key is the upper-case identifier "TEXT_ON". Its case is carried into the key
        /// unchanged because nameof copies the identifier as written.
        /// </summary>
        public static TextKey TEXT_ON => getKey(nameof(TEXT_ON));

        /// <summary>
        /// Qualifying with the type name inside nameof does not change the result.
        /// nameof(TextKeysWorkspace.IP_APPLYING) gives just "IP_APPLYING", the same as an
        /// unqualified nameof.
        /// </summary>
        public static TextKey IP_APPLYING => getKey(nameof(TextKeysWorkspace.IP_APPLYING));

        public static TextKey GROUP_NORMAL => getKey(nameof(TextKeysWorkspace.GROUP_NORMAL));

        /// <summary>
        /// AmpDevices and Speakers take their keys from a WORKSPACE_ prefixed literal, so the
        /// property names are shorter than the keys.
        /// </summary>
        public static TextKey AmpDevices => getKey(@"WORKSPACE_AmpDevices");

        public static TextKey Speakers => getKey(@"WORKSPACE_Speakers");

        public static TextKey OFFLINE => getKey(@"TEXT_OFFLINE");

        public static TextKey ImpedanceMismatch => getKey(@"TEXT_ImpedanceMismatch");

        public static TextKey ImpedanceDataNotAvailable => getKey(@"TOOLTIP_ImpedanceDataNotAvailable");

        /// <summary>
        /// The key for UniqueId uses a MODELS_ prefix, although the property is declared here
        /// rather than in the audio-models base class.
        /// </summary>
        public static TextKey UniqueId => getKey(@"MODELS_UniqueId");

        /// <summary>
        /// The key "TOOLS_Message__2" is unrelated to the property name, so to find its text,
        /// search for the literal. How it is formatted is decided wherever it is used.
        /// </summary>
        public static TextKey ToolsMessageFormat => getKey(@"TOOLS_Message__2");

        /// <summary>
        /// Title requests "ShowMute_Title", and TitleMsgDisableSolo further down requests the same
        /// literal, so both properties resolve to one shared text.
        /// </summary>
        public static TextKey Title => getKey(@"ShowMute_Title");

        public static TextKey BackgroundColor => getKey(@"NOTE_BackgroundColor");

        public static TextKey ForegroundColor => getKey(@"NOTE_ForegroundColor");

        /// <summary>
        /// Remove maps to a ribbon-button key, so this text is shared with wherever else that
        /// literal is requested.
        /// </summary>
        public static TextKey Remove => getKey(@"RIBBONBUTTON_Layout_Remove");

        public static TextKey PrintWorkspace => getKey(@"TITLE_PrintWorkspace");

        public static TextKey MenuPreviewWorkspace => getKey(@"MENU_PreviewPrintWorkspace");

        public static TextKey MenuPrintWorkspace => getKey(@"MENU_PrintWorkspace");

        /// <summary>
        /// The OPTIONS_ window-option keys below are all literals. Their property names add a
        /// WindowOptions prefix that the keys do not contain.
        /// </summary>
        public static TextKey WindowOptionsAppearanceTabTitle => getKey(@"OPTIONS_WindowOptionsAppearanceTabTitle");

        public static TextKey WindowOptionsBackgroundImage => getKey(@"OPTIONS_WindowOptionsBackgroundImage");

        public static TextKey WindowOptionsShow => getKey(@"OPTIONS_Show");

        public static TextKey WindowOptionsWorkspaceTitle => getKey(@"OPTIONS_Workspace_Title");

        public static TextKey EntityErrorLabel => getKey(@"ENTITY_Error_Label");

        public static TextKey WindowOptionsLayoutTitle => getKey(@"OPTIONS_Layout_Title");

        /// <summary>
        /// Reset and ResetName both request "RubberBand_Reset", so they resolve to the same text. A
        /// separate wording for one of them would need its own key here.
        /// </summary>
        public static TextKey Reset => getKey(@"RubberBand_Reset");

        public static TextKey ResetName => getKey(@"RubberBand_Reset");

        public static TextKey WindowOptionsResetLayout => getKey(@"OPTIONS_Layout_Reset");

        public static TextKey ApplyResetOnRestart => getKey(@"OPTIONS_ApplyResetOnRestart");

        public static TextKey ApplyResetOnRestartTitle => getKey(@"OPTIONS_ApplyResetOnRestartTitle");

        /// <summary>
        /// These four popup descriptions are nameof-based, so each key equals its property name,
        /// for example "TEXT_DescriptionPopupMuteAll".
        /// </summary>
        public static TextKey TEXT_DescriptionPopupUnMuteAll => getKey(nameof(TEXT_DescriptionPopupUnMuteAll));

        public static TextKey TEXT_DescriptionPopupMuteAll => getKey(nameof(TEXT_DescriptionPopupMuteAll));

        public static TextKey TEXT_DescriptionPopupMute => getKey(nameof(TEXT_DescriptionPopupMute));

        public static TextKey TEXT_DescriptionPopupUnMute => getKey(nameof(TEXT_DescriptionPopupUnMute));

        /// <summary>
        /// Despite the TEXT_ prefix in the property name, this key is the literal
        /// "TEXT_TitleApplyDamping". It is not "TEXT_TitlePopupApplyDamping", which nameof would
        /// have produced.
        /// </summary>
        public static TextKey TEXT_TitlePopupApplyDamping => getKey(@"TEXT_TitleApplyDamping");

        public static TextKey TEXT_DescriptionApplyDamping => getKey(nameof(TEXT_DescriptionApplyDamping));

        /// <summary>
        /// The background-stretch, colour and preview keys use "OPTIONS_Background_" literals,
        /// while WindowOptionsBackgroundImage above uses "OPTIONS_WindowOptionsBackgroundImage".
        /// </summary>
        public static TextKey WindowOptionsBackgroundImageStretch => getKey(@"OPTIONS_Background_Stretch");

        public static TextKey WindowOptionsBackgroundColor => getKey(@"OPTIONS_Background_Color");

        public static TextKey WindowOptionsBackgroundImagePreview => getKey(@"OPTIONS_Background_Preview");

        public static TextKey Design_AddAssign => getKey(nameof(Design_AddAssign));

        public static TextKey Design_LocatingViewHost => getKey(nameof(Design_LocatingViewHost));

        public static TextKey Design_Add => getKey(nameof(Design_Add));

        public static TextKey Design_PositionInLine => getKey(nameof(Design_PositionInLine));

        public static TextKey Design_Link => getKey(nameof(Design_Link));

        public static TextKey Design_Match => getKey(nameof(Design_Match));

        public static TextKey Config_MultiAmplifier => getKey(nameof(Config_MultiAmplifier));

        public static TextKey Design_TransformerSettings => getKey(nameof(Design_TransformerSettings));

        public static TextKey Design_SourceCh => getKey(nameof(Design_SourceCh));

        public static TextKey Design_SourcepatchedWith => getKey(nameof(Design_SourcepatchedWith));

        public static TextKey Design_Patching => getKey(nameof(Design_Patching));

        /// <summary>
        /// As with the other qualified nameof uses, the key is only "CONFIG_EditPatch". It sits
        /// among unqualified Design_ keys but yields the same kind of bare identifier.
        /// </summary>
        public static TextKey CONFIG_EditPatch => getKey(nameof(TextKeysWorkspace.CONFIG_EditPatch));

        /// <summary>
        /// Design_Mono, Design_Stereo and Design_MultiCh yield keys equal to their names, such as
        /// "Design_Mono", with no TEXT_ prefix.
        /// </summary>
        public static TextKey Design_Mono => getKey(nameof(Design_Mono));

        public static TextKey Design_Stereo => getKey(nameof(Design_Stereo));

        public static TextKey Design_MultiCh => getKey(nameof(Design_MultiCh));

        public static TextKey Design_Source => getKey(nameof(Design_Source));

        public static TextKey Design_Format => getKey(nameof(Design_Format));

        public static TextKey Design_Off => getKey(nameof(Design_Off));

        /// <summary>
        /// Unlike the nameof-based Design_ keys just above, Design_Left and the three keys after it
        /// use literals that prepend TEXT_, giving "TEXT_Design_Left".
        /// </summary>
        public static TextKey Design_Left => getKey(@"TEXT_Design_Left");

        public static TextKey Design_Right => getKey(@"TEXT_Design_Right");

        public static TextKey Design_PleaseSelectSpeakers => getKey(@"TEXT_Design_PleaseSelectSpeakers");

        public static TextKey Design_SumLeftRight => getKey(@"TEXT_Design_SumLeftRight");

        /// <summary>
        /// The RB_Mute_ keys are nameof-based, so renaming any of them, for example RB_Mute_Output,
        /// changes the key it requests.
        /// </summary>
        public static TextKey RB_Mute_Groups => getKey(nameof(RB_Mute_Groups));

        public static TextKey RB_Mute_Speaker => getKey(nameof(RB_Mute_Speaker));

        public static TextKey RB_Mute_Output => getKey(nameof(RB_Mute_Output));

        /// <summary>
        /// The Config_ group yields keys equal to the property names, from "Config_IP" through
        /// "Config_AutoSetup".
        /// </summary>
        public static TextKey Config_IP => getKey(nameof(Config_IP));

        public static TextKey Config_Preset => getKey(nameof(Config_Preset));

        public static TextKey Config_Input => getKey(nameof(Config_Input));

        public static TextKey Config_Matrix => getKey(nameof(Config_Matrix));

        public static TextKey Config_Damping => getKey(nameof(Config_Damping));

        public static TextKey Config_Mains => getKey(nameof(Config_Mains));

        public static TextKey Config_AutoSetup => getKey(nameof(Config_AutoSetup));

        /// <summary>
        /// Show_ and Tune_ keys are nameof-based, so Show_Impedance and Tune_Impedance request two
        /// distinct keys.
        /// </summary>
        public static TextKey Show_HeadRoom => getKey(nameof(Show_HeadRoom));

        public static TextKey Show_Mute => getKey(nameof(Show_Mute));

        public static TextKey Show_EQ => getKey(nameof(Show_EQ));

        public static TextKey Show_Mains => getKey(nameof(Show_Mains));

        public static TextKey Show_Impedance => getKey(nameof(Show_Impedance));

        public static TextKey Tune_Impedance => getKey(nameof(Tune_Impedance));

        public static TextKey Tune_TestSys => getKey(nameof(Tune_TestSys));

        public static TextKey Tune_HeadRoom => getKey(nameof(Tune_HeadRoom));

        public static TextKey Tune_Mute => getKey(nameof(Tune_Mute));

        public static TextKey Tune_Delay => getKey(nameof(Tune_Delay));

        public static TextKey Tune_Polarity => getKey(nameof(Tune_Polarity));

        public static TextKey Tune_EQ => getKey(nameof(Tune_EQ));

        public static TextKey Tune_Shading => getKey(nameof(Tune_Shading));

        // State Machine
        public static TextKey StateDesign => getKey(@"State_Design");

        /// <summary>
        /// StateDesign, StateConfig, StateShow and StateTune all follow the "State_" literal
        /// pattern. Labelling a further state needs its own property added here.
        /// </summary>
        public static TextKey StateConfig => getKey(@"State_Config");

        public static TextKey StateShow => getKey(@"State_Show");

        public static TextKey StateTune => getKey(@"State_Tune");

        /// <summary>
        /// The RUBBERBAND_ literals from here through SkipUnavailableIP have keys that share a
        /// prefix the property names do not show.
        /// </summary>
        public static TextKey ProgressiveIndex => getKey(@"RUBBERBAND_Progressive_Index");

        public static TextKey ConfirmSettings => getKey(@"RUBBERBAND_Confirm_Settings");

        public static TextKey Default => getKey(@"RUBBERBAND_Default");

        public static TextKey SelectMode => getKey(@"RUBBERBAND_SelectMode");

        public static TextKey StartingIP => getKey(@"RUBBERBAND_StartingIP");

        public static TextKey EndingIP => getKey(@"RUBBERBAND_EndingIP");

        public static TextKey SkipUnavailableIP => getKey(@"RUBBERBAND_SkipUnavailableIP");

        /// <summary>
        /// Auto, Dhcp and Stat yield the short keys "Auto", "Dhcp" and "Stat". They sit among
        /// RUBBERBAND_ literals but use no prefix.
        /// </summary>
        public static TextKey Auto => getKey(nameof(Auto));

        public static TextKey Dhcp => getKey(nameof(Dhcp));

        public static TextKey Stat => getKey(nameof(Stat));

        /// <summary>
        /// The RUBBER_DAMP_ literals give RelativeMode and RelativeModeForced their own keys. Ohm
        /// and VirtualOhm likewise map to separate literals.
        /// </summary>
        public static TextKey RelativeMode => getKey(@"RUBBER_DAMP_RelativeMode");

        public static TextKey RelativeModeForced => getKey(@"RUBBER_DAMP_RelativeModeForced");

        public static TextKey CableResistence => getKey(@"RUBBER_DAMP_CableResistence");

        public static TextKey VirtualOhm => getKey(@"RUBBER_DAMP_VirtualOhm");

        public static TextKey Ohm => getKey(@"RUBBER_DAMP_Ohm");

        /// <summary>
        /// The RUBBER_PRESET_ keys back the preset fields. LoadPreset's key ends in
        /// "LoadSelectedPreset" and WaysDescription's in "WaysDescr", so they do not match the
        /// property names.
        /// </summary>
        public static TextKey Application => getKey(@"RUBBER_PRESET_Application");

        public static TextKey Brand => getKey(@"RUBBER_PRESET_Brand");

        public static TextKey Family => getKey(@"RUBBER_PRESET_Family");

        public static TextKey LoadPreset => getKey(@"RUBBER_PRESET_LoadSelectedPreset");

        public static TextKey Model => getKey(@"RUBBER_PRESET_Model");

        public static TextKey PresetDescription => getKey(@"RUBBER_PRESET_PresetDescription");

        public static TextKey WaysDescription => getKey(@"RUBBER_PRESET_WaysDescr");

        /// <summary>
        /// Most TopBar_ keys are upper-case "TOPBAR_" literals. TopBar_ViewHostStandalone and
        /// TopBar_AddActiveSpeaker use nameof and keep the mixed-case "TopBar_" prefix, which makes
        /// them different keys.
        /// </summary>
        public static TextKey TopBar_AddAmplifier => getKey(@"TOPBAR_AddAmplifier");
        public static TextKey TopBar_AddRack => getKey(@"TOPBAR_AddRack");
        public static TextKey TopBar_AddAdvancedGroup => getKey(@"TOPBAR_AddAdvancedGroup");
        public static TextKey TopBar_AddBasicGroup => getKey(@"TOPBAR_AddBasicGroup");
        public static TextKey TopBar_AddArrayGroup => getKey(@"TOPBAR_AddArrayGroup");
        public static TextKey TopBar_Bridge => getKey(@"TOPBAR_Bridge");
        public static TextKey TopBar_Unbridge => getKey(@"TOPBAR_Unbridge");
        public static TextKey TopBar_UnMatch => getKey(@"TOPBAR_UnMatch");
        public static TextKey TopBar_AddSpeaker => getKey(@"TOPBAR_AddSpeaker");
        public static TextKey TopBar_Level => getKey(@"TOPBAR_Level");
        public static TextKey TopBar_Selector => getKey(@"TOPBAR_Selector");
        public static TextKey TopBar_TouchPanel => getKey(@"TOPBAR_TouchPanel");
        public static TextKey TopBar_PriorityInput => getKey(@"TOPBAR_PriorityInput");
        public static TextKey TopBar_SystemStandby => getKey(@"TOPBAR_SystemStandby");
        /// <summary>
        /// nameof gives "TopBar_ViewHostStandalone" exactly, with its mixed-case prefix, unlike the
        /// "TOPBAR_" literals around it.
        /// </summary>
        public static TextKey TopBar_ViewHostStandalone => getKey(nameof(TopBar_ViewHostStandalone));
        public static TextKey TopBar_AddActiveSpeaker => getKey(nameof(TopBar_AddActiveSpeaker));
        public static TextKey TopBar_JoinedMode => getKey(@"TOPBAR_JoinedMode");
        public static TextKey TopBar_SplittedMode => getKey(@"TOPBAR_SplittedMode");
        public static TextKey TopBar_AddSource => getKey(@"TOPBAR_AddSource");
        public static TextKey TopBar_AddImage => getKey(@"TOPBAR_AddImage");

        /// <summary>
        /// The literal equals the property name, so it behaves like nameof but does not follow a
        /// rename.
        /// </summary>
        public static TextKey Assigned => getKey(@"Assigned");

        public static TextKey NotAssigned => getKey(@"NotAssigned");

        public static TextKey NotAvailable => getKey(@"TEXT_NotAvailable");

        public static TextKey GROUP_MUTED => getKey(@"GROUP_MUTED");

        public static TextKey GROUP_UNMUTED => getKey(@"GROUP_UNMUTED");

        /// <summary>
        /// CONFIG_Mismatch and PRESET_WrongWayNum use qualified nameof. As elsewhere, the key is
        /// only the final identifier.
        /// </summary>
        public static TextKey CONFIG_Mismatch => getKey(nameof(TextKeysWorkspace.CONFIG_Mismatch));

        public static TextKey PRESET_WrongWayNum => getKey(nameof(TextKeysWorkspace.PRESET_WrongWayNum));

        public static TextKey SelectASingleZone => getKey(@"TEXT_SelectASingleZone");

        public static TextKey CONFIG_ChNumber => getKey(nameof(TextKeysWorkspace.CONFIG_ChNumber));

        public static TextKey INPUT_CHSETTINGS => getKey(nameof(TextKeysWorkspace.INPUT_CHSETTINGS));

        public static TextKey INPUT_AMPSETTINGS => getKey(nameof(TextKeysWorkspace.INPUT_AMPSETTINGS));

        public static TextKey WRONG_SELECTION => getKey(nameof(TextKeysWorkspace.WRONG_SELECTION));

        public static TextKey GlobalTapMismatchError => getKey(@"TEXT_GlobalTapMismatchError");

        /// <summary>
        /// ALL requests "TEXT_ALL", while All further down requests "RUBBERBAND_All". The two
        /// properties differ only by case but map to different keys.
        /// </summary>
        public static TextKey ALL => getKey(@"TEXT_ALL");

        /// <summary>
        /// The qualified nameof keys in this run, from BACKUP_STRATEGY to EXTRA, are their bare
        /// upper-case identifiers, such as "HIGHTHR".
        /// </summary>
        public static TextKey BACKUP_STRATEGY => getKey(nameof(TextKeysWorkspace.BACKUP_STRATEGY));

        public static TextKey MODE => getKey(nameof(TextKeysWorkspace.MODE));

        public static TextKey FREQ => getKey(nameof(TextKeysWorkspace.FREQ));

        public static TextKey HIGHTHR => getKey(nameof(TextKeysWorkspace.HIGHTHR));

        public static TextKey LOWTHR => getKey(nameof(TextKeysWorkspace.LOWTHR));

        public static TextKey GPO => getKey(nameof(TextKeysWorkspace.GPO));

        public static TextKey DIGITAL_TRIM => getKey(nameof(TextKeysWorkspace.DIGITAL_TRIM));

        public static TextKey DELAY => getKey(nameof(TextKeysWorkspace.DELAY));

        public static TextKey EXTRA => getKey(nameof(TextKeysWorkspace.EXTRA));

        /// <summary>
        /// The key carries a DESCRIPTION_ prefix that the property name omits.
        /// </summary>
        public static TextKey StartAutosetupMessage => getKey(@"DESCRIPTION_StartAutosetupMessage");

        public static TextKey FORCE_AUX_IN => getKey(nameof(TextKeysWorkspace.FORCE_AUX_IN));

        //Testsys
        public static TextKey TESTSYS_AutoTest => getKey(nameof(TESTSYS_AutoTest));

        /// <summary>
        /// The TESTSYS_ properties are nameof-based, so their keys keep the "TESTSYS_" prefix, for
        /// example "TESTSYS_TimePerCh".
        /// </summary>
        public static TextKey TESTSYS_PinkNoiseGenerator => getKey(nameof(TESTSYS_PinkNoiseGenerator));

        public static TextKey TESTSYS_TestOnSelection => getKey(nameof(TESTSYS_TestOnSelection));

        public static TextKey TESTSYS_TimePerCh => getKey(nameof(TESTSYS_TimePerCh));

        public static TextKey TESTSYS_TestSelected => getKey(nameof(TESTSYS_TestSelected));

        //Messages

        public static TextKey RevertMuteState => getKey(@"TITLE_RevertMuteState");

        /// <summary>
        /// RevertMuteState and RevertMuteStateMessage share the suffix "RevertMuteState" but differ
        /// in prefix, TITLE_ versus TEXT_, so the title and the body are separate keys.
        /// </summary>
        public static TextKey RevertMuteStateMessage => getKey(@"TEXT_RevertMuteState");

        /// <summary>
        /// The three TITLE_ keys here pair with the three TEXT_ keys that follow, one pair each for
        /// GeneratorLevelHigh, OutputsUnmuted and EnablingGenerator.
        /// </summary>
        public static TextKey GeneratorLevelHigh => getKey(@"TITLE_GeneratorLevelHigh");
        public static TextKey OutputsUnmuted => getKey(@"TITLE_OutputsUnmuted");
        public static TextKey EnablingGenerator => getKey(@"TITLE_EnablingGenerator");
        public static TextKey GeneratorLevelHighMessage => getKey(@"TEXT_GeneratorLevelHigh");
        public static TextKey OutputsUnmutedMessage => getKey(@"TEXT_OutputsUnmuted");
        public static TextKey EnablingGeneratorMessage => getKey(@"TEXT_EnablingGenerator");

        public static TextKey TEXT_PasteMismatch => getKey(nameof(TEXT_PasteMismatch));
        public static TextKey TEXT_SOLO => getKey(nameof(TEXT_SOLO));

        public static TextKey Flat => getKey(@"TEXT_FLAT");

        /// <summary>
        /// The EQ mismatch keys are literals whose spelling differs from the property names, so
        /// search for the literal to find their texts.
        /// </summary>
        public static TextKey EqMismatchTitle => getKey(@"TITLE_EQMISSMATCH");

        public static TextKey EqMismatchMessage => getKey(@"MSG_EQMISSMATCH");

        public static TextKey EqMismatchApplyBtn => getKey(@"LABEL_EqMissmatchApplyBtn");

        //All
        public static TextKey EditEQ => getKey(@"LABEL_EditEQ");

        /// <summary>
        /// The LABEL_ literals in this group give keys that differ from the short property names,
        /// such as "LABEL_Detail" for Detail.
        /// </summary>
        public static TextKey Detail => getKey(@"LABEL_Detail");

        public static TextKey Sidebar => getKey(@"LABEL_Sidebar");

        public static TextKey Recent => getKey(@"LABEL_Recent");

        public static TextKey Assign => getKey(@"LABEL_Assign");

        public static TextKey Assigning => getKey(@"LABEL_Assigning");

        /// <summary>
        /// The key "ShowMute_Title" is the same one Title requests, so this title and Title always
        /// show the same text.
        /// </summary>
        public static TextKey TitleMsgDisableSolo => getKey(@"ShowMute_Title");

        public static TextKey DescriptionMsgDisableSolo => getKey(@"TEXT_DescriptionMsgDisableSolo");

        public static TextKey AutoSetup => getKey(@"RUBBERBAND_AutoSetup");

        public static TextKey View => getKey(@"RUBBERBAND_View");

        public static TextKey SpeakerRouting => getKey(@"RUBBERBAND_SpeakerRouting");

        public static TextKey Select => getKey(@"RUBBERBAND_Select");

        public static TextKey Sensitivity => getKey(@"RUBBERBAND_Sensitivity");

        public static TextKey Start => getKey(@"RUBBERBAND_Start");

        public static TextKey HPF => getKey(@"RUBBERBAND_HPF");

        public static TextKey HPFSettings => getKey(@"RUBBERBAND_HPFSettings");

        public static TextKey Power => getKey(@"RUBBERBAND_Power");

        public static TextKey Impedance => getKey(@"RUBBERBAND_Impedance");

        public static TextKey PowerSettings => getKey(@"RUBBERBAND_PowerSettings");

        public static TextKey PowerOnOff => getKey(@"RUBBERBAND_PowerOnOff");

        /// <summary>
        /// PowerOn and PowerOff yield the bare keys "PowerOn" and "PowerOff", while PowerOnOff
        /// above requests "RUBBERBAND_PowerOnOff".
        /// </summary>
        public static TextKey PowerOn => getKey(nameof(PowerOn));

        public static TextKey PowerOff => getKey(nameof(PowerOff));

        public static TextKey MessagePowerOnOffModal => getKey(nameof(MessagePowerOnOffModal));

        public static TextKey MessageSomeDevicesCantStandbyWarning => getKey(nameof(MessageSomeDevicesCantStandbyWarning));

        public static TextKey MessagePowerOnModal => getKey(nameof(MessagePowerOnModal));

        public static TextKey MessagePowerOffModal => getKey(nameof(MessagePowerOffModal));

        public static TextKey All => getKey(@"RUBBERBAND_All");

        public static TextKey Smart => getKey(@"RUBBERBAND_Smart");

        public static TextKey SensBAL => getKey(@"RUBBERBAND_SensBAL");

        //Notes
        public static TextKey NOTE_Text => getKey(nameof(NOTE_Text));

        /// <summary>
        /// NOTE_Horizontal and NOTE_Vertical are nameof-based. BackgroundColor and ForegroundColor
        /// reach their "NOTE_" keys through literals instead.
        /// </summary>
        public static TextKey NOTE_Horizontal => getKey(nameof(NOTE_Horizontal));

        public static TextKey NOTE_Vertical => getKey(nameof(NOTE_Vertical));

        //TreeToRoom
        public static TextKey Design_Zones => getKey(nameof(Design_Zones));

        /// <summary>
        /// SpeakerWorkspaces and AmplifierWorkspaces request keys equal to their names, with no
        /// prefix.
        /// </summary>
        public static TextKey SpeakerWorkspaces => getKey(nameof(SpeakerWorkspaces));

        public static TextKey AmplifierWorkspaces => getKey(nameof(AmplifierWorkspaces));

        public static TextKey NoDataForFilter => getKey(nameof(NoDataForFilter));

        public static TextKey Design_Devices => getKey(nameof(Design_Devices));

        public static TextKey Design_NetworkDeviceOrChannel => getKey(nameof(Design_NetworkDeviceOrChannel));

        /// <summary>
        /// The key is "None", which is distinct from "TEXT_None" requested by TEXT_None.
        /// </summary>
        public static TextKey None => getKey(nameof(None));

        public static TextKey PatchingMismatch => getKey(nameof(PatchingMismatch));

        public static TextKey PatchingMismatchDescription => getKey(nameof(PatchingMismatchDescription));

        public static TextKey ShowCh => getKey(nameof(ShowCh));

        public static TextKey Shared => getKey(nameof(Shared));

        public static TextKey Share => getKey(nameof(Share));

        public static TextKey AmplifierName => getKey(nameof(AmplifierName));

        //Multiselect Zones
        public static TextKey Multiselect => getKey(nameof(Multiselect));

        /// <summary>
        /// Multisel requests "TEXT_Multisel", which is separate from the "Multiselect" key of the
        /// property just above.
        /// </summary>
        public static TextKey Multisel => getKey(@"TEXT_Multisel");

        public static TextKey SelectZones => getKey(@"TEXT_SelectZones");

        /// <summary>
        /// The property name adds "Tooltip" at the end while the key is the literal
        /// "TOOLTIP_NoFunctionsWithZone".
        /// </summary>
        public static TextKey NoFunctionsWithZoneTooltip => getKey(@"TOOLTIP_NoFunctionsWithZone");

        public static TextKey MultiselectDisabledToolTip => getKey(nameof(MultiselectDisabledToolTip));

        /// <summary>
        /// Yes and No yield the keys "Yes" and "No". These are separate from any similarly named
        /// keys inherited from the base class.
        /// </summary>
        public static TextKey Yes => getKey(nameof(Yes));

        public static TextKey No => getKey(nameof(No));

        public static TextKey SharingDisabledToolTip => getKey(nameof(SharingDisabledToolTip));

        public static TextKey NA => getKey(nameof(NA));

        public static TextKey LosePatchingWarningMessage => getKey(nameof(LosePatchingWarningMessage));

        public static TextKey Warning => getKey(nameof(Warning));

        public static TextKey AddFolder => getKey(nameof(AddFolder));

        public static TextKey AddSpeakerRoom => getKey(nameof(AddSpeakerRoom));

        public static TextKey AddAmpliRoom => getKey(nameof(AddAmpliRoom));

        public static TextKey LinkedTo => getKey(nameof(LinkedTo));

        public static TextKey GPINoSelected => getKey(nameof(GPINoSelected));

        public static TextKey NoZoneOrSubZoneSelected => getKey(nameof(NoZoneOrSubZoneSelected));

        public static TextKey GPI => getKey(nameof(GPI));

        /// <summary>
        /// PatchAtLeastOnePosition yields its bare name as the key. Whatever check shows this
        /// message lives outside this class.
        /// </summary>
        public static TextKey PatchAtLeastOnePosition => getKey(nameof(PatchAtLeastOnePosition));

        public static TextKey MultiselectZonesDisabledToolTip => getKey(nameof(MultiselectZonesDisabledToolTip));

        public static TextKey ZoneName => getKey(nameof(ZoneName));

        public static TextKey Control => getKey(nameof(Control));

        public static TextKey Set => getKey(nameof(Set));

        public static TextKey Zone => getKey(nameof(Zone));

        public static TextKey SelectorPatchingMismatch => getKey(nameof(SelectorPatchingMismatch));

        public static TextKey SelectorPatchingMismatchDescription => getKey(nameof(SelectorPatchingMismatchDescription));

        //Media
        public static TextKey ShowSources => getKey(nameof(ShowSources));

        //scenes
        public static TextKey Scene => getKey(nameof(Scene));

        //Dante
        public static TextKey NoDanteOutsAvailable => getKey(nameof(NoDanteOutsAvailable));

        /// <summary>
        /// AlreadyUsed and AlreadyUsedOrNoCommonSources are separate keys, so each message can be
        /// translated on its own.
        /// </summary>
        public static TextKey AlreadyUsed => getKey(nameof(AlreadyUsed));

        public static TextKey NoScenesAvailable => getKey(nameof(NoScenesAvailable));
        public static TextKey AlreadyUsedOrNoCommonSources => getKey(nameof(AlreadyUsedOrNoCommonSources));

        /// <summary>
        /// The three "OnlyOne…Allowed" keys follow one nameof pattern and are distinguished only by
        /// the middle of the name.
        /// </summary>
        public static TextKey OnlyOneSceneSelectorAllowed => getKey(nameof(OnlyOneSceneSelectorAllowed));

        public static TextKey OnlyOneStandbyGpiAllowed => getKey(nameof(OnlyOneStandbyGpiAllowed));

        public static TextKey OnlyOnePriorityInputGpiAllowed => getKey(nameof(OnlyOnePriorityInputGpiAllowed));

        public static TextKey ResetAssignment => getKey(nameof(ResetAssignment));

        public static TextKey CancelOperation => getKey(nameof(CancelOperation));

        public static TextKey AssignmentDone => getKey(nameof(AssignmentDone));

        public static TextKey CannotDeleteRoom => getKey(nameof(CannotDeleteRoom));

        public static TextKey EnsureDeleteRoom => getKey(nameof(EnsureDeleteRoom));

        public static TextKey Understood => getKey(nameof(Understood));

        public static TextKey EQ_UncompatibleElements => getKey(nameof(EQ_UncompatibleElements));

        public static TextKey DeleteWorkspaceConfirmMessage => getKey(nameof(DeleteWorkspaceConfirmMessage));

        public static TextKey DeleteItemHeader => getKey(nameof(DeleteItemHeader));

        public static TextKey DanteDevice => getKey(nameof(DanteDevice));

        public static TextKey AddZone => getKey(nameof(AddZone));

        /// <summary>
        /// SourceFormat uses a RUBBERBAND_ literal, and IconName uses "Config_IconName", even
        /// though they sit among nameof-based keys.
        /// </summary>
        public static TextKey SourceFormat => getKey(@"RUBBERBAND_SourceFormat");

        public static TextKey IconName => getKey(@"Config_IconName");

        public static TextKey TogglePrivomexDevVisibility => getKey(nameof(TogglePrivomexDevVisibility));

        public static TextKey DownloadInstaller => getKey(nameof(DownloadInstaller));

        public static TextKey BackToProperties => getKey(nameof(BackToProperties));

        public static TextKey StayInWorkspace => getKey(nameof(StayInWorkspace));

        public static TextKey WorkspaceName => getKey(nameof(WorkspaceName));

        #region RubberBand_Workspace

        /// <summary>
        /// In this region every key equals its property name, so Minute and Minutes request the
        /// separate keys "Minute" and "Minutes".
        /// </summary>
        public static TextKey Seconds => getKey(nameof(Seconds));

        public static TextKey Minute => getKey(nameof(Minute));

        public static TextKey Minutes => getKey(nameof(Minutes));

        public static TextKey Never => getKey(nameof(Never));

        public static TextKey DeviceOffline => getKey(nameof(DeviceOffline));

        public static TextKey Updating => getKey(nameof(Updating));

        #endregion RubberBand_Workspace

        #region font
        //Media
        public static TextKey AddImage => getKey(nameof(AddImage));

        /// <summary>
        /// The three Logo…Description keys follow the nameof pattern and are requested one at a
        /// time, with nothing joining them here.
        /// </summary>
        public static TextKey LogoFormatDescription => getKey(nameof(LogoFormatDescription));

        public static TextKey LogoTypeDescription => getKey(nameof(LogoTypeDescription));

        public static TextKey LogoSizeDescription => getKey(nameof(LogoSizeDescription));

        public static TextKey GoBack => getKey(nameof(GoBack));

        /// <summary>
        /// The key is "Proceed", separate from "TEXT_Proceed".
        /// </summary>
        public static TextKey Proceed => getKey(nameof(Proceed));

        public static TextKey Keep => getKey(nameof(Keep));

        public static TextKey DeleteLogoConfirmMessage => getKey(nameof(DeleteLogoConfirmMessage));

        public static TextKey DeletingImageHeader => getKey(nameof(DeletingImageHeader));

        /// <summary>
        /// ImageDeleted requests "ImageDeleted", while ItemDeleted requests "TEXT_ItemDeleted", so
        /// the two messages are kept apart.
        /// </summary>
        public static TextKey ImageDeleted => getKey(nameof(ImageDeleted));
        #endregion

        /// <summary>
        /// Every property in the class funnels through this method. It passes the key name and the
        /// current Helper.LocalizationSource to BaseTextKeys.GetKey and returns that result as is.
        /// Because the source is read at each call, a change to it is seen on the next property
        /// read. Being private, the method is not reachable from derived classes.
        /// </summary>
        private static TextKey getKey(string keyName) => BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
    }
}
