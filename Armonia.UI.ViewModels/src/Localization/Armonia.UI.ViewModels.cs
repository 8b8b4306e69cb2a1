/*
 * Supplies localized text for the view models and defines the licence-acceptance dialog that uses
 * it. Helper creates one static LocalizationSource for this assembly. TextKeysArmoniaVm turns
 * readable property names into key strings and passes each one, with that source, to
 * BaseTextKeys.GetKey to get a TextKey. LocalizationTable is a separate generated path: it reads
 * many of the same key strings as plain strings through a lazily created ResourceManager and an
 * optional static Culture override. AcceptNewLicenseBox is built through an MEF-exported factory
 * and takes its caption from one of those TextKeys. It records Cancel or Confirm in m_result
 * before closing, so the caller can read Result afterwards.
 */
namespace Armonia.UI.ViewModels.Localization
{
    /// <summary>
    /// Static holder for the assembly's single LocalizationSource. The type initializer builds the
    /// field on first use of Helper. Every reader of LocalizationSource, including each getKey call
    /// in TextKeysArmoniaVm, then gets the same instance for the life of the application domain.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The source is named after this assembly and the base name "LocalizationTable". These
        /// must match the embedded resource that LocalizationTable loads, or keys will not resolve.
        /// </summary>
        private static readonly DalroVio.Globalization.LocalizationSource m_LocalizationSource = new DalroVio.Globalization.LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
        /// <summary>
        /// There is only a getter, so the source cannot be replaced after initialization, and keys
        /// created early and late refer to the same object. If building the source throws in the
        /// type initializer, Helper becomes unusable and every later access throws
        /// TypeInitializationException.
        /// </summary>
        public static DalroVio.Globalization.LocalizationSource LocalizationSource
        {
            get { return m_LocalizationSource; }
        }
    }
    /// <summary>
    /// Generated, strongly typed access to the LocalizationTable resources. Each string property
    /// passes its own name as the key to the shared ResourceManager, together with resourceCulture.
    /// The text returned therefore depends on the static Culture at the moment of the read. All
    /// members are static, so no instance is needed to read any string.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LocalizationTable
    {
        /// <summary>
        /// Cached manager shared by every string property. It starts null, is filled by the first
        /// read of ResourceManager, and is reused for the rest of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// While this is null, ResourceManager uses the thread's current UI culture for every
        /// lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// The constructor does nothing, and creating an instance has no effect on any lookup.
        /// </summary>
        internal LocalizationTable()
        {
        }
        /// <summary>
        /// Entry point for every lookup in this class. It is marked Advanced so editors that filter
        /// advanced members hide it from completion lists. Code can still call it directly, for
        /// example to use GetObject or GetStream on the same table.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation with no lock. Two threads may each build a manager, which is
                // harmless because both point to the same resources.
                if ((resourceMan == null))
                {
                    // The base name is namespace plus class. Renaming or moving the .resx without
                    // changing this string makes every lookup fail.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Armonia.UI.ViewModels.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    // After this store, later reads skip construction and reuse the manager.
                    // Construction does not open the resources. ResourceManager loads each
                    // culture's resource set the first time GetString asks for it, and caches it.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// This is a process-wide override. Setting it affects every later string read from this
        /// class on any thread, because resourceCulture is static. Strings that callers have
        /// already read are not changed. Assigning null restores the default described on
        /// resourceCulture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Every string property here follows this one pattern. With Culture set to fr-CA, for
        /// example, GetString tries fr-CA, then fr, then the neutral resources in the main
        /// assembly, and returns the first entry it finds for the key.
        /// </summary>
        internal static string ABOUTBOX_ArmoniaInfos
        {
            get
            {
                // GetString returns null when the key is not in any resource set for the culture.
                return ResourceManager.GetString("ABOUTBOX_ArmoniaInfos", resourceCulture);
            }
        }
        internal static string AmplifiersDistributed
        {
            get
            {
                return ResourceManager.GetString("AmplifiersDistributed", resourceCulture);
            }
        }
        /// <summary>
        /// This key keeps underscores between its words, unlike most keys here, and the generated
        /// property name copies them one for one. Both the key and the name must stay exactly as
        /// written.
        /// </summary>
        internal static string AUTOUPDATE_Armonia_Is_Now_Available_You_Have
        {
            get
            {
                return ResourceManager.GetString("AUTOUPDATE_Armonia_Is_Now_Available_You_Have", resourceCulture);
            }
        }
        internal static string AUTOUPDATE_NewVersionAvailableTitle
        {
            get
            {
                return ResourceManager.GetString("AUTOUPDATE_NewVersionAvailableTitle", resourceCulture);
            }
        }
        internal static string ClearRecentList
        {
            get
            {
                return ResourceManager.GetString("ClearRecentList", resourceCulture);
            }
        }
        internal static string ExceptionBox_UserAutoreport
        {
            get
            {
                return ResourceManager.GetString("ExceptionBox_UserAutoreport", resourceCulture);
            }
        }
        /// <summary>
        /// FORMAT_ entries come back as stored text. GetString fills in no placeholders, so any
        /// values the message needs are left for the caller to insert.
        /// </summary>
        internal static string FORMAT_FirmwareErrorDetailsTooNew
        {
            get
            {
                return ResourceManager.GetString("FORMAT_FirmwareErrorDetailsTooNew", resourceCulture);
            }
        }
        internal static string FORMAT_FirmwareErrorDetailsTooOld
        {
            get
            {
                return ResourceManager.GetString("FORMAT_FirmwareErrorDetailsTooOld", resourceCulture);
            }
        }
        internal static string FORMAT_FirmwareSuggestionDetailsTooNew
        {
            get
            {
                return ResourceManager.GetString("FORMAT_FirmwareSuggestionDetailsTooNew", resourceCulture);
            }
        }
        internal static string FORMAT_FirmwareSuggestionDetailsTooOld
        {
            get
            {
                return ResourceManager.GetString("FORMAT_FirmwareSuggestionDetailsTooOld", resourceCulture);
            }
        }
        internal static string LICENSE_titleLabel
        {
            get
            {
                return ResourceManager.GetString("LICENSE_titleLabel", resourceCulture);
            }
        }
        internal static string MESSAGE_ExitArmoniaNoSave
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ExitArmoniaNoSave", resourceCulture);
            }
        }
        internal static string MESSAGEBOX_SendException
        {
            get
            {
                return ResourceManager.GetString("MESSAGEBOX_SendException", resourceCulture);
            }
        }
        internal static string MESSAGEBOX_SendMailSuccess
        {
            get
            {
                return ResourceManager.GetString("MESSAGEBOX_SendMailSuccess", resourceCulture);
            }
        }
        /// <summary>
        /// Privomex appears in two keys: MSG_AccessManagerApplyWrongPrivomex here and
        /// MSG_MsgAccessManagerApplyAskPrivomex below. They are separate entries despite their
        /// similar names.
        /// </summary>
        internal static string MSG_AccessManagerApplyWrongPrivomex
        {
            get
            {
                return ResourceManager.GetString("MSG_AccessManagerApplyWrongPrivomex", resourceCulture);
            }
        }
        internal static string MSG_CustomFirLoadFailedByCantLoadSelectedFiles
        {
            get
            {
                return ResourceManager.GetString("MSG_CustomFirLoadFailedByCantLoadSelectedFiles", resourceCulture);
            }
        }
        internal static string MSG_CustomFirLoadFailedByIncompatibleSelection
        {
            get
            {
                return ResourceManager.GetString("MSG_CustomFirLoadFailedByIncompatibleSelection", resourceCulture);
            }
        }
        internal static string MSG_DeviceCannotBeAdded
        {
            get
            {
                return ResourceManager.GetString("MSG_DeviceCannotBeAdded", resourceCulture);
            }
        }
        internal static string MSG_ErrorsWhileAddingSpeakerMates
        {
            get
            {
                return ResourceManager.GetString("MSG_ErrorsWhileAddingSpeakerMates", resourceCulture);
            }
        }
        /// <summary>
        /// This message is read like every other entry, through resourceCulture. When Culture has
        /// been set, it comes out in that culture rather than in the thread's current UI culture.
        /// </summary>
        internal static string MSG_LanguageChanged
        {
            get
            {
                return ResourceManager.GetString("MSG_LanguageChanged", resourceCulture);
            }
        }
        internal static string MSG_MaxGroupsNumberError
        {
            get
            {
                return ResourceManager.GetString("MSG_MaxGroupsNumberError", resourceCulture);
            }
        }
        /// <summary>
        /// The key spells Verso, as does TOOLTIP_OnlyOneVersoCanBeAdded. The spelling has to match
        /// the resource entry exactly, or the lookup finds nothing.
        /// </summary>
        internal static string MSG_MaxVersoNumberReached
        {
            get
            {
                return ResourceManager.GetString("MSG_MaxVersoNumberReached", resourceCulture);
            }
        }
        internal static string MSG_MsgAccessManagerApplyAskPrivomex
        {
            get
            {
                return ResourceManager.GetString("MSG_MsgAccessManagerApplyAskPrivomex", resourceCulture);
            }
        }
        internal static string MSG_NoActiveNetworks
        {
            get
            {
                return ResourceManager.GetString("MSG_NoActiveNetworks", resourceCulture);
            }
        }
        internal static string MSG_UserError
        {
            get
            {
                return ResourceManager.GetString("MSG_UserError", resourceCulture);
            }
        }
        internal static string MSG_UserExists
        {
            get
            {
                return ResourceManager.GetString("MSG_UserExists", resourceCulture);
            }
        }
        internal static string MSG_UserNullError
        {
            get
            {
                return ResourceManager.GetString("MSG_UserNullError", resourceCulture);
            }
        }
        internal static string MSG_UserPasswordCheckError
        {
            get
            {
                return ResourceManager.GetString("MSG_UserPasswordCheckError", resourceCulture);
            }
        }
        internal static string MSG_UserRemoveError
        {
            get
            {
                return ResourceManager.GetString("MSG_UserRemoveError", resourceCulture);
            }
        }
        internal static string MSG_UserRemoveQuestion
        {
            get
            {
                return ResourceManager.GetString("MSG_UserRemoveQuestion", resourceCulture);
            }
        }
        internal static string RecentTemplate_AddToCurrent
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_AddToCurrent", resourceCulture);
            }
        }
        internal static string RecentTemplate_Browse
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_Browse", resourceCulture);
            }
        }
        internal static string RecentTemplate_Close
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_Close", resourceCulture);
            }
        }
        internal static string RecentTemplate_ImportTemplates
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_ImportTemplates", resourceCulture);
            }
        }
        internal static string RecentTemplate_OpenAsNew
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_OpenAsNew", resourceCulture);
            }
        }
        internal static string RecentTemplate_Start
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_Start", resourceCulture);
            }
        }
        internal static string RecentTemplate_Templates
        {
            get
            {
                return ResourceManager.GetString("RecentTemplate_Templates", resourceCulture);
            }
        }
        internal static string RemoveFromRecent
        {
            get
            {
                return ResourceManager.GetString("RemoveFromRecent", resourceCulture);
            }
        }
        internal static string ShowInExplorer
        {
            get
            {
                return ResourceManager.GetString("ShowInExplorer", resourceCulture);
            }
        }
        /// <summary>
        /// SPLASH_Copyright__3 and SPLASH_Copyright__3_SAMEDATE are two separate keys. This class
        /// only exposes both, and choosing between them is left to the caller.
        /// </summary>
        internal static string SPLASH_Copyright__3
        {
            get
            {
                return ResourceManager.GetString("SPLASH_Copyright__3", resourceCulture);
            }
        }
        internal static string SPLASH_Copyright__3_SAMEDATE
        {
            get
            {
                return ResourceManager.GetString("SPLASH_Copyright__3_SAMEDATE", resourceCulture);
            }
        }
        internal static string SPLASH_Description
        {
            get
            {
                return ResourceManager.GetString("SPLASH_Description", resourceCulture);
            }
        }
        internal static string SPLASH_ProAudioSuite
        {
            get
            {
                return ResourceManager.GetString("SPLASH_ProAudioSuite", resourceCulture);
            }
        }
        internal static string SPLASH_Revision__1
        {
            get
            {
                return ResourceManager.GetString("SPLASH_Revision__1", resourceCulture);
            }
        }
        internal static string SPLASH_Version__1
        {
            get
            {
                return ResourceManager.GetString("SPLASH_Version__1", resourceCulture);
            }
        }
        internal static string TEXT_ArrayGroup
        {
            get
            {
                return ResourceManager.GetString("TEXT_ArrayGroup", resourceCulture);
            }
        }
        /// <summary>
        /// This entry is returned as stored, like the FORMAT_ entries, so any placeholders in it
        /// are left for the caller to fill.
        /// </summary>
        internal static string TEXT_ErrorApplyingNetworkConfigFormat
        {
            get
            {
                return ResourceManager.GetString("TEXT_ErrorApplyingNetworkConfigFormat", resourceCulture);
            }
        }
        internal static string TEXT_SuggestedPresetsDisclaimer
        {
            get
            {
                return ResourceManager.GetString("TEXT_SuggestedPresetsDisclaimer", resourceCulture);
            }
        }
        internal static string ThisPc
        {
            get
            {
                return ResourceManager.GetString("ThisPc", resourceCulture);
            }
        }
        internal static string TITLE_DeprecatedFunction
        {
            get
            {
                return ResourceManager.GetString("TITLE_DeprecatedFunction", resourceCulture);
            }
        }
        internal static string TITLE_FirmwareErrorTooNew
        {
            get
            {
                return ResourceManager.GetString("TITLE_FirmwareErrorTooNew", resourceCulture);
            }
        }
        internal static string TITLE_FirmwareErrorTooOld
        {
            get
            {
                return ResourceManager.GetString("TITLE_FirmwareErrorTooOld", resourceCulture);
            }
        }
        internal static string TITLE_FirmwareNotSupported
        {
            get
            {
                return ResourceManager.GetString("TITLE_FirmwareNotSupported", resourceCulture);
            }
        }
        internal static string TITLE_FirmwareSuggestionTooNew
        {
            get
            {
                return ResourceManager.GetString("TITLE_FirmwareSuggestionTooNew", resourceCulture);
            }
        }
        internal static string TITLE_FirmwareSuggestionTooOld
        {
            get
            {
                return ResourceManager.GetString("TITLE_FirmwareSuggestionTooOld", resourceCulture);
            }
        }
        internal static string TITLE_GiveNameToNewVersion
        {
            get
            {
                return ResourceManager.GetString("TITLE_GiveNameToNewVersion", resourceCulture);
            }
        }
        internal static string TITLE_MaxNamedVersionReached
        {
            get
            {
                return ResourceManager.GetString("TITLE_MaxNamedVersionReached", resourceCulture);
            }
        }
        internal static string TITLE_NoActiveNetworks
        {
            get
            {
                return ResourceManager.GetString("TITLE_NoActiveNetworks", resourceCulture);
            }
        }
        /// <summary>
        /// The _s0 suffix is part of both the key and the generated property name, because every
        /// property here is named exactly after its key.
        /// </summary>
        internal static string TITLE_ProjectExistWarning_s0
        {
            get
            {
                return ResourceManager.GetString("TITLE_ProjectExistWarning_s0", resourceCulture);
            }
        }
        internal static string TITLE_RenamingVersion
        {
            get
            {
                return ResourceManager.GetString("TITLE_RenamingVersion", resourceCulture);
            }
        }
        internal static string TITLE_SelectVersionToRestore
        {
            get
            {
                return ResourceManager.GetString("TITLE_SelectVersionToRestore", resourceCulture);
            }
        }
        internal static string TITLE_SuggestedPresets
        {
            get
            {
                return ResourceManager.GetString("TITLE_SuggestedPresets", resourceCulture);
            }
        }
        internal static string TITLE_VersionRestored
        {
            get
            {
                return ResourceManager.GetString("TITLE_VersionRestored", resourceCulture);
            }
        }
        internal static string TOOLTIP_OnlyOneVersoCanBeAdded
        {
            get
            {
                return ResourceManager.GetString("TOOLTIP_OnlyOneVersoCanBeAdded", resourceCulture);
            }
        }
        internal static string UnknownHost
        {
            get
            {
                // This is the last generated lookup. Adding or renaming an entry means
                // regenerating this class so that a property with the exact key name exists. A
                // mistyped key string in a getter still compiles and only shows up as a failed
                // lookup at run time.
                return ResourceManager.GetString("UnknownHost", resourceCulture);
            }
        }
    }
    /// <summary>
    /// Maps readable property names to resource key strings. The property name and the key often
    /// differ, as in ProjectExistWarning for TITLE_ProjectExistWarning_s0. Only the string has to
    /// match the resource entry exactly.
    /// </summary>
    public abstract class TextKeysArmoniaVm : Armonia.Common.Localization.TextKeysArmoniaCommon
    {
        /// <summary>
        /// Each property calls getKey on every read. The class stores no TextKey, so two reads make
        /// two GetKey calls. The class is abstract and has only static members, so it is used
        /// through its type name. Static members inherited from TextKeysArmoniaCommon can also be
        /// reached through that same name.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey ErrorsWhileAddingSpeakerMates
        {
            get { return getKey("MSG_ErrorsWhileAddingSpeakerMates"); }
        }
        public static global::DalroVio.Globalization.TextKey ArrayGroup
        {
            get { return getKey("TEXT_ArrayGroup"); }
        }
        public static global::DalroVio.Globalization.TextKey SuggestedPresets
        {
            get { return getKey("TITLE_SuggestedPresets"); }
        }
        public static global::DalroVio.Globalization.TextKey SuggestedPresetsDisclaimer
        {
            get { return getKey("TEXT_SuggestedPresetsDisclaimer"); }
        }
        public static global::DalroVio.Globalization.TextKey DeviceCannotBeAdded
        {
            get { return getKey("MSG_DeviceCannotBeAdded"); }
        }
        public static global::DalroVio.Globalization.TextKey MaxVersoNumberReached
        {
            get { return getKey("MSG_MaxVersoNumberReached"); }
        }
        /// <summary>
        /// The two CustomFir keys differ only after LoadFailedBy. Keeping each property's suffix
        /// identical to its key's suffix guards against swapping the two messages.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey CustomFirLoadFailedByIncompatibleSelection
        {
            get { return getKey("MSG_CustomFirLoadFailedByIncompatibleSelection"); }
        }
        public static global::DalroVio.Globalization.TextKey CustomFirLoadFailedByCantLoadSelectedFiles
        {
            get { return getKey("MSG_CustomFirLoadFailedByCantLoadSelectedFiles"); }
        }
        public static global::DalroVio.Globalization.TextKey ProjectExistWarning
        {
            // The key keeps its _s0 suffix even though the property name drops it.
            get { return getKey("TITLE_ProjectExistWarning_s0"); }
        }
        public static global::DalroVio.Globalization.TextKey RenamingVersion
        {
            get { return getKey("TITLE_RenamingVersion"); }
        }
        public static global::DalroVio.Globalization.TextKey OnlyOneVersoCanBeAdded
        {
            get { return getKey("TOOLTIP_OnlyOneVersoCanBeAdded"); }
        }
        /// <summary>
        /// From here through XOverNoCompatibleSpeakers, LocalizationTable exposes no string
        /// property for these keys. The TextKeys below are therefore the typed way to reach them
        /// here.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey SelectXOverToContinue
        {
            get { return getKey("TOOLTIP_SelectXOverToContinue"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverMatch
        {
            get { return getKey("TEXT_XOverMatch"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverSelect
        {
            get { return getKey("TEXT_XOverSelect"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverCurrentlySelected
        {
            get { return getKey("TEXT_XOverCurrentlySelected"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverClearSelection
        {
            get { return getKey("TEXT_XOverClearSelection"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverChangeSelection
        {
            get { return getKey("TEXT_XOverChangeSelection"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverSearchPlaceholder
        {
            get { return getKey("TEXT_XOverSearchPlaceholder"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverConfirm
        {
            get { return getKey("TEXT_XOverConfirm"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverChooseFrequencyBasedOn
        {
            get { return getKey("TEXT_XOverChooseFrequencyBasedOn"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverKnownSpeaker
        {
            get { return getKey("TEXT_XOverKnownSpeaker"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverArbitraryFrequency
        {
            get { return getKey("TEXT_XOverArbitraryFrequency"); }
        }
        public static global::DalroVio.Globalization.TextKey XOverLowPassFrequency
        {
            get { return getKey("TEXT_XOverLowPassFrequency"); }
        }
        /// <summary>
        /// The prefix changes to TOOLTIP_ here, while the neighbouring XOver keys use TEXT_. The
        /// prefix is part of the key string and has to stay as written.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey XOverNoCompatibleSpeakers
        {
            get { return getKey("TOOLTIP_XOverNoCompatibleSpeakers"); }
        }
        /// <summary>
        /// The version properties drop the TITLE_ prefix from their names, so VersionRestored reads
        /// TITLE_VersionRestored.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey VersionRestored
        {
            get { return getKey("TITLE_VersionRestored"); }
        }
        public static global::DalroVio.Globalization.TextKey SelectVersionToRestore
        {
            get { return getKey("TITLE_SelectVersionToRestore"); }
        }
        public static global::DalroVio.Globalization.TextKey GiveNameToNewVersion
        {
            get { return getKey("TITLE_GiveNameToNewVersion"); }
        }
        public static global::DalroVio.Globalization.TextKey MaxNamedVersionReached
        {
            get { return getKey("TITLE_MaxNamedVersionReached"); }
        }
        /// <summary>
        /// The property and the key differ in two ways. The name ends in Msg, and the key starts
        /// with MESSAGE_ rather than the MSG_ prefix used elsewhere.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey ExitArmoniaNoSaveMsg
        {
            get { return getKey("MESSAGE_ExitArmoniaNoSave"); }
        }
        /// <summary>
        /// The double underscore and trailing digit in SPLASH_Version__1 belong to the key and must
        /// be copied exactly. The splash properties add a WindowSplash prefix that their keys lack.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey WindowSplashVersionFormat
        {
            get { return getKey("SPLASH_Version__1"); }
        }
        public static global::DalroVio.Globalization.TextKey WindowSplashRevisionFormat
        {
            get { return getKey("SPLASH_Revision__1"); }
        }
        public static global::DalroVio.Globalization.TextKey WindowSplash_ProAudioSuite
        {
            get { return getKey("SPLASH_ProAudioSuite"); }
        }
        public static global::DalroVio.Globalization.TextKey WindowSplashDescription
        {
            get { return getKey("SPLASH_Description"); }
        }
        public static global::DalroVio.Globalization.TextKey WindowSplashCopyrightSameDateFormat
        {
            get { return getKey("SPLASH_Copyright__3_SAMEDATE"); }
        }
        public static global::DalroVio.Globalization.TextKey WindowSplashCopyrightFormat
        {
            get { return getKey("SPLASH_Copyright__3"); }
        }
        /// <summary>
        /// The firmware keys come in TooOld and TooNew pairs, for both titles and details. Property
        /// names move Title after the error or suggestion word, so FirmwareErrorTitleTooOld reads
        /// TITLE_FirmwareErrorTooOld. Swapping Old and New in a key shows the opposite message
        /// without any error.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey FirmwareNotSupportedTitle
        {
            get { return getKey("TITLE_FirmwareNotSupported"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareErrorDetailsTooOld
        {
            get { return getKey("FORMAT_FirmwareErrorDetailsTooOld"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareErrorDetailsTooNew
        {
            get { return getKey("FORMAT_FirmwareErrorDetailsTooNew"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareSuggestionDetailsTooNew
        {
            get { return getKey("FORMAT_FirmwareSuggestionDetailsTooNew"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareSuggestionDetailsTooOld
        {
            get { return getKey("FORMAT_FirmwareSuggestionDetailsTooOld"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareSuggestionTitleTooNew
        {
            get { return getKey("TITLE_FirmwareSuggestionTooNew"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareSuggestionTitleTooOld
        {
            get { return getKey("TITLE_FirmwareSuggestionTooOld"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareErrorTitleTooOld
        {
            get { return getKey("TITLE_FirmwareErrorTooOld"); }
        }
        public static global::DalroVio.Globalization.TextKey FirmwareErrorTitleTooNew
        {
            get { return getKey("TITLE_FirmwareErrorTooNew"); }
        }
        /// <summary>
        /// MESSAGEBOX_ is a different prefix from MESSAGE_ and MSG_. All three occur in this class,
        /// and they are not interchangeable in a key string.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey SendException
        {
            get { return getKey("MESSAGEBOX_SendException"); }
        }
        public static global::DalroVio.Globalization.TextKey SendMailSuccess
        {
            get { return getKey("MESSAGEBOX_SendMailSuccess"); }
        }
        /// <summary>
        /// MsgUserExist is singular, while its key MSG_UserExists is plural, so a search by either
        /// spelling finds only one of them.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey MsgUserExist
        {
            get { return getKey("MSG_UserExists"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgUserNullError
        {
            get { return getKey("MSG_UserNullError"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgUserError
        {
            get { return getKey("MSG_UserError"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgUserPasswordCheckError
        {
            get { return getKey("MSG_UserPasswordCheckError"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgUserRemoveQuestion
        {
            get { return getKey("MSG_UserRemoveQuestion"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgUserRemoveError
        {
            get { return getKey("MSG_UserRemoveError"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgAccessManagerApplyWrongPrivomex
        {
            get { return getKey("MSG_AccessManagerApplyWrongPrivomex"); }
        }
        public static global::DalroVio.Globalization.TextKey MsgAccessManagerApplyAskPrivomex
        {
            // The key string repeats "Msg" ("MSG_MsgAccessManager..."). It must be kept exactly as
            // written to match the resource entry.
            get { return getKey("MSG_MsgAccessManagerApplyAskPrivomex"); }
        }
        public static global::DalroVio.Globalization.TextKey NoActiveNetworks
        {
            get { return getKey("MSG_NoActiveNetworks"); }
        }
        public static global::DalroVio.Globalization.TextKey NoActiveNetworksQuestion
        {
            // The property is named as a question but reads the TITLE_ key, not the MSG_ one.
            get { return getKey("TITLE_NoActiveNetworks"); }
        }
        /// <summary>
        /// This is an abbreviated name for MSG_MaxGroupsNumberError. The property uses singular
        /// Group and shortened Num, while the key uses plural Groups and spells out Number.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey MsgMaxGroupNumError
        {
            get { return getKey("MSG_MaxGroupsNumberError"); }
        }
        /// <summary>
        /// This key supplies the caption of AcceptNewLicenseBox. The key keeps the lower-case t of
        /// titleLabel. LocalizationTable's ResourceManager never sets IgnoreCase, so it compares
        /// keys case-sensitively, and LICENSE_TitleLabel would not match there.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey LicenseTitleLabel
        {
            get { return getKey("LICENSE_titleLabel"); }
        }
        public static global::DalroVio.Globalization.TextKey DeprecatedFunction
        {
            get { return getKey("TITLE_DeprecatedFunction"); }
        }
        /// <summary>
        /// The property name adds Message at the end, while the key carries MSG_ as a prefix
        /// instead.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey LanguageChangedMessage
        {
            get { return getKey("MSG_LanguageChanged"); }
        }
        public static global::DalroVio.Globalization.TextKey ArmoniaIsNowAvailableYouHave
        {
            get { return getKey("AUTOUPDATE_Armonia_Is_Now_Available_You_Have"); }
        }
        public static global::DalroVio.Globalization.TextKey NewVersionAvailableTitle
        {
            get { return getKey("AUTOUPDATE_NewVersionAvailableTitle"); }
        }
        /// <summary>
        /// The property writes AboutBox in mixed case, while the key uses ABOUTBOX. Only the casing
        /// of the key string matters to the lookup.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey AboutBox_ArmoniaInfos
        {
            get { return getKey("ABOUTBOX_ArmoniaInfos"); }
        }
        /// <summary>
        /// From here to AmplifiersDistributed, each property name repeats its key string exactly.
        /// This makes these entries easy to check against the matching LocalizationTable
        /// properties.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey RecentTemplate_Start
        {
            get { return getKey("RecentTemplate_Start"); }
        }
        public static global::DalroVio.Globalization.TextKey RecentTemplate_Templates
        {
            get { return getKey("RecentTemplate_Templates"); }
        }
        public static global::DalroVio.Globalization.TextKey RecentTemplate_Browse
        {
            get { return getKey("RecentTemplate_Browse"); }
        }
        public static global::DalroVio.Globalization.TextKey RecentTemplate_ImportTemplates
        {
            get { return getKey("RecentTemplate_ImportTemplates"); }
        }
        public static global::DalroVio.Globalization.TextKey RecentTemplate_AddToCurrent
        {
            get { return getKey("RecentTemplate_AddToCurrent"); }
        }
        public static global::DalroVio.Globalization.TextKey RecentTemplate_OpenAsNew
        {
            get { return getKey("RecentTemplate_OpenAsNew"); }
        }
        public static global::DalroVio.Globalization.TextKey RecentTemplate_Close
        {
            get { return getKey("RecentTemplate_Close"); }
        }
        public static global::DalroVio.Globalization.TextKey ExceptionBox_UserAutoreport
        {
            get { return getKey("ExceptionBox_UserAutoreport"); }
        }
        public static global::DalroVio.Globalization.TextKey ShowInExplorer
        {
            get { return getKey("ShowInExplorer"); }
        }
        public static global::DalroVio.Globalization.TextKey RemoveFromRecent
        {
            get { return getKey("RemoveFromRecent"); }
        }
        public static global::DalroVio.Globalization.TextKey ClearRecentList
        {
            get { return getKey("ClearRecentList"); }
        }
        public static global::DalroVio.Globalization.TextKey ThisPc
        {
            get { return getKey("ThisPc"); }
        }
        public static global::DalroVio.Globalization.TextKey UnknownHost
        {
            get { return getKey("UnknownHost"); }
        }
        public static global::DalroVio.Globalization.TextKey AmplifiersDistributed
        {
            get { return getKey("AmplifiersDistributed"); }
        }
        /// <summary>
        /// The TEXT_ prefix is dropped from the property name. getKey, below, ties this key and
        /// every key above it to Helper.LocalizationSource.
        /// </summary>
        public static global::DalroVio.Globalization.TextKey ErrorApplyingNetworkConfigFormat
        {
            get { return getKey("TEXT_ErrorApplyingNetworkConfigFormat"); }
        }
        /// <summary>
        /// Called on every property read. Each access asks BaseTextKeys for the key against this
        /// assembly's localization source.
        /// </summary>
        private static global::DalroVio.Globalization.TextKey getKey(string keyName)
        {
            // Passing Helper.LocalizationSource ties every key here to this assembly's table
            // rather than a shared one.
            return global::DalroVio.Globalization.BaseTextKeys.GetKey(keyName, global::Armonia.UI.ViewModels.Localization.Helper.LocalizationSource);
        }
    }
}
namespace Armonia.UI.ViewModels.License
{
    /// <summary>
    /// Licence-acceptance dialog. The caller shows it and then reads Result to learn whether the
    /// user agreed.
    /// </summary>
    public class AcceptNewLicenseBox : DalroVio.MVVM.Windows.LocalizableScreen, Armonia.UI.AcceptLicenseBox.IAcceptLicenseBox
    {
        /// <summary>
        /// Holds its default enum value until Cancel or Confirm runs. If the window is closed any
        /// other way, Result reports that default and not either button.
        /// </summary>
        private Armonia.UI.AcceptLicenseBox.AcceptLicenseBoxReturn m_result;
        /// <summary>
        /// MEF export of a static factory, so the licence box can be created through the
        /// CreateAcceptNewLicenseBox delegate without a direct reference to this class.
        /// </summary>
        [System.ComponentModel.Composition.Export(typeof(Armonia.UI.CreateAcceptNewLicenseBox))]
        private static Armonia.UI.AcceptLicenseBox.IAcceptLicenseBox CreateLicenseBox()
        {
            // Each call builds a new dialog, so every box starts with m_result at its default and
            // no answer carries over from an earlier box.
            return new Armonia.UI.ViewModels.License.AcceptNewLicenseBox();
        }
        /// <summary>
        /// IApplicationInfo must be registered in the Caliburn.Micro IoC container before the first
        /// read. Otherwise the lookup cannot supply the application info that the path is built
        /// from.
        /// </summary>
        public string LicenseFilePath
        {
            get
            {
                // Resolved on every read, from the application info registered in the IoC
                // container. License.rtf has to exist under the application's resource path.
                return DalroVio.Extensions.IApplicationInfoExtensions.GetResourcePath(Caliburn.Micro.IoC.Get<DalroVio.Interfaces.IApplicationInfo>(), "License.rtf");
            }
        }
        /// <summary>
        /// Read this after the dialog has closed; it records which button ended the dialog.
        /// </summary>
        public Armonia.UI.AcceptLicenseBox.AcceptLicenseBoxReturn Result
        {
            // Returns the stored field as it is. A read while the dialog is still open reports
            // whatever was last recorded, or the default if neither button has run.
            get
            {
                return this.m_result;
            }
        }
        /// <summary>
        /// Overrides the screen's caption with LicenseTitleLabel. That key points at
        /// LICENSE_titleLabel, the same entry that LocalizationTable.LICENSE_titleLabel reads
        /// directly.
        /// </summary>
        protected override string GetDisplayName()
        {
            // The caption comes from the localization manager, so it follows the active language
            // rather than resourceCulture.
            return DalroVio.Globalization.LocalizationManager.GetResource<string>(Armonia.UI.ViewModels.Localization.TextKeysArmoniaVm.LicenseTitleLabel);
        }
        /// <summary>
        /// Whichever of Cancel and Confirm runs last decides Result, because both simply overwrite
        /// m_result. If the close does not go through, the recorded Cancel stays in place until a
        /// later Confirm replaces it.
        /// </summary>
        public void Cancel()
        {
            // The result is set before TryClose so it is already in place when the close runs.
            this.m_result = Armonia.UI.AcceptLicenseBox.AcceptLicenseBoxReturn.Cancel;
            base.TryClose();
        }
        /// <summary>
        /// Mirrors Cancel but records Confirm. Nothing else distinguishes the two paths, so any
        /// further work on acceptance is left to the caller after it reads Result.
        /// </summary>
        public void Confirm()
        {
            // The result is set before TryClose, as in Cancel.
            this.m_result = Armonia.UI.AcceptLicenseBox.AcceptLicenseBoxReturn.Confirm;
            base.TryClose();
        }
    }
}
