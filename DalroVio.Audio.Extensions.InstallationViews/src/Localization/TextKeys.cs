/*
 * Gathers the fixed strings that the installation views use, in a single static class with no
 * state and no methods. Each member is a read-only static property whose getter returns a string
 * literal, and regions group the members by the view whose name they carry. Callers need no setup
 * and no particular order of calls, because each access only evaluates a literal. Most properties
 * return a literal equal to their own name, so the name also shows the returned text. One
 * exception is ExportQRPdf, which returns "LABEL_ExportQRPdf", so a search for the property name
 * alone will not find its value.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Localization
{
    /// <summary>
    /// Members are expression-bodied properties, not const fields. C# inlines a const into every
    /// assembly that uses it, so a changed const value only reaches callers once they are
    /// recompiled, whereas a property value is read each time it is accessed. Because these are
    /// properties, they cannot appear where C# needs a compile-time constant, such as switch case
    /// labels, attribute arguments or default parameter values. Literals are interned, so repeated
    /// reads return the same string instance and allocate nothing.
    /// </summary>
    public static class TextKeys
    {
        #region // GENERAL

        /// <summary><b>Values: </b>"Shape"<br/></summary>
        public static string Shape => "Shape";

        /// <summary><b>Values: </b>"Tools"<br/></summary>
        public static string Tools => "Tools";
        
        /// <summary><b>Values: </b>"SystemDeployErrorControlNotConfigured"<br/></summary>
        public static string SystemDeployErrorControlNotConfigured => "SystemDeployErrorControlNotConfigured";

        #endregion
        #region // PAGE VIEW

        /// <summary><b>Values: </b>"QRExportFailedMsg"<br/></summary>
        public static string QRExportFailedMsg => "QRExportFailedMsg";

        #endregion
        #region // IMAGE VIEW

        /// <summary><b>Values: </b>"Image"<br/></summary>
        public static string Image => "Image";

        /// <summary><b>Values: </b>"App"<br/></summary>
        public static string App => "App";

        /// <summary><b>Values: </b>"NotebookIllustration"<br/></summary>
        public static string NotebookIllustration => "NotebookIllustration";

        /// <summary><b>Values: </b>"SmartphoneIllustration"<br/></summary>
        public static string SmartphoneIllustration => "SmartphoneIllustration";

        /// <summary><b>Values: </b>"BINDING_ZoomTo"<br/></summary>
        public static string BINDING_ZoomTo => "BINDING_ZoomTo";

        /// <summary><b>Values: </b>"Web"<br/></summary>
        public static string Web => "Web";

        /// <summary><b>Values: </b>"Extra"<br/></summary>
        public static string Extra => "Extra";

        #endregion
        #region // CANVAS CONTROL VIEW

        /// <summary><b>Values: </b>"ZoomToFit"<br/></summary>
        public static string ZoomToFit => "ZoomToFit";

        #endregion
        #region // ASSIGN ZONES COMMAND VIEW

        /// <summary><b>Values: </b>"Opacity"<br/></summary>
        public static string Opacity => "Opacity";
        /// <summary><b>Values: </b>"TEXT_MismatchedSelection"<br/></summary>
        public static string TEXT_MismatchedSelection => "TEXT_MismatchedSelection";
        /// <summary><b>Values: </b>"ViewportSize"<br/></summary>
        public static string ViewportSize => "ViewportSize";
        /// <summary><b>Values: </b>"AllPages"<br/></summary>
        public static string AllPages => "AllPages";
        /// <summary><b>Values: </b>"Background"<br/></summary>
        public static string Background => "Background";
        /// <summary><b>Values: </b>"TEXT_View"<br/></summary>
        public static string TEXT_View => "TEXT_View";
        
        #endregion
        #region // ASSIGN BACKGROUND IMAGE VIEW

        /// <summary><b>Values: </b>"BackgroundImg"<br/></summary>
        public static string BackgroundImg => "BackgroundImg";
        /// <summary><b>Values: </b>"LABEL_ExportQRPdf"<br/></summary>
        public static string ExportQRPdf => "LABEL_ExportQRPdf";

        #endregion
        #region // PAGE TOOL VIEW

        /// <summary><b>Values: </b>"ChangeImage"<br/></summary>
        public static string ChangeImage => "ChangeImage";
        
        /// <summary><b>Values: </b>"TEXT_Delete"<br/></summary>
        public static string TEXT_Delete => "TEXT_Delete";

        /// <summary><b>Values: </b>"TEXT_Rename"<br/></summary>
        public static string TEXT_Rename => "TEXT_Rename";
        
        /// <summary><b>Values: </b>"TEXT_Properties"<br/></summary>
        public static string TEXT_Properties => "TEXT_Properties";
        
        /// <summary><b>Values: </b>"TEXT_ViewFunctions"<br/></summary>
        public static string TEXT_ViewFunctions => "TEXT_ViewFunctions";
        
        /// <summary><b>Values: </b>"TEXT_NewView"<br/></summary>
        public static string TEXT_NewView => "TEXT_NewView";

        /// <summary><b>Values: </b>"TEXT_Duplicate"<br/></summary>
        public static string TEXT_Duplicate => "TEXT_Duplicate";

        /// <summary><b>Values: </b>"TEXT_OpenInBrowser"<br/></summary>
        public static string TEXT_OpenInBrowser => "TEXT_OpenInBrowser";

        /// <summary><b>Values: </b>"TEXT_CopyAddress"<br/></summary>
        public static string TEXT_CopyAddress => "TEXT_CopyAddress";

        /// <summary><b>Values: </b>"TEXT_Preview"<br/></summary>
        public static string TEXT_Preview => "TEXT_Preview";
        #endregion
        #region // ZONES TOOL VIEW

        /// <summary><b>Values: </b>"TEXT_Zones"<br/></summary>
        public static string TEXT_Zones => "TEXT_Zones";

        /// <summary><b>Values: </b>"TEXT_ChooseZones"<br/></summary>
        public static string TEXT_ChooseZones => "TEXT_ChooseZones";

        /// <summary><b>Values: </b>"TEXT_AssignZone"<br/></summary>
        public static string TEXT_AssignZone => "TEXT_AssignZone";

        /// <summary><b>Values: </b>"TEXT_Selected"<br/></summary>
        public static string TEXT_Selected => "TEXT_Selected";
        #endregion
        #region // ONOFF TOOL VIEW

        /// <summary><b>Values: </b>"TEXT_Scenes"<br/></summary>
        public static string TEXT_Scenes => "TEXT_Scenes";

        /// <summary><b>Values: </b>"TEXT_Power"<br/></summary>
        public static string TEXT_Power => "TEXT_Power";

        /// <summary><b>Values: </b>"TEXT_ViewSettings"<br/></summary>
        public static string TEXT_ViewSettings => "TEXT_ViewSettings";

        /// <summary><b>Values: </b>"TEXT_Private"<br/></summary>
        public static string TEXT_Private => "TEXT_Private";

        /// <summary><b>Values: </b>"TEXT_RequirePasscode"<br/></summary>
        public static string TEXT_RequirePasscode => "TEXT_RequirePasscode";
        #endregion
        #region // ZONE CONTROL VIEW

        /// <summary><b>Values: </b>"ZoneControls"<br/></summary>
        public static string ZoneControls => "ZoneControls";
        
        /// <summary><b>Values: </b>"Zone"<br/></summary>
        public static string Zone => "Zone";
        
        /// <summary><b>Values: </b>"SubZone"<br/></summary>
        public static string SubZone => "SubZone";
        
        /// <summary><b>Values: </b>"MultiZone"<br/></summary>
        public static string MultiZone => "MultiZone";
        
        /// <summary><b>Values: </b>"Source"<br/></summary>
        public static string Source => "Source";
        
        /// <summary><b>Values: </b>"Appearance"<br/></summary>
        public static string Appearance => "Appearance";
        
        /// <summary><b>Values: </b>"Small"<br/></summary>
        public static string Small => "Small";
        
        /// <summary><b>Values: </b>"Large"<br/></summary>
        public static string Large => "Large";
        
        /// <summary><b>Values: </b>"Orientation"<br/></summary>
        public static string Orientation => "Orientation";
        
        /// <summary><b>Values: </b>"Color"<br/></summary>
        public static string Color => "Color";
        
        /// <summary><b>Values: </b>"Sections"<br/></summary>
        public static string Sections => "Sections";
        
        /// <summary><b>Values: </b>"TextLabel"<br/></summary>
        public static string TextLabel => "TextLabel";
        
        /// <summary><b>Values: </b>"LevelAdjustment"<br/></summary>
        public static string LevelAdjustment => "LevelAdjustment";
        
        /// <summary><b>Values: </b>"Mute"<br/></summary>
        public static string Mute => "Mute";
        
        /// <summary><b>Values: </b>"AssignSubZone"<br/></summary>
        public static string AssignSubZone => "AssignSubZone";
        
        /// <summary><b>Values: </b>"AssignZoneMismatch"<br/></summary>
        public static string AssignSubZoneMismatch => "AssignZoneMismatch";
        
        /// <summary><b>Values: </b>"AssignZone"<br/></summary>
        public static string AssignZone => "AssignZone";
        
        /// <summary><b>Values: </b>"AssignZoneMismatch"<br/></summary>
        public static string AssignZoneMismatch => "AssignZoneMismatch";
        
        /// <summary><b>Values: </b>"SelectAllZones"<br/></summary>
        public static string SelectAllZones => "SelectAllZones";
        
        /// <summary><b>Values: </b>"ChangeSource"<br/></summary>
        public static string ChangeSource => "ChangeSource";
        
        /// <summary><b>Values: </b>"MuteZones"<br/></summary>
        public static string MuteZones => "MuteZones";
        
        /// <summary><b>Values: </b>"SourceSelection"<br/></summary>
        public static string SourceSelection => "SourceSelection";
        #endregion
        #region // SCENE CONTROL VIEW

        /// <summary><b>Values: </b>"SceneHeader"<br/></summary>
        public static string SceneHeader => "SceneHeader"; 
        
        /// <summary><b>Values: </b>"Modified"<br/></summary>
        public static string Modified => "Modified"; 
        
        /// <summary><b>Values: </b>"Scene"<br/></summary>
        public static string Scene => "Scene"; 
        #endregion
        #region // ONOFF CONTROL VIEW

        /// <summary><b>Values: </b>"OnOffHeader"<br/></summary>
        public static string OnOffHeader => "OnOffHeader"; 
        
        /// <summary><b>Values: </b>"TEXT_SystemOnOff"<br/></summary>
        public static string TEXT_SystemOnOff => "TEXT_SystemOnOff"; 

        #endregion
        #region // SPEAKER CONTROL VIEW

        /// <summary><b>Values: </b>"SpeakerControls"<br/></summary>
        public static string SpeakerControls => "SpeakerControls";

        /// <summary><b>Values: </b>"AssignSpeakerMismatch"<br/></summary>
        public static string AssignSpeakerMismatch => "AssignSpeakerMismatch";

        /// <summary><b>Values: </b>"AssignSpeaker"<br/></summary>
        public static string AssignSpeaker => "AssignSpeaker";

        /// <summary><b>Values: </b>"AssignSpeakersToViewTool"<br/></summary>
        public static string AssignSpeakersToViewTool => "AssignSpeakersToViewTool";

        /// <summary><b>Values: </b>"Speakers"<br/></summary>
        public static string Speakers => "Speakers";

        /// <summary><b>Values: </b>"ChangeAssignment"<br/></summary>
        public static string ChangeAssignment => "ChangeAssignment";

        /// <summary><b>Values: </b>"Assigned"<br/></summary>
        public static string Assigned => "Assigned";
        #endregion
        #region // CONTROLLER VIEW NAME

        /// <summary><b>Values: </b>"SpeakerController"<br/></summary>
        public static string SpeakerController => "SpeakerController"; 
        
        /// <summary><b>Values: </b>"ZoneController"<br/></summary>
        public static string ZoneController => "ZoneController"; 
        
        /// <summary><b>Values: </b>"SubZoneController"<br/></summary>
        public static string SubZoneController => "SubZoneController"; 
        
        /// <summary><b>Values: </b>"MultiZoneController"<br/></summary>
        public static string MultiZoneController => "MultiZoneController"; 
        
        /// <summary><b>Values: </b>"OnOffController"<br/></summary>
        public static string OnOffController => "OnOffController"; 
        
        /// <summary><b>Values: </b>"SceneController"<br/></summary>
        public static string SceneController => "SceneController"; 
        
        /// <summary><b>Values: </b>"SystemImage"<br/></summary>
        public static string SystemImage => "SystemImage"; 
        
        /// <summary><b>Values: </b>"ImageController"<br/></summary>
        public static string ImageController => "ImageController"; 
        
        /// <summary><b>Values: </b>"OpacityMismatch"<br/></summary>
        public static string OpacityMismatch => "OpacityMismatch"; 
        
        /// <summary><b>Values: </b>"ImageMismatch"<br/></summary>
        public static string ImageMismatch => "ImageMismatch";

        #endregion
        #region // PAGE ADD VIEW

        /// <summary><b>Values: </b>"ViewportInfo"<br/></summary>
        public static string ViewportInfo => "ViewportInfo"; 
        
        /// <summary><b>Values: </b>"AddPage"<br/></summary>
        public static string AddPage => "AddPage"; 
        
        /// <summary><b>Values: </b>"AddFolder"<br/></summary>
        public static string AddFolder => "AddFolder"; 

        #endregion
        #region // VIEW CONFIRMATION MESSAGE BOX

        /// <summary><b>Values: </b>"NoDataForFilter"<br/></summary>
        public static string NoDataForFilter => "NoDataForFilter"; 
        
        /// <summary><b>Values: </b>"YesDelete"<br/></summary>
        public static string YesDelete => "YesDelete"; 
        
        /// <summary><b>Values: </b>"NoKeepIt"<br/></summary>
        public static string NoKeepIt => "NoKeepIt"; 
        
        /// <summary><b>Values: </b>"DeleteItemConfirmMessage"<br/></summary>
        public static string DeleteItemConfirmMessage => "DeleteItemConfirmMessage"; 
        
        /// <summary><b>Values: </b>"DeleteItemHeader"<br/></summary>
        public static string DeleteItemHeader => "DeleteItemHeader";

        /// <summary><b>Values: </b>"CannotDeletePage"<br/></summary>
        public static string CannotDeletePage => "CannotDeletePage"; 

        #endregion
        #region // VIEW TOOLBAR RENAME DIALOG

        /// <summary><b>Values: </b>"Ok"<br/></summary>
        public static string Ok => "Ok"; 
        
        /// <summary><b>Values: </b>"PageName"<br/></summary>
        public static string PageName => "PageName"; 

        #endregion
        #region // SYSTEM VIEW


        /// <summary><b>Values: </b>"TabBar"<br/></summary>
        public static string TabBar => "TabBar"; 
        
        /// <summary><b>Values: </b>"Home"<br/></summary>
        public static string Home => "Home";

        #endregion
    }
}
