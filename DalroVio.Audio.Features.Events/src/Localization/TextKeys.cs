namespace DalroVio.Audio.Features.Events.Localization
{
    /// <summary>
    /// Contains all keys that identify localized string resources about the DalroVio.Audio.Features.Events plugin
    /// </summary>
    public static class TextKeys
    {
        #region Events feature
        /// <summary>
        /// Gets the ArmoniaEventRegistry started text key (value="LOG_Started").
        /// </summary>
        public static string ArmoniaEventRegistryStarted
        {
            // The returned string is the key looked up in the plugin's localized resources, so
            // renaming a value here means renaming the matching resource entry too, or the lookup
            // finds nothing.
            get { return "LOG_Started"; }
        }
        /// <summary>
        /// Gets the HighTemperature text key (value="LOG_HighTemperature").
        /// </summary>
        public static string HighTemperature
        {
            // Each key in this class is returned as a fresh literal on every read; callers compare
            // or look up by value, never by reference.
            get { return "LOG_HighTemperature"; }
        }
        /// <summary>
        /// Gets the CurrentValueIs text key (value="LOG_CurrentValueIs").
        /// </summary>
        public static string CurrentValueIs
        {
            // Keys prefixed with LOG_ are grouped by prefix only; the prefix is part of the key
            // text and must match the resource name exactly.
            get { return "LOG_CurrentValueIs"; }
        }
        /// <summary>
        /// Gets the NormalTemperature text key (value="LOG_NormalTemperature").
        /// </summary>
        public static string NormalTemperature
        {
            get { return "LOG_NormalTemperature"; }
        }
        /// <summary>
        /// Gets the ChannelProtection text key (value="LOG_ChannelProtection").
        /// </summary>
        public static string ChannelProtection
        {
            get { return "LOG_ChannelProtection"; }
        }
        /// <summary>
        /// Gets the ChannelNormal text key (value="LOG_ChannelNormal").
        /// </summary>
        public static string ChannelNormal
        {
            get { return "LOG_ChannelNormal"; }
        }
        /// <summary>
        /// Gets the LoadZLow text key (value="LOG_LoadZLow").
        /// </summary>
        public static string LoadZLow
        {
            // Load impedance has three states, LoadZLow, LoadZNormal and LoadZHigh, which share
            // the LOG_LoadZ prefix.
            get { return "LOG_LoadZLow"; }
        }
        /// <summary>
        /// Gets the LoadZNormal text key (value="LOG_LoadZNormal").
        /// </summary>
        public static string LoadZNormal
        {
            get { return "LOG_LoadZNormal"; }
        }
        /// <summary>
        /// Gets the CurrentLoadImpedanceIs text key (value="LOG_CurrentLoadImpedanceIs").
        /// </summary>
        public static string CurrentLoadImpedanceIs
        {
            // CurrentLoadImpedanceIs pairs with the LoadZ keys the way CurrentValueIs pairs with
            // the temperature keys.
            get { return "LOG_CurrentLoadImpedanceIs"; }
        }
        /// <summary>
        /// Gets the LoadZHigh text key (value="LOG_LoadZHigh").
        /// </summary>
        public static string LoadZHigh
        {
            get { return "LOG_LoadZHigh"; }
        }
        /// <summary>
        /// Gets the CommunicationError text key (value="LOG_CommunicationError").
        /// </summary>
        public static string CommunicationError
        {
            get { return "LOG_CommunicationError"; }
        }
        /// <summary>
        /// Gets the CommunicationNormal text key (value="LOG_CommunicationNormal").
        /// </summary>
        public static string CommunicationNormal
        {
            get { return "LOG_CommunicationNormal"; }
        }
        /// <summary>
        /// Gets the Mains text key (value="LOG_Mains").
        /// </summary>
        public static string Mains
        {
            // Mains stands alone beside MainsError and MainsNormal; all three must exist as
            // separate resource entries.
            get { return "LOG_Mains"; }
        }
        /// <summary>
        /// Gets the MainsError text key (value="LOG_MainsError").
        /// </summary>
        public static string MainsError
        {
            get { return "LOG_MainsError"; }
        }
        /// <summary>
        /// Gets the MainsNormal text key (value="LOG_MainsNormal").
        /// </summary>
        public static string MainsNormal
        {
            get { return "LOG_MainsNormal"; }
        }
        /// <summary>
        /// Gets the Protection text key (value="LOG_Protection").
        /// </summary>
        public static string Protection
        {
            get { return "LOG_Protection"; }
        }
        /// <summary>
        /// Gets the ClearEvents text key (value="EVENTS_CLEAR").
        /// </summary>
        public static string ClearEvents
        {
            // The clear-events keys use the EVENTS_ prefix, unlike the LOG_ keys around them, so a
            // search by LOG_ will not find them.
            get { return "EVENTS_CLEAR"; }
        }
        /// <summary>
        /// Gets the ClearEventsMessage text key (value="EVENTS_CLEAR_MESSAGE").
        /// </summary>
        public static string ClearEventsMessage
        {
            get { return "EVENTS_CLEAR_MESSAGE"; }
        }
        /// <summary>
        /// Gets the ClearEventsMessageTitle text key (value="EVENTS_CLEAR_MESSAGE_TITLE").
        /// </summary>
        public static string ClearEventsMessageTitle
        {
            get { return "EVENTS_CLEAR_MESSAGE_TITLE"; }
        }
        /// <summary>
        /// Gets the Temperature text key (value="LOG_Temperature").
        /// </summary>
        public static string Temperature
        {
            get { return "LOG_Temperature"; }
        }
        #endregion
        #region Events log
        /// <summary>
        /// Gets the Level text key (value="LOG_Level").
        /// </summary>
        public static string Level
        {
            // The keys in this region name the columns and filter labels of the event log view.
            get { return "LOG_Level"; }
        }
        /// <summary>
        /// Gets the EventId text key (value="LOG_EventId").
        /// </summary>
        public static string EventId
        {
            get { return "LOG_EventId"; }
        }
        /// <summary>
        /// Gets the Registry text key (value="LOG_Registry").
        /// </summary>
        public static string Registry
        {
            get { return "LOG_Registry"; }
        }
        /// <summary>
        /// Gets the Source text key (value="LOG_Source").
        /// </summary>
        public static string Source
        {
            get { return "LOG_Source"; }
        }
        /// <summary>
        /// Gets the Timestamp text key (value="LOG_Timestamp").
        /// </summary>
        public static string Timestamp
        {
            get { return "LOG_Timestamp"; }
        }
        /// <summary>
        /// Gets the Message text key (value="LOG_Message").
        /// </summary>
        public static string Message
        {
            get { return "LOG_Message"; }
        }
        /// <summary>
        /// Gets the Severity text key (value="LOG_Severity").
        /// </summary>
        public static string Severity
        {
            get { return "LOG_Severity"; }
        }
        /// <summary>
        /// Gets the Monitor text key (value="LOG_Monitor").
        /// </summary>
        public static string Monitor
        {
            get { return "LOG_Monitor"; }
        }
        /// <summary>
        /// Gets the Filter text key (value="LOG_Filter").
        /// </summary>
        public static string Filter
        {
            get { return "LOG_Filter"; }
        }
        /// <summary>
        /// Gets the From text key (value="LOG_From").
        /// </summary>
        public static string From
        {
            get { return "LOG_From"; }
        }
        /// <summary>
        /// Gets the To text key (value="LOG_To").
        /// </summary>
        public static string To
        {
            get { return "LOG_To"; }
        }
        /// <summary>
        /// Gets the Event text key (value="LOG_Event").
        /// </summary>
        public static string Event
        {
            get { return "LOG_Event"; }
        }
        /// <summary>
        /// Gets the Items text key (value="LOG_Items").
        /// </summary>
        public static string Items
        {
            get { return "LOG_Items"; }
        }
        /// <summary>
        /// Gets the System text key (value="LOG_System").
        /// </summary>
        public static string System
        {
            // The property name System hides the System namespace inside this class, so code here
            // must write global::System to reach it.
            get { return "LOG_System"; }
        }
        #endregion
        #region ServiceCenter plugin
        /// <summary>
        /// Gets the Armonia Service Center registered users only text key (value="SERVICECENTER_RegisteredUsersOnly").
        /// </summary>
        public static string ArmoniaServiceCenterRegisteredUsersOnly
        {
            // The service center keys mix two prefixes, SERVICECENTER_ and SERVICE_, and each must
            // match its resource name as written.
            get { return "SERVICECENTER_RegisteredUsersOnly"; }
        }
        /// <summary>
        /// Gets the Armonia Service Center service not availbale text key (value="SERVICECENTER_NotAvailable").
        /// </summary>
        public static string ArmoniaServiceCenterServiceNotAvailable
        {
            get { return "SERVICECENTER_NotAvailable"; }
        }
        /// <summary>
        /// Gets the Armonia Service Center text key (value="SERVICE_ServiceCenter").
        /// </summary>
        public static string ArmoniaServiceCenter
        {
            get { return "SERVICE_ServiceCenter"; }
        }
        #endregion
        #region NotificationSettingsWindow
        #region Mail
        /// <summary>
        /// Gets the MailSettingsCorrect text key (value="MAIL_SettingsCorrect")
        /// </summary>
        public static string MailSettingsCorrect
        {
            get { return "MAIL_SettingsCorrect"; }
        }
        /// <summary>
        /// Gets the MailSettingsError text key (value="MAIL_SettingsError")
        /// </summary>
        public static string MailSettingsError
        {
            get { return "MAIL_SettingsError"; }
        }
        /// <summary>
        /// Gets the MailServerSettings text key (value="MAIL_ServerSettings").
        /// </summary>
		public static string MailServerSettings
		{
			get { return "MAIL_ServerSettings"; }
		}
        /// <summary>
        /// Gets the MailSettingsEnableSSL text key (value="MAIL_EnableSSL").
        /// </summary>
		public static string MailSettingsEnableSSL
		{
			// The key text spells SSL in capitals while the property spells EnableSSL; both are
			// matched literally.
			get { return "MAIL_EnableSSL"; }
		}
        /// <summary>
        /// Gets the MailSettingsSMTPServer text key (valuer="MAIL_SMTPServer")
        /// </summary>
		public static string MailSettingsSMTPServer
		{
			get { return "MAIL_SMTPServer"; }
		}
        /// <summary>
        /// Gets the MailSettingsSMTPServerPort text key (valuer="MAIL_SMTPServerPort")
        /// </summary>
		public static string MailSettingsSMTPServerPort
		{
			get { return "MAIL_SMTPServerPort"; }
		}
        /// <summary>
        /// Gets the MailSettingsUsername text key (valuer="MAIL_Username").
        /// </summary>
		public static string MailSettingsUsername
		{
			get { return "MAIL_Username"; }
		}
        /// <summary>
        /// Gets the MailSettingsPassword text key (valuer="MAIL_Password").
        /// </summary>
		public static string MailSettingsPassword
		{
			// This key names a label for the password field; it holds no password.
			get { return "MAIL_Password"; }
		}
        /// <summary>
        /// Gets the MailSettingsSpecifyMailSettings text key (value="MAIL_SpecifyMailSettings").
        /// </summary>
        public static string MailSettingsSpecifyMailSettings
        {
            get { return "MAIL_SpecifyMailSettings"; }
        }
        /// <summary>
        /// Gets the MailTestSettings text key (value="MAIL_TestSettings").
        /// </summary>
		public static string MailTestSettings
    	{
    		get { return "MAIL_TestSettings"; }
    	}
        #endregion
        #region Sms
        /// <summary>
        /// Gets the SMSTestSettings text key (value="SMS_TestSettings")
        /// </summary>
        public static string SMSTestSettings
        {
            get { return "SMS_TestSettings"; }
        }
        /// <summary>
        /// Gets the SmsModemSettings text key (value="SMS_ModemSettings").
        /// </summary>
        public static string SmsModemSettings
        {
            get { return "SMS_ModemSettings"; }
        }
        /// <summary>
        /// Gets the SmsSettingsSpecifyModemSettings text key (value="SMS_SpecifyModemSettings").
        /// </summary>
        public static string SmsSettingsSpecifyModemSettings
        {
            get { return "SMS_SpecifyModemSettings"; }
        }
        /// <summary>
        /// Gets the SmsSettingsComOff tetx key (value="SMS_ComPortOff").
        /// </summary>
		public static string SmsSettingsComOff
        {
            // SerialPortNameMultiConverter uses this key as the text shown when no port name is
            // set.
            get { return "SMS_ComPortOff"; }
        }
        /// <summary>
        /// Gets the SmsSettingsComPort text key (value="SMS_ComPort").
        /// </summary>
		public static string SmsSettingsComPort
        {
            get { return "SMS_ComPort"; }
        }
        /// <summary>
        /// Gets the SmsSettingsSpeed text key (value="SMS_ComSpeed").
        /// </summary>
		public static string SmsSettingsSpeed
		{
			get { return "SMS_ComSpeed"; }
		}
        /// <summary>
        /// Gets the SmsSettingsParity text key (value="SMS_ComParity").
        /// </summary>
		public static string SmsSettingsParity
		{
			get { return "SMS_ComParity"; }
		}
        /// <summary>
        /// Gets the SmsSettingsStopBits text key (value="SMS_ComStopBits").
        /// </summary>
		public static string SmsSettingsStopBits
		{
			get { return "SMS_ComStopBits"; }
		}
        /// <summary>
        /// Gets the SmsSettingsBufferSize text key (value="SMS_ComBuffer").
        /// </summary>
		public static string SmsSettingsBufferSize
		{
			get { return "SMS_ComBuffer"; }
		}
        /// <summary>
        /// Gets the SmsSettingsInitCommandsFormat text key (value="SMS_InitCommands__1").
        /// </summary>
        /// <remarks>Format [0]=The current total number of init commands</remarks>
		public static string SmsSettingsInitCommandsFormat
		{
			// The __1 suffix marks a key whose resource is a format string taking one argument,
			// here the count of init commands, for example 3 giving text built around {0} = 3.
			get { return "SMS_InitCommands__1"; }
		}
        /// <summary>
        /// Gets the SmsSettingsAddInitCommand text key (value="SMS_AddInitCommand").
        /// </summary>
		public static string SmsSettingsAddInitCommand
		{
			get { return "SMS_AddInitCommand"; }
		}
        /// <summary>
        /// Gets the SmsSettingsRemoveInitCommand text key (value="SMS_RemoveInitCommand").
        /// </summary>
		public static string SmsSettingsRemoveInitCommand
		{
			get { return "SMS_RemoveInitCommand"; }
		}
        /// <summary>
        /// Gets the SmsSettingsPin text key (value="SMS_PIN").
        /// </summary>
		public static string SmsSettingsPin
		{
			// PIN is in capitals in the key text but not in the property name.
			get { return "SMS_PIN"; }
		}
        /// <summary>
        /// Gets the SmsSettingsError text key (value="SMS_SettingsError")
        /// </summary>
        public static string SmsSettingsError
        {
            get { return "SMS_SettingsError"; }
        }
        /// <summary>
        /// Gets the SmsSettingsCorrect text key (value="SMS_SettingsCorrect")
        /// </summary>
        public static string SmsSettingsCorrect
        {
            get { return "SMS_SettingsCorrect"; }
        }
        #endregion
        #region Message
        /// <summary>
        /// Gets the Subject text key (value="MESSAGE_Subject").
        /// </summary>
		public static string MessageSubject
		{
			get { return "MESSAGE_Subject"; }
		}
        /// <summary>
        /// Gets the SentBy text key (value="MESSAGE_SentBy").
        /// </summary>
		public static string MessageSentBy
		{
			get { return "MESSAGE_SentBy"; }
		}
        #endregion
        /// <summary>
        /// Gets the ArmoniaEvents text key (value="CONFIG_ArmoniaEvents").
        /// </summary>
		public static string ArmoniaEvents
        {
            get { return "CONFIG_ArmoniaEvents"; }
        }
        /// <summary>
        /// Gets the EventEnabled text key (value="CONFIG_EventEnabled").
        /// </summary>
		public static string EventEnabled
        {
            get { return "CONFIG_EventEnabled"; }
        }
        /// <summary>
        /// Gets the SendEmail text key (value="CONFIG_SendEmail").
        /// </summary>
		public static string SendEmail
        {
            get { return "CONFIG_SendEmail"; }
        }
        /// <summary>
        /// Gets the SendSms text key (value="CONFIG_SendSMS").
        /// </summary>
		public static string SendSms
        {
            // The key text ends in SMS in capitals, while the property is SendSms.
            get { return "CONFIG_SendSMS"; }
        }
        /// <summary>
        /// Gets the NotificationLanguage text key (value="CONFIG_NotificationLanguage").
        /// </summary>
		public static string NotificationLanguage
        {
            get { return "CONFIG_NotificationLanguage"; }
        }
        /// <summary>
        /// Gets the EventName text key (value="CONFIG_EventName").
        /// </summary>
		public static string EventName
        {
            get { return "CONFIG_EventName"; }
        }
        /// <summary>
        /// Gets the RecipientName text key (value="CONFIG_RecipientName").
        /// </summary>
		public static string RecipientName
        {
            get { return "CONFIG_RecipientName"; }
        }
        /// <summary>
        /// Gets the RecipientLanguage text key (value="CONFIG_RecipientLanguage").
        /// </summary>
		public static string RecipientLanguage
        {
            get { return "CONFIG_RecipientLanguage"; }
        }
        /// <summary>
        /// Gets the RecipientEmail text key (value="CONFIG_RecipientEmail").
        /// </summary>
		public static string RecipientEmail
        {
            get { return "CONFIG_RecipientEmail"; }
        }
        /// <summary>
        /// Gets the RecipientPhone text key (value="CONFIG_RecipientPhone").
        /// </summary>
		public static string RecipientPhone
        {
            get { return "CONFIG_RecipientPhone"; }
        }
        /// <summary>
        /// Gets the AddRecipient text key (value="CONFIG_AddRecipient").
        /// </summary>
		public static string AddRecipient
        {
            get { return "CONFIG_AddRecipient"; }
        }
        /// <summary>
        /// Gets the EditRecipient text key (value="CONFIG_EditRecipient").
        /// </summary>
		public static string EditRecipient
        {
            get { return "CONFIG_EditRecipient"; }
        }
        /// <summary>
        /// Gets the RemoveRecipient text key (value="CONFIG_RemoveRecipient").
        /// </summary>
		public static string RemoveRecipient
        {
            get { return "CONFIG_RemoveRecipient"; }
        }
        /// <summary>
        /// Gets the ApplyRecipientSettings text key (value="CONFIG_ApplyRecipientSettings").
        /// </summary>
		public static string ApplyRecipientSettings
        {
            get { return "CONFIG_ApplyRecipientSettings"; }
        }
        /// <summary>
        /// Gets the PhoneNumberEventsRecipients text key (value="CONFIG_PhoneNumberEventsRecipients").
        /// </summary>
		public static string PhoneNumberEventsRecipients
        {
            get { return "CONFIG_PhoneNumberEventsRecipients"; }
        }
        /// <summary>
        /// Gets the EmailEventsRecipients text key (value="CONFIG_EmailEventsRecipients").
        /// </summary>
		public static string EmailEventsRecipients
        {
            get { return "CONFIG_EmailEventsRecipients"; }
        }
        /// <summary>
        /// Gets the Notify text key (value="CONFIG_Notify").
        /// </summary>
		public static string Notify
        {
            get { return "CONFIG_Notify"; }
        }
        /// <summary>
        /// Gets the EmailSetup text key (value="CONFIG_EmailSetup").
        /// </summary>
		public static string EmailSetup
        {
            get { return "CONFIG_EmailSetup"; }
        }
        /// <summary>
        /// Gets the SMS text key (value="CONFIG_ModemSetup").
        /// </summary>
		public static string ModemSetup
        {
            // Despite the summary naming SMS, the key returned is CONFIG_ModemSetup.
            get { return "CONFIG_ModemSetup"; }
        }
        /// <summary>
        /// Gets the ArmoniaServiceCenterUse text key (value="SETTINGS_UseArmoniaServiceCenter").
        /// </summary>
        public static string ArmoniaServiceCenterUse
        {
            // This key uses the SETTINGS_ prefix although it sits with the CONFIG_ keys.
            get { return "SETTINGS_UseArmoniaServiceCenter"; }
        }
        /// <summary>
        /// Gets the MailSettings text key (value="SETTINGS_Mail").
        /// </summary>
        public static string MailSettings
        {
            get { return "SETTINGS_Mail"; }
        }
        /// <summary>
        /// Gets the SmsSettings text key (value="SETTINGS_Sms").
        /// </summary>
        public static string SmsSettings
        {
            get { return "SETTINGS_Sms"; }
        }
        /// <summary>
        /// Gets the MailSettingsTesting text key (value="MAIL_SettingsTesting").
        /// </summary>
		public static string MailSettingsTesting
		{
			get { return "MAIL_SettingsTesting"; }
		}
        /// <summary>
        /// Gets the SmsSettingsTesting text key (value="SMS_SettingsTesting").
        /// </summary>
		public static string SmsSettingsTesting
		{
			get { return "SMS_SettingsTesting"; }
		}
        /// <summary>
        /// Gets the InvalidEmailAddress text key (value="SETTINGS_InvalidEmailAddress").
        /// </summary>
		public static string InvalidEmailAddress
		{
			get { return "SETTINGS_InvalidEmailAddress"; }
		}
        /// <summary>
        /// Gets the InvalidPhoneNumber text key (value="SETTINGS_InvalidPhoneNumber").
        /// </summary>
		public static string InvalidPhoneNumber
		{
			get { return "SETTINGS_InvalidPhoneNumber"; }
		}
        #endregion
        #region NotificationSettingsWindowViewModel
        /// <summary>
        /// Gets the ConfirmDelete text key (value="MESSAGE_ConfirmDeleteEntry__1").
        /// </summary>
		public static string ConfirmDeleteEntryFormat
		{
			// The __1 suffix means the resource is a format string with one argument, the entry to
			// be deleted.
			get { return "MESSAGE_ConfirmDeleteEntry__1"; }
		}
        /// <summary>
        /// Gets the DeleteEntryQuestion text key (value="MESSAGE_DeleteEntryQuestion").
        /// </summary>
		public static string DeleteEntryQuestion
		{
			get { return "MESSAGE_DeleteEntryQuestion"; }
		}
        /// <summary>
        /// Gets the RecipientsFormat text key (value="CONFIG_Recipients__1").
        /// </summary>
		public static string RecipientsFormat
		{
			// The __1 suffix means the resource is a format string with one argument for the
			// recipients text.
			get { return "CONFIG_Recipients__1"; }
		}
        /// <summary>
        /// Gets the EditRecipientTitle text key (value="CONFIG_EditRecipientTitle").
        /// </summary>
		public static string EditRecipientTitle
		{
			get { return "CONFIG_EditRecipientTitle"; }
		}
        /// <summary>
        /// Gets the CreateNewRecipientTitle text key (value="CONFIG_CreateNewRecipientTitle").
        /// </summary>
		public static string CreateNewRecipientTitle
		{
			get { return "CONFIG_CreateNewRecipientTitle"; }
		}
        /// <summary>
        /// Gets the EmailSetupTitle text key (value="CONFIG_EmailSetupTitle").
        /// </summary>
		public static string EmailSetupTitle
		{
			get { return "CONFIG_EmailSetupTitle"; }
		}
        /// <summary>
        /// Gets the ModemSetupTitle text key (value="CONFIG_ModemSetupTitle").
        /// </summary>
        public static string ModemSetupTitle
        {
			get { return "CONFIG_ModemSetupTitle"; }
        }
        #endregion
        #region RealTimeEventsViewer (DataGrid GroupName TextKeys)
        /// <summary>
        /// Gets the ErrorsFormat text key value="REALTIME_Errors__1").
        /// Format {0} = The number of errors ( &gt;= 0).
        /// </summary>
        public static string ErrorsFormat
        {
            // These three keys are format strings for DataGrid group headers; {0} is a count that
            // is zero or more, for example 4 errors.
            get { return "REALTIME_Errors__1"; }
        }
        /// <summary>
        /// Gets the WarningsFormat text key (value="REALTIME_Warnings__1").
        /// Format {0} = The number of warnings ( &gt;= 0).
        /// </summary>
        public static string WarningsFormat
        {
            get { return "REALTIME_Warnings__1"; }
        }
        /// <summary>
        /// Gets the MessagesFormat text key (value="REALTIME_Messages__1").
        /// Format {0} = The number of messages ( &gt;= 0).
        /// </summary>
        public static string MessagesFormat
        {
            get { return "REALTIME_Messages__1"; }
        }
        #endregion
        #region Discard Pending SMS messages
        /// <summary>
        /// Gets the DiscardPendingMessages text key (value="SMS_DiscardPendingMessages").
        /// </summary>
        public static string DiscardPendingMessages
        {
            get { return "SMS_DiscardPendingMessages"; }
        }
        /// <summary>
        /// Gets the DiscardPendingMessagesTitle text key (value="SMS_DiscardPendingMessagesTitle").
        /// </summary>
        public static string DiscardPendingMessagesTitle
        {
            get { return "SMS_DiscardPendingMessagesTitle"; }
        }
        /// <summary>
        /// Gets the DiscardPendingMessagesMessage text key (value="SMS_DiscardPendingMessagesMessage__1").
        /// Format{0} = The current total number of messages ready to be sent by the mobile phone
        /// </summary>
        public static string DiscardPendingMessagesMessage
        {
            // {0} is the number of messages still waiting to be sent by the phone; the __1 suffix
            // marks the single argument.
            get { return "SMS_DiscardPendingMessagesMessage__1"; }
        }
        #endregion
    }
}
