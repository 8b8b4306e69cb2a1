/*
 * Exposes localization keys for the installation views as static read-only properties. Each getter
 * builds its key on every access by passing a key name to the private getKey helper, which
 * resolves it through BaseTextKeys.GetKey against Helper.LocalizationSource. The key name is
 * usually the property's own name, taken with nameof. The class keeps no state of its own, and no
 * call order between its members is required.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Localization
{
    using DalroVio.Globalization;

    /// <summary>
    /// Declared abstract and holding only static members, so it is used through its type name
    /// rather than instantiated. Deriving from TextKeysArmoniaCommon lets accessible inherited
    /// static keys be reached through this type name as well.
    /// </summary>
    public abstract class TextKeysInstallationViews : Armonia.Common.Localization.TextKeysArmoniaCommon
    {            
        /// <summary>
        /// The key string comes from nameof, so renaming this property changes the key requested
        /// from the localization source. A rename therefore needs a matching key there. The same
        /// holds for every nameof-based property below.
        /// </summary>
        public static TextKey SystemDeployErrorControlNotConfigured { get { return getKey(nameof(SystemDeployErrorControlNotConfigured)); } }

        /// <summary>
        /// Nothing is cached here. Each read of a property such as this one calls getKey again and
        /// returns whatever BaseTextKeys.GetKey yields for that call.
        /// </summary>
        public static TextKey QRExportFailedMsg { get { return getKey(nameof(QRExportFailedMsg)); } }
        public static TextKey Shape { get { return getKey(nameof(Shape));  } }
        public static TextKey Tools { get { return getKey(nameof(Tools)); } }
        public static TextKey Image { get { return getKey(nameof(Image)); } }
        public static TextKey App { get { return getKey(nameof(App)); } }
        public static TextKey NotebookIllustration { get { return getKey(nameof(NotebookIllustration)); } }
        public static TextKey SmartphoneIllustration { get { return getKey(nameof(SmartphoneIllustration)); } }
        /// <summary>
        /// The prefix is part of the property name and so part of the looked-up key. This getter
        /// requests "BINDING_ZoomTo", not "ZoomTo".
        /// </summary>
        public static TextKey BINDING_ZoomTo { get { return getKey(nameof(BINDING_ZoomTo)); } }
        public static TextKey Web { get { return getKey(nameof(Web)); } }
        public static TextKey Extra { get { return getKey(nameof(Extra)); } }
        public static TextKey ZoomToFit { get { return getKey(nameof(ZoomToFit)); } }

        /// <summary>
        /// Prefixed names are passed whole. This getter asks for "TEXT_MismatchedSelection", so
        /// dropping the prefix from the property would ask for a different key.
        /// </summary>
        public static TextKey TEXT_MismatchedSelection { get { return getKey(nameof(TEXT_MismatchedSelection)); } }
        public static TextKey ViewportSize { get { return getKey(nameof(ViewportSize)); } }
        public static TextKey AllPages { get { return getKey(nameof(AllPages)); } }
        public static TextKey Background { get { return getKey(nameof(Background)); } }
        public static TextKey TEXT_View { get { return getKey(nameof(TEXT_View)); } }
        public static TextKey BackgroundImg { get { return getKey(nameof(BackgroundImg)); } }
        /// <summary>
        /// Unlike its neighbours, this getter passes a literal. The property can be renamed freely
        /// while the requested key stays "LABEL_ExportQRPdf". Editing the literal changes the
        /// lookup with no compile-time link to the property name.
        /// </summary>
        public static TextKey ExportQRPdf { get { return getKey("LABEL_ExportQRPdf"); } }
        public static TextKey ChangeImage { get { return getKey(nameof(ChangeImage)); } }
        public static TextKey TEXT_Rename { get { return getKey(nameof(TEXT_Rename)); } }
        public static TextKey TEXT_Properties { get { return getKey(nameof(TEXT_Properties)); } }
        public static TextKey TEXT_ViewFunctions { get { return getKey(nameof(TEXT_ViewFunctions)); } }
        public static TextKey TEXT_NewView { get { return getKey(nameof(TEXT_NewView)); } }
        public static TextKey TEXT_Duplicate { get { return getKey(nameof(TEXT_Duplicate)); } }
        public static TextKey TEXT_OpenInBrowser { get { return getKey(nameof(TEXT_OpenInBrowser)); } }
        public static TextKey TEXT_CopyAddress { get { return getKey(nameof(TEXT_CopyAddress)); } }
        public static TextKey TEXT_Preview { get { return getKey(nameof(TEXT_Preview)); } }
        public static TextKey TEXT_Zones { get { return getKey(nameof(TEXT_Zones)); } }
        public static TextKey TEXT_ChooseZones { get { return getKey(nameof(TEXT_ChooseZones)); } }
        public static TextKey TEXT_AssignZone { get { return getKey(nameof(TEXT_AssignZone)); } }
        public static TextKey TEXT_Selected { get { return getKey(nameof(TEXT_Selected)); } }
        public static TextKey TEXT_Scenes { get { return getKey(nameof(TEXT_Scenes)); } }
        public static TextKey TEXT_Power { get { return getKey(nameof(TEXT_Power)); } }
        public static TextKey TEXT_ViewSettings { get { return getKey(nameof(TEXT_ViewSettings)); } }
        public static TextKey TEXT_Private { get { return getKey(nameof(TEXT_Private)); } }
        public static TextKey TEXT_RequirePasscode { get { return getKey(nameof(TEXT_RequirePasscode)); } }
        /// <summary>
        /// nameof only checks that the C# symbol exists, not that the localization data holds the
        /// key. A property whose name has no entry in the source still compiles, and the result
        /// depends solely on what GetKey does for that name.
        /// </summary>
        public static TextKey ZoneControls { get { return getKey(nameof(ZoneControls)); } }
        public static TextKey Zone { get { return getKey(nameof(Zone)); } }
        public static TextKey SubZone { get { return getKey(nameof(SubZone)); } }
        public static TextKey MultiZone { get { return getKey(nameof(MultiZone)); } }
        public static TextKey Source { get { return getKey(nameof(Source)); } }
        public static TextKey Appearance { get { return getKey(nameof(Appearance)); } }
        public static TextKey Small { get { return getKey(nameof(Small)); } }
        public static TextKey Large { get { return getKey(nameof(Large)); } }
        public static TextKey Orientation { get { return getKey(nameof(Orientation)); } }
        public static TextKey Color { get { return getKey(nameof(Color)); } }
        public static TextKey Sections { get { return getKey(nameof(Sections)); } }
        public static TextKey TextLabel { get { return getKey(nameof(TextLabel)); } }
        public static TextKey LevelAdjustment { get { return getKey(nameof(LevelAdjustment)); } }
        public static TextKey Mute { get { return getKey(nameof(Mute)); } }
        public static TextKey AssignSubZone { get { return getKey(nameof(AssignSubZone)); } }
        public static TextKey AssignSubZoneMismatch { get { return getKey(nameof(AssignZoneMismatch)); } }
        public static TextKey AssignZone { get { return getKey(nameof(AssignZone)); } }
        public static TextKey AssignZoneMismatch { get { return getKey(nameof(AssignZoneMismatch)); } }
        public static TextKey SelectAllZones { get { return getKey(nameof(SelectAllZones)); } }
        public static TextKey ChangeSource { get { return getKey(nameof(ChangeSource)); } }
        public static TextKey MuteZones { get { return getKey(nameof(MuteZones)); } }
        public static TextKey SourceSelection { get { return getKey(nameof(SourceSelection)); } }            
        public static TextKey SceneHeader { get { return getKey(nameof(SceneHeader)); } }
        public static TextKey Modified { get { return getKey(nameof(Modified)); } }
        public static TextKey Scene { get { return getKey(nameof(Scene)); } }
        public static TextKey OnOffHeader { get { return getKey(nameof(OnOffHeader)); } }
        public static TextKey TEXT_SystemOnOff { get { return getKey(nameof(TEXT_SystemOnOff)); } }

        /// <summary>
        /// Adding a key follows the same one-line pattern. Declare a property whose name equals the
        /// resource key, or pass a literal when the two must differ.
        /// </summary>
        public static TextKey SpeakerControls { get { return getKey(nameof(SpeakerControls)); } }            
        public static TextKey AssignSpeakerMismatch { get { return getKey(nameof(AssignSpeakerMismatch)); } }
        public static TextKey AssignSpeaker { get { return getKey(nameof(AssignSpeaker)); } }
        public static TextKey AssignSpeakersToViewTool { get { return getKey(nameof(AssignSpeakersToViewTool)); } }
        public static TextKey Speakers { get { return getKey(nameof(Speakers)); } }
        public static TextKey ChangeAssignment { get { return getKey(nameof(ChangeAssignment)); } }
        public static TextKey Assigned { get { return getKey(nameof(Assigned)); } }

        /// <summary>
        /// Similar names such as Zone, ZoneControls and ZoneController are separate keys, because
        /// the full property name is what gets looked up.
        /// </summary>
        public static TextKey SpeakerController { get { return getKey(nameof(SpeakerController)); } }
        public static TextKey ZoneController { get { return getKey(nameof(ZoneController)); } }
        public static TextKey SubZoneController { get { return getKey(nameof(SubZoneController)); } }
        public static TextKey MultiZoneController { get { return getKey(nameof(MultiZoneController)); } }
        public static TextKey OnOffController { get { return getKey(nameof(OnOffController)); } }
        public static TextKey SceneController { get { return getKey(nameof(SceneController)); } }
        public static TextKey SystemImage { get { return getKey(nameof(SystemImage)); } }
        public static TextKey ImageController { get { return getKey(nameof(ImageController)); } }
        public static TextKey OpacityMismatch { get { return getKey(nameof(OpacityMismatch)); } }
        public static TextKey ImageMismatch { get { return getKey(nameof(ImageMismatch)); } }
        public static TextKey ViewportInfo { get { return getKey(nameof(ViewportInfo)); } }

        /// <summary>
        /// These getters, like all others in this class, return a TextKey rather than a string, so
        /// callers receive whatever GetKey builds for the name.
        /// </summary>
        public static TextKey AddPage { get { return getKey(nameof(AddPage)); } }
        public static TextKey AddFolder { get { return getKey(nameof(AddFolder)); } }
        public static TextKey NoDataForFilter { get { return getKey(nameof(NoDataForFilter)); } }
        public static TextKey YesDelete { get { return getKey(nameof(YesDelete)); } }
        public static TextKey NoKeepIt { get { return getKey(nameof(NoKeepIt)); } }
        public static TextKey DeleteItemConfirmMessage { get { return getKey(nameof(DeleteItemConfirmMessage)); } }
        public static TextKey DeleteItemHeader { get { return getKey(nameof(DeleteItemHeader)); } }
        public static TextKey CannotDeletePage { get { return getKey(nameof(CannotDeletePage)); } }
        public static TextKey PageName { get { return getKey(nameof(PageName)); } }

        public static TextKey TabBar { get { return getKey(nameof(TabBar)); } }
        public static TextKey Home { get { return getKey(nameof(Home)); } }

        /// <summary>
        /// Single point through which every property in this class resolves its key. Changing the
        /// source or the lookup for the whole class means changing only this method. Being private,
        /// it cannot be called from derived classes, which need their own helper.
        /// </summary>
        private static TextKey getKey(string keyName)
        {
            // The key name is passed unchanged, with no prefix or case conversion, together with
            // Helper.LocalizationSource. What happens for an unknown name is decided entirely by
            // BaseTextKeys.GetKey.
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }
    }
}
