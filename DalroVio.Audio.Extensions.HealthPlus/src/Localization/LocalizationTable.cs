/*
 * Turns a set of embedded string resources into read-only static properties, each of which looks
 * up one fixed key. Every lookup goes through one shared ResourceManager, created on first use for
 * this assembly and the base name given below. Each lookup also passes the shared resourceCulture
 * field, which Culture reads and writes. No call has to come first: the first string read creates
 * the manager, and Culture can be changed at any time to affect later reads. No string is kept
 * here, so every property read is a fresh lookup served from the manager's own per-culture cache.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Localization {
    using System.ComponentModel;
    using System.Resources;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // mediante uno strumento quali ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LocalizationTable {
        
        /// <summary>
        /// Holds the one shared manager once it has been built. It is null until the first read of
        /// ResourceManager, and every string property reaches the manager only through that
        /// property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture override shared by every string property, null by default. When it is null,
        /// GetString uses the calling thread's CurrentUICulture. Because the field is static, a
        /// value set here applies to all threads at once, not only to the one that set it.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is empty and the class keeps only static state, so an instance gives
        /// access to nothing the static members do not already provide.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationTable() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // The manager is built on first use rather than up front, so the base name is only
            // bound when some string is actually requested.
            get {
                // Nothing in this class sets the field back to null, so after the first successful
                // read this test always falls through to the return.
                if ((resourceMan == null)) {
                    // The base name must equal the manifest name of the embedded .resources data
                    // in this assembly, which is the namespace plus the class name. The
                    // constructor does not check this. A mismatch shows up later, as a
                    // MissingManifestResourceException from the first GetString call, not here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalroVio.Audio.Extensions.HealthPlus.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    // Building into a local and then assigning means the shared field only ever
                    // holds a fully constructed manager.
                    resourceMan = temp;
                }
                // Later calls return the same instance. Its per-culture resource sets, including
                // any satellite assembly loaded for a culture, are therefore loaded once and
                // reused by all string properties.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Returns whatever was last assigned, including null. It does not report the thread
            // culture that a null value falls back to, so a null here does not mean the strings
            // are in the invariant language.
            get {
                return resourceCulture;
            }
            // No validation is done. The new value takes effect on the next string read, because
            // no property keeps an earlier result.
            set {
                // Example: after Culture is set to it-IT, a read of TEXT_OK looks first in it-IT,
                // then in the neutral it culture, then in the neutral resources, and returns the
                // first match. Setting CultureInfo.InvariantCulture skips straight to the neutral
                // resources whatever the thread culture is.
                resourceCulture = value;
            }
        }
        
#region static Strings
        /// <summary>
        /// Every property below follows one pattern: the getter passes its own name as the key,
        /// plus the shared resourceCulture, to GetString. The key match is case-sensitive because
        /// the manager's IgnoreCase stays at its default of false. If no culture in the fallback
        /// chain holds the key, the result is null, not an exception.
        /// </summary>
        internal static string CONFIG_AddRecipient {
            // Each get is a new lookup. Reading the same property twice with a different Culture
            // set in between can return text in two languages.
            get {
                // GetString throws InvalidOperationException if an entry exists under this key but
                // is not a string. It throws MissingManifestResourceException if no resource set
                // can be found at all, the neutral one included.
                return ResourceManager.GetString("CONFIG_AddRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys that share a prefix are unrelated entries. CONFIG_ApplyRecipientSettings and
        /// CONFIG_AddRecipient never resolve to each other, so each literal must stay exactly as
        /// written.
        /// </summary>
        internal static string CONFIG_ApplyRecipientSettings {
            get {
                return ResourceManager.GetString("CONFIG_ApplyRecipientSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// Being a property and not a const, this value cannot appear in attribute arguments,
        /// switch case labels or default parameter values. Code that needs it must read it at run
        /// time.
        /// </summary>
        internal static string CONFIG_CreateNewRecipientTitle {
            get {
                return ResourceManager.GetString("CONFIG_CreateNewRecipientTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// With Culture left null, two threads whose CurrentUICulture differ, for example en-US and
        /// de-DE, get different text from this same property, because the culture is taken from the
        /// calling thread on each read.
        /// </summary>
        internal static string CONFIG_EditRecipient {
            get {
                return ResourceManager.GetString("CONFIG_EditRecipient", resourceCulture);
            }
        }
        
        internal static string CONFIG_EditRecipientTitle {
            get {
                return ResourceManager.GetString("CONFIG_EditRecipientTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIG_EmailSetup and CONFIG_EmailSetupTitle are looked up separately and fall back
        /// separately. If only one has an entry in the requested culture, one returns translated
        /// text while the other returns the neutral text.
        /// </summary>
        internal static string CONFIG_EmailSetup {
            get {
                return ResourceManager.GetString("CONFIG_EmailSetup", resourceCulture);
            }
        }
        
        internal static string CONFIG_EmailSetupTitle {
            get {
                return ResourceManager.GetString("CONFIG_EmailSetupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched in full. CONFIG_EventEnabled and CONFIG_EventName never substitute for
        /// each other; a key absent from every culture simply yields null.
        /// </summary>
        internal static string CONFIG_EventEnabled {
            get {
                return ResourceManager.GetString("CONFIG_EventEnabled", resourceCulture);
            }
        }
        
        internal static string CONFIG_EventName {
            get {
                return ResourceManager.GetString("CONFIG_EventName", resourceCulture);
            }
        }
        
        /// <summary>
        /// An entry that exists but is empty in the .resx returns an empty string. This is distinct
        /// from the null returned for a key found in no culture.
        /// </summary>
        internal static string CONFIG_ModemSetup {
            get {
                return ResourceManager.GetString("CONFIG_ModemSetup", resourceCulture);
            }
        }
        
        internal static string CONFIG_ModemSetupTitle {
            get {
                return ResourceManager.GetString("CONFIG_ModemSetupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The language of this text is chosen only by resourceCulture or the thread UI culture.
        /// This class takes no other input when picking a culture.
        /// </summary>
        internal static string CONFIG_NotificationLanguage {
            get {
                return ResourceManager.GetString("CONFIG_NotificationLanguage", resourceCulture);
            }
        }
        
        internal static string CONFIG_Notify {
            get {
                return ResourceManager.GetString("CONFIG_Notify", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is handed to the manager unchanged. Its length and underscores mean nothing to
        /// the lookup; only an exact match counts.
        /// </summary>
        internal static string CONFIG_PhoneNumberEventsRecipients {
            get {
                return ResourceManager.GetString("CONFIG_PhoneNumberEventsRecipients", resourceCulture);
            }
        }
        
        internal static string CONFIG_RecipientEmail {
            get {
                return ResourceManager.GetString("CONFIG_RecipientEmail", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIG_RecipientLanguage and CONFIG_NotificationLanguage are ordinary label entries.
        /// Reading them does not change Culture or any other state here.
        /// </summary>
        internal static string CONFIG_RecipientLanguage {
            get {
                return ResourceManager.GetString("CONFIG_RecipientLanguage", resourceCulture);
            }
        }
        
        internal static string CONFIG_RecipientName {
            get {
                return ResourceManager.GetString("CONFIG_RecipientName", resourceCulture);
            }
        }
        
        internal static string CONFIG_RecipientPhone {
            get {
                return ResourceManager.GetString("CONFIG_RecipientPhone", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key includes the double underscore and trailing digit exactly as the property name
        /// shows. GetString treats them as ordinary characters, so the .resx entry must carry the
        /// same suffix.
        /// </summary>
        internal static string CONFIG_Recipients__1 {
            get {
                return ResourceManager.GetString("CONFIG_Recipients__1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is used exactly as the resources hold it. This class does not trim,
        /// format or escape it.
        /// </summary>
        internal static string CONFIG_RemoveRecipient {
            get {
                return ResourceManager.GetString("CONFIG_RemoveRecipient", resourceCulture);
            }
        }
        
        internal static string CONFIG_SendEmail {
            get {
                return ResourceManager.GetString("CONFIG_SendEmail", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIG_SendSMS ends in upper-case SMS. Because matching is case-sensitive, an entry
        /// spelled CONFIG_SendSms would not be found and this read would return null.
        /// </summary>
        internal static string CONFIG_SendSMS {
            get {
                return ResourceManager.GetString("CONFIG_SendSMS", resourceCulture);
            }
        }
        
        /// <summary>
        /// EMAILNOTIFY_False and EMAILNOTIFY_True are two plain string entries. The suffix is part
        /// of the key text and is not parsed as a Boolean by the lookup.
        /// </summary>
        internal static string EMAILNOTIFY_False {
            get {
                return ResourceManager.GetString("EMAILNOTIFY_False", resourceCulture);
            }
        }
        
        internal static string EMAILNOTIFY_True {
            get {
                return ResourceManager.GetString("EMAILNOTIFY_True", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled HealtPlusEvents, matching the literal here, so the resource entry
        /// must use that same spelling for the lookup to succeed.
        /// </summary>
        internal static string EVENT_GROUP_ID_HealtPlusEvents_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_HealtPlusEvents_Name", resourceCulture);
            }
        }
        
        internal static string EVENT_GROUP_ID_InputEvents_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_InputEvents_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Activated and Deactivated entries under each EVENT_ID_ name are separate keys.
        /// Nothing in this class pairs them or picks one from a state value.
        /// </summary>
        internal static string EVENT_ID_MissingInput_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_MissingInput_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_MissingInput_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_MissingInput_Deactivated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_SystemOutOfReference_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_SystemOutOfReference_Activated", resourceCulture);
            }
        }
        
        internal static string EVENT_ID_SystemOutOfReference_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_SystemOutOfReference_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three EVENTLEVEL_ entries, Error, Information and Warning, are plain text. This
        /// class offers no method that maps a severity value to one of them.
        /// </summary>
        internal static string EVENTLEVEL_Error {
            get {
                return ResourceManager.GetString("EVENTLEVEL_Error", resourceCulture);
            }
        }
        
        internal static string EVENTLEVEL_Information {
            get {
                return ResourceManager.GetString("EVENTLEVEL_Information", resourceCulture);
            }
        }
        
        internal static string EVENTLEVEL_Warning {
            get {
                return ResourceManager.GetString("EVENTLEVEL_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four EVENTNOTIFICATIONLEVEL_ entries are chosen by property name at compile time. A
        /// caller holding only a key string at run time would have to call
        /// ResourceManager.GetString directly, with the same case-sensitive match and the same
        /// resourceCulture if it wants identical results.
        /// </summary>
        internal static string EVENTNOTIFICATIONLEVEL_Alarms {
            get {
                return ResourceManager.GetString("EVENTNOTIFICATIONLEVEL_Alarms", resourceCulture);
            }
        }
        
        internal static string EVENTNOTIFICATIONLEVEL_All {
            get {
                return ResourceManager.GetString("EVENTNOTIFICATIONLEVEL_All", resourceCulture);
            }
        }
        
        internal static string EVENTNOTIFICATIONLEVEL_HighAndAlarms {
            get {
                return ResourceManager.GetString("EVENTNOTIFICATIONLEVEL_HighAndAlarms", resourceCulture);
            }
        }
        
        internal static string EVENTNOTIFICATIONLEVEL_None {
            get {
                return ResourceManager.GetString("EVENTNOTIFICATIONLEVEL_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVENTS_CLEAR, EVENTS_CLEAR_MESSAGE and EVENTS_CLEAR_MESSAGE_TITLE are three separate
        /// keys. Each read returns only its own entry, with no joining of title and message.
        /// </summary>
        internal static string EVENTS_CLEAR {
            get {
                return ResourceManager.GetString("EVENTS_CLEAR", resourceCulture);
            }
        }
        
        internal static string EVENTS_CLEAR_MESSAGE {
            get {
                return ResourceManager.GetString("EVENTS_CLEAR_MESSAGE", resourceCulture);
            }
        }
        
        internal static string EVENTS_CLEAR_MESSAGE_TITLE {
            get {
                return ResourceManager.GetString("EVENTS_CLEAR_MESSAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// EVENTTYPE_Unknown is an ordinary entry like EVENTTYPE_Device and EVENTTYPE_Software. A
        /// missing key still yields null, not this text.
        /// </summary>
        internal static string EVENTTYPE_Device {
            get {
                return ResourceManager.GetString("EVENTTYPE_Device", resourceCulture);
            }
        }
        
        internal static string EVENTTYPE_Software {
            get {
                return ResourceManager.GetString("EVENTTYPE_Software", resourceCulture);
            }
        }
        
        internal static string EVENTTYPE_Unknown {
            get {
                return ResourceManager.GetString("EVENTTYPE_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five INPUTITEMSTATUS_ properties each look up their own key. INPUTITEMSTATUS_Ignored
        /// and TEXT_Ignored are different entries and may hold different translations.
        /// </summary>
        internal static string INPUTITEMSTATUS_Active {
            get {
                return ResourceManager.GetString("INPUTITEMSTATUS_Active", resourceCulture);
            }
        }
        
        internal static string INPUTITEMSTATUS_Extra {
            get {
                return ResourceManager.GetString("INPUTITEMSTATUS_Extra", resourceCulture);
            }
        }
        
        internal static string INPUTITEMSTATUS_Ignored {
            get {
                return ResourceManager.GetString("INPUTITEMSTATUS_Ignored", resourceCulture);
            }
        }
        
        internal static string INPUTITEMSTATUS_Missing {
            get {
                return ResourceManager.GetString("INPUTITEMSTATUS_Missing", resourceCulture);
            }
        }
        
        internal static string INPUTITEMSTATUS_Passive {
            get {
                return ResourceManager.GetString("INPUTITEMSTATUS_Passive", resourceCulture);
            }
        }
        
        /// <summary>
        /// The seven LOG_ properties are independent lookups. A culture that translates some of
        /// them but not others returns a mix of translated and neutral text across the set.
        /// </summary>
        internal static string LOG_All {
            get {
                return ResourceManager.GetString("LOG_All", resourceCulture);
            }
        }
        
        internal static string LOG_EventId {
            get {
                return ResourceManager.GetString("LOG_EventId", resourceCulture);
            }
        }
        
        internal static string LOG_Message {
            get {
                return ResourceManager.GetString("LOG_Message", resourceCulture);
            }
        }
        
        internal static string LOG_Registry {
            get {
                return ResourceManager.GetString("LOG_Registry", resourceCulture);
            }
        }
        
        internal static string LOG_Severity {
            get {
                return ResourceManager.GetString("LOG_Severity", resourceCulture);
            }
        }
        
        internal static string LOG_Source {
            get {
                return ResourceManager.GetString("LOG_Source", resourceCulture);
            }
        }
        
        /// <summary>
        /// LOG_Timestamp returns label text only. No date value is read or formatted here, so the
        /// current culture's date settings do not affect the result.
        /// </summary>
        internal static string LOG_Timestamp {
            get {
                return ResourceManager.GetString("LOG_Timestamp", resourceCulture);
            }
        }
        
        /// <summary>
        /// This class reads the six MAIL_ keys like any other entry and holds no mail settings of
        /// its own. It returns only whatever string the resources contain.
        /// </summary>
        internal static string MAIL_EnableSSL {
            get {
                return ResourceManager.GetString("MAIL_EnableSSL", resourceCulture);
            }
        }
        
        internal static string MAIL_Password {
            get {
                return ResourceManager.GetString("MAIL_Password", resourceCulture);
            }
        }
        
        internal static string MAIL_SMTPServer {
            get {
                return ResourceManager.GetString("MAIL_SMTPServer", resourceCulture);
            }
        }
        
        /// <summary>
        /// MAIL_SMTPServer and MAIL_SMTPServerPort share a prefix but are matched in full, so each
        /// needs its own entry.
        /// </summary>
        internal static string MAIL_SMTPServerPort {
            get {
                return ResourceManager.GetString("MAIL_SMTPServerPort", resourceCulture);
            }
        }
        
        internal static string MAIL_TestSettings {
            get {
                return ResourceManager.GetString("MAIL_TestSettings", resourceCulture);
            }
        }
        
        internal static string MAIL_Username {
            get {
                return ResourceManager.GetString("MAIL_Username", resourceCulture);
            }
        }
        
        /// <summary>
        /// MAINSSTATUS_MainsStatus sits beside the four state entries Offline, Ok, Virtual and
        /// Warning, and is looked up the same way. MAINSSTATUS_Ok uses a lower-case k, which must
        /// match the entry exactly.
        /// </summary>
        internal static string MAINSSTATUS_MainsStatus {
            get {
                return ResourceManager.GetString("MAINSSTATUS_MainsStatus", resourceCulture);
            }
        }
        
        internal static string MAINSSTATUS_Offline {
            get {
                return ResourceManager.GetString("MAINSSTATUS_Offline", resourceCulture);
            }
        }
        
        internal static string MAINSSTATUS_Ok {
            get {
                return ResourceManager.GetString("MAINSSTATUS_Ok", resourceCulture);
            }
        }
        
        internal static string MAINSSTATUS_Virtual {
            get {
                return ResourceManager.GetString("MAINSSTATUS_Virtual", resourceCulture);
            }
        }
        
        internal static string MAINSSTATUS_Warning {
            get {
                return ResourceManager.GetString("MAINSSTATUS_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The eight PARAMETER_ entries are distinct from the same-named TEXT_ entries, such as
        /// PARAMETER_Current and TEXT_Current. The two may be translated differently, and each read
        /// returns only its own key.
        /// </summary>
        internal static string PARAMETER_Current {
            get {
                return ResourceManager.GetString("PARAMETER_Current", resourceCulture);
            }
        }
        
        internal static string PARAMETER_Headroom {
            get {
                return ResourceManager.GetString("PARAMETER_Headroom", resourceCulture);
            }
        }
        
        internal static string PARAMETER_Impedance {
            get {
                return ResourceManager.GetString("PARAMETER_Impedance", resourceCulture);
            }
        }
        
        internal static string PARAMETER_Level {
            get {
                return ResourceManager.GetString("PARAMETER_Level", resourceCulture);
            }
        }
        
        /// <summary>
        /// PARAMETER_Phase is singular, while TEXT_Phases is plural and a separate key. No
        /// pluralizing logic exists here, so each form needs its own entry.
        /// </summary>
        internal static string PARAMETER_Phase {
            get {
                return ResourceManager.GetString("PARAMETER_Phase", resourceCulture);
            }
        }
        
        internal static string PARAMETER_Power {
            get {
                return ResourceManager.GetString("PARAMETER_Power", resourceCulture);
            }
        }
        
        internal static string PARAMETER_Temperature {
            get {
                return ResourceManager.GetString("PARAMETER_Temperature", resourceCulture);
            }
        }
        
        internal static string PARAMETER_Voltage {
            get {
                return ResourceManager.GetString("PARAMETER_Voltage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five PARITY_ entries, Even, Mark, None, Odd and Space, are labels looked up by name.
        /// This class converts no parity value to or from them.
        /// </summary>
        internal static string PARITY_Even {
            get {
                return ResourceManager.GetString("PARITY_Even", resourceCulture);
            }
        }
        
        internal static string PARITY_Mark {
            get {
                return ResourceManager.GetString("PARITY_Mark", resourceCulture);
            }
        }
        
        /// <summary>
        /// PARITY_None and STOPBITS_None are separate keys, though both end in None. Each must
        /// exist under its own full name.
        /// </summary>
        internal static string PARITY_None {
            get {
                return ResourceManager.GetString("PARITY_None", resourceCulture);
            }
        }
        
        internal static string PARITY_Odd {
            get {
                return ResourceManager.GetString("PARITY_Odd", resourceCulture);
            }
        }
        
        internal static string PARITY_Space {
            get {
                return ResourceManager.GetString("PARITY_Space", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three REALTIME_ keys carry the same double-underscore suffix as
        /// CONFIG_Recipients__1. The text comes back as stored, so any placeholder it contains
        /// stays unfilled until a caller formats it.
        /// </summary>
        internal static string REALTIME_Errors__1 {
            get {
                return ResourceManager.GetString("REALTIME_Errors__1", resourceCulture);
            }
        }
        
        internal static string REALTIME_Messages__1 {
            get {
                return ResourceManager.GetString("REALTIME_Messages__1", resourceCulture);
            }
        }
        
        internal static string REALTIME_Warnings__1 {
            get {
                return ResourceManager.GetString("REALTIME_Warnings__1", resourceCulture);
            }
        }
        
        /// <summary>
        /// SETTINGS_Mail is the only entry under its prefix. It still goes through the same shared
        /// manager and culture as every other property.
        /// </summary>
        internal static string SETTINGS_Mail {
            get {
                return ResourceManager.GetString("SETTINGS_Mail", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SMS_ group has fourteen entries. Two of them, SMS_DiscardPendingMessagesMessage__1
        /// and SMS_InitCommands__1, carry the double-underscore suffix.
        /// </summary>
        internal static string SMS_AddInitCommand {
            get {
                return ResourceManager.GetString("SMS_AddInitCommand", resourceCulture);
            }
        }
        
        internal static string SMS_ComBuffer {
            get {
                return ResourceManager.GetString("SMS_ComBuffer", resourceCulture);
            }
        }
        
        internal static string SMS_ComParity {
            get {
                return ResourceManager.GetString("SMS_ComParity", resourceCulture);
            }
        }
        
        internal static string SMS_ComPort {
            get {
                return ResourceManager.GetString("SMS_ComPort", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMS_ComPort and SMS_ComPortOff are matched in full. A lookup for one never returns the
        /// other, even when that one is missing.
        /// </summary>
        internal static string SMS_ComPortOff {
            get {
                return ResourceManager.GetString("SMS_ComPortOff", resourceCulture);
            }
        }
        
        internal static string SMS_ComSpeed {
            get {
                return ResourceManager.GetString("SMS_ComSpeed", resourceCulture);
            }
        }
        
        internal static string SMS_ComStopBits {
            get {
                return ResourceManager.GetString("SMS_ComStopBits", resourceCulture);
            }
        }
        
        internal static string SMS_DiscardPendingMessages {
            get {
                return ResourceManager.GetString("SMS_DiscardPendingMessages", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key must keep its double underscore and digit. Dropping them in the .resx would
        /// make this read return null after the whole fallback chain is searched.
        /// </summary>
        internal static string SMS_DiscardPendingMessagesMessage__1 {
            get {
                return ResourceManager.GetString("SMS_DiscardPendingMessagesMessage__1", resourceCulture);
            }
        }
        
        internal static string SMS_DiscardPendingMessagesTitle {
            get {
                return ResourceManager.GetString("SMS_DiscardPendingMessagesTitle", resourceCulture);
            }
        }
        
        internal static string SMS_InitCommands__1 {
            get {
                return ResourceManager.GetString("SMS_InitCommands__1", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMS_PIN is an ordinary label entry. This class stores no PIN value and only returns the
        /// text the resources hold under this key.
        /// </summary>
        internal static string SMS_PIN {
            get {
                return ResourceManager.GetString("SMS_PIN", resourceCulture);
            }
        }
        
        internal static string SMS_RemoveInitCommand {
            get {
                return ResourceManager.GetString("SMS_RemoveInitCommand", resourceCulture);
            }
        }
        
        internal static string SMS_TestSettings {
            get {
                return ResourceManager.GetString("SMS_TestSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// The thirteen SPEAKERS_ properties each make their own lookup. Reading several in a row
        /// repeats the key search each time, though the resource set for the culture is already
        /// cached by the manager.
        /// </summary>
        internal static string SPEAKERS_Active {
            get {
                return ResourceManager.GetString("SPEAKERS_Active", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Fault {
            get {
                return ResourceManager.GetString("SPEAKERS_Fault", resourceCulture);
            }
        }
        
        /// <summary>
        /// SPEAKERS_Headroom, SPEAKERS_PositiveHeadroom and PARAMETER_Headroom are three separate
        /// keys. A change to one entry in the .resx leaves the others as they were.
        /// </summary>
        internal static string SPEAKERS_Headroom {
            get {
                return ResourceManager.GetString("SPEAKERS_Headroom", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_HeavyLimit {
            get {
                return ResourceManager.GetString("SPEAKERS_HeavyLimit", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Impedance {
            get {
                return ResourceManager.GetString("SPEAKERS_Impedance", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Inactive {
            get {
                return ResourceManager.GetString("SPEAKERS_Inactive", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Limiting {
            get {
                return ResourceManager.GetString("SPEAKERS_Limiting", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Muted {
            get {
                return ResourceManager.GetString("SPEAKERS_Muted", resourceCulture);
            }
        }
        
        /// <summary>
        /// SPEAKERS_NoSignal and SPEAKERS_WithSignal are independent entries. No Boolean selects
        /// between them in this class.
        /// </summary>
        internal static string SPEAKERS_NoSignal {
            get {
                return ResourceManager.GetString("SPEAKERS_NoSignal", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_PositiveHeadroom {
            get {
                return ResourceManager.GetString("SPEAKERS_PositiveHeadroom", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Warning {
            get {
                return ResourceManager.GetString("SPEAKERS_Warning", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_Within {
            get {
                return ResourceManager.GetString("SPEAKERS_Within", resourceCulture);
            }
        }
        
        internal static string SPEAKERS_WithSignal {
            get {
                return ResourceManager.GetString("SPEAKERS_WithSignal", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four STOPBITS_ entries, None, One, OnePointFive and Two, are labels only. No numeric
        /// stop-bit value passes through these lookups.
        /// </summary>
        internal static string STOPBITS_None {
            get {
                return ResourceManager.GetString("STOPBITS_None", resourceCulture);
            }
        }
        
        internal static string STOPBITS_One {
            get {
                return ResourceManager.GetString("STOPBITS_One", resourceCulture);
            }
        }
        
        internal static string STOPBITS_OnePointFive {
            get {
                return ResourceManager.GetString("STOPBITS_OnePointFive", resourceCulture);
            }
        }
        
        internal static string STOPBITS_Two {
            get {
                return ResourceManager.GetString("STOPBITS_Two", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four TESTSTATE_ entries, Failed, Idle, Running and Succeeded, are looked up by fixed
        /// name. No state value is read here to choose one.
        /// </summary>
        internal static string TESTSTATE_Failed {
            get {
                return ResourceManager.GetString("TESTSTATE_Failed", resourceCulture);
            }
        }
        
        internal static string TESTSTATE_Idle {
            get {
                return ResourceManager.GetString("TESTSTATE_Idle", resourceCulture);
            }
        }
        
        internal static string TESTSTATE_Running {
            get {
                return ResourceManager.GetString("TESTSTATE_Running", resourceCulture);
            }
        }
        
        internal static string TESTSTATE_Succeeded {
            get {
                return ResourceManager.GetString("TESTSTATE_Succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_ is the largest prefix group. The alphabetical order of these properties has no
        /// effect on lookup, which depends only on each literal key.
        /// </summary>
        internal static string TEXT_Active {
            get {
                return ResourceManager.GetString("TEXT_Active", resourceCulture);
            }
        }
        
        internal static string TEXT_ActiveEvents {
            get {
                return ResourceManager.GetString("TEXT_ActiveEvents", resourceCulture);
            }
        }
        
        internal static string TEXT_ActiveInputs {
            get {
                return ResourceManager.GetString("TEXT_ActiveInputs", resourceCulture);
            }
        }
        
        internal static string TEXT_AddToMeasurements {
            get {
                return ResourceManager.GetString("TEXT_AddToMeasurements", resourceCulture);
            }
        }
        
        internal static string TEXT_AddUser {
            get {
                return ResourceManager.GetString("TEXT_AddUser", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_Alarm and TEXT_Alarms are singular and plural forms held under separate keys.
        /// Because nothing here derives one from the other, both need entries in every culture that
        /// should show translated text.
        /// </summary>
        internal static string TEXT_Alarm {
            get {
                return ResourceManager.GetString("TEXT_Alarm", resourceCulture);
            }
        }
        
        internal static string TEXT_Alarms {
            get {
                return ResourceManager.GetString("TEXT_Alarms", resourceCulture);
            }
        }
        
        internal static string TEXT_AmpDefault {
            get {
                return ResourceManager.GetString("TEXT_AmpDefault", resourceCulture);
            }
        }
        
        internal static string TEXT_AmpDevice {
            get {
                return ResourceManager.GetString("TEXT_AmpDevice", resourceCulture);
            }
        }
        
        internal static string TEXT_Amplifier {
            get {
                return ResourceManager.GetString("TEXT_Amplifier", resourceCulture);
            }
        }
        
        internal static string TEXT_Amplifiers {
            get {
                return ResourceManager.GetString("TEXT_Amplifiers", resourceCulture);
            }
        }
        
        internal static string TEXT_AmplifiersDetails {
            get {
                return ResourceManager.GetString("TEXT_AmplifiersDetails", resourceCulture);
            }
        }
        
        internal static string TEXT_AmpModelSerial {
            get {
                return ResourceManager.GetString("TEXT_AmpModelSerial", resourceCulture);
            }
        }
        
        internal static string TEXT_AmpName {
            get {
                return ResourceManager.GetString("TEXT_AmpName", resourceCulture);
            }
        }
        
        internal static string TEXT_Backup {
            get {
                return ResourceManager.GetString("TEXT_Backup", resourceCulture);
            }
        }
        
        internal static string TEXT_BackupInputs {
            get {
                return ResourceManager.GetString("TEXT_BackupInputs", resourceCulture);
            }
        }
        
        internal static string TEXT_BiPhase {
            get {
                return ResourceManager.GetString("TEXT_BiPhase", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_Cancel and TEXT_OK are plain entries like the rest. If the requested culture lacks
        /// them, they fall back along the chain like any other key.
        /// </summary>
        internal static string TEXT_Cancel {
            get {
                return ResourceManager.GetString("TEXT_Cancel", resourceCulture);
            }
        }
        
        internal static string TEXT_Category {
            get {
                return ResourceManager.GetString("TEXT_Category", resourceCulture);
            }
        }
        
        internal static string TEXT_ClearAllEventHistory {
            get {
                return ResourceManager.GetString("TEXT_ClearAllEventHistory", resourceCulture);
            }
        }
        
        internal static string TEXT_ClearReference {
            get {
                return ResourceManager.GetString("TEXT_ClearReference", resourceCulture);
            }
        }
        
        internal static string TEXT_Color {
            get {
                return ResourceManager.GetString("TEXT_Color", resourceCulture);
            }
        }
        
        internal static string TEXT_ConfirmationRequest {
            get {
                return ResourceManager.GetString("TEXT_ConfirmationRequest", resourceCulture);
            }
        }
        
        internal static string TEXT_ConnectedTo {
            get {
                return ResourceManager.GetString("TEXT_ConnectedTo", resourceCulture);
            }
        }
        
        internal static string TEXT_Current {
            get {
                return ResourceManager.GetString("TEXT_Current", resourceCulture);
            }
        }
        
        internal static string TEXT_DanteName {
            get {
                return ResourceManager.GetString("TEXT_DanteName", resourceCulture);
            }
        }
        
        internal static string TEXT_Dashboard {
            get {
                return ResourceManager.GetString("TEXT_Dashboard", resourceCulture);
            }
        }
        
        internal static string TEXT_Date {
            get {
                return ResourceManager.GetString("TEXT_Date", resourceCulture);
            }
        }
        
        internal static string TEXT_Description {
            get {
                return ResourceManager.GetString("TEXT_Description", resourceCulture);
            }
        }
        
        internal static string TEXT_Device {
            get {
                return ResourceManager.GetString("TEXT_Device", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is exactly TEXT_Eg, with that capitalization, and must match the entry as
        /// written.
        /// </summary>
        internal static string TEXT_Eg {
            get {
                return ResourceManager.GetString("TEXT_Eg", resourceCulture);
            }
        }
        
        internal static string TEXT_EmailIsNotValid {
            get {
                return ResourceManager.GetString("TEXT_EmailIsNotValid", resourceCulture);
            }
        }
        
        internal static string TEXT_Error {
            get {
                return ResourceManager.GetString("TEXT_Error", resourceCulture);
            }
        }
        
        internal static string TEXT_EventHistory {
            get {
                return ResourceManager.GetString("TEXT_EventHistory", resourceCulture);
            }
        }
        
        internal static string TEXT_EventsReporting {
            get {
                return ResourceManager.GetString("TEXT_EventsReporting", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_Filter properties whose names end in digits, such as TEXT_Filter1 or
        /// TEXT_FilterMajor80, are looked up by their literal names. The digits are part of the key
        /// and carry no number into the lookup.
        /// </summary>
        internal static string TEXT_Filter1 {
            get {
                return ResourceManager.GetString("TEXT_Filter1", resourceCulture);
            }
        }
        
        internal static string TEXT_Filter48KHz {
            get {
                return ResourceManager.GetString("TEXT_Filter48KHz", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterAlarm {
            get {
                return ResourceManager.GetString("TEXT_FilterAlarm", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterAmpName {
            get {
                return ResourceManager.GetString("TEXT_FilterAmpName", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterCurrent {
            get {
                return ResourceManager.GetString("TEXT_FilterCurrent", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterDanteCh1 {
            get {
                return ResourceManager.GetString("TEXT_FilterDanteCh1", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterDanteName {
            get {
                return ResourceManager.GetString("TEXT_FilterDanteName", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterDate {
            get {
                return ResourceManager.GetString("TEXT_FilterDate", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterFirmware {
            get {
                return ResourceManager.GetString("TEXT_FilterFirmware", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterHF {
            get {
                return ResourceManager.GetString("TEXT_FilterHF", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_FilterMajor0, TEXT_FilterMajor4 and TEXT_FilterMajor80 differ only in their
        /// trailing digits, so each one needs its own exact entry.
        /// </summary>
        internal static string TEXT_FilterMajor0 {
            get {
                return ResourceManager.GetString("TEXT_FilterMajor0", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterMajor4 {
            get {
                return ResourceManager.GetString("TEXT_FilterMajor4", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterMajor80 {
            get {
                return ResourceManager.GetString("TEXT_FilterMajor80", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterMinor0 {
            get {
                return ResourceManager.GetString("TEXT_FilterMinor0", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterMinor2 {
            get {
                return ResourceManager.GetString("TEXT_FilterMinor2", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterPhases {
            get {
                return ResourceManager.GetString("TEXT_FilterPhases", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterPower {
            get {
                return ResourceManager.GetString("TEXT_FilterPower", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterRackName {
            get {
                return ResourceManager.GetString("TEXT_FilterRackName", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterReference {
            get {
                return ResourceManager.GetString("TEXT_FilterReference", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterSoftware {
            get {
                return ResourceManager.GetString("TEXT_FilterSoftware", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterSpkName {
            get {
                return ResourceManager.GetString("TEXT_FilterSpkName", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterStatusAmplifier {
            get {
                return ResourceManager.GetString("TEXT_FilterStatusAmplifier", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterStatusInput {
            get {
                return ResourceManager.GetString("TEXT_FilterStatusInput", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterStatusMains {
            get {
                return ResourceManager.GetString("TEXT_FilterStatusMains", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterStatusSpeaker {
            get {
                return ResourceManager.GetString("TEXT_FilterStatusSpeaker", resourceCulture);
            }
        }
        
        internal static string TEXT_FilterVoltage {
            get {
                return ResourceManager.GetString("TEXT_FilterVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The x in TEXT_Filterx8 is lower case. Since matching is case-sensitive, an entry named
        /// TEXT_FilterX8 would not be found and this read would return null.
        /// </summary>
        internal static string TEXT_Filterx8 {
            get {
                return ResourceManager.GetString("TEXT_Filterx8", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_FW_Updated has an underscore inside the name after the prefix. The lookup treats it
        /// as an ordinary character of the key.
        /// </summary>
        internal static string TEXT_FW_Updated {
            get {
                return ResourceManager.GetString("TEXT_FW_Updated", resourceCulture);
            }
        }
        
        internal static string TEXT_Graphic {
            get {
                return ResourceManager.GetString("TEXT_Graphic", resourceCulture);
            }
        }
        
        internal static string TEXT_HideAll {
            get {
                return ResourceManager.GetString("TEXT_HideAll", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_Ignore and TEXT_Ignored are different keys. Neither falls back to the other when
        /// one is missing.
        /// </summary>
        internal static string TEXT_Ignore {
            get {
                return ResourceManager.GetString("TEXT_Ignore", resourceCulture);
            }
        }
        
        internal static string TEXT_Ignored {
            get {
                return ResourceManager.GetString("TEXT_Ignored", resourceCulture);
            }
        }
        
        internal static string TEXT_Impedance {
            get {
                return ResourceManager.GetString("TEXT_Impedance", resourceCulture);
            }
        }
        
        internal static string TEXT_Info {
            get {
                return ResourceManager.GetString("TEXT_Info", resourceCulture);
            }
        }
        
        internal static string TEXT_InputDetails {
            get {
                return ResourceManager.GetString("TEXT_InputDetails", resourceCulture);
            }
        }
        
        internal static string TEXT_Inputs {
            get {
                return ResourceManager.GetString("TEXT_Inputs", resourceCulture);
            }
        }
        
        internal static string TEXT_LastSeen {
            get {
                return ResourceManager.GetString("TEXT_LastSeen", resourceCulture);
            }
        }
        
        internal static string TEXT_Level {
            get {
                return ResourceManager.GetString("TEXT_Level", resourceCulture);
            }
        }
        
        internal static string TEXT_LinkedTo {
            get {
                return ResourceManager.GetString("TEXT_LinkedTo", resourceCulture);
            }
        }
        
        internal static string TEXT_Low {
            get {
                return ResourceManager.GetString("TEXT_Low", resourceCulture);
            }
        }
        
        internal static string TEXT_Mains {
            get {
                return ResourceManager.GetString("TEXT_Mains", resourceCulture);
            }
        }
        
        internal static string TEXT_MatrixIN {
            get {
                return ResourceManager.GetString("TEXT_MatrixIN", resourceCulture);
            }
        }
        
        internal static string TEXT_Measurement {
            get {
                return ResourceManager.GetString("TEXT_Measurement", resourceCulture);
            }
        }
        
        internal static string TEXT_Measurements {
            get {
                return ResourceManager.GetString("TEXT_Measurements", resourceCulture);
            }
        }
        
        internal static string TEXT_Medium {
            get {
                return ResourceManager.GetString("TEXT_Medium", resourceCulture);
            }
        }
        
        internal static string TEXT_Missing {
            get {
                return ResourceManager.GetString("TEXT_Missing", resourceCulture);
            }
        }
        
        internal static string TEXT_MissingInputs {
            get {
                return ResourceManager.GetString("TEXT_MissingInputs", resourceCulture);
            }
        }
        
        internal static string TEXT_MultiEvent {
            get {
                return ResourceManager.GetString("TEXT_MultiEvent", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is TEXT_na in lower case and must match the entry as written.
        /// </summary>
        internal static string TEXT_na {
            get {
                return ResourceManager.GetString("TEXT_na", resourceCulture);
            }
        }
        
        internal static string TEXT_Name {
            get {
                return ResourceManager.GetString("TEXT_Name", resourceCulture);
            }
        }
        
        internal static string TEXT_NotificationLevel {
            get {
                return ResourceManager.GetString("TEXT_NotificationLevel", resourceCulture);
            }
        }
        
        internal static string TEXT_Notifications {
            get {
                return ResourceManager.GetString("TEXT_Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_NotPossibleToAddMoreMeasure and TEXT_NotPossibleToShowMoreThanTwo return message
        /// text only. No limit is checked here, and any placeholders in the text are left for the
        /// caller to fill.
        /// </summary>
        internal static string TEXT_NotPossibleToAddMoreMeasure {
            get {
                return ResourceManager.GetString("TEXT_NotPossibleToAddMoreMeasure", resourceCulture);
            }
        }
        
        internal static string TEXT_NotPossibleToShowMoreThanTwo {
            get {
                return ResourceManager.GetString("TEXT_NotPossibleToShowMoreThanTwo", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_OK uses an upper-case K, unlike MAINSSTATUS_Ok. The two keys are distinct and both
        /// are matched case-sensitively.
        /// </summary>
        internal static string TEXT_OK {
            get {
                return ResourceManager.GetString("TEXT_OK", resourceCulture);
            }
        }
        
        internal static string TEXT_Out {
            get {
                return ResourceManager.GetString("TEXT_Out", resourceCulture);
            }
        }
        
        internal static string TEXT_OverTemp {
            get {
                return ResourceManager.GetString("TEXT_OverTemp", resourceCulture);
            }
        }
        
        internal static string TEXT_Parallel {
            get {
                return ResourceManager.GetString("TEXT_Parallel", resourceCulture);
            }
        }
        
        internal static string TEXT_Parameter {
            get {
                return ResourceManager.GetString("TEXT_Parameter", resourceCulture);
            }
        }
        
        internal static string TEXT_Passive {
            get {
                return ResourceManager.GetString("TEXT_Passive", resourceCulture);
            }
        }
        
        internal static string TEXT_Phases {
            get {
                return ResourceManager.GetString("TEXT_Phases", resourceCulture);
            }
        }
        
        internal static string TEXT_PhysicalIN {
            get {
                return ResourceManager.GetString("TEXT_PhysicalIN", resourceCulture);
            }
        }
        
        internal static string TEXT_Power {
            get {
                return ResourceManager.GetString("TEXT_Power", resourceCulture);
            }
        }
        
        internal static string TEXT_Priority {
            get {
                return ResourceManager.GetString("TEXT_Priority", resourceCulture);
            }
        }
        
        internal static string TEXT_RackName {
            get {
                return ResourceManager.GetString("TEXT_RackName", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_Reference, TEXT_SaveReference, TEXT_ClearReference and TEXT_FilterReference are
        /// four separate entries. Reading one does not load or touch the others beyond the shared
        /// cached resource set.
        /// </summary>
        internal static string TEXT_Reference {
            get {
                return ResourceManager.GetString("TEXT_Reference", resourceCulture);
            }
        }
        
        internal static string TEXT_Reporting {
            get {
                return ResourceManager.GetString("TEXT_Reporting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is long, but only an exact match matters; the manager does no partial or prefix
        /// matching.
        /// </summary>
        internal static string TEXT_ReportingGarsalinLoginRequired {
            get {
                return ResourceManager.GetString("TEXT_ReportingGarsalinLoginRequired", resourceCulture);
            }
        }
        
        internal static string TEXT_SampleRate {
            get {
                return ResourceManager.GetString("TEXT_SampleRate", resourceCulture);
            }
        }
        
        internal static string TEXT_SaveReference {
            get {
                return ResourceManager.GetString("TEXT_SaveReference", resourceCulture);
            }
        }
        
        internal static string TEXT_SelectParameters {
            get {
                return ResourceManager.GetString("TEXT_SelectParameters", resourceCulture);
            }
        }
        
        internal static string TEXT_Show {
            get {
                return ResourceManager.GetString("TEXT_Show", resourceCulture);
            }
        }
        
        internal static string TEXT_SignalClip {
            get {
                return ResourceManager.GetString("TEXT_SignalClip", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_SinglePhase, TEXT_BiPhase and TEXT_ThreePhase are separate labels. This class
        /// computes no phase count and picks none of them on its own.
        /// </summary>
        internal static string TEXT_SinglePhase {
            get {
                return ResourceManager.GetString("TEXT_SinglePhase", resourceCulture);
            }
        }
        
        internal static string TEXT_Speakers {
            get {
                return ResourceManager.GetString("TEXT_Speakers", resourceCulture);
            }
        }
        
        internal static string TEXT_SpeakersDetails {
            get {
                return ResourceManager.GetString("TEXT_SpeakersDetails", resourceCulture);
            }
        }
        
        internal static string TEXT_Status {
            get {
                return ResourceManager.GetString("TEXT_Status", resourceCulture);
            }
        }
        
        internal static string TEXT_TargetType {
            get {
                return ResourceManager.GetString("TEXT_TargetType", resourceCulture);
            }
        }
        
        internal static string TEXT_TheoreticalImpedance {
            get {
                return ResourceManager.GetString("TEXT_TheoreticalImpedance", resourceCulture);
            }
        }
        
        internal static string TEXT_ThreePhase {
            get {
                return ResourceManager.GetString("TEXT_ThreePhase", resourceCulture);
            }
        }
        
        internal static string TEXT_Type {
            get {
                return ResourceManager.GetString("TEXT_Type", resourceCulture);
            }
        }
        
        internal static string TEXT_UserType {
            get {
                return ResourceManager.GetString("TEXT_UserType", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEXT_Virtual and MAINSSTATUS_Virtual are different keys. Translating one in a culture's
        /// resources does not translate the other.
        /// </summary>
        internal static string TEXT_Virtual {
            get {
                return ResourceManager.GetString("TEXT_Virtual", resourceCulture);
            }
        }
        
        internal static string TEXT_VirtualAmpliMeasure {
            get {
                return ResourceManager.GetString("TEXT_VirtualAmpliMeasure", resourceCulture);
            }
        }
        
        internal static string TEXT_Voltage {
            get {
                return ResourceManager.GetString("TEXT_Voltage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last property. A key added to the resources gets no property here by itself,
        /// so until one exists the entry can only be read through ResourceManager.GetString with
        /// its exact name.
        /// </summary>
        internal static string TEXT_Way {
            get {
                // Like every getter above, this returns null if no culture in the fallback chain
                // holds the key, and the result reflects Culture as it stands at the moment of the
                // read.
                return ResourceManager.GetString("TEXT_Way", resourceCulture);
            }
        }
#endregion
    }
}
