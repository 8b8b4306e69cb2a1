namespace DalroVio.Audio.Extensions.OperatorView.Localization {
    using System;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizationTable {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationTable() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalroVio.Audio.Extensions.OperatorView.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte
        ///   le ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a {0}\n\nConfirm to Delete?.
        /// </summary>
        public static string ALERT_DeleteConfirmMessage {
            get {
                return ResourceManager.GetString("ALERT_DeleteConfirmMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Delete Configuration.
        /// </summary>
        public static string ALERT_DeleteConfirmTitle {
            get {
                return ResourceManager.GetString("ALERT_DeleteConfirmTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Assignments.
        /// </summary>
        public static string ASSIGNDIALOG_Title {
            get {
                return ResourceManager.GetString("ASSIGNDIALOG_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a CH.
        /// </summary>
        public static string CH_Text {
            get {
                return ResourceManager.GetString("CH_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Configuration {0}  mismatch. Project values have been loaded. Save Configuration {1} or Reload GarsaLin DSP.
        /// </summary>
        public static string CONFIG_Mismatch {
            get {
                return ResourceManager.GetString("CONFIG_Mismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a ERROR:.
        /// </summary>
        public static string ENTITY_ErrorLabel {
            get {
                return ResourceManager.GetString("ENTITY_ErrorLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Image File.
        /// </summary>
        public static string IMAGE_File {
            get {
                return ResourceManager.GetString("IMAGE_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Preset.
        /// </summary>
        public static string IMAGE_Preset {
            get {
                return ResourceManager.GetString("IMAGE_Preset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Headroom.
        /// </summary>
        public static string MeterTypeHeadroom {
            get {
                return ResourceManager.GetString("MeterTypeHeadroom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Output Voltage.
        /// </summary>
        public static string MeterTypeOutputVoltage {
            get {
                return ResourceManager.GetString("MeterTypeOutputVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cannot edit because Operator Panel is busy.
        /// </summary>
        public static string OPTION_DisabledMessage {
            get {
                return ResourceManager.GetString("OPTION_DisabledMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Default Lock user interface when GarsaLin DSP starts at system startup.
        /// </summary>
        public static string OPTION_OPDefaulLock {
            get {
                return ResourceManager.GetString("OPTION_OPDefaulLock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a In order for the changes to take effect it is necessary to restart the box. Do you want restart Now?.
        /// </summary>
        public static string OPTION_OPLockStartupStatusWarning {
            get {
                return ResourceManager.GetString("OPTION_OPLockStartupStatusWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Operator Panel.
        /// </summary>
        public static string OPTION_OPServer {
            get {
                return ResourceManager.GetString("OPTION_OPServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Operator Control Panel.
        /// </summary>
        public static string OPTION_OPTitle {
            get {
                return ResourceManager.GetString("OPTION_OPTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Configuration.
        /// </summary>
        public static string OPTION_Title {
            get {
                return ResourceManager.GetString("OPTION_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Web server is not running.
        /// </summary>
        public static string OPTION_WebServer_Not_Running {
            get {
                return ResourceManager.GetString("OPTION_WebServer_Not_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Web server is running.
        /// </summary>
        public static string OPTION_WebServer_Running {
            get {
                return ResourceManager.GetString("OPTION_WebServer_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Web Server URL.
        /// </summary>
        public static string OPTION_WebServerUrlList {
            get {
                return ResourceManager.GetString("OPTION_WebServerUrlList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Horizontal.
        /// </summary>
        public static string OrientationHorizontal {
            get {
                return ResourceManager.GetString("OrientationHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Vertical.
        /// </summary>
        public static string OrientationVertical {
            get {
                return ResourceManager.GetString("OrientationVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Background.
        /// </summary>
        public static string PROPERTIES_BackGroundColor {
            get {
                return ResourceManager.GetString("PROPERTIES_BackGroundColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Border.
        /// </summary>
        public static string PROPERTIES_Border {
            get {
                return ResourceManager.GetString("PROPERTIES_Border", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Center Align.
        /// </summary>
        public static string PROPERTIES_CenterAlign {
            get {
                return ResourceManager.GetString("PROPERTIES_CenterAlign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Channel.
        /// </summary>
        public static string PROPERTIES_Channel {
            get {
                return ResourceManager.GetString("PROPERTIES_Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Color.
        /// </summary>
        public static string PROPERTIES_Color {
            get {
                return ResourceManager.GetString("PROPERTIES_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Font.
        /// </summary>
        public static string PROPERTIES_Font {
            get {
                return ResourceManager.GetString("PROPERTIES_Font", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Font Family.
        /// </summary>
        public static string PROPERTIES_FontFamily {
            get {
                return ResourceManager.GetString("PROPERTIES_FontFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Size.
        /// </summary>
        public static string PROPERTIES_FontSize {
            get {
                return ResourceManager.GetString("PROPERTIES_FontSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Foreground.
        /// </summary>
        public static string PROPERTIES_Foreground {
            get {
                return ResourceManager.GetString("PROPERTIES_Foreground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Foreground.
        /// </summary>
        public static string PROPERTIES_ForegroundNoteTool {
            get {
                return ResourceManager.GetString("PROPERTIES_ForegroundNoteTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Hidden.
        /// </summary>
        public static string PROPERTIES_Hidden {
            get {
                return ResourceManager.GetString("PROPERTIES_Hidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Image.
        /// </summary>
        public static string PROPERTIES_Image {
            get {
                return ResourceManager.GetString("PROPERTIES_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Link.
        /// </summary>
        public static string PROPERTIES_Link {
            get {
                return ResourceManager.GetString("PROPERTIES_Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Lock.
        /// </summary>
        public static string PROPERTIES_Lock {
            get {
                return ResourceManager.GetString("PROPERTIES_Lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Maximum.
        /// </summary>
        public static string PROPERTIES_Maximum {
            get {
                return ResourceManager.GetString("PROPERTIES_Maximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Meter Type.
        /// </summary>
        public static string PROPERTIES_MeterType {
            get {
                return ResourceManager.GetString("PROPERTIES_MeterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Minimum.
        /// </summary>
        public static string PROPERTIES_Minimum {
            get {
                return ResourceManager.GetString("PROPERTIES_Minimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Name.
        /// </summary>
        public static string PROPERTIES_Name {
            get {
                return ResourceManager.GetString("PROPERTIES_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Notes.
        /// </summary>
        public static string PROPERTIES_Notes {
            get {
                return ResourceManager.GetString("PROPERTIES_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Note.
        /// </summary>
        public static string PROPERTIES_NoteTool_Default {
            get {
                return ResourceManager.GetString("PROPERTIES_NoteTool_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Opacity.
        /// </summary>
        public static string PROPERTIES_Opacity {
            get {
                return ResourceManager.GetString("PROPERTIES_Opacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Orientation.
        /// </summary>
        public static string PROPERTIES_Orientation {
            get {
                return ResourceManager.GetString("PROPERTIES_Orientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Properties.
        /// </summary>
        public static string PROPERTIES_Properties {
            get {
                return ResourceManager.GetString("PROPERTIES_Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scene.
        /// </summary>
        public static string PROPERTIES_Scene {
            get {
                return ResourceManager.GetString("PROPERTIES_Scene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Show Delay.
        /// </summary>
        public static string PROPERTIES_ShowDelay {
            get {
                return ResourceManager.GetString("PROPERTIES_ShowDelay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Show Level Control.
        /// </summary>
        public static string PROPERTIES_ShowFader {
            get {
                return ResourceManager.GetString("PROPERTIES_ShowFader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Show Gain Control.
        /// </summary>
        public static string PROPERTIES_ShowGain {
            get {
                return ResourceManager.GetString("PROPERTIES_ShowGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Show Magnifier.
        /// </summary>
        public static string PROPERTIES_ShowMagnifier {
            get {
                return ResourceManager.GetString("PROPERTIES_ShowMagnifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Show Mute.
        /// </summary>
        public static string PROPERTIES_ShowMute {
            get {
                return ResourceManager.GetString("PROPERTIES_ShowMute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Text.
        /// </summary>
        public static string PROPERTIES_Text {
            get {
                return ResourceManager.GetString("PROPERTIES_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transparent.
        /// </summary>
        public static string PROPERTIES_Transparent {
            get {
                return ResourceManager.GetString("PROPERTIES_Transparent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unit.
        /// </summary>
        public static string PROPERTIES_Unit {
            get {
                return ResourceManager.GetString("PROPERTIES_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Advanced.
        /// </summary>
        public static string RIBBONGROUP_AdvancedGroupButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_AdvancedGroupButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Advanced.
        /// </summary>
        public static string RIBBONGROUP_AdvancedGroupToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_AdvancedGroupToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a All.
        /// </summary>
        public static string RIBBONGROUP_AllButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_AllButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Delay.
        /// </summary>
        public static string RIBBONGROUP_DelayButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_DelayButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Delay.
        /// </summary>
        public static string RIBBONGROUP_DelayButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_DelayButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Level.
        /// </summary>
        public static string RIBBONGROUP_FaderButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_FaderButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Level.
        /// </summary>
        public static string RIBBONGROUP_FaderButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_FaderButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Gain.
        /// </summary>
        public static string RIBBONGROUP_GainButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_GainButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Gain.
        /// </summary>
        public static string RIBBONGROUP_GainButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_GainButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Image.
        /// </summary>
        public static string RIBBONGROUP_ImageButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_ImageButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Image.
        /// </summary>
        public static string RIBBONGROUP_ImageButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_ImageButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a LED.
        /// </summary>
        public static string RIBBONGROUP_LedButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_LedButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a LED.
        /// </summary>
        public static string RIBBONGROUP_LedButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_LedButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Level.
        /// </summary>
        public static string RIBBONGROUP_LevelText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_LevelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Magnifier.
        /// </summary>
        public static string RIBBONGROUP_MagnifierButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_MagnifierButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Magnifier.
        /// </summary>
        public static string RIBBONGROUP_MagnifierButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_MagnifierButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mute.
        /// </summary>
        public static string RIBBONGROUP_MuteButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_MuteButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mute.
        /// </summary>
        public static string RIBBONGROUP_MuteButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_MuteButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a None.
        /// </summary>
        public static string RIBBONGROUP_NoneButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_NoneButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Note.
        /// </summary>
        public static string RIBBONGROUP_NoteButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_NoteButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Note.
        /// </summary>
        public static string RIBBONGROUP_NoteButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_NoteButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Polarity.
        /// </summary>
        public static string RIBBONGROUP_PolarityButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_PolarityButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Polarity.
        /// </summary>
        public static string RIBBONGROUP_PolarityButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_PolarityButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scene Recall.
        /// </summary>
        public static string RIBBONGROUP_SceneRecallButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_SceneRecallButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scene Recall.
        /// </summary>
        public static string RIBBONGROUP_SceneRecallButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_SceneRecallButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Meter.
        /// </summary>
        public static string RIBBONGROUP_VuMeterButtonText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_VuMeterButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Meter.
        /// </summary>
        public static string RIBBONGROUP_VuMeterButtonToolTip {
            get {
                return ResourceManager.GetString("RIBBONGROUP_VuMeterButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Zone.
        /// </summary>
        public static string RIBBONGROUP_ZoneText {
            get {
                return ResourceManager.GetString("RIBBONGROUP_ZoneText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a SP.
        /// </summary>
        public static string SP_Text {
            get {
                return ResourceManager.GetString("SP_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Test Tool.
        /// </summary>
        public static string TESTTOOL_TestTool {
            get {
                return ResourceManager.GetString("TESTTOOL_TestTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit Mode.
        /// </summary>
        public static string TOGGLEMODE_Edit {
            get {
                return ResourceManager.GetString("TOGGLEMODE_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Run Mode.
        /// </summary>
        public static string TOGGLEMODE_Run {
            get {
                return ResourceManager.GetString("TOGGLEMODE_Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a -- {0} --.
        /// </summary>
        public static string TOOLS_MessageFormat {
            get {
                return ResourceManager.GetString("TOOLS_MessageFormat", resourceCulture);
            }
        }
    }
}
