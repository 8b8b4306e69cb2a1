/*
 * Maps readable property names to the resource names that LocalizationTable passes to
 * ResourceManager.GetString, so code can choose a localized text by key instead of through a typed
 * property. Each getter returns a fixed string literal and holds no state, so calls can come in
 * any order. A key and its resource name must stay identical: if a name is renamed in the resource
 * file but not here, a lookup by that key finds nothing, and GetString returns null for an unknown
 * name. Only some of the table's names have a key here; parity, stop-bit, event-level, test-state
 * and the "All" log name have none.
 */
using DalroVio.Audio.Extensions.Events.Localization;

namespace DalroVio.Audio.Extensions.Events.Localization {
    /// <summary>
    /// definisce le chiavi di localizzazione utilizzate per l'interfaccia utente dell'applicazione
    /// </summary>
    public static class TextKeys {
        /// <summary>
        /// The three clear-events keys name a button label, a confirmation question and that
        /// question's title.
        /// </summary>
        public static string ClearEvents {
            get { return "EVENTS_CLEAR"; }
        }
        public static string ClearEventsMessage {
            get { return "EVENTS_CLEAR_MESSAGE"; }
        }
        public static string ClearEventsMessageTitle {
            get { return "EVENTS_CLEAR_MESSAGE_TITLE"; }
        }
        /// <summary>
        /// The LOG_ keys name the column captions for the event log: event ID, registry, source,
        /// timestamp, message and severity.
        /// </summary>
        public static string EventId {
            get { return "LOG_EventId"; }
        }
        public static string Registry {
            get { return "LOG_Registry"; }
        }
        public static string Source {
            get { return "LOG_Source"; }
        }
        public static string Timestamp {
            get { return "LOG_Timestamp"; }
        }
        public static string Message {
            get { return "LOG_Message"; }
        }
        public static string Severity {
            get { return "LOG_Severity"; }
        }
        public static string MailSettingsEnableSSL {
            get { return "MAIL_EnableSSL"; }
        }
        public static string MailSettingsSMTPServer {
            get { return "MAIL_SMTPServer"; }
        }
        public static string MailSettingsSMTPServerPort {
            get { return "MAIL_SMTPServerPort"; }
        }
        public static string MailSettingsUsername {
            get { return "MAIL_Username"; }
        }
        public static string MailSettingsPassword {
            get { return "MAIL_Password"; }
        }
        public static string MailTestSettings {
            get { return "MAIL_TestSettings"; }
        }
        public static string SMSTestSettings {
            get { return "SMS_TestSettings"; }
        }
        /// <summary>
        /// Resolves to "No port", the text for choosing no serial port, which is a separate name
        /// from SmsSettingsComPort, the caption of the port field.
        /// </summary>
        public static string SmsSettingsComOff {
            get { return "SMS_ComPortOff"; }
        }
        public static string SmsSettingsComPort {
            get { return "SMS_ComPort"; }
        }
        public static string SmsSettingsSpeed {
            get { return "SMS_ComSpeed"; }
        }
        public static string SmsSettingsParity {
            get { return "SMS_ComParity"; }
        }
        public static string SmsSettingsStopBits {
            get { return "SMS_ComStopBits"; }
        }
        public static string SmsSettingsBufferSize {
            get { return "SMS_ComBuffer"; }
        }
        /// <summary>
        /// Names ending in two underscores and 1 hold one {0} placeholder; for example, formatting
        /// "Initialization commands ({0})" with 3 gives "Initialization commands (3)".
        /// </summary>
        public static string SmsSettingsInitCommandsFormat {
            get { return "SMS_InitCommands__1"; }
        }
        public static string SmsSettingsAddInitCommand {
            get { return "SMS_AddInitCommand"; }
        }
        public static string SmsSettingsRemoveInitCommand {
            get { return "SMS_RemoveInitCommand"; }
        }
        public static string SmsSettingsPin {
            get { return "SMS_PIN"; }
        }
        /// <summary>
        /// The CONFIG_ keys from here on label the event, recipient and setup screens.
        /// </summary>
        public static string EventEnabled {
            get { return "CONFIG_EventEnabled"; }
        }

        public static string SendEmail {
            get { return "CONFIG_SendEmail"; }
        }

        public static string SendSms {
            get { return "CONFIG_SendSMS"; }
        }

        public static string NotificationLanguage {
            get { return "CONFIG_NotificationLanguage"; }
        }

        public static string EventName {
            get { return "CONFIG_EventName"; }
        }

        public static string RecipientName {
            get { return "CONFIG_RecipientName"; }
        }

        public static string RecipientLanguage {
            get { return "CONFIG_RecipientLanguage"; }
        }

        public static string RecipientEmail {
            get { return "CONFIG_RecipientEmail"; }
        }

        public static string RecipientPhone {
            get { return "CONFIG_RecipientPhone"; }
        }

        public static string AddRecipient {
            get { return "CONFIG_AddRecipient"; }
        }

        public static string EditRecipient {
            get { return "CONFIG_EditRecipient"; }
        }

        public static string RemoveRecipient {
            get { return "CONFIG_RemoveRecipient"; }
        }

        public static string ApplyRecipientSettings {
            get { return "CONFIG_ApplyRecipientSettings"; }
        }

        public static string PhoneNumberEventsRecipients {
            get { return "CONFIG_PhoneNumberEventsRecipients"; }
        }

        public static string Notify {
            get { return "CONFIG_Notify"; }
        }

        /// <summary>
        /// EmailSetup and EmailSetupTitle resolve to separate names whose texts differ only in
        /// capitalization, so each can be changed without touching the other.
        /// </summary>
        public static string EmailSetup {
            get { return "CONFIG_EmailSetup"; }
        }

        public static string ModemSetup {
            get { return "CONFIG_ModemSetup"; }
        }

        public static string MailSettings {
            get { return "SETTINGS_Mail"; }
        }

        /// <summary>
        /// Takes one argument in {0}, as in "Recipients/Events ({0})".
        /// </summary>
        public static string RecipientsFormat {
            get { return "CONFIG_Recipients__1"; }
        }

        /// <summary>
        /// Title keys are separate names from the button keys, so EditRecipient gives "Edit
        /// selected recipient" while EditRecipientTitle gives "Edit recipient".
        /// </summary>
        public static string EditRecipientTitle {
            get { return "CONFIG_EditRecipientTitle"; }
        }

        public static string CreateNewRecipientTitle {
            get { return "CONFIG_CreateNewRecipientTitle"; }
        }

        public static string EmailSetupTitle {
            get { return "CONFIG_EmailSetupTitle"; }
        }

        public static string ModemSetupTitle {
            get { return "CONFIG_ModemSetupTitle"; }
        }

        /// <summary>
        /// Each REALTIME_ format holds one {0}; formatting "Errors ({0})" with 5 gives "Errors
        /// (5)".
        /// </summary>
        public static string ErrorsFormat {
            get { return "REALTIME_Errors__1"; }
        }

        public static string WarningsFormat {
            get { return "REALTIME_Warnings__1"; }
        }

        public static string MessagesFormat {
            get { return "REALTIME_Messages__1"; }
        }
        public static string DiscardPendingMessages {
            get { return "SMS_DiscardPendingMessages"; }
        }
        public static string DiscardPendingMessagesTitle {
            get { return "SMS_DiscardPendingMessagesTitle"; }
        }
        /// <summary>
        /// Takes one argument in {0}, the count of pending SMS messages shown in the question whose
        /// title comes from DiscardPendingMessagesTitle.
        /// </summary>
        public static string DiscardPendingMessagesMessage {
            get { return "SMS_DiscardPendingMessagesMessage__1"; }
        }
    }
}
