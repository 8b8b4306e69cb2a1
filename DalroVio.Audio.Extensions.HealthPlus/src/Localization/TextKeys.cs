/*
 * Holds a fixed set of string keys as get-only static properties, each expression-bodied to return
 * one verbatim literal. The class has no state and no methods, so properties can be read in any
 * order and from any thread; every read returns the same literal text. Values are grouped by
 * prefix (TEXT_, EVENTS_, LOG_, MAIL_, SMS_, CONFIG_, SETTINGS_, REALTIME_, SPEAKERS_,
 * EVENTTYPE_), and a property's name does not always match its value. Callers that need a key
 * should read the property rather than retyping the literal, so the exact spelling, case and
 * suffixes stay in one place.
 */
namespace DalroVio.Audio.Extensions.HealthPlus.Localization
{
	#region Public classes
	/// <summary>
	/// Static, so it cannot be instantiated. Because members are properties rather than const
	/// fields, they are not compile-time constants: they cannot be used as switch case labels,
	/// attribute arguments or default parameter values, and callers read the current value at run
	/// time instead of having it copied into their own code at compile time.
	/// </summary>
	public static class TextKeys
	{
		#region Fields

		/// <summary>
		/// The name and the value differ here: the property is ClearEvents while the string is
		/// EVENTS_CLEAR. Renaming either one does not change the other. ClearEventsMessage and
		/// ClearEventsMessageTitle further down extend this same text, so these are three separate
		/// keys and not variants of one key.
		/// </summary>
		public static string ClearEvents => @"EVENTS_CLEAR";

		/// <summary>
		/// In this run the property name equals its value, which makes a search for either one find
		/// the same member.
		/// </summary>
		public static string TEXT_Error => @"TEXT_Error";
		public static string TEXT_VirtualAmpliMeasure => @"TEXT_VirtualAmpliMeasure";
		public static string TEXT_NotPossibleToAddMoreMeasure => @"TEXT_NotPossibleToAddMoreMeasure";
		public static string TEXT_FilterSoftware => @"TEXT_FilterSoftware";
		public static string TEXT_FilterAlarm => @"TEXT_FilterAlarm";
		public static string TEXT_FilterReference => @"TEXT_FilterReference";
		public static string TEXT_AmpDevice => @"TEXT_AmpDevice";
		public static string TEXT_Device => @"TEXT_Device";
		public static string TEXT_ConfirmationRequest => @"TEXT_ConfirmationRequest";
		public static string TEXT_ClearAllEventHistory => @"TEXT_ClearAllEventHistory";
		public static string TEXT_EmailIsNotValid => @"TEXT_EmailIsNotValid";
		public static string TEXT_Low => @"TEXT_Low";
		public static string TEXT_Virtual => @"TEXT_Virtual";
		public static string TEXT_Medium => @"TEXT_Medium";
		/// <summary>
		/// TEXT_Alarm and TEXT_Alarms (below) differ only by a trailing s and are two separate
		/// keys. TEXT_Notifications, TEXT_Inputs and TEXT_Speakers sit in the same list, so the
		/// exact member must be picked by name.
		/// </summary>
		public static string TEXT_Alarm => @"TEXT_Alarm";
		public static string TEXT_PhysicalIN => @"TEXT_PhysicalIN";
		public static string TEXT_Level => @"TEXT_Level";
		public static string TEXT_Info => @"TEXT_Info";
		public static string TEXT_SelectParameters => @"TEXT_SelectParameters";
		public static string TEXT_HideAll => @"TEXT_HideAll";
		public static string TEXT_Color => @"TEXT_Color";
		public static string TEXT_Show => @"TEXT_Show";
		public static string TEXT_Category => @"TEXT_Category";
		public static string TEXT_Parameter => @"TEXT_Parameter";
		public static string ClearEventsMessage => @"EVENTS_CLEAR_MESSAGE";

		public static string TEXT_OverTemp => @"TEXT_OverTemp";
		public static string TEXT_EventHistory => @"TEXT_EventHistory";
		public static string TEXT_Alarms => @"TEXT_Alarms";
		public static string TEXT_Notifications => @"TEXT_Notifications";
		public static string TEXT_SignalClip => @"TEXT_SignalClip";
		public static string TEXT_ActiveEvents => @"TEXT_ActiveEvents";
		public static string TEXT_AmpDefault => @"TEXT_AmpDefault";
		public static string TEXT_OK => @"TEXT_OK";
		public static string TEXT_Way => @"TEXT_Way";
		public static string TEXT_Out => @"TEXT_Out";
		public static string TEXT_LinkedTo => @"TEXT_LinkedTo";
		public static string TEXT_Name => @"TEXT_Name";
		public static string TEXT_EventsReporting => @"TEXT_EventsReporting";
		public static string TEXT_ReportingGarsalinLoginRequired => @"TEXT_ReportingGarsalinLoginRequired";

		public static string TEXT_Status => @"TEXT_Status";
		public static string TEXT_Amplifier => @"TEXT_Amplifier";
		public static string TEXT_Impedance => @"TEXT_Impedance";
		public static string TEXT_Inputs => @"TEXT_Inputs";
		public static string TEXT_Active => @"TEXT_Active";
		public static string TEXT_Backup => @"TEXT_Backup";
		public static string TEXT_Passive => @"TEXT_Passive";
		public static string TEXT_Missing => @"TEXT_Missing";
		public static string TEXT_Speakers => @"TEXT_Speakers";
		public static string TEXT_SaveReference => @"TEXT_SaveReference";
		public static string TEXT_AmpName => @"TEXT_AmpName";
		public static string TEXT_AmpModelSerial => @"TEXT_AmpModelSerial";
		public static string TEXT_ClearReference => @"TEXT_ClearReference";
		public static string TEXT_AddToMeasurements => @"TEXT_AddToMeasurements";
		public static string TEXT_ActiveInputs => @"TEXT_ActiveInputs";
		public static string TEXT_BackupInputs => @"TEXT_BackupInputs";
		public static string TEXT_MissingInputs => @"TEXT_MissingInputs";
		public static string ClearEventsMessageTitle => @"EVENTS_CLEAR_MESSAGE_TITLE";

		/// <summary>
		/// The value keeps the lowercase na exactly as written, unlike the capitalised words around
		/// it.
		/// </summary>
		public static string TEXT_na => @"TEXT_na";
		public static string TEXT_ConnectedTo => @"TEXT_ConnectedTo";
		public static string TEXT_LastSeen => @"TEXT_LastSeen";
		public static string TEXT_SampleRate => @"TEXT_SampleRate";
		public static string TEXT_NotPossibleToShowMoreThanTwo => @"TEXT_NotPossibleToShowMoreThanTwo";
		public static string TEXT_Reference => @"TEXT_Reference";
		public static string TEXT_AmplifiersDetails => @"TEXT_AmplifiersDetails";
		public static string TEXT_InputDetails => @"TEXT_InputDetails";
		public static string TEXT_Graphic => @"TEXT_Graphic";
		public static string TEXT_SpeakersDetails => @"TEXT_SpeakersDetails";
		/// <summary>
		/// TEXT_Measurement and TEXT_Measurements are distinct keys; choosing the wrong one yields
		/// a different string.
		/// </summary>
		public static string TEXT_Measurement => @"TEXT_Measurement";
		public static string TEXT_Measurements => @"TEXT_Measurements";
		public static string TEXT_Amplifiers => @"TEXT_Amplifiers";
		public static string TEXT_FW_Updated => @"TEXT_FW_Updated";
		public static string TEXT_Date => @"TEXT_Date";
		public static string TEXT_Eg => @"TEXT_Eg";
		public static string TEXT_ClearForAll => @"TEXT_ClearForAll";
		public static string TEXT_SetForAll => @"TEXT_SetForAll";
		public static string TEXT_ClearFor => @"TEXT_ClearFor";
		public static string TEXT_SetFor => @"TEXT_SetFor";
		public static string TEXT_Type => @"TEXT_Type";
		public static string TEXT_Priority => @"TEXT_Priority";
		public static string TEXT_Description => @"TEXT_Description";
		public static string TEXT_Dashboard => @"TEXT_Dashboard";
		public static string TEXT_Reporting => @"TEXT_Reporting";
		public static string TEXT_Cancel => @"TEXT_Cancel";
		public static string TEXT_TargetType => @"TEXT_TargetType";
		public static string TEXT_NotificationLevel => @"TEXT_NotificationLevel";

		/// <summary>
		/// The LOG_ group's property names drop the prefix. Parallel sits in this run but its value
		/// starts with TEXT_, not LOG_.
		/// </summary>
		public static string EventId => @"LOG_EventId";
		public static string Registry => @"LOG_Registry";
		public static string Source => @"LOG_Source";
		public static string Parallel => @"TEXT_Parallel";
		public static string Timestamp => @"LOG_Timestamp";
		public static string Message => @"LOG_Message";
		public static string Severity => @"LOG_Severity";

		/// <summary>
		/// MAIL_ keys use shorter values than their names; for example MailSettingsSMTPServerPort
		/// returns MAIL_SMTPServerPort. MailTestSettings follows the same prefix.
		/// </summary>
		public static string MailSettingsEnableSSL => @"MAIL_EnableSSL";
		public static string MailSettingsSMTPServer => @"MAIL_SMTPServer";
		public static string MailSettingsSMTPServerPort => @"MAIL_SMTPServerPort";
		public static string MailSettingsUsername => @"MAIL_Username";
		public static string MailSettingsPassword => @"MAIL_Password";
		public static string MailTestSettings => @"MAIL_TestSettings";

		/// <summary>
		/// SMS_ keys mostly rename their parts. SmsSettingsSpeed returns SMS_ComSpeed and
		/// SmsSettingsBufferSize returns SMS_ComBuffer, so the value cannot be rebuilt from the
		/// property name.
		/// </summary>
		public static string SMSTestSettings => @"SMS_TestSettings";
		public static string SmsSettingsComOff => @"SMS_ComPortOff";
		public static string SmsSettingsComPort => @"SMS_ComPort";
		public static string SmsSettingsSpeed => @"SMS_ComSpeed";
		public static string SmsSettingsParity => @"SMS_ComParity";
		public static string SmsSettingsStopBits => @"SMS_ComStopBits";
		public static string SmsSettingsBufferSize => @"SMS_ComBuffer";
		/// <summary>
		/// The __1 ending is part of the key itself. Code that builds or compares the key must keep
		/// it, or it will name a different key. The property's Format ending and the key's __1
		/// ending appear together on the other keys that use this suffix.
		/// </summary>
		public static string SmsSettingsInitCommandsFormat => @"SMS_InitCommands__1";
		public static string SmsSettingsAddInitCommand => @"SMS_AddInitCommand";
		public static string SmsSettingsRemoveInitCommand => @"SMS_RemoveInitCommand";
		public static string SmsSettingsPin => @"SMS_PIN";

		/// <summary>
		/// CONFIG_ keys make up most of this run. UserType and AddUser return TEXT_ values and
		/// MailSettings returns SETTINGS_Mail, so the prefix of a value cannot be inferred from its
		/// position in the list.
		/// </summary>
		public static string EventEnabled => @"CONFIG_EventEnabled";
		public static string SendEmail => @"CONFIG_SendEmail";
		public static string SendSms => @"CONFIG_SendSMS";
		public static string NotificationLanguage => @"CONFIG_NotificationLanguage";
		public static string EventName => @"CONFIG_EventName";
		public static string RecipientName => @"CONFIG_RecipientName";
		public static string RecipientLanguage => @"CONFIG_RecipientLanguage";
		public static string UserType => @"TEXT_UserType";
		public static string RecipientEmail => @"CONFIG_RecipientEmail";
		public static string RecipientPhone => @"CONFIG_RecipientPhone";
		public static string AddRecipient => @"CONFIG_AddRecipient";
		public static string EditRecipient => @"CONFIG_EditRecipient";
		public static string RemoveRecipient => @"CONFIG_RemoveRecipient";
		public static string ApplyRecipientSettings => @"CONFIG_ApplyRecipientSettings";
		public static string PhoneNumberEventsRecipients => @"CONFIG_PhoneNumberEventsRecipients";
		public static string Notify => @"CONFIG_Notify";
		public static string AddUser => @"TEXT_AddUser";
		public static string EmailSetup => @"CONFIG_EmailSetup";
		public static string ModemSetup => @"CONFIG_ModemSetup";
		public static string MailSettings => @"SETTINGS_Mail";
		/// <summary>
		/// RecipientsFormat pairs a Format name with a __1 key, the same pattern as
		/// SmsSettingsInitCommandsFormat above.
		/// </summary>
		public static string RecipientsFormat => @"CONFIG_Recipients__1";
		public static string EditRecipientTitle => @"CONFIG_EditRecipientTitle";
		public static string CreateNewRecipientTitle => @"CONFIG_CreateNewRecipientTitle";
		public static string EmailSetupTitle => @"CONFIG_EmailSetupTitle";
		public static string ModemSetupTitle => @"CONFIG_ModemSetupTitle";
		/// <summary>
		/// The three REALTIME_ keys all carry the __1 suffix. Each is paired with a property name
		/// ending in Format.
		/// </summary>
		public static string ErrorsFormat => @"REALTIME_Errors__1";
		public static string WarningsFormat => @"REALTIME_Warnings__1";
		public static string MessagesFormat => @"REALTIME_Messages__1";

		/// <summary>
		/// DiscardPendingMessages, DiscardPendingMessagesTitle and DiscardPendingMessagesMessage
		/// are separate keys. Only the last one carries the __1 suffix.
		/// </summary>
		public static string DiscardPendingMessages => @"SMS_DiscardPendingMessages";
		public static string DiscardPendingMessagesTitle => @"SMS_DiscardPendingMessagesTitle";
		public static string DiscardPendingMessagesMessage => @"SMS_DiscardPendingMessagesMessage__1";

		/// <summary>
		/// SPEAKERS_ keys have the prefix in both name and value. The name drops the underscore, so
		/// SpeakersHeadroom returns SPEAKERS_Headroom.
		/// </summary>
		public static string SpeakersActive => @"SPEAKERS_Active";
		public static string SpeakersHeadroom => @"SPEAKERS_Headroom";
		public static string SpeakersImpedance => @"SPEAKERS_Impedance";
		public static string SpeakersWithSignal => @"SPEAKERS_WithSignal";
		public static string SpeakersNoSignal => @"SPEAKERS_NoSignal";
		public static string SpeakersInactive => @"SPEAKERS_Inactive";
		public static string SpeakersMuted => @"SPEAKERS_Muted";
		public static string SpeakersPositiveHeadroom => @"SPEAKERS_PositiveHeadroom";
		public static string SpeakersLimiting => @"SPEAKERS_Limiting";
		public static string SpeakersHeavyLimit => @"SPEAKERS_HeavyLimit";
		public static string SpeakersWithin => @"SPEAKERS_Within";
		public static string SpeakersWarning => @"SPEAKERS_Warning";
		public static string SpeakersFault => @"SPEAKERS_Fault";

		/// <summary>
		/// These four property names lack the TEXT_ prefix that their values carry; ThreePhase, for
		/// example, returns TEXT_ThreePhase.
		/// </summary>
		public static string Mains => @"TEXT_Mains";
		public static string ThreePhase => @"TEXT_ThreePhase";
		public static string BiPhase => @"TEXT_BiPhase";
		public static string SinglePhase => @"TEXT_SinglePhase";
		/// <summary>
		/// The digit and letter endings on the filter keys, here and below, are part of each key's
		/// text. Keys that differ only in those endings, such as TEXT_FilterMajor0,
		/// TEXT_FilterMajor4 and TEXT_FilterMajor80, are unrelated strings.
		/// </summary>
		public static string TEXT_Filterx8 => @"TEXT_Filterx8";

		public static string TEXT_FilterStatusInput => @"TEXT_FilterStatusInput";
		public static string TEXT_Ignored => @"TEXT_Ignored";
		/// <summary>
		/// TEXT_Ignored and TEXT_Ignore differ by one letter and are two keys.
		/// </summary>
		public static string TEXT_Ignore => @"TEXT_Ignore";
		public static string TEXT_FilterDate => @"TEXT_FilterDate";
		public static string TEXT_FilterAmpName => @"TEXT_FilterAmpName";
		public static string TEXT_MatrixIN => @"TEXT_MatrixIN";
		public static string TEXT_Filter1 => @"TEXT_Filter1";
		public static string TEXT_FilterDanteCh1 => @"TEXT_FilterDanteCh1";
		/// <summary>
		/// TEXT_DanteName and TEXT_FilterDanteName are distinct. TEXT_DanteOrAes67Name at the end
		/// of the class is a third, separate key.
		/// </summary>
		public static string TEXT_DanteName => @"TEXT_DanteName";
		public static string TEXT_FilterDanteName => @"TEXT_FilterDanteName";
		public static string TEXT_FilterMajor0 => @"TEXT_FilterMajor0";
		public static string TEXT_Filter48KHz => @"TEXT_Filter48KHz";
		
		/// <summary>
		/// TEXT_FilterStatus keys come in four groups for input, speaker, mains and amplifier. Each
		/// group is followed by its own filter keys.
		/// </summary>
		public static string TEXT_FilterStatusSpeaker => @"TEXT_FilterStatusSpeaker";
		public static string TEXT_FilterSpkName => @"TEXT_FilterSpkName";
		public static string TEXT_FilterMajor4 => @"TEXT_FilterMajor4";
		public static string TEXT_FilterFirmware => @"TEXT_FilterFirmware";

		public static string TEXT_FilterStatusMains => @"TEXT_FilterStatusMains";
		public static string TEXT_FilterRackName => @"TEXT_FilterRackName";
		public static string TEXT_FilterPhases => @"TEXT_FilterPhases";
		public static string TEXT_FilterVoltage => @"TEXT_FilterVoltage";
		public static string TEXT_FilterCurrent => @"TEXT_FilterCurrent";
		public static string TEXT_FilterPower => @"TEXT_FilterPower";

		public static string TEXT_FilterStatusAmplifier => @"TEXT_FilterStatusAmplifier";
		public static string TEXT_FilterHF => @"TEXT_FilterHF";
		public static string TEXT_FilterMinor0 => @"TEXT_FilterMinor0";
		public static string TEXT_FilterMinor2 => @"TEXT_FilterMinor2";

		/// <summary>
		/// The plain keys TEXT_Phases, TEXT_Voltage, TEXT_Current and TEXT_Power sit apart from the
		/// TEXT_Filter keys of the same words above. Filter and plain forms are different strings.
		/// </summary>
		public static string TEXT_TheoreticalImpedance => @"TEXT_TheoreticalImpedance";
		public static string TEXT_FilterMajor80 => @"TEXT_FilterMajor80";		
		public static string TEXT_Phases => @"TEXT_Phases";
		public static string TEXT_Voltage => @"TEXT_Voltage";
		public static string TEXT_Current => @"TEXT_Current";
		public static string TEXT_Power => @"TEXT_Power";
		public static string TEXT_RackName => @"TEXT_RackName";

		public static string TEXT_MultiEvent => @"TEXT_MultiEvent";
		/// <summary>
		/// The three EVENTTYPE_ keys keep that prefix in both name and value. TEXT_MultiEvent just
		/// above uses TEXT_.
		/// </summary>
		public static string EVENTTYPE_Unknown => @"EVENTTYPE_Unknown";
		public static string EVENTTYPE_Device => @"EVENTTYPE_Device";
		public static string EVENTTYPE_Software => @"EVENTTYPE_Software";

		/// <summary>
		/// TEXT_DanteOrAes67Name is the last member. New keys can be added anywhere in the class
		/// because nothing depends on member order.
		/// </summary>
		public static string TEXT_DanteOrAes67Name => @"TEXT_DanteOrAes67Name";
		#endregion Fields
	}
	#endregion Public classes
}
