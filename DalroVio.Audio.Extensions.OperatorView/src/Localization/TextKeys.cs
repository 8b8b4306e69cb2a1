/*
 * Supplies fixed key strings through static, read-only, expression-bodied properties, one key per
 * UI text such as ribbon button labels and tooltips, option labels, property labels and alert
 * texts. No state is shared and nothing needs to be called in any order. Each read simply returns
 * its literal. Most keys begin with a group prefix such as RIBBONGROUP_, OPTION_, PROPERTIES_ or
 * ALERT_, which is followed by the rest of the key.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Localization
{
    /// <summary>
    ///     Contains a set of keys used to localize the texts displayed by the UI elements.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// Each property has no setter and no backing field, so every read returns the same
        /// literal. The strings are lookup keys, not display text. Changing a literal changes which
        /// localized entry is used, while renaming a property only affects its callers.
        /// </summary>
        public static string MuteButtonText => "RIBBONGROUP_MuteButtonText";
        public static string MuteButtonToolTip => "RIBBONGROUP_MuteButtonToolTip";
        public static string PolarityButtonText => "RIBBONGROUP_PolarityButtonText";
        public static string PolarityButtonToolTip => "RIBBONGROUP_PolarityButtonToolTip";
        public static string FaderButtonText => "RIBBONGROUP_FaderButtonText";
        public static string FaderButtonToolTip => "RIBBONGROUP_FaderButtonToolTip";
        public static string MagnifierButtonText => "RIBBONGROUP_MagnifierButtonText";
        public static string MagnifierButtonToolTip => "RIBBONGROUP_MagnifierButtonToolTip";
        public static string SceneRecallButtonText => "RIBBONGROUP_SceneRecallButtonText";
        public static string SceneRecallButtonToolTip => "RIBBONGROUP_SceneRecallButtonToolTip";
        public static string GainButtonText => "RIBBONGROUP_GainButtonText";
        public static string GainButtonToolTip => "RIBBONGROUP_GainButtonToolTip";
        public static string DelayButtonText => "RIBBONGROUP_DelayButtonText";
        public static string DelayButtonToolTip => "RIBBONGROUP_DelayButtonToolTip";
        public static string VuMeterButtonText => "RIBBONGROUP_VuMeterButtonText";
        public static string VuMeterButtonToolTip => "RIBBONGROUP_VuMeterButtonToolTip";
        public static string LedButtonText => "RIBBONGROUP_LedButtonText";
        public static string LedButtonToolTip => "RIBBONGROUP_LedButtonToolTip";
        public static string EntityErrorLabel => "ENTITY_ErrorLabel";
        public static string ToolsMessageFormat => "TOOLS_MessageFormat";
        public static string TestTool => "TESTTOOL_TestTool";
        public static string AssignDialogTitle => "ASSIGNDIALOG_Title";
        public static string ToggleModeEdit => "TOGGLEMODE_Edit";
        public static string ToggleModeRun => "TOGGLEMODE_Run";
        /// <summary>
        /// These four keys, unlike most others, have no group prefix, so searching by a prefix such
        /// as OPTION_ or PROPERTIES_ will not find them.
        /// </summary>
        public static string OrientationVertical => "OrientationVertical";
        public static string OrientationHorizontal => "OrientationHorizontal";
        public static string MeterTypeOutputVoltage => "MeterTypeOutputVoltage";
        public static string MeterTypeHeadroom => "MeterTypeHeadroom";
        public static string MeterType => "PROPERTIES_MeterType";
        public static string ImageButtonText => "RIBBONGROUP_ImageButtonText";
        public static string ImageToolTip => "RIBBONGROUP_ImageButtonToolTip";
        public static string NoteButtonText => "RIBBONGROUP_NoteButtonText";
        public static string NoteToolTip => "RIBBONGROUP_NoteButtonToolTip";
        /// <summary>
        /// This key ends in "ButtonText" while its pair on the next line ends in "ToolTip" without
        /// "Button", so the two names are not built the same way.
        /// </summary>
        public static string AdvancedGroupText => "RIBBONGROUP_AdvancedGroupButtonText";
        public static string AdvancedGroupTip => "RIBBONGROUP_AdvancedGroupToolTip";
        public static string AllButtonText => "RIBBONGROUP_AllButtonText";
        public static string NoneButtonText => "RIBBONGROUP_NoneButtonText";
        public static string ZoneText => "RIBBONGROUP_ZoneText";
        public static string LevelText => "RIBBONGROUP_LevelText";
        public static string Ch => "CH_Text";
        public static string Sp => "SP_Text";
        public static string OptionOPServer => "OPTION_OPServer";
        public static string OptionOPDefaulLock => "OPTION_OPDefaulLock";
        public static string OptionOPTitle => "OPTION_OPTitle";
        /// <summary>
        /// The property name has no Option prefix, but the key it returns still starts with
        /// OPTION_.
        /// </summary>
        public static string LockStartupStatusWarning => "OPTION_OPLockStartupStatusWarning";
        public static string OptionTitle => "OPTION_Title";
        public static string OptionWebServerUrlList => "OPTION_WebServerUrlList";
        /// <summary>
        /// This key and the next one use underscores between every word, so
        /// "OPTION_WebServer_Running" must be matched exactly as written.
        /// </summary>
        public static string OptionWebServerRunning => "OPTION_WebServer_Running";
        public static string OptionWebServerNotRunning => "OPTION_WebServer_Not_Running";
        public static string PropertiesForeground => "PROPERTIES_Foreground";
        public static string PropertiesForegroundNoteTool => "PROPERTIES_ForegroundNoteTool";
        public static string DeleteConfirmMessage => "ALERT_DeleteConfirmMessage";
        public static string DeleteConfirmTitle => "ALERT_DeleteConfirmTitle";
        /// <summary>
        /// This property's name is identical to the key string it returns.
        /// </summary>
        public static string CONFIG_Mismatch => "CONFIG_Mismatch";
        public static string DisabledMessage => "OPTION_DisabledMessage";
    }
}
