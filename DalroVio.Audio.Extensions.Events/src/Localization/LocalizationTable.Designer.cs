namespace DalroVio.Audio.Extensions.Events.Localization {
    using System;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationTable {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationTable() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalroVio.Audio.Extensions.Events.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse che utilizzano questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Add recipient to phone number.
        /// </summary>
        internal static string CONFIG_AddRecipient {
            get {
                return ResourceManager.GetString("CONFIG_AddRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Apply recipient&apos;s settings to all phone number.
        /// </summary>
        internal static string CONFIG_ApplyRecipientSettings {
            get {
                return ResourceManager.GetString("CONFIG_ApplyRecipientSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Create new recipient.
        /// </summary>
        internal static string CONFIG_CreateNewRecipientTitle {
            get {
                return ResourceManager.GetString("CONFIG_CreateNewRecipientTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit selected recipient.
        /// </summary>
        internal static string CONFIG_EditRecipient {
            get {
                return ResourceManager.GetString("CONFIG_EditRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit recipient.
        /// </summary>
        internal static string CONFIG_EditRecipientTitle {
            get {
                return ResourceManager.GetString("CONFIG_EditRecipientTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Email setup.
        /// </summary>
        internal static string CONFIG_EmailSetup {
            get {
                return ResourceManager.GetString("CONFIG_EmailSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Email Setup.
        /// </summary>
        internal static string CONFIG_EmailSetupTitle {
            get {
                return ResourceManager.GetString("CONFIG_EmailSetupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Enabled.
        /// </summary>
        internal static string CONFIG_EventEnabled {
            get {
                return ResourceManager.GetString("CONFIG_EventEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Event.
        /// </summary>
        internal static string CONFIG_EventName {
            get {
                return ResourceManager.GetString("CONFIG_EventName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Modem setup.
        /// </summary>
        internal static string CONFIG_ModemSetup {
            get {
                return ResourceManager.GetString("CONFIG_ModemSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Modem setup.
        /// </summary>
        internal static string CONFIG_ModemSetupTitle {
            get {
                return ResourceManager.GetString("CONFIG_ModemSetupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Send notifications in.
        /// </summary>
        internal static string CONFIG_NotificationLanguage {
            get {
                return ResourceManager.GetString("CONFIG_NotificationLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Notify.
        /// </summary>
        internal static string CONFIG_Notify {
            get {
                return ResourceManager.GetString("CONFIG_Notify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Phone numbers and event recipients.
        /// </summary>
        internal static string CONFIG_PhoneNumberEventsRecipients {
            get {
                return ResourceManager.GetString("CONFIG_PhoneNumberEventsRecipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Email address.
        /// </summary>
        internal static string CONFIG_RecipientEmail {
            get {
                return ResourceManager.GetString("CONFIG_RecipientEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Language.
        /// </summary>
        internal static string CONFIG_RecipientLanguage {
            get {
                return ResourceManager.GetString("CONFIG_RecipientLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Name.
        /// </summary>
        internal static string CONFIG_RecipientName {
            get {
                return ResourceManager.GetString("CONFIG_RecipientName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Phone number.
        /// </summary>
        internal static string CONFIG_RecipientPhone {
            get {
                return ResourceManager.GetString("CONFIG_RecipientPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Recipients/Events ({0}).
        /// </summary>
        internal static string CONFIG_Recipients__1 {
            get {
                return ResourceManager.GetString("CONFIG_Recipients__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Remove selected recipient.
        /// </summary>
        internal static string CONFIG_RemoveRecipient {
            get {
                return ResourceManager.GetString("CONFIG_RemoveRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Send email.
        /// </summary>
        internal static string CONFIG_SendEmail {
            get {
                return ResourceManager.GetString("CONFIG_SendEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Send SMS.
        /// </summary>
        internal static string CONFIG_SendSMS {
            get {
                return ResourceManager.GetString("CONFIG_SendSMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Disabled.
        /// </summary>
        internal static string EMAILNOTIFY_False {
            get {
                return ResourceManager.GetString("EMAILNOTIFY_False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Enabled.
        /// </summary>
        internal static string EMAILNOTIFY_True {
            get {
                return ResourceManager.GetString("EMAILNOTIFY_True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Application status.
        /// </summary>
        internal static string EVENT_GROUP_ID_ApplicationRunning_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_ApplicationRunning_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Connections.
        /// </summary>
        internal static string EVENT_GROUP_ID_LinkLost_Name {
            get {
                return ResourceManager.GetString("EVENT_GROUP_ID_LinkLost_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Application has been started.
        /// </summary>
        internal static string EVENT_ID_ApplicationRunning_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_ApplicationRunning_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Application has been stopped.
        /// </summary>
        internal static string EVENT_ID_ApplicationRunning_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_ApplicationRunning_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a A connection might be lost.
        /// </summary>
        internal static string EVENT_ID_LinkLost_Activated {
            get {
                return ResourceManager.GetString("EVENT_ID_LinkLost_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Connection has been restored.
        /// </summary>
        internal static string EVENT_ID_LinkLost_Deactivated {
            get {
                return ResourceManager.GetString("EVENT_ID_LinkLost_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error.
        /// </summary>
        internal static string EVENTLEVEL_Error {
            get {
                return ResourceManager.GetString("EVENTLEVEL_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Information.
        /// </summary>
        internal static string EVENTLEVEL_Information {
            get {
                return ResourceManager.GetString("EVENTLEVEL_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Warning.
        /// </summary>
        internal static string EVENTLEVEL_Warning {
            get {
                return ResourceManager.GetString("EVENTLEVEL_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Clear list.
        /// </summary>
        internal static string EVENTS_CLEAR {
            get {
                return ResourceManager.GetString("EVENTS_CLEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Do you want to clear the events list?.
        /// </summary>
        internal static string EVENTS_CLEAR_MESSAGE {
            get {
                return ResourceManager.GetString("EVENTS_CLEAR_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Clear events.
        /// </summary>
        internal static string EVENTS_CLEAR_MESSAGE_TITLE {
            get {
                return ResourceManager.GetString("EVENTS_CLEAR_MESSAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a All.
        /// </summary>
        internal static string LOG_All {
            get {
                return ResourceManager.GetString("LOG_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Event ID.
        /// </summary>
        internal static string LOG_EventId {
            get {
                return ResourceManager.GetString("LOG_EventId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Message.
        /// </summary>
        internal static string LOG_Message {
            get {
                return ResourceManager.GetString("LOG_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Registry.
        /// </summary>
        internal static string LOG_Registry {
            get {
                return ResourceManager.GetString("LOG_Registry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Severity.
        /// </summary>
        internal static string LOG_Severity {
            get {
                return ResourceManager.GetString("LOG_Severity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Source.
        /// </summary>
        internal static string LOG_Source {
            get {
                return ResourceManager.GetString("LOG_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Timestamp.
        /// </summary>
        internal static string LOG_Timestamp {
            get {
                return ResourceManager.GetString("LOG_Timestamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Enable SSL connection.
        /// </summary>
        internal static string MAIL_EnableSSL {
            get {
                return ResourceManager.GetString("MAIL_EnableSSL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Password.
        /// </summary>
        internal static string MAIL_Password {
            get {
                return ResourceManager.GetString("MAIL_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a S.M.T.P. server.
        /// </summary>
        internal static string MAIL_SMTPServer {
            get {
                return ResourceManager.GetString("MAIL_SMTPServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a S.M.T.P. server port.
        /// </summary>
        internal static string MAIL_SMTPServerPort {
            get {
                return ResourceManager.GetString("MAIL_SMTPServerPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Test settings.
        /// </summary>
        internal static string MAIL_TestSettings {
            get {
                return ResourceManager.GetString("MAIL_TestSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Username.
        /// </summary>
        internal static string MAIL_Username {
            get {
                return ResourceManager.GetString("MAIL_Username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Even.
        /// </summary>
        internal static string PARITY_Even {
            get {
                return ResourceManager.GetString("PARITY_Even", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mark.
        /// </summary>
        internal static string PARITY_Mark {
            get {
                return ResourceManager.GetString("PARITY_Mark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a None.
        /// </summary>
        internal static string PARITY_None {
            get {
                return ResourceManager.GetString("PARITY_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Odd.
        /// </summary>
        internal static string PARITY_Odd {
            get {
                return ResourceManager.GetString("PARITY_Odd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Space.
        /// </summary>
        internal static string PARITY_Space {
            get {
                return ResourceManager.GetString("PARITY_Space", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Errors ({0}).
        /// </summary>
        internal static string REALTIME_Errors__1 {
            get {
                return ResourceManager.GetString("REALTIME_Errors__1", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Messages ({0}).
        /// </summary>
        internal static string REALTIME_Messages__1 {
            get {
                return ResourceManager.GetString("REALTIME_Messages__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Warnings ({0}).
        /// </summary>
        internal static string REALTIME_Warnings__1 {
            get {
                return ResourceManager.GetString("REALTIME_Warnings__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mail.
        /// </summary>
        internal static string SETTINGS_Mail {
            get {
                return ResourceManager.GetString("SETTINGS_Mail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Add current command to the list.
        /// </summary>
        internal static string SMS_AddInitCommand {
            get {
                return ResourceManager.GetString("SMS_AddInitCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Buffer size.
        /// </summary>
        internal static string SMS_ComBuffer {
            get {
                return ResourceManager.GetString("SMS_ComBuffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Parity.
        /// </summary>
        internal static string SMS_ComParity {
            get {
                return ResourceManager.GetString("SMS_ComParity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Port.
        /// </summary>
        internal static string SMS_ComPort {
            get {
                return ResourceManager.GetString("SMS_ComPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a No port.
        /// </summary>
        internal static string SMS_ComPortOff {
            get {
                return ResourceManager.GetString("SMS_ComPortOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Speed.
        /// </summary>
        internal static string SMS_ComSpeed {
            get {
                return ResourceManager.GetString("SMS_ComSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stop bits.
        /// </summary>
        internal static string SMS_ComStopBits {
            get {
                return ResourceManager.GetString("SMS_ComStopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Discard pending messages.
        /// </summary>
        internal static string SMS_DiscardPendingMessages {
            get {
                return ResourceManager.GetString("SMS_DiscardPendingMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a There are about {0} pendiding SMS messages. Do you want to discard them all and continue?.
        /// </summary>
        internal static string SMS_DiscardPendingMessagesMessage__1 {
            get {
                return ResourceManager.GetString("SMS_DiscardPendingMessagesMessage__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a SMS Queue is not empty.
        /// </summary>
        internal static string SMS_DiscardPendingMessagesTitle {
            get {
                return ResourceManager.GetString("SMS_DiscardPendingMessagesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Initialization commands ({0}).
        /// </summary>
        internal static string SMS_InitCommands__1 {
            get {
                return ResourceManager.GetString("SMS_InitCommands__1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a SIM pin.
        /// </summary>
        internal static string SMS_PIN {
            get {
                return ResourceManager.GetString("SMS_PIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Remove selected command from the list.
        /// </summary>
        internal static string SMS_RemoveInitCommand {
            get {
                return ResourceManager.GetString("SMS_RemoveInitCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Test settings.
        /// </summary>
        internal static string SMS_TestSettings {
            get {
                return ResourceManager.GetString("SMS_TestSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a None.
        /// </summary>
        internal static string STOPBITS_None {
            get {
                return ResourceManager.GetString("STOPBITS_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a One.
        /// </summary>
        internal static string STOPBITS_One {
            get {
                return ResourceManager.GetString("STOPBITS_One", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a One and a half.
        /// </summary>
        internal static string STOPBITS_OnePointFive {
            get {
                return ResourceManager.GetString("STOPBITS_OnePointFive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a One and a half.
        /// </summary>
        internal static string STOPBITS_Two {
            get {
                return ResourceManager.GetString("STOPBITS_Two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Testing failed. Please review setup and connection.
        /// </summary>
        internal static string TESTSTATE_Failed {
            get {
                return ResourceManager.GetString("TESTSTATE_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Test email settings to send a test email.
        /// </summary>
        internal static string TESTSTATE_Idle {
            get {
                return ResourceManager.GetString("TESTSTATE_Idle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Testing your email settings.
        /// </summary>
        internal static string TESTSTATE_Running {
            get {
                return ResourceManager.GetString("TESTSTATE_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Testing succeeded. You can now receive e-mails.
        /// </summary>
        internal static string TESTSTATE_Succeeded {
            get {
                return ResourceManager.GetString("TESTSTATE_Succeeded", resourceCulture);
            }
        }
    }
}
