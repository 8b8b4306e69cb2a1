using DalroVio.Globalization;


namespace DalroVio.Audio.Common.Localization
{
    /// <summary>
    /// Catalogue of named text keys shared across the audio suite. Each static property returns a
    /// TextKey that resolves against Helper.LocalizationSource, so every key name here must exist
    /// in that one source. The class is abstract and has only static members, so it is used through
    /// its members rather than instantiated.
    /// </summary>
    public abstract class AudioCommonTextKeys : BaseTextKeys
    {
        /// <summary>
        /// The only path by which keys in this class are built. It pins every lookup to
        /// Helper.LocalizationSource, so a key defined in another source cannot be reached through
        /// these properties. Each property is expression-bodied, so this runs again on every read
        /// and nothing is cached here.
        /// </summary>
        private static TextKey getKey(string keyName) => GetKey(keyName, Helper.LocalizationSource);

        /// <summary> Members: Members </summary>
        public static TextKey Members => getKey("COMMON_Members");

        /// <summary> Decrement:- </summary>
        public static TextKey Decrement => getKey("COMMON_Decrement");

        /// <summary> Increment:+ </summary>
        public static TextKey Increment => getKey("COMMON_Increment");

        /// <summary> Discovering:Searching for devices on your network. This can take a few seconds. </summary>
        public static TextKey Discovering => getKey("TEXT_Discovering");

        /// <summary> ChangeIp:If the IP address doesn't belong to your subnet, it will be changed to match. </summary>
        public static TextKey ChangeIp => getKey("LABEL_ChangeIp");

        /// <summary> StopAllFromSameSystem:Stop All from the same system </summary>
        public static TextKey StopAllFromSameSystem => getKey("REMOTEENTITIES_StopAllFromSameSystem");

        /// <summary> RemoveDeviceFromUniversoFormat:{0} will be removed from its current Universo.
        /// If it was the only device of the Universo, then the Universo will be deleted. </summary>
        public static TextKey RemoveDeviceFromUniversoFormat => getKey("FORMAT_RemoveDeviceFromUniverso");

        /// <summary> NetworkAddressUnreachable:Network Address Unreachable </summary>
        public static TextKey NetworkAddressUnreachable => getKey("COMMON_NetworkAddressUnreachable");

        /// <summary> FirmwareNotSupported:{} Firmware not supported </summary>
        public static TextKey FirmwareNotSupported => getKey("COMMON_FirmwareNotSupported");

        /// <summary> Discovery:Discovery </summary>
        public static TextKey Discovery => getKey("COMMON_Discovery");

        /// <summary> Done:Done! </summary>
        public static TextKey Done => getKey("TEXT_Done");

        /// <summary> MeasurementDone:This is the result for the speaker measurement </summary>
        public static TextKey MeasurementDone => getKey("TEXT_MeasurementDone");

        /// <summary> MeasurementFailed:Unable to measure speaker. </summary>
        public static TextKey MeasurementFailed => getKey("TEXT_MeasurementFailed");

        /// <summary> StartMeasurement:To measure the speaker impedance, press Start. </summary>
        public static TextKey StartMeasurement => getKey("TEXT_StartMeasurement");

        /// <summary> Next:NEXT </summary>
        public static TextKey Next => getKey("TEXT_Next");

        /// <summary>
        /// No summary is given, so the displayed text comes only from the localization source.
        /// Renaming "TEXT_Info" there without changing it here breaks this lookup.
        /// </summary>
        public static TextKey Info => getKey("TEXT_Info");

        /// <summary> Reboot:REBOOT </summary>
        public static TextKey Reboot => getKey("TEXT_Reboot");

        /// <summary> SourceIp:Using Source IP </summary>
        public static TextKey SourceIp => getKey("TEXT_SourceIp");

        /// <summary> Normal:Normal </summary>
        public static TextKey Normal => getKey("TEXT_Normal");

        /// <summary> PtpDomainNumber:PTP DOMAIN </summary>
        public static TextKey PtpDomainNumber => getKey("TEXT_PtpDomainNumber");

        /// <summary> RawPatchOverDanteRequireFw:Raw Patch via Dante requires firmware {0} or later to be
        /// installed. </summary>
        public static TextKey RawPatchOverDanteRequireFwFormat => getKey("FORMAT_RawPatchOverDanteRequireFw_1");

        /// <summary>
        /// The key prefix encodes a category (TEXT_, COMMON_, FORMAT_, LABEL_, TOOLTIP_ and so on).
        /// Keep the prefix unchanged when editing, because the string is matched exactly.
        /// </summary>
        public static TextKey Mixed => getKey("TEXT_Mixed");

        /// <summary>
        /// Goes with EnsurePTP and the Dante patch messages further down. Only the key name ties
        /// them together; nothing in this class links them.
        /// </summary>
        public static TextKey EnsureReceiverPtpTooltip => getKey("TEXT_EnsureReceiverPtpTooltip");

        /// <summary>
        /// A separate key from EnsureReceiverPtpTooltip, so each text can be translated on its own.
        /// </summary>
        public static TextKey ChangePtpFromDeviceSettings => getKey("TEXT_ChangePtpFromDeviceSettings");

        /// <summary>
        /// Holds the label text only. No address format or validation is attached to this key.
        /// </summary>
        public static TextKey MulticastIp => getKey("TEXT_MulticastIp");

        /// <summary>
        /// Label text only; the flow it names is not tied to this key.
        /// </summary>
        public static TextKey FlowLabel => getKey("TEXT_FlowLabel");

        /// <summary>
        /// The same word may be shown next to several fields; one key keeps the translation
        /// consistent.
        /// </summary>
        public static TextKey Optional => getKey("TEXT_Optional");

        /// <summary>
        /// Singular label; AddChannelGroup is a separate key for the action.
        /// </summary>
        public static TextKey ChannelGroup => getKey("TEXT_ChannelGroup");

        /// <summary>
        /// Label text only; port values and ranges are handled elsewhere, not by this key.
        /// </summary>
        public static TextKey RdpDestinationUdpPort => getKey("TEXT_RdpDestinationUdpPort");

        /// <summary> AddChannelGroup:Add Channel Group </summary>
        public static TextKey AddChannelGroup => getKey("TEXT_AddChannelGroup");

        /// <summary> Configuration:Configuration </summary>
        public static TextKey Configuration => getKey("TEXT_Configuration");

        /// <summary> MyGarsalinLogin:For first-time users, click on Setup and use the credentials received
        /// from Registration. For existing users enter your
        /// account credentials. </summary>
        public static TextKey MyGarsalinLogin => getKey("TEXT_MyGarsalinLogin");

        /// <summary> InternetConnection:An internet connection is required to upload the project and create
        /// an enabler. </summary>
        public static TextKey InternetConnection => getKey("TEXT_InternetConnection");

        /// <summary> ProjectStoredInCloud:The project data stored on the
        ///  server will be accessed to store and share DSP settings and create an enabler(optional). </summary>
        public static TextKey ProjectStoredInCloud => getKey("TEXT_ProjectStoredInCloud");

        /// <summary> CompatibleOnlineDevWorksp:Compatible Online Devices in
        ///  current Workspace </summary>
        public static TextKey CompatibleOnlineDevWorksp => getKey("TEXT_CompatibleOnlineDevWorksp");

        /// <summary> LaunchUniverso:LAUNCH UNIVERSO </summary>
        public static TextKey LaunchUniverso => getKey("TEXT_LaunchUniverso");

        /// <summary> PreparingYourSiteTitle:Preparing your site ... </summary>
        public static TextKey PreparingYourSiteTitle => getKey("TEXT_PreparingYourSiteTitle");

        /// <summary> SiteEnableFailTitle:ARMONÍA site creation failed. </summary>
        public static TextKey SiteEnableFailTitle => getKey("TEXT_SiteEnableFailTitle");

        /// <summary> UniversoSiteReadyTitle:Your ARMONÍA site is ready! </summary>
        public static TextKey UniversoSiteReadyTitle => getKey("TEXT_UniversoSiteReadyTitle");

        /// <summary> DisablingSiteTitle:Disabling the ARMONÍA site ... </summary>
        public static TextKey DisablingSiteTitle => getKey("TEXT_DisablingSiteTitle");

        /// <summary> SiteSuccessDisableTitle:ARMONÍA site successfully disabled </summary>
        public static TextKey SiteSuccessDisableTitle => getKey("TEXT_SiteSuccessDisableTitle");

        /// <summary> SiteFailDisableTitle:ARMONÍA site disabling failed. </summary>
        public static TextKey SiteFailDisableTitle => getKey("TEXT_SiteFailDisableTitle");

        /// <summary> RemovingDeviceTitle:Removing the device from ARMONÍA ... </summary>
        public static TextKey RemovingDeviceTitle => getKey("TEXT_RemovingDeviceTitle");

        /// <summary> DeviceRemoveSuccessTitle:The device has been successfully removed from
        ///  ARMONÍA. </summary>
        public static TextKey DeviceRemoveSuccessTitle => getKey("TEXT_DeviceRemoveSuccessTitle");

        /// <summary> DeviceRemoveFailTitle:The device removal from ARMONÍA has failed. </summary>
        public static TextKey DeviceRemoveFailTitle => getKey("TEXT_DeviceRemoveFailTitle");

        /// <summary> Summary:Summary </summary>
        public static TextKey Summary => getKey("TEXT_Summary");

        /// <summary> TryAgain:To repeat the action, close this window and then try again. </summary>
        public static TextKey TryAgain => getKey("TEXT_TryAgain");

        /// <summary> DisableUniversoMainTitle:Disabling
        ///  ARMONÍA </summary>
        public static TextKey DisableUniversoMainTitle => getKey("TEXT_DisableUniversoMainTitle");

        /// <summary> EnableUniversoMainTitle:Enabling
        ///  ARMONÍA </summary>
        public static TextKey EnableUniversoMainTitle => getKey("TEXT_EnableUniversoMainTitle");

        /// <summary> EnableUniversoSubTitle:To create the ARMONÍA site, the project is uploaded, saved and
        ///  shared (optional).
        ///  Note that this process uses internet data.</summary>
        public static TextKey EnableUniversoSubTitle => getKey("TEXT_EnableUniversoSubTitle");

        /// <summary> Address:Address </summary>
        public static TextKey Address => getKey("TEXT_Address");

        /// <summary> ProjectTitle:Project Title </summary>
        public static TextKey ProjectTitle => getKey("TEXT_ProjectTitle");

        /// <summary> ProjectType:Project Type </summary>
        public static TextKey ProjectType => getKey("TEXT_ProjectType");

        /// <summary> ActionAffectShare:This action will affect  all users with shared access to this project. </summary>
        public static TextKey ActionAffectShare => getKey("TEXT_ActionAffectShare");

        /// <summary> RemoveDeviceUniversoMainTitle:Removing device from Universo </summary>
        public static TextKey RemoveDeviceUniversoMainTitle => getKey("TEXT_RemoveDeviceUniversoMainTitle");

        /// <summary> RemoveDeviceUniversoSubTitle:To remove the device from the Universo it will
        ///  be required to upload the project online with the removed device. </summary>
        public static TextKey RemoveDeviceUniversoSubTitle => getKey("TEXT_RemoveDeviceUniversoSubTitle");

        /// <summary>
        /// A bare product term, reused inside many longer Universo and ARMONÍA messages that have
        /// their own keys.
        /// </summary>
        public static TextKey Universo => getKey("TEXT_Universo");

        /// <summary>
        /// Has no placeholder marker in its name, so it is treated as plain text rather than a
        /// format pattern.
        /// </summary>
        public static TextKey UniversoRequires => getKey("TEXT_UniversoRequires");

        /// <summary>
        /// FORMAT_ keys are patterns to be filled with arguments. The trailing "__2" follows the
        /// same numbering as the other "__1" keys, which suggests two arguments (here, a count and
        /// a total). Callers must pass as many values as the translated pattern expects.
        /// </summary>
        public static TextKey XOfXDevicesFormat => getKey("FORMAT_XOfXDevices__2");

        /// <summary>
        /// Pattern with one argument per its "__1" suffix, presumably the number of devices not
        /// enabled.
        /// </summary>
        public static TextKey XDevicesNotEnabledFormat => getKey("FORMAT_XDevicesNotEnabled__1");

        /// <summary>
        /// The key string uses upper case with underscores, unlike the mixed-case TEXT_ keys around
        /// it. Lookups match it exactly as written.
        /// </summary>
        public static TextKey ApplyMatrix => getKey("TEXT_APPLY_MATRIX");

        /// <summary>
        /// Title counterpart of ApplyMatrix; the two are separate keys so the dialog title and the
        /// action can differ.
        /// </summary>
        public static TextKey ApplyMatrixTitle => getKey("TEXT_APPLY_MATRIX_TITLE");

        /// <summary>
        /// One-argument count pattern, like the other XNameFormat keys below.
        /// </summary>
        public static TextKey XSpeakersFormat => getKey("FORMAT_XSpeakers__1");

        /// <summary>
        /// One-argument count pattern for amplifiers.
        /// </summary>
        public static TextKey XAmplifiersFormat => getKey("FORMAT_XAmplifiers__1");

        /// <summary>
        /// One-argument count pattern for devices.
        /// </summary>
        public static TextKey XDevicesFormat => getKey("FORMAT_XDevices__1");

        /// <summary>
        /// One-argument count pattern for results.
        /// </summary>
        public static TextKey XResultsFormat => getKey("FORMAT_XResults__1");

        /// <summary>
        /// One-argument count pattern for invalid items.
        /// </summary>
        public static TextKey XInvalidFormat => getKey("FORMAT_XInvalid__1");

        /// <summary>
        /// Plain status text with no arguments.
        /// </summary>
        public static TextKey DidNotReply => getKey("TEXT_DidNotReply");

        /// <summary>
        /// Plain status text with no arguments.
        /// </summary>
        public static TextKey InternetProtocolDisabled => getKey("TEXT_InternetProtocolDisabled");

        /// <summary>
        /// General incompatibility text. DeviceNotCompatibleWithUniverso is a separate, more
        /// specific key.
        /// </summary>
        public static TextKey NotCompatible => getKey("TEXT_NotCompatible");

        /// <summary>
        /// Shown where an operation does not apply to a group or zone.
        /// </summary>
        public static TextKey NotAvailableOnGroupZone => getKey("TEXT_NotAvailableOnGroupZone");

        /// <summary>
        /// Plain success text for the enabling flow.
        /// </summary>
        public static TextKey SuccessfullyEnabled => getKey("TEXT_SuccessfullyEnabled");

        /// <summary>
        /// Plain error text with no arguments.
        /// </summary>
        public static TextKey CantContactServer => getKey("TEXT_CantContactServer");

        /// <summary>
        /// Plain error text with no arguments.
        /// </summary>
        public static TextKey CantSaveProjectChanges => getKey("TEXT_CantSaveProjectChanges");

        /// <summary>
        /// One of several Universo device-state messages; each state has its own key so each can be
        /// translated separately.
        /// </summary>
        public static TextKey DeviceNotCompatibleWithUniverso => getKey("TEXT_DeviceNotCompatibleWithUniverso");

        /// <summary>
        /// A separate key from DeviceNotCompatibleWithUniverso, kept distinct so the two cases read
        /// differently.
        /// </summary>
        public static TextKey DeviceRequireVersoToWorkWithUniverso => getKey("TEXT_DeviceRequireVersoToWorkWithUniverso");

        /// <summary>
        /// Device-state message for a device not yet enabled.
        /// </summary>
        public static TextKey DeviceNotYetEnabledInUniverso => getKey("TEXT_DeviceNotYetEnabledInUniverso");

        /// <summary>
        /// Status text for the case where every device is enabled.
        /// </summary>
        public static TextKey EnabledForAllDevices => getKey("TEXT_EnabledForAllDevices");

        /// <summary>
        /// Status text for the disabled case.
        /// </summary>
        public static TextKey CurrentlyDisabled => getKey("TEXT_CurrentlyDisabled");

        /// <summary>
        /// ARMONÍA-specific counterpart of the internet-required wording.
        /// </summary>
        public static TextKey ArmoniaRequiresInternet => getKey("TEXT_ArmoniaRequiresInternet");

        /// <summary>
        /// Device-state message for a device that belongs to a different Universo.
        /// </summary>
        public static TextKey DevicePartOfAnotherUniverso => getKey("TEXT_DevicePartOfAnotherUniverso");

        /// <summary> Disabled:Disabled </summary>
        public static TextKey Disabled => getKey("COMMON_Disabled");

        /// <summary> LinkedToGroupOrZone:This operation is disabled because all the channel are not
        ///  present or linked in the channel group </summary>
        public static TextKey LinkedToGroupOrZone => getKey("TEXT_LinkedToGroupOrZone");

        /// <summary> NamedExplanation:Fill this for a temporary (unsaved) file. If left blank it will be <code
        /// >Untitled</code>. </summary>
        public static TextKey NamedExplanation => getKey("TEXT_NamedExplanation");

        /// <summary> Eth:Eth </summary>
        public static TextKey Ethernet => getKey("COMMON_Ethernet");

        /// <summary> Ratio:RATIO </summary>
        public static TextKey Ratio => getKey("TEXT_Ratio");

        /// <summary> MaxAttenuationShort:Max Atten </summary>
        public static TextKey MaxAttenuationShort => getKey("TEXT_MaxAttenuationShort");

        /// <summary>
        /// Paired with ShowLess; the two toggle between each other.
        /// </summary>
        public static TextKey ShowMore => getKey("TEXT_ShowMore");

        /// <summary> More:+ more </summary>
        public static TextKey More => getKey("TEXT_More");

        /// <summary> NewAes67Flow:New Aes67 Flow </summary>
        public static TextKey NewAes67Flow => getKey("TEXT_NewAes67Flow");

        /// <summary> DeviceName:Device name </summary>
        public static TextKey DeviceName => getKey("TEXT_DeviceName");

        /// <summary> DeviceNeedAnnouncement:Note that the device needs to have the same SampleRate and Encoding as the
        ///  TX subscription to be routed </summary>
        public static TextKey DeviceNeedAnnouncement => getKey("TEXT_DeviceNeedAnnouncement");

        /// <summary> Unmute:UNMUTE </summary>
        public static TextKey Unmute => getKey("COMMON_Unmute");

        /// <summary> AdditionalSettings:Additional settings </summary>
        public static TextKey AdditionalSettings => getKey("TEXT_AdditionalSettings");

        /// <summary>
        /// Label only; threshold values and range checks are not part of this key (see
        /// ThresholdOutOfRange).
        /// </summary>
        public static TextKey Threshold => getKey("TEXT_Threshold");

        /// <summary> NotRacked:NOT IN SAME RACK </summary>
        public static TextKey NotRacked => getKey("HEADER_NotRacked");

        /// <summary> OtherSpeakers:OTHER DEVICES </summary>
        public static TextKey OtherSpeakers => getKey("HEADER_OtherSpeakers");

        /// <summary>
        /// Counterpart of ShowMore.
        /// </summary>
        public static TextKey ShowLess => getKey("TEXT_ShowLess");

        /// <summary> LevelLimit:Level Limit </summary>
        public static TextKey LevelLimit => getKey("TEXT_LevelLimit");

        /// <summary>
        /// Standby status pair together with StandbyNotEngaged.
        /// </summary>
        public static TextKey StandbyEngaged => getKey("TEXT_StandbyEngaged");

        /// <summary>
        /// Counterpart of StandbyEngaged.
        /// </summary>
        public static TextKey StandbyNotEngaged => getKey("TEXT_StandbyNotEngaged");

        /// <summary>
        /// Generic engaged/not-engaged pair, separate from the standby-specific keys.
        /// </summary>
        public static TextKey Engaged => getKey("TEXT_Engaged");

        /// <summary>
        /// Counterpart of Engaged.
        /// </summary>
        public static TextKey NotEngaged => getKey("TEXT_NotEngaged");

        /// <summary>
        /// A short connective word. Translating it on its own may not fit every language's word
        /// order.
        /// </summary>
        public static TextKey By => getKey("TEXT_By");

        /// <summary>
        /// A short connective word, with the same word-order caveat as By.
        /// </summary>
        public static TextKey Of => getKey("TEXT_Of");

        /// <summary>
        /// Plain notice text with no arguments.
        /// </summary>
        public static TextKey ItemDeleted => getKey("TEXT_ItemDeleted");

        /// <summary>
        /// Label text for the current version.
        /// </summary>
        public static TextKey CurrentVersion => getKey("TEXT_CurrentVersion");

        /// <summary>
        /// Label text for the currently opened item.
        /// </summary>
        public static TextKey CurrentlyOpened => getKey("TEXT_CurrentlyOpened");

        /// <summary> You:You </summary>
        public static TextKey You => getKey("TEXT_You");

        /// <summary> SilentMode:SILENT MODE </summary>
        public static TextKey SilentMode => getKey("TEXT_SilentMode");

        /// <summary>
        /// Uses the TOOLTIP_ prefix, so it is separate from the SilentMode label key.
        /// </summary>
        public static TextKey SilentModeTooltip => getKey("TOOLTIP_SilentMode");

        /// <summary> EcoMode:ECO MODE </summary>
        public static TextKey EcoMode => getKey("LABEL_EcoMode");

        /// <summary>
        /// Tooltip key, separate from the LABEL_EcoMode label key.
        /// </summary>
        public static TextKey EcoModeTooltip => getKey("TOOLTIP_EcoMode");

        /// <summary> RemoveMeFromShare:Stop being a collaborator </summary>
        public static TextKey RemoveMeFromShare => getKey("TEXT_RemoveMeFromShare");

        /// <summary>
        /// Text shown for a folder with no contents.
        /// </summary>
        public static TextKey EmptyFolder => getKey("TEXT_EmptyFolder");

        /// <summary> Synchronization:SYNCHRONIZATION </summary>
        public static TextKey Synchronization => getKey("TEXT_Synchronization");

        /// <summary> SynchronizationIsOff:Synchronization is Off </summary>
        public static TextKey SynchronizationIsOff => getKey("TEXT_SynchronizationIsOff");

        /// <summary>
        /// Short form, separate from SynchronizationIsOff so each can fit its own space.
        /// </summary>
        public static TextKey SyncOff => getKey("TEXT_SyncOff");

        /// <summary> Port Config: Port Config </summary>
        public static TextKey TEXT_PortConfig => getKey("TEXT_PortConfig");

        /// <summary>
        /// This member keeps the raw key-style name (TEXT_ prefix), as TEXT_PortConfig and
        /// TEXT_Port do. Callers refer to it by that exact member name.
        /// </summary>
        public static TextKey TEXT_PortDetail => getKey("TEXT_PortDetail");

        /// <summary> Port: Port </summary>
        public static TextKey TEXT_Port => getKey("TEXT_Port");

        /// <summary> ConvertToInstallSystem:This action will convert this system to the
        ///  permanent installation mode. </summary>
        public static TextKey ConvertToInstallSystem => getKey("TEXT_ConvertToInstallSystem");

        /// <summary>
        /// Action verb; Start is its counterpart.
        /// </summary>
        public static TextKey Stop => getKey("TEXT_Stop");

        /// <summary>
        /// Action verb; Stop is its counterpart.
        /// </summary>
        public static TextKey Start => getKey("TEXT_Start");

        /// <summary>
        /// Imperative form; Running is the state form.
        /// </summary>
        public static TextKey Run => getKey("TEXT_Run");

        /// <summary>
        /// State form of Run.
        /// </summary>
        public static TextKey Running => getKey("TEXT_Running");

        /// <summary>
        /// Patching error text with no arguments.
        /// </summary>
        public static TextKey InvalidPatching => getKey("TEXT_InvalidPatching");

        /// <summary>
        /// Patching warning text with no arguments.
        /// </summary>
        public static TextKey AnyChannelsNotPatched => getKey("TEXT_AnyChannelsNotPatched");

        /// <summary> GpiNotLinked:GPI is not linked to a zone.</summary>
        public static TextKey GpiNotLinked => getKey("TEXT_GpiNotLinked");

        /// <summary> LinkToAZone:Please link to a zone.</summary>
        public static TextKey LinkToAZone => getKey("TEXT_LinkToAZone");

        /// <summary> SourceZonesInvalidPatch:The assigned source zone has invalid patch</summary>
        public static TextKey SourceZonesInvalidPatch => getKey("TEXT_SourceZonesInvalidPatch");

        /// <summary> Confirmation Required:CONFIRMATION REQUIRED </summary>
        public static TextKey ConfirmationRequired => getKey("TITLE_ConfirmationRequired");

        /// <summary> Change Source ?:Change Source? </summary>
        public static TextKey ChangeSourceQuestion => getKey("TITLE_ChangeSourceQuestion");

        /// <summary> ActiveSourceDisabled: This operation is disabled while an input source is active. </summary>
        public static TextKey ActiveSourceDisabled => getKey("EQ_ActiveSourceDisabled");

        /// <summary>
        /// Uses the MESSAGE_ prefix; the key string must match that category name exactly.
        /// </summary>
        public static TextKey DeploySaveMessage => getKey("MESSAGE_DeploySave");

        /// <summary> NoiseGate:NOISE GATE </summary>
        public static TextKey NoiseGate => getKey("LABEL_NoiseGate");

        /// <summary>
        /// Tooltip counterpart of the NoiseGate label.
        /// </summary>
        public static TextKey NoiseGateTooltip => getKey("TOOLTIP_NoiseGate");

        /// <summary> Extra:Extra </summary>
        public static TextKey Extra => getKey("LABEL_Extra");

        /// <summary> Exit:EXIT </summary>
        public static TextKey Exit => getKey("TEXT_Exit");

        /// <summary> Overwrite:OVERWRITE </summary>
        public static TextKey Overwrite => getKey("LABEL_Overwrite");

        /// <summary> First:1st </summary>
        public static TextKey First => getKey("NUMBER_1_ordinal");

        /// <summary> Second:2nd </summary>
        public static TextKey Second => getKey("NUMBER_2_ordinal");

        /// <summary> Third:3rd </summary>
        public static TextKey Third => getKey("NUMBER_3_ordinal");

        /// <summary> Fourth:4th </summary>
        public static TextKey Fourth => getKey("NUMBER_4_ordinal");

        /// <summary> Fifth:5th </summary>
        public static TextKey Fifth => getKey("NUMBER_5_ordinal");

        /// <summary> Sixth:6th </summary>
        public static TextKey Sixth => getKey("NUMBER_6_ordinal");

        /// <summary> Seventh:7th </summary>
        public static TextKey Seventh => getKey("NUMBER_7_ordinal");

        /// <summary> Eighth:8th </summary>
        public static TextKey Eighth => getKey("NUMBER_8_ordinal");

        /// <summary> Ninth:9th </summary>
        public static TextKey Ninth => getKey("NUMBER_9_ordinal");

        /// <summary> Tenth:10th </summary>
        public static TextKey Tenth => getKey("NUMBER_10_ordinal");

        /// <summary> FirstNumeric:1 </summary>
        public static TextKey FirstNumeric => getKey("NUMBER_1_ordinal_numeric");

        /// <summary> SecondNumeric:2 </summary>
        public static TextKey SecondNumeric => getKey("NUMBER_2_ordinal_numeric");

        /// <summary> ThirdNumeric:3 </summary>
        public static TextKey ThirdNumeric => getKey("NUMBER_3_ordinal_numeric");

        /// <summary> CannotPatchDanteMessage:Unable to patch the Dante signal since the clock is not set to
        /// either PTPv1 or PTPv2. Please use
        ///  Dante Controller to set PTPv1 or PTPv2 and then try again. </summary>
        public static TextKey CannotPatchDanteMessage => getKey("TEXT_CannotPatchDanteMessage");

        /// <summary> Ensure PTP:Ensure PTP Enabled </summary>
        public static TextKey EnsurePTP => getKey("TEXT_EnsurePtp");

        /// <summary> CannotPatchDanteOfflineDeviceMessage:Unable to patch the Dante signal since the network
        /// device is offline. Please go online
        ///  with the device and then try again. </summary>
        public static TextKey CannotPatchDanteOfflineDeviceMessage => getKey("TEXT_CannotPatchDanteOfflineDeviceMessage");

        /// <summary> CannotPatchDanteVirtualDeviceMessage:Unable to patch the Dante signal since the network
        /// device is not physically
        ///  connected. Please connect with the device and then try again. </summary>
        public static TextKey CannotPatchDanteVirtualDeviceMessage => getKey("TEXT_CannotPatchDanteVirtualDeviceMessage");

        /// <summary> FourthNumeric:4 </summary>
        public static TextKey FourthNumeric => getKey("NUMBER_4_ordinal_numeric");

        /// <summary> FifthNumeric:5 </summary>
        public static TextKey FifthNumeric => getKey("NUMBER_5_ordinal_numeric");

        /// <summary> SixthNumeric:6 </summary>
        public static TextKey SixthNumeric => getKey("NUMBER_6_ordinal_numeric");

        /// <summary> SeventhNumeric:7 </summary>
        public static TextKey SeventhNumeric => getKey("NUMBER_7_ordinal_numeric");

        /// <summary> EighthNumeric:8 </summary>
        public static TextKey EighthNumeric => getKey("NUMBER_8_ordinal_numeric");

        /// <summary> NinthNumeric:9 </summary>
        public static TextKey NinthNumeric => getKey("NUMBER_9_ordinal_numeric");

        /// <summary> TenthNumeric:10 </summary>
        public static TextKey TenthNumeric => getKey("NUMBER_10_ordinal_numeric");

        /// <summary> ResetToDefault:Reset To Default </summary>
        public static TextKey ResetToDefault => getKey("TEXT_ResetToDefault");

        /// <summary> Cursor:Cursor </summary>
        public static TextKey Cursor => getKey("TEXT_Cursor");

        /// <summary> Patching:Patching </summary>
        public static TextKey Patching => getKey("TEXT_Patching");

        /// <summary>
        /// Label used in the patching views.
        /// </summary>
        public static TextKey AmplifierInput => getKey("TEXT_AmplifierInput");

        /// <summary>
        /// Short connective label, followed by a source name where it is shown.
        /// </summary>
        public static TextKey PatchedWith => getKey("TEXT_PatchedWith");

        /// <summary>
        /// Heading for the network device list.
        /// </summary>
        public static TextKey NetworkDevices => getKey("TEXT_NetworkDevices");

        /// <summary> Inputs:Inputs </summary>
        public static TextKey Inputs => getKey("TEXT_Inputs");

        /// <summary> Speakers:Speakers </summary>
        public static TextKey Speakers => getKey("TEXT_Speakers");

        /// <summary> Input:Input </summary>
        public static TextKey Input => getKey("TEXT_Input");

        /// <summary>
        /// Noun label, as in a signal format. It is unrelated to the XxxFormat pattern keys.
        /// </summary>
        public static TextKey Format => getKey("TEXT_Format");

        /// <summary> Transmitter:Transmitter </summary>
        public static TextKey Transmitter => getKey("TEXT_Transmitter");

        /// <summary>
        /// A FORMAT_ pattern with no numeric suffix, unlike most other format keys, so the argument
        /// count is not shown in its name.
        /// </summary>
        public static TextKey CategoryFormat => getKey("FORMAT_Category");

        /// <summary>
        /// Past-participle state; Measure is the action.
        /// </summary>
        public static TextKey Measured => getKey("TEXT_Measured");

        /// <summary>
        /// Action verb paired with Measured.
        /// </summary>
        public static TextKey Measure => getKey("TEXT_Measure");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Compare => getKey("TEXT_Compare");

        /// <summary>
        /// Protocol name kept as a key so it can still be overridden per locale.
        /// </summary>
        public static TextKey Dante => getKey("TEXT_Dante");

        /// <summary>
        /// Protocol name, written without a separator, kept as a key.
        /// </summary>
        public static TextKey Aes67 => getKey("TEXT_Aes67");

        /// <summary>
        /// Input-type name.
        /// </summary>
        public static TextKey Analog => getKey("TEXT_Analog");

        /// <summary>
        /// Input-type name; AES3 further down is a separate alarm-category key with a similar
        /// spelling.
        /// </summary>
        public static TextKey Aes3 => getKey("TEXT_Aes3");

        /// <summary>
        /// Input-type name.
        /// </summary>
        public static TextKey USB => getKey("TEXT_USB");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Inspect => getKey("TEXT_Inspect");

        /// <summary>
        /// Uses the LABEL_ prefix, unlike the surrounding TEXT_ keys.
        /// </summary>
        public static TextKey Application => getKey("LABEL_Application");

        /// <summary>
        /// Heading for the curve visibility options.
        /// </summary>
        public static TextKey CurvesVisibility => getKey("TEXT_CurvesVisibility");

        /// <summary>
        /// Label for the opacity control.
        /// </summary>
        public static TextKey Opacity => getKey("TEXT_Opacity");

        /// <summary> IpAddress:IP ADDRESS </summary>
        public static TextKey IpAddress => getKey("TEXT_IpAddress");

        /// <summary> SubnetMask:SUBNET MASK </summary>
        public static TextKey SubnetMask => getKey("TEXT_SubnetMask");

        /// <summary>
        /// Network field label, alongside IpAddress and SubnetMask.
        /// </summary>
        public static TextKey Gateway => getKey("TEXT_Gateway");

        /// <summary>
        /// Addressing-mode option; Static is its counterpart.
        /// </summary>
        public static TextKey Automatic => getKey("TEXT_Automatic");

        /// <summary>
        /// Addressing-mode option; Automatic is its counterpart.
        /// </summary>
        public static TextKey Static => getKey("TEXT_Static");

        /// <summary>
        /// Pattern with one argument, presumably the file name. It is read from the WINDOWMAIN_
        /// group.
        /// </summary>
        public static TextKey CannotExportFileFormat => getKey("WINDOWMAIN_CannotExportFile__1");

        /// <summary>
        /// Title or headline paired with CannotExportFileFormat.
        /// </summary>
        public static TextKey ExportFailedExclamation => getKey("WINDOWMAIN_ExportFailedExclamation");

        /// <summary>
        /// Import counterpart of CannotExportFileFormat, also with one argument.
        /// </summary>
        public static TextKey CannotImportFileFormat => getKey("WINDOWMAIN_CannotImportFile__1");

        /// <summary>
        /// Headline paired with CannotImportFileFormat.
        /// </summary>
        public static TextKey ImportFailedExclamation => getKey("WINDOWMAIN_ImportFailedExclamation");

        /// <summary>
        /// Group-level mute tooltip. Output and speaker mute tooltips have their own keys.
        /// </summary>
        public static TextKey TooltipGroupMuted => getKey("TOOLTIP_GroupMuted");

        /// <summary> Manufacturer:Manufacturer </summary>
        public static TextKey Manufacturer => getKey("TEXT_Manufacturer");

        /// <summary> Manufacturer_Eq:Manuf. </summary>
        public static TextKey ManufacturerEq => getKey("TEXT_Manufacturer_Eq");

        /// <summary>
        /// Label for a line total.
        /// </summary>
        public static TextKey LineTotal => getKey("TEXT_LineTotal");

        /// <summary>
        /// Output-level mute tooltip.
        /// </summary>
        public static TextKey TooltipOutputMuted => getKey("TOOLTIP_OutputMuted");

        /// <summary>
        /// Speaker-level mute tooltip.
        /// </summary>
        public static TextKey TooltipSpeakerMuted => getKey("TOOLTIP_SpeakerMuted");

        /// <summary>
        /// Heading text, separate from HEADER_OtherSpeakers even though that one's summary reads
        /// "OTHER DEVICES".
        /// </summary>
        public static TextKey OtherDevices => getKey("TEXT_OtherDevices");

        /// <summary> Other:Other </summary>
        public static TextKey Other => getKey("TEXT_Other");

        /// <summary>
        /// Heading for devices in the current workspace.
        /// </summary>
        public static TextKey WorkspaceDevices => getKey("TEXT_WorkspaceDevices");

        /// <summary>
        /// Unit symbol, kept localizable like any other text.
        /// </summary>
        public static TextKey DBUnitMeasure => getKey("UNITMEASURE_Decibel_symbol");

        /// <summary>
        /// Label for overall group polarity.
        /// </summary>
        public static TextKey OverallGroupPolarity => getKey("TEXT_OverallGroupPolarity");

        /// <summary>
        /// Label for shading.
        /// </summary>
        public static TextKey Shading => getKey("TEXT_Shading");

        /// <summary>
        /// Plural label; Filter and AllFilters are separate keys.
        /// </summary>
        public static TextKey Filters => getKey("TEXT_Filters");

        /// <summary> InvalidDate:invalid </summary>
        public static TextKey InvalidDate => getKey("TEXT_InvalidDate");

        /// <summary> Now:Now </summary>
        public static TextKey Now => getKey("TEXT_Now");

        /// <summary> FewMinutesAgo:%1 mins ago </summary>
        public static TextKey FewMinutesAgo => getKey("TEXT_FewMinutesAgo");

        /// <summary> Today:Today </summary>
        public static TextKey Today => getKey("TEXT_Today");

        /// <summary> Yesterday:Yesterday </summary>
        public static TextKey Yesterday => getKey("TEXT_Yesterday");

        /// <summary> Device name is too long:Device name is too long- will cause issues with third party
        ///  devices </summary>
        public static TextKey DeviceNameTooLong => getKey("TEXT_DeviceNameTooLong");

        /// <summary> Device name is too long- will confuse Dante devices:Device name is too long</summary>
        public static TextKey DeviceNameTooLongAesDesc => getKey("DESC_DeviceNameTooLongAes");

        /// <summary> New Offline:New Offline </summary>
        public static TextKey NewOffline => getKey("NewOffline");

        /// <summary> New Offline AES67:New Offline AES67 </summary>
        public static TextKey NewOfflineAES67 => getKey("NewOfflineAES67");

        /// <summary> AddTXChannel:Add TX Channel </summary>
        public static TextKey AddTXChannel => getKey("AddTXChannel");

        /// <summary> AlreadyExistsDanteDeviceNameMessage:This Dante device name already exists on the
        ///  network. </summary>
        public static TextKey AlreadyExistsDanteDeviceNameMessage => getKey("AlreadyExistsDanteDeviceNameMessage");

        /// <summary> YesDelete:YES, DELETE IT </summary>
        public static TextKey YesDelete => getKey("YesDelete");

        /// <summary> NoKeepIt:NO, KEEP IT </summary>
        public static TextKey NoKeepIt => getKey("NoKeepIt");

        /// <summary>
        /// Confirmation text used with YesDelete and NoKeepIt. Like those two, its key string has
        /// no category prefix.
        /// </summary>
        public static TextKey DeleteDeviceConfirmMessage => getKey("DeleteDeviceConfirmMessage");

        /// <summary> DNS Server:DNS Server </summary>
        public static TextKey DNSServer => getKey("TEXT_DNSServer");

        /// <summary> Primary DNS Server:Primary DNS Server </summary>
        public static TextKey PrimaryDNSServer => getKey("TEXT_PrimaryDNSServer");

        /// <summary> Secondary DNS Server:Secondary DNS Server </summary>
        public static TextKey SecondaryDNSServer => getKey("TEXT_SecondaryDNSServer");

        /// <summary> Available in online engineering only:Available in Universo only </summary>
        public static TextKey AvailableForOnlineOnly => getKey("TEXT_AvailableOnlineOnly");

        /// <summary> NTPServer:NTP Server </summary>
        public static TextKey NTPServer => getKey("TEXT_NTPServer");

        /// <summary>
        /// Connection status message for a disconnected cable.
        /// </summary>
        public static TextKey CableDisconnected => getKey("TEXT_CableDisconnected");

        /// <summary>
        /// Cloud connection status, separate from the cable status.
        /// </summary>
        public static TextKey CloudDisconnected => getKey("TEXT_CloudDisconnected");

        /// <summary>
        /// Short warning; PowerRedundancyWarningInfo holds the longer explanation.
        /// </summary>
        public static TextKey PowerRedundancyWarning => getKey("TEXT_PowerRedundancyWarning");

        /// <summary>
        /// Failure text for the easy-swap backup.
        /// </summary>
        public static TextKey EasySwapBackupFailed => getKey("TEXT_EasySwapBackupFailed");

        /// <summary>
        /// Detail text shown alongside PowerRedundancyWarning.
        /// </summary>
        public static TextKey PowerRedundancyWarningInfo => getKey("TEXT_PowerRedundancyWarningInfo");

        /// <summary>
        /// Label for the power supplies section.
        /// </summary>
        public static TextKey PowerSupplies => getKey("TEXT_PowerSupplies");

        /// <summary> Inactive:Inactive </summary>
        public static TextKey Inactive => getKey("TEXT_Inactive");

        /// <summary> DisplayMode:Display Mode </summary>
        public static TextKey DisplayMode => getKey("DisplayMode");

        /// <summary> ReplaceWith:Replace with </summary>
        public static TextKey ReplaceWith => getKey("TEXT_ReplaceWith");

        /// <summary> Mixed Status:This device has a mix of order for an enabled system. Please select one
        /// to apply to all speakers below. </summary>
        public static TextKey MixedStatusMessage => getKey("DisplayMode_MixedStatus_Message");

        /// <summary> SubMessage:Only channels below are affected.
        /// You can change the display mode any time. </summary>
        public static TextKey DisplayModeSubMessage => getKey("DisplayMode_SubMessage");

        /// <summary> Display Locking:Display Locking </summary>
        public static TextKey DisplayLocking => getKey("DisplayMode_DisplayLocking");

        /// <summary> Full Access:FULL ACCESS </summary>
        public static TextKey FullAccess => getKey("DisplayMode_FullAccess");

        /// <summary> ConfirmButton:Set as FULL ACCESS  </summary>
        public static TextKey FullAccessConfirmButton => getKey("DisplayMode_FullAccess_ConfirmButton");

        /// <summary> Full Access Message:Volume can be changed and protection is displayed only on amplifier
        /// controller. </summary>
        public static TextKey FullAccessMessage => getKey("DisplayMode_FullAccess_Message");

        /// <summary> Read-only:Read-only </summary>
        public static TextKey ReadOnly => getKey("DisplayMode_ReadOnly");

        /// <summary> ConfirmButton.1:Set as READ-ONLY</summary>
        public static TextKey ReadOnlyConfirmButton => getKey("DisplayMode_ReadOnly_ConfirmButton");

        /// <summary> Read-only Message:All control are disabled. </summary>
        public static TextKey ReadOnlyMessage => getKey("DisplayMode_ReadOnly_Message");

        /// <summary> Language:Language </summary>
        public static TextKey Language => getKey("__Language");

        /// <summary>
        /// Localized boolean text; paired with False.
        /// </summary>
        public static TextKey True => getKey("COMMON_True");

        /// <summary>
        /// Counterpart of True.
        /// </summary>
        public static TextKey False => getKey("COMMON_False");

        /// <summary> Failed:Failed </summary>
        public static TextKey Failed => getKey("COMMON_Failed");

        /// <summary>
        /// Result word, separate from the Success noun key.
        /// </summary>
        public static TextKey Succeeded => getKey("COMMON_Succeeded");

        /// <summary>
        /// Verb or short result form, distinct from Failed and Failure.
        /// </summary>
        public static TextKey Fail => getKey("COMMON_Fail");

        /// <summary>
        /// Generic adjective; InvalidDate is a separate lower-case form.
        /// </summary>
        public static TextKey Invalid => getKey("COMMON_Invalid");

        /// <summary>
        /// Noun form of a failed result.
        /// </summary>
        public static TextKey Failure => getKey("COMMON_Failure");

        /// <summary>
        /// Noun form of a successful result.
        /// </summary>
        public static TextKey Success => getKey("COMMON_Success");

        /// <summary> Applying:Applying </summary>
        public static TextKey Applying => getKey("COMMON_Applying");

        /// <summary>
        /// Action verb; Applying is the progress form.
        /// </summary>
        public static TextKey Apply => getKey("COMMON_Apply");

        /// <summary> Convert:CONVERT </summary>
        public static TextKey Convert => getKey("COMMON_Convert");

        /// <summary>
        /// Clipboard action, together with Cut and Paste.
        /// </summary>
        public static TextKey Copy => getKey("COMMON_Copy");

        /// <summary> CopyLayer:Copy Layer </summary>
        public static TextKey CopyLayer => getKey("COMMON_CopyLayer");

        /// <summary>
        /// Clipboard action.
        /// </summary>
        public static TextKey Cut => getKey("COMMON_Cut");

        /// <summary>
        /// Field label paired with Password.
        /// </summary>
        public static TextKey ConfirmPassword => getKey("COMMON_ConfirmPassword");

        /// <summary> Ip:IP </summary>
        public static TextKey Ip => getKey("COMMON_Ip");

        /// <summary>
        /// Section title.
        /// </summary>
        public static TextKey General => getKey("COMMON_General");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Insert => getKey("COMMON_Insert");

        /// <summary>
        /// Action verb; MergeGroupsIntoLayer is the specific command.
        /// </summary>
        public static TextKey Merge => getKey("COMMON_Merge");

        /// <summary> MergeGroupsIntoLayer:Merge Groups into Layer </summary>
        public static TextKey MergeGroupsIntoLayer => getKey("COMMON_MergeGroupsIntoLayer");

        /// <summary> PasswordMismatch:Passwords don't match. Please try again. </summary>
        public static TextKey PasswordMismatch => getKey("COMMON_PasswordMismatch");

        /// <summary> PasswordChanged:Password changed </summary>
        public static TextKey PasswordChanged => getKey("COMMON_PasswordChanged");

        /// <summary>
        /// Label for the profile.
        /// </summary>
        public static TextKey Profile => getKey("COMMON_Profile");

        /// <summary>
        /// Switch state; Off is its counterpart.
        /// </summary>
        public static TextKey On => getKey("COMMON_On");

        /// <summary>
        /// Counterpart of On.
        /// </summary>
        public static TextKey Off => getKey("COMMON_Off");

        /// <summary>
        /// Connection state; Online is its counterpart.
        /// </summary>
        public static TextKey Offline => getKey("COMMON_Offline");

        /// <summary>
        /// Shown when a device model is not recognised.
        /// </summary>
        public static TextKey UnknownModel => getKey("COMMON_UnknownModel");

        /// <summary>
        /// Label for an offset value.
        /// </summary>
        public static TextKey Offset => getKey("COMMON_Offset");

        /// <summary>
        /// Title for the frequency shaping EQ; FreqShapingSettings is the settings label.
        /// </summary>
        public static TextKey FrequencyShapingEqTitle => getKey("COMMON_FrequencyShapingEqTitle");

        /// <summary>
        /// Settings label for frequency shaping.
        /// </summary>
        public static TextKey FreqShapingSettings => getKey("COMMON_FreqShapingSettings");

        /// <summary>
        /// Validation text with no arguments, so the limits themselves are not part of the message.
        /// </summary>
        public static TextKey ThresholdOutOfRange => getKey("COMMON_ThresholdOutOfRange");

        /// <summary>
        /// Clipboard action, together with Copy and Cut.
        /// </summary>
        public static TextKey Paste => getKey("COMMON_Paste");

        /// <summary>
        /// Label for a path.
        /// </summary>
        public static TextKey Path => getKey("COMMON_Path");

        /// <summary>
        /// Label for a role.
        /// </summary>
        public static TextKey Role => getKey("COMMON_Role");

        /// <summary>
        /// Action verb; Selected is the state form.
        /// </summary>
        public static TextKey Select => getKey("COMMON_Select");

        /// <summary>
        /// State form of Select.
        /// </summary>
        public static TextKey Selected => getKey("COMMON_Selected");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Save => getKey("COMMON_Save");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Edit => getKey("COMMON_Edit");

        /// <summary>
        /// Full word; Temp is the short form.
        /// </summary>
        public static TextKey Temperature => getKey("COMMON_Temperature");

        /// <summary> ExtAnalogInput:External Analog Input </summary>
        public static TextKey ExtAnalogInput => getKey("COMMON_ExtAnalogInput");

        /// <summary>
        /// This key's name string is also the base of ChannelFormat below, so renaming it affects
        /// both.
        /// </summary>
        public static TextKey Channel => getKey("COMMON_Channel");

        /// <summary>
        /// Abbreviated form for narrow columns.
        /// </summary>
        public static TextKey ChannelShort => getKey("COMMON_Channel_short");

        /// <summary>
        /// Plural label.
        /// </summary>
        public static TextKey Channels => getKey("COMMON_Channels");

        /// <summary> Module:Module </summary>
        public static TextKey Module => getKey("COMMON_Module");

        /// <summary>
        /// Plural of Module.
        /// </summary>
        public static TextKey Modules => getKey("COMMON_Modules");

        /// <summary>
        /// Built by joining Channel's string form with "__1". The resulting key name therefore
        /// depends on how a TextKey turns into a string, and not on a literal written here. If
        /// Channel's key changes, this key changes with it.
        /// </summary>
        public static TextKey ChannelFormat => getKey(Channel + "__1");

        /// <summary>
        /// Short-form one-argument pattern with a literal name, unlike ChannelFormat.
        /// </summary>
        public static TextKey ChFormat => getKey("COMMON_Ch__1");

        /// <summary>
        /// Plural label; Group is the singular.
        /// </summary>
        public static TextKey Groups => getKey("COMMON_Groups");

        /// <summary> Properties:Properties </summary>
        public static TextKey Properties => getKey("COMMON_Properties");

        /// <summary> Delete:DELETE </summary>
        public static TextKey Delete => getKey("COMMON_Delete");

        /// <summary>
        /// Base of MuteFormat below; renaming its key also renames that one.
        /// </summary>
        public static TextKey Mute => getKey("COMMON_Mute");

        /// <summary>
        /// Label for polarity; ReversePolarity is the action.
        /// </summary>
        public static TextKey Polarity => getKey("COMMON_Polarity");

        /// <summary> MuteShort:Mute </summary>
        public static TextKey MuteShort => getKey("COMMON_MuteShort");

        /// <summary> ReversePolarity:Reverse Polarity </summary>
        public static TextKey ReversePolarity => getKey("COMMON_ReversePolarity");

        /// <summary>
        /// Like ChannelFormat, the key name is derived from Mute's string form plus "__1".
        /// </summary>
        public static TextKey MuteFormat => getKey(Mute + "__1");

        /// <summary>
        /// Base of ProtectionFormat below.
        /// </summary>
        public static TextKey Protection => getKey("COMMON_Protection");

        /// <summary>
        /// Derived key name: Protection's string form plus "__1".
        /// </summary>
        public static TextKey ProtectionFormat => getKey(Protection + "__1");

        /// <summary> OK:OK </summary>
        public static TextKey OK => getKey("COMMON_OK");

        /// <summary> Cancel:CANCEL </summary>
        public static TextKey Cancel => getKey("COMMON_Cancel");

        /// <summary> Registry:Registry </summary>
        public static TextKey Registry => getKey("COMMON_Registry");

        /// <summary> Filter:Filter </summary>
        public static TextKey Filter => getKey("COMMON_Filter");

        /// <summary> Linear:Linear </summary>
        public static TextKey Linear => getKey("COMMON_Linear");

        /// <summary> Log:Log </summary>
        public static TextKey Log => getKey("COMMON_Log");

        /// <summary> Downloading:downloading ... </summary>
        public static TextKey Downloading => getKey("COMMON_Downloading");

        /// <summary> Hide:Hide </summary>
        public static TextKey Hide => getKey("COMMON_Hide");

        /// <summary>
        /// Level word; Low is its counterpart.
        /// </summary>
        public static TextKey High => getKey("COMMON_High");

        /// <summary> Low:Low </summary>
        public static TextKey Low => getKey("COMMON_Low");

        /// <summary>
        /// Label for variance.
        /// </summary>
        public static TextKey Variance => getKey("COMMON_Variance");

        /// <summary>
        /// Base of ReferenceFormat further down.
        /// </summary>
        public static TextKey Reference => getKey("COMMON_Reference");

        /// <summary>
        /// Label for validation.
        /// </summary>
        public static TextKey Validation => getKey("COMMON_Validation");

        /// <summary>
        /// Label for history.
        /// </summary>
        public static TextKey History => getKey("COMMON_History");

        /// <summary> Ref:REF </summary>
        public static TextKey Ref => getKey("COMMON_Ref");

        /// <summary> Min:MIN </summary>
        public static TextKey Min => getKey("COMMON_Min");

        /// <summary> Max:MAX </summary>
        public static TextKey Max => getKey("COMMON_Max");

        /// <summary>
        /// Busy text with no arguments.
        /// </summary>
        public static TextKey WorkingPleaseWait => getKey("COMMON_WorkingPleaseWait");

        /// <summary> Unknown:Unknown </summary>
        public static TextKey Unknown => getKey("COMMON_Unknown");

        /// <summary> UnknownError:An unknown error occurred. It's recommended to restart the application
        /// or use Email Support. </summary>
        public static TextKey UnknownError => getKey("COMMON_UnknownError");

        /// <summary> Actions:Actions </summary>
        public static TextKey Actions => getKey("COMMON_Actions");

        /// <summary> Load:LOAD </summary>
        public static TextKey Load => getKey("COMMON_Load");

        /// <summary> Message:Message </summary>
        public static TextKey Message => getKey("COMMON_Message");

        /// <summary>
        /// Label for a preview.
        /// </summary>
        public static TextKey Preview => getKey("COMMON_Preview");

        /// <summary>
        /// Heading for the device overview.
        /// </summary>
        public static TextKey DeviceOverview => getKey("COMMON_DeviceOverview");

        /// <summary> Status:Status </summary>
        public static TextKey Status => getKey("COMMON_Status");

        /// <summary> Orientation:Orientation </summary>
        public static TextKey Orientation => getKey("COMMON_Orientation");

        /// <summary>
        /// Label for readings.
        /// </summary>
        public static TextKey Readings => getKey("COMMON_Readings");

        /// <summary>
        /// Placeholder text shown for a value that does not apply.
        /// </summary>
        public static TextKey NotApplicable => getKey("COMMON_NotApplicable");

        /// <summary>
        /// Label for gain; GainDb is a separate key that includes the unit.
        /// </summary>
        public static TextKey Gain => getKey("COMMON_Gain");

        /// <summary>
        /// Label for the gain mode, whose options are Absolute and Relative.
        /// </summary>
        public static TextKey GainMode => getKey("COMMON_GainMode");

        /// <summary>
        /// Label for the delay mode, which also uses Absolute and Relative.
        /// </summary>
        public static TextKey DelayMode => getKey("COMMON_DelayMode");

        /// <summary>
        /// Mode option shared by GainMode and DelayMode.
        /// </summary>
        public static TextKey Absolute => getKey("COMMON_Absolute");

        /// <summary>
        /// Mode option shared by GainMode and DelayMode.
        /// </summary>
        public static TextKey Relative => getKey("COMMON_Relative");

        /// <summary> ChStrip:Ch Strip </summary>
        public static TextKey ChStrip => getKey("COMMON_ChStrip");

        /// <summary>
        /// Label for delay; EnableDelay is the toggle.
        /// </summary>
        public static TextKey Delay => getKey("COMMON_Delay");

        /// <summary> Flat:FLAT </summary>
        public static TextKey Flat => getKey("COMMON_Flat");

        /// <summary> Magnitude:Magnitude </summary>
        public static TextKey Magnitude => getKey("COMMON_Magnitude");

        /// <summary>
        /// Short form of Magnitude.
        /// </summary>
        public static TextKey MagnitudeShort => getKey("COMMON_MagnitudeShort");

        /// <summary>
        /// Short combined label for delay and polarity.
        /// </summary>
        public static TextKey DelayAndPolarityShort => getKey("COMMON_DelayAndPolarityShort");

        /// <summary>
        /// Short label for the selected phase; SelPhase under EQ_ is a separate key.
        /// </summary>
        public static TextKey SelectedPhaseShort => getKey("COMMON_SelectedPhaseShort");

        /// <summary>
        /// Singular of Groups.
        /// </summary>
        public static TextKey Group => getKey("COMMON_Group");

        /// <summary>
        /// Action verb; RefreshNow and Refreshing are separate forms.
        /// </summary>
        public static TextKey Refresh => getKey("COMMON_Refresh");

        /// <summary>
        /// Explicit immediate variant of Refresh.
        /// </summary>
        public static TextKey RefreshNow => getKey("COMMON_RefreshNow");

        /// <summary>
        /// Progress form of Refresh.
        /// </summary>
        public static TextKey Refreshing => getKey("COMMON_Refreshing");

        /// <summary> Remove:REMOVE </summary>
        public static TextKey Remove => getKey("COMMON_Remove");

        /// <summary>
        /// Bulk remove action.
        /// </summary>
        public static TextKey RemoveAll => getKey("COMMON_RemoveAll");

        /// <summary>
        /// Removes everything except the current item.
        /// </summary>
        public static TextKey RemoveAllButThis => getKey("COMMON_RemoveAllButThis");

        /// <summary> Blink:BLINK </summary>
        public static TextKey Blink => getKey("COMMON_Blink");

        /// <summary> BlinkAll:Blink All </summary>
        public static TextKey BlinkAll => getKey("COMMON_BlinkAll");

        /// <summary> BlinkStop:BLINK STOP </summary>
        public static TextKey BlinkStop => getKey("COMMON_BlinkStop");

        /// <summary>
        /// State form of Blink.
        /// </summary>
        public static TextKey Blinking => getKey("COMMON_Blinking");

        /// <summary> EnableDelay:Enable Delay </summary>
        public static TextKey EnableDelay => getKey("COMMON_EnableDelay");

        /// <summary> EnableEQ:Enable EQ </summary>
        public static TextKey EnableEQ => getKey("COMMON_EnableEq");

        /// <summary>
        /// Toggle text for processing.
        /// </summary>
        public static TextKey EnableProcessing => getKey("COMMON_EnableProcessing");

        /// <summary>
        /// Read from the TEXT_ group, not COMMON_ like Gain.
        /// </summary>
        public static TextKey GainDb => getKey("TEXT_Gain_dB");

        /// <summary> ResetLayer:Reset Layer </summary>
        public static TextKey ResetLayer => getKey("COMMON_ResetLayer");

        /// <summary> Reset:Reset </summary>
        public static TextKey Reset => getKey("COMMON_Reset");

        /// <summary>
        /// Layer scope option; AllLayers is the other one.
        /// </summary>
        public static TextKey CurrentLayer => getKey("COMMON_CurrentLayer");

        /// <summary> AllLayers:All Layers </summary>
        public static TextKey AllLayers => getKey("COMMON_AllLayers");

        /// <summary> AllProcessing:All Processing </summary>
        public static TextKey AllProcessing => getKey("COMMON_AllProcessing");

        /// <summary> Enable:Enable </summary>
        public static TextKey Enable => getKey("COMMON_Enable");

        /// <summary>
        /// Progress form of Update.
        /// </summary>
        public static TextKey Updating => getKey("COMMON_Updating");

        /// <summary>
        /// Completed form of Update.
        /// </summary>
        public static TextKey Updated => getKey("COMMON_Updated");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Update => getKey("COMMON_Update");

        /// <summary>
        /// State text for an outdated item.
        /// </summary>
        public static TextKey Outdated => getKey("COMMON_Outdated");

        /// <summary>
        /// Generic text; FirmwareNotSupported is the firmware-specific key.
        /// </summary>
        public static TextKey NotSupported => getKey("COMMON_NotSupported");

        /// <summary>
        /// State form; Discovery and Discovering are separate keys.
        /// </summary>
        public static TextKey Discovered => getKey("COMMON_Discovered");

        /// <summary>
        /// Label for a scheme.
        /// </summary>
        public static TextKey Scheme => getKey("COMMON_Scheme");

        /// <summary> Warning:Warning </summary>
        public static TextKey Warning => getKey("COMMON_Warning");

        /// <summary>
        /// Emphatic variant of Warning, kept as its own key so the punctuation can be localized.
        /// </summary>
        public static TextKey WarningExclamation => getKey("COMMON_WarningExclamation");

        /// <summary>
        /// Label for the running system.
        /// </summary>
        public static TextKey RunningSystem => getKey("COMMON_RunningSystem");

        /// <summary> Assigned:Assigned </summary>
        public static TextKey Assigned => getKey("COMMON_Assigned");

        /// <summary> WireGauge:Wire Gauge </summary>
        public static TextKey WireGauge => getKey("DAMPING_WireGauge");

        /// <summary>
        /// Cable damping input, grouped with WireGauge and Resistance under DAMPING_.
        /// </summary>
        public static TextKey WireLength => getKey("DAMPING_WireLength");

        /// <summary> Resistance:Resistance </summary>
        public static TextKey Resistance => getKey("DAMPING_Resistance");

        /// <summary> Impedance:Impedance </summary>
        public static TextKey Impedance => getKey("DAMPING_Impedance");

        /// <summary> Output Signal Presence:Output Signal Presence </summary>
        public static TextKey OutputSignalPresence => getKey("COMMON_OutputSignalPresence");

        /// <summary> SpeakerMate:SpeakerMate </summary>
        public static TextKey SpeakerMate => getKey("COMMON_SpeakerMate");

        /// <summary> SpeakerMates:Speaker Mate </summary>
        public static TextKey SpeakerMates => getKey("COMMON_SpeakerMates");

        /// <summary> InputClip:Input Clip </summary>
        public static TextKey InputClip => getKey("COMMON_InputClip");

        /// <summary> OutputClip:Output Clip </summary>
        public static TextKey OutputClip => getKey("COMMON_OutputClip");

        /// <summary> InputMeter:Input Meter </summary>
        public static TextKey InputMeter => getKey("COMMON_InputMeter");

        /// <summary> Analog Signal Presence:Analog Signal Presence </summary>
        public static TextKey AnalogSignalPresence => getKey("COMMON_AnalogSignalPresence");

        /// <summary>
        /// One of two digital-input presence labels; B is the other.
        /// </summary>
        public static TextKey DigitalASignalPresence => getKey("COMMON_DigitalASignalPresence");

        /// <summary>
        /// Counterpart of DigitalASignalPresence.
        /// </summary>
        public static TextKey DigitalBSignalPresence => getKey("COMMON_DigitalBSignalPresence");

        /// <summary> InputEQState:Input EQ State </summary>
        public static TextKey InputEQState => getKey("COMMON_InputEQState");

        /// <summary>
        /// Direction verb; Receive is its counterpart.
        /// </summary>
        public static TextKey Send => getKey("COMMON_Send");

        public static TextKey Receive => getKey("COMMON_Receive");

        /// <summary> YesContinue:YES, CONTINUE </summary>
        public static TextKey YesContinue => getKey("COMMON_YesContinue");

        /// <summary>
        /// The only key here with a TXT_ prefix; it is matched exactly as written.
        /// </summary>
        public static TextKey Continue => getKey("TXT_Continue");

        /// <summary> YesProceed:YES, PROCEED </summary>
        public static TextKey YesProceed => getKey("COMMON_YesProceed");

        /// <summary> NoGoBack:NO, GO BACK </summary>
        public static TextKey NoGoBack => getKey("COMMON_NoGoBack");

        /// <summary>
        /// Progress or state form of Emulate.
        /// </summary>
        public static TextKey Emulating => getKey("COMMON_Emulating");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Emulate => getKey("COMMON_Emulate");

        /// <summary>
        /// Derived from Reference's string form with the suffix "__1", like the other derived keys.
        /// </summary>
        public static TextKey ReferenceFormat => getKey(Reference + "__1");

        /// <summary> Safe:SAFE </summary>
        public static TextKey Safe => getKey("COMMON_Safe");

        /// <summary> Link:Link </summary>
        public static TextKey Link => getKey("COMMON_Link");

        /// <summary> Unlink:Unlink </summary>
        public static TextKey Unlink => getKey("COMMON_Unlink");

        /// <summary> InvalidPassword:Invalid password </summary>
        public static TextKey InvalidPassword => getKey("COMMON_InvalidPassword");

        /// <summary> Import:Import </summary>
        public static TextKey Import => getKey("COMMON_Import");

        /// <summary> Export:Export </summary>
        public static TextKey Export => getKey("COMMON_Export");

        /// <summary> Enabled:Enabled </summary>
        public static TextKey Enabled => getKey("COMMON_Enabled");

        /// <summary> Active:Active </summary>
        public static TextKey Active => getKey("COMMON_Active");

        /// <summary> Type:Type </summary>
        public static TextKey Type => getKey("COMMON_Type");

        /// <summary> Diagonal:Diagonal </summary>
        public static TextKey Diagonal => getKey("COMMON_Diagonal");

        /// <summary> In1ToAll:In1 to All </summary>
        public static TextKey In1ToAll => getKey("COMMON_In1ToAll");

        /// <summary> In2ToAll:In2 to All </summary>
        public static TextKey In2ToAll => getKey("COMMON_In2ToAll");

        /// <summary> In1And2ToAll:In1+2 to All </summary>
        public static TextKey In1And2ToAll => getKey("COMMON_In1And2ToAll");

        /// <summary>
        /// Input name; In2 and In1And2 complete the set.
        /// </summary>
        public static TextKey In1 => getKey("COMMON_In1");

        /// <summary>
        /// Input name.
        /// </summary>
        public static TextKey In2 => getKey("COMMON_In2");

        /// <summary>
        /// Combined input name.
        /// </summary>
        public static TextKey In1And2 => getKey("COMMON_In1And2");

        /// <summary>
        /// State text for an empty item.
        /// </summary>
        public static TextKey Empty => getKey("COMMON_Empty");

        /// <summary>
        /// Generic label for a mode.
        /// </summary>
        public static TextKey Mode => getKey("COMMON_Mode");

        /// <summary> Value:Value </summary>
        public static TextKey Value => getKey("COMMON_Value");

        /// <summary> Preset:Preset </summary>
        public static TextKey Preset => getKey("COMMON_Preset");

        /// <summary>
        /// Full word; Freq under EQ_ is the short form.
        /// </summary>
        public static TextKey Frequency => getKey("COMMON_Frequency");

        /// <summary>
        /// Label for a direction.
        /// </summary>
        public static TextKey Direction => getKey("COMMON_Direction");

        /// <summary>
        /// Plural label.
        /// </summary>
        public static TextKey Checks => getKey("COMMON_Checks");

        /// <summary>
        /// Plural of Error.
        /// </summary>
        public static TextKey Errors => getKey("COMMON_Errors");

        /// <summary>
        /// Singular label.
        /// </summary>
        public static TextKey Error => getKey("COMMON_Error");

        /// <summary>
        /// Label for details.
        /// </summary>
        public static TextKey Details => getKey("COMMON_Details");

        /// <summary>
        /// Range start label; To is its counterpart.
        /// </summary>
        public static TextKey From => getKey("COMMON_From");

        /// <summary>
        /// Range end label.
        /// </summary>
        public static TextKey To => getKey("COMMON_To");

        /// <summary>
        /// Label for an event.
        /// </summary>
        public static TextKey Event => getKey("COMMON_Event");

        /// <summary>
        /// Label for items.
        /// </summary>
        public static TextKey Items => getKey("COMMON_Items");

        /// <summary>
        /// Label for a level.
        /// </summary>
        public static TextKey Level => getKey("COMMON_Level");

        /// <summary>
        /// Label for a time.
        /// </summary>
        public static TextKey Time => getKey("COMMON_Time");

        /// <summary>
        /// Label for an identifier.
        /// </summary>
        public static TextKey Id => getKey("COMMON_Id");

        /// <summary> Description:Description </summary>
        public static TextKey Description => getKey("COMMON_Description");

        /// <summary>
        /// Short label; Configuration is the full word.
        /// </summary>
        public static TextKey Config => getKey("COMMON_Config");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Confirm => getKey("COMMON_Confirm");

        /// <summary> GoBack:GO BACK </summary>
        public static TextKey GoBack => getKey("COMMON_GoBack");

        /// <summary> UserId:User ID </summary>
        public static TextKey UserId => getKey("COMMON_UserId");

        /// <summary>
        /// Login field label, together with Password.
        /// </summary>
        public static TextKey Username => getKey("COMMON_Username");

        /// <summary>
        /// Label for a name.
        /// </summary>
        public static TextKey Name => getKey("COMMON_Name");

        /// <summary>
        /// Field label; ConfirmPassword is the second field.
        /// </summary>
        public static TextKey Password => getKey("COMMON_Password");

        /// <summary>
        /// Short label; EmailAddress is the longer one.
        /// </summary>
        public static TextKey Email => getKey("COMMON_Email");

        /// <summary>
        /// Label for a date.
        /// </summary>
        public static TextKey Date => getKey("COMMON_Date");

        /// <summary> Phone:Phone </summary>
        public static TextKey Phone => getKey("COMMON_Phone");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Modify => getKey("COMMON_Modify");

        /// <summary> Add:Add </summary>
        public static TextKey Add => getKey("COMMON_Add");

        /// <summary> AddAll:Add all </summary>
        public static TextKey AddAll => getKey("COMMON_AddAll");

        /// <summary> ClearAll:Clear all </summary>
        public static TextKey ClearAll => getKey("COMMON_ClearAll");

        /// <summary> Settings:Settings </summary>
        public static TextKey Settings => getKey("COMMON_Settings");

        /// <summary> EmailAddress:Email address </summary>
        public static TextKey EmailAddress => getKey("COMMON_EmailAddress");

        /// <summary>
        /// Label for a size.
        /// </summary>
        public static TextKey Size => getKey("COMMON_Size");

        /// <summary>
        /// Label for information.
        /// </summary>
        public static TextKey Information => getKey("COMMON_Information");

        /// <summary>
        /// Attention heading.
        /// </summary>
        public static TextKey Attention => getKey("COMMON_Attention");

        /// <summary>
        /// Label for a model.
        /// </summary>
        public static TextKey Model => getKey("COMMON_Model");

        /// <summary> SerialId:Serial ID </summary>
        public static TextKey SerialId => getKey("COMMON_SerialId");

        /// <summary>
        /// Counterpart of Offline.
        /// </summary>
        public static TextKey Online => getKey("COMMON_Online");

        /// <summary>
        /// Device state word; it is separate from Online and Offline.
        /// </summary>
        public static TextKey Virtual => getKey("COMMON_Virtual");

        /// <summary>
        /// Power state word.
        /// </summary>
        public static TextKey Standby => getKey("COMMON_Standby");

        /// <summary>
        /// Label for power.
        /// </summary>
        public static TextKey Power => getKey("COMMON_Power");

        /// <summary>
        /// Test result word.
        /// </summary>
        public static TextKey Pass => getKey("COMMON_Pass");

        /// <summary>
        /// Status word; NotReady is its counterpart.
        /// </summary>
        public static TextKey Ready => getKey("COMMON_Ready");

        /// <summary> NotReady:NOT READY </summary>
        public static TextKey NotReady => getKey("COMMON_NotReady");

        /// <summary>
        /// Short form of Temperature.
        /// </summary>
        public static TextKey Temp => getKey("COMMON_Temp");

        /// <summary>
        /// Label for a hub.
        /// </summary>
        public static TextKey Hub => getKey("COMMON_Hub");

        /// <summary>
        /// A short label; its text comes only from the source.
        /// </summary>
        public static TextKey Prot => getKey("COMMON_Prot");

        /// <summary>
        /// Base label for the mains states that follow.
        /// </summary>
        public static TextKey Mains => getKey("COMMON_Mains");

        /// <summary>
        /// Mains state: OK. The key string uses upper-case "OK" while the member is MainsOk.
        /// </summary>
        public static TextKey MainsOk => getKey("COMMON_MainsOK");

        /// <summary>
        /// Mains state: missing.
        /// </summary>
        public static TextKey MainsMissing => getKey("COMMON_MainsMissing");

        /// <summary>
        /// Mains state: warning.
        /// </summary>
        public static TextKey MainsWarning => getKey("COMMON_MainsWarning");

        /// <summary>
        /// Mains state: fault.
        /// </summary>
        public static TextKey MainsFault => getKey("COMMON_MainsFault");

        /// <summary> Signal:Signal </summary>
        public static TextKey Signal => getKey("COMMON_Signal");

        /// <summary>
        /// Derived key name: Signal's string form plus "__1".
        /// </summary>
        public static TextKey SignalFormat => getKey(Signal + "__1");

        /// <summary> Meters:Meters </summary>
        public static TextKey Meters => getKey("COMMON_Meters");

        /// <summary> Serial:Serial </summary>
        public static TextKey Serial => getKey("COMMON_Serial");

        /// <summary> Firmware:Firmware </summary>
        public static TextKey Firmware => getKey("COMMON_Firmware");

        /// <summary>
        /// Label for the link state.
        /// </summary>
        public static TextKey LinkState => getKey("COMMON_LinkState");

        /// <summary> FirmwareVersion:Firmware Version </summary>
        public static TextKey FirmwareVersion => getKey("COMMON_FirmwareVersion");

        /// <summary>
        /// Label for the communication identifier.
        /// </summary>
        public static TextKey CommunicationId => getKey("COMMON_CommunicationId");

        /// <summary>
        /// Connection state; Disconnected is its counterpart.
        /// </summary>
        public static TextKey Connected => getKey("COMMON_Connected");

        /// <summary>
        /// Counterpart of Connected.
        /// </summary>
        public static TextKey Disconnected => getKey("COMMON_Disconnected");

        /// <summary>
        /// Label for a task.
        /// </summary>
        public static TextKey Task => getKey("COMMON_Task");

        /// <summary>
        /// Scope option; ApplyToAll is the wider option.
        /// </summary>
        public static TextKey ApplyToSelected => getKey("COMMON_ApplyToSelected");

        /// <summary>
        /// Scope option applied to everything.
        /// </summary>
        public static TextKey ApplyToAll => getKey("COMMON_ApplyToAll");

        /// <summary> None:None </summary>
        public static TextKey None => getKey("COMMON_None");

        /// <summary>
        /// Display option.
        /// </summary>
        public static TextKey ScreenOff => getKey("COMMON_ScreenOff");

        /// <summary>
        /// Display option.
        /// </summary>
        public static TextKey DefaultLogo => getKey("COMMON_DefaultLogo");

        /// <summary>
        /// Display option.
        /// </summary>
        public static TextKey NameOnly => getKey("COMMON_NameOnly");

        /// <summary>
        /// Short label for magnitude.
        /// </summary>
        public static TextKey Mag => getKey("COMMON_Mag");

        /// <summary>
        /// Label for phase.
        /// </summary>
        public static TextKey Phase => getKey("COMMON_Phase");

        /// <summary>
        /// Action or state word.
        /// </summary>
        public static TextKey Open => getKey("COMMON_Open");

        /// <summary>
        /// Short output label.
        /// </summary>
        public static TextKey Gpo => getKey("COMMON_Gpo");

        /// <summary>
        /// State word.
        /// </summary>
        public static TextKey Locked => getKey("COMMON_Locked");

        /// <summary>
        /// Heading for the alarm keys below.
        /// </summary>
        public static TextKey Alarms => getKey("COMMON_Alarms");

        /// <summary> InputProcess:Input Process </summary>
        public static TextKey InputProcess => getKey("COMMON_InputProcess");

        /// <summary>
        /// Read from the ALARM_ group. It is separate from the Aes3 input-type key even though the
        /// two are spelled alike.
        /// </summary>
        public static TextKey AES3 => getKey("ALARM_AES3");

        /// <summary>
        /// Alarm category label.
        /// </summary>
        public static TextKey Boost => getKey("ALARM_Boost");

        /// <summary>
        /// Alarm category label.
        /// </summary>
        public static TextKey VAux => getKey("ALARM_VAux");

        /// <summary>
        /// The key string contains an extra underscore ("Serial_Off"), which must match the source
        /// exactly.
        /// </summary>
        public static TextKey SerialOff => getKey("COMMON_Serial_Off");

        /// <summary> Close:CLOSE </summary>
        public static TextKey Close => getKey("COMMON_Close");

        /// <summary>
        /// Action text for hiding a warning.
        /// </summary>
        public static TextKey HideWarning => getKey("COMMON_HideWarning");

        /// <summary>
        /// Action text for clearing the selection.
        /// </summary>
        public static TextKey ClearSelection => getKey("COMMON_ClearSelection");

        /// <summary>
        /// Generic clear action.
        /// </summary>
        public static TextKey Clear => getKey("COMMON_Clear");

        /// <summary>
        /// Empty-selection text, used when nothing is selected.
        /// </summary>
        public static TextKey NothingSelected => getKey("COMMON_NothingSelected");

        /// <summary>
        /// Count pattern with one argument.
        /// </summary>
        public static TextKey XItemsSelected => getKey("FORMAT_XItemsSelected__1");

        /// <summary>
        /// Count pattern with one argument.
        /// </summary>
        public static TextKey XSelected => getKey("FORMAT_XSelected__1");

        /// <summary>
        /// Count pattern with one argument, for zones.
        /// </summary>
        public static TextKey XZonesSelected => getKey("FORMAT_XZonesSelected__1");

        /// <summary>
        /// Count pattern with one argument, for sub-zones.
        /// </summary>
        public static TextKey XSubZonesSelected => getKey("FORMAT_XSubZonesSelected__1");

        /// <summary>
        /// Sentence fragment, combined with Here to form a link phrase. Word order may not hold in
        /// every language.
        /// </summary>
        public static TextKey Click => getKey("COMMON_Click");

        /// <summary>
        /// The second half of the Click phrase.
        /// </summary>
        public static TextKey Here => getKey("COMMON_Here");

        /// <summary> Rescan:Rescan </summary>
        public static TextKey Rescan => getKey("COMMON_Rescan");

        /// <summary>
        /// Action verb.
        /// </summary>
        public static TextKey Restore => getKey("COMMON_Restore");

        /// <summary>
        /// Action verb; ReplaceWith is the fuller phrase.
        /// </summary>
        public static TextKey Replace => getKey("COMMON_Replace");

        /// <summary>
        /// Parameter read action; SendParam is the write counterpart.
        /// </summary>
        public static TextKey ReadParam => getKey("COMMON_ReadParam");

        /// <summary>
        /// Counterpart of ReadParam.
        /// </summary>
        public static TextKey SendParam => getKey("COMMON_SendParam");

        /// <summary>
        /// Context-menu message paired with ApplyLinkTitle. The key uses the short "Msg" form.
        /// </summary>
        public static TextKey ApplyLinkMessage => getKey("CTXMENU_ApplyLinkMsg");

        /// <summary>
        /// Title for the link confirmation.
        /// </summary>
        public static TextKey ApplyLinkTitle => getKey("CTXMENU_ApplyLinkTitle");

        /// <summary>
        /// Message for unlinking, paired with ApplyUnlinkTitle.
        /// </summary>
        public static TextKey ApplyUnlinkMessage => getKey("CTXMENU_ApplyUnlinkMsg");

        /// <summary>
        /// Title for the unlink confirmation.
        /// </summary>
        public static TextKey ApplyUnlinkTitle => getKey("CTXMENU_ApplyUnlinkTitle");

        /// <summary>
        /// Message paired with ApplyBypassInputEqTitle.
        /// </summary>
        public static TextKey ApplyBypassInputEqMessage => getKey("CTXMENU_ApplyBypassInputEqMsg");

        /// <summary>
        /// Both member and key keep the raw "Text_" casing, which differs from the upper-case TEXT_
        /// prefix used elsewhere. The lookup is case-exact.
        /// </summary>
        public static TextKey Text_TitleErrorAccessToFolder => getKey("Text_TitleErrorAccessToFolder");

        /// <summary>
        /// Description paired with Text_TitleErrorAccessToFolder.
        /// </summary>
        public static TextKey Text_DescriptionErrorAccessToFolder => getKey("Text_DescriptionErrorAccessToFolder");

        /// <summary>
        /// Title paired with ApplyBypassInputEqMessage.
        /// </summary>
        public static TextKey ApplyBypassInputEqTitle => getKey("CTXMENU_ApplyBypassInputEqTitle");

        /// <summary>
        /// Read from the ENTITIES_ group.
        /// </summary>
        public static TextKey DesignNotStoredDueLocking => getKey("ENTITIES_DesignNotStoredDueLocking");

        /// <summary> FailedSaveLockedPresetMessage:Update of preset failed, it could be due to locking,
        /// please try to unlock to save to preset. </summary>
        public static TextKey FailedSaveLockedPresetMessage => getKey("CTXMENU_FailedSaveLockedPreset");

        /// <summary> ConfirmSwitchLayerMode:Confirm Layer mode change </summary>
        public static TextKey ConfirmSwitchLayerMode => getKey("MESSAGE_ConfirmSwitchLayerMode");

        /// <summary> SwitchLayerModeQuestion:Warning, switching the LayerMode may undo all the edits to the
        /// Layer stack. Do you wish to proceed with this switch? </summary>
        public static TextKey SwitchLayerModeQuestion => getKey("MESSAGE_SwitchLayerModeQuestion");

        /// <summary>
        /// One-argument pattern, presumably for the magnitude limits shown to the user.
        /// </summary>
        public static TextKey MagnitudeBoundsFormat => getKey("EQ_MagnitudeBounds__1");

        /// <summary>
        /// One-argument pattern for the phase limits.
        /// </summary>
        public static TextKey PhaseBoundsFormat => getKey("EQ_PhaseBounds__1");

        /// <summary> Bounds:Bounds </summary>
        public static TextKey Bounds => getKey("EQ_Bounds");

        /// <summary> Learning:Learning </summary>
        public static TextKey Learning => getKey("IMPEDANCE_Learning");

        /// <summary>
        /// Two-argument pattern, per the "__2" suffix.
        /// </summary>
        public static TextKey WarningFilterCouldBeHarmfulFormat => getKey("FIR_FilterCouldBeHarmful__2");

        /// <summary>
        /// Confirmation question for importing taps.
        /// </summary>
        public static TextKey ImportTapsQuestion => getKey("FIR_ImportTapsQuestion");

        /// <summary>
        /// Requirements text for a taps import.
        /// </summary>
        public static TextKey ImportTapsRequirements => getKey("FIR_ImportTapsRequirements");

        /// <summary>
        /// Text about the tap count limit, without a count placeholder in its name.
        /// </summary>
        public static TextKey ImportTapsLimitNTaps => getKey("FIR_ImportTapsLimitNTaps");

        /// <summary>
        /// Text about the taps sample rate.
        /// </summary>
        public static TextKey ImportTapsSampleRate => getKey("FIR_ImportTapsSampleRate");

        /// <summary>
        /// Two-argument pattern, per the "__2" suffix.
        /// </summary>
        public static TextKey WrongTapsCountFormat => getKey("FIR_WrongTapsCount__2");

        /// <summary>
        /// One-argument pattern for the sampling frequency.
        /// </summary>
        public static TextKey SamplingFrequencyFormat => getKey("FIR_SamplingFrequency__1");

        /// <summary>
        /// Warning text with no arguments.
        /// </summary>
        public static TextKey InvalidTapsWarning => getKey("FIR_InvalidTapsWarning");

        /// <summary>
        /// Two-argument pattern, per the "__2" suffix.
        /// </summary>
        public static TextKey WrongTapsSamplingFormat => getKey("FIR_WrongTapsSampling__2");

        /// <summary>
        /// Prompt to choose a sample rate.
        /// </summary>
        public static TextKey ChooseTapsSampleRate => getKey("FIR_ChooseTapsSampleRate");

        /// <summary>
        /// One-argument pattern.
        /// </summary>
        public static TextKey UnknownSamplingRateOneOptionFormat => getKey("FIR_UnknownSamplingRateOneOption__1");

        /// <summary>
        /// One-argument pattern, despite "Format" appearing in the key's own name.
        /// </summary>
        public static TextKey UnsupportedFIRFileFormat => getKey("FIR_UnsupportedFIRFileFormat__1");

        /// <summary>
        /// Warning text with no arguments.
        /// </summary>
        public static TextKey UnknownTapsSamplingWarning => getKey("FIR_UnknownTapsSamplingWarning");

        /// <summary> DisableAll:Disable All </summary>
        public static TextKey DisableAll => getKey("EQ_DisableAll");

        /// <summary> EnableAll:Enable All </summary>
        public static TextKey EnableAll => getKey("EQ_EnableAll");

        /// <summary> Slope:Slope </summary>
        public static TextKey Slope => getKey("EQ_Slope");

        /// <summary> ConfirmResetEqualizer:Reset the whole equalizer settings </summary>
        public static TextKey ConfirmResetEqualizer => getKey("EQ_ConfirmResetEqualizer");

        /// <summary>
        /// Reset confirmation covering all layers; ConfirmResetLayer covers a single layer.
        /// </summary>
        public static TextKey ConfirmResetAllLayers => getKey("EQ_ConfirmResetAllLayers");

        /// <summary> ConfirmDisableAllFilters:Disable all filters from the whole equalizer settings </summary>
        public static TextKey ConfirmDisableAllFilters => getKey("EQ_ConfirmDisableAllFilters");

        /// <summary> ConfirmDisableAllFiltersTitle:Disable all filters </summary>
        public static TextKey ConfirmDisableAllFiltersTitle => getKey("EQ_ConfirmDisableAllFiltersTitle");

        /// <summary>
        /// Reset confirmation for a single layer.
        /// </summary>
        public static TextKey ConfirmResetLayer => getKey("EQ_ConfirmResetLayer");

        /// <summary>
        /// Short label, separate from SelectedPhaseShort.
        /// </summary>
        public static TextKey SelPhase => getKey("EQ_SelPhase");

        /// <summary> VisibilityOptions:Profile Visibility options </summary>
        public static TextKey VisibilityOptions => getKey("EQ_VisibilityOptions");

        /// <summary> CustomFIR:Custom FIR </summary>
        public static TextKey CustomFIR => getKey("EQ_CustomFIR");

        /// <summary>
        /// One-argument pattern.
        /// </summary>
        public static TextKey TapsBoundsFormat => getKey("FIR_TapsBounds__1");

        /// <summary>
        /// Label for the sample rate.
        /// </summary>
        public static TextKey SampleRate => getKey("FIR_SampleRate");

        /// <summary> Taps:Taps </summary>
        public static TextKey Taps => getKey("FIR_Taps");

        /// <summary>
        /// Label for the selected taps.
        /// </summary>
        public static TextKey SelectedTaps => getKey("FIR_SelectedTaps");

        /// <summary>
        /// Label for the frequency response.
        /// </summary>
        public static TextKey FrequencyResponse => getKey("FIR_FrequencyResponse");

        /// <summary>
        /// One-argument pattern with a literal key name, not derived from another key.
        /// </summary>
        public static TextKey LayerFormat => getKey("COMMON_Layer__1");

        /// <summary>
        /// Read from a DESCRIPTOR_ description key, so its text is shared with wherever that
        /// descriptor is used.
        /// </summary>
        public static TextKey SoftKnee => getKey("DESCRIPTOR_SoftKnee_description");

        /// <summary>
        /// Threshold description under the same DESCRIPTOR_ group.
        /// </summary>
        public static TextKey SoftKneeTh => getKey("DESCRIPTOR_SoftKnee_Threshold_description");

        /// <summary> Curves:Curves </summary>
        public static TextKey Curves => getKey("EQ_Curves");

        /// <summary> Options:Options </summary>
        public static TextKey Options => getKey("EQ_Options");

        /// <summary>
        /// Option word; Custom and User are alternatives.
        /// </summary>
        public static TextKey Default => getKey("TEXT_Default");

        /// <summary> Custom:Custom </summary>
        public static TextKey Custom => getKey("TEXT_Custom");

        /// <summary> User:User </summary>
        public static TextKey User => getKey("TEXT_User");

        /// <summary>
        /// Answer word; No is its counterpart.
        /// </summary>
        public static TextKey Yes => getKey("TEXT_Yes");

        /// <summary>
        /// Counterpart of Yes.
        /// </summary>
        public static TextKey No => getKey("TEXT_No");

        /// <summary>
        /// Label for an image.
        /// </summary>
        public static TextKey Image => getKey("TEXT_Image");

        /// <summary>
        /// Label for the image size.
        /// </summary>
        public static TextKey ImageSize => getKey("TEXT_ImageSize");

        /// <summary>
        /// Label for the image order.
        /// </summary>
        public static TextKey ImageOrder => getKey("TEXT_ImageOrder");

        /// <summary>
        /// Short form of Frequency under the EQ_ group.
        /// </summary>
        public static TextKey Freq => getKey("EQ_Freq");

        /// <summary>
        /// Label covering all filters.
        /// </summary>
        public static TextKey AllFilters => getKey("EQ_AllFilters");

        /// <summary> ActiveControlEnabledWarning:MAIN CONFIGURATION ACTIVE CONTROL DISABLED </summary>
        public static TextKey ActiveControlEnabledWarning => getKey("DAMPING_ActiveControlEnabledWarning");

        /// <summary> OverallGain:Overall Gain </summary>
        public static TextKey OverallGain => getKey("GENERAL_OverallGain");

        /// <summary> OverallMute:Overall Mute </summary>
        public static TextKey OverallMute => getKey("GENERAL_OverallMute");

        /// <summary> GraphScaleSettings:GRAPH SCALE SETTINGS </summary>
        public static TextKey GraphScaleSettings => getKey("GENERAL_GraphScaleSettings");

        /// <summary> OutputVoltage:Output Voltage </summary>
        public static TextKey OutputVoltage => getKey("COMMON_Output_Voltage");

        /// <summary> OutputCurrent:Output Current </summary>
        public static TextKey OutputCurrent => getKey("COMMON_Output_Current");

        /// <summary> OutputPower:Output Power </summary>
        public static TextKey OutputPower => getKey("COMMON_Output_Power");

        /// <summary>
        /// Member and key both keep the spelling "Impendance". The string must stay as written to
        /// match the source.
        /// </summary>
        public static TextKey AvgLoadImpendance => getKey("COMMON_Avg_Load_Impendance");

        /// <summary>
        /// Busy error text read from the WINDOWMAIN_ group.
        /// </summary>
        public static TextKey SystemBusyErrorMessage => getKey("WINDOWMAIN_SystemBusyErrorMessage");

        /// <summary>
        /// One-argument pattern, presumably for the biquad limit in EQ imports.
        /// </summary>
        public static TextKey EqImportMaxBiquadExceededFormat => getKey("EQ_IMPORT_MAX_BIQUAD__1");

        /// <summary>
        /// Import limit text with no arguments.
        /// </summary>
        public static TextKey EqImportMaxXOver => getKey("EQ_IMPORT_MAX_XOVER");

        /// <summary>
        /// Import rule text with no arguments.
        /// </summary>
        public static TextKey EqImportXOverOfSameType => getKey("EQ_IMPORT_XOVER_SAME_TYPE");

        /// <summary> Bin:Bin </summary>
        public static TextKey Bin => getKey("TEXT_BIN");

        /// <summary> Behavior: Behavior </summary>
        public static TextKey Behavior => getKey("TEXT_Behavior");

        /// <summary>
        /// Heading for items shared with the user.
        /// </summary>
        public static TextKey SharedWithMe => getKey("TEXT_SharedWithMe");

        /// <summary>
        /// Action text.
        /// </summary>
        public static TextKey MoveToBin => getKey("TEXT_MoveToBin");

        /// <summary>
        /// Refusal text for deleting a project that is open.
        /// </summary>
        public static TextKey CantDeleteOpenedProject => getKey("TEXT_CantDeleteOpenedProject");

        /// <summary> FolderContainsCurrentlyOpenedProj:This folder contains the currently opened project and
        /// cannot be deleted. </summary>
        public static TextKey FolderContainsCurrentlyOpenedProj => getKey("TEXT_FolderContainsCurrentlyOpenedProj");

        /// <summary>
        /// Plain text; the two PossibleOverflow_ keys below are the patterns with arguments.
        /// </summary>
        public static TextKey PossibleOverflow => getKey("TEXT_PossibleOverflow");

        /// <summary> PossibleOverflow_OneDevice:Possible {0} overflow caused by device {1} </summary>
        public static TextKey PossibleOverflow_OneDevice => getKey("FORMAT_PossibleOverflow_OneDevice");

        /// <summary> PossibleOverflow_MultiDevices:Possible {0} overflow caused by one of these devices {1} </summary>
        public static TextKey PossibleOverflow_MultiDevices => getKey("FORMAT_PossibleOverflow_MultiDevices");

        /// <summary>
        /// Action word.
        /// </summary>
        public static TextKey Keep => getKey("COMMON_Keep");

        /// <summary>
        /// Generic delete confirmation.
        /// </summary>
        public static TextKey AreYouSureYouWantToDeleteThis => getKey("COMMON_AreYouSureYouWantToDeleteThis");

        /// <summary>
        /// Read from the MSG_ group; OverrideSettingsQuestion is the title.
        /// </summary>
        public static TextKey ConfirmOverrideSettings => getKey("MSG_ConfirmOverrideSettings");

        /// <summary>
        /// Title paired with the advanced reset message.
        /// </summary>
        public static TextKey TitleResetDevices => getKey("TITLE_ResetDevices");

        /// <summary> MessageAdvancedResetBox_Part1:Do you want to reset all selected device(s) and/or network
        /// settings? </summary>
        public static TextKey MessageAdvancedResetBox_Part1 => getKey("MESSAGE_PART1_AdvancedResetBox");

        /// <summary>
        /// Sub-message shown under MessageAdvancedResetBox_Part1.
        /// </summary>
        public static TextKey SubMessageAdvancedResetBox => getKey("SUBMESSAGE_AdvancedResetBox");

        /// <summary>
        /// Option text for leaving a value unchanged.
        /// </summary>
        public static TextKey DoNotChange => getKey("TEXT_DoNotChange");

        /// <summary> OverrideSettingsQuestion:Override settings? </summary>
        public static TextKey OverrideSettingsQuestion => getKey("TITLE_OverrideSettingsQuestion");

        /// <summary> Version: Version </summary>
        public static TextKey Version => getKey("TEXT_Version");

        /// <summary> Manage:MANAGE </summary>
        public static TextKey Manage => getKey("TEXT_MANAGE");

        /// <summary> Proceed:PROCEED </summary>
        public static TextKey Proceed => getKey("COMMON_Proceed");

        /// <summary> Copy_AB_Title:Copy A/B </summary>
        public static TextKey Copy_AB_Title => getKey("TEXT_COPY_AB_TITLE");

        /// <summary>
        /// Message paired with Copy_AB_Title.
        /// </summary>
        public static TextKey Copy_AB_Message => getKey("TEXT_COPY_AB_MESSAGE");

        /// <summary>
        /// Sub-message paired with Copy_AB_Message.
        /// </summary>
        public static TextKey Copy_AB_SubMessage => getKey("TEXT_COPY_AB_SUBMESSAGE");

        /// <summary>
        /// Firmware update information for the KDSP board; its text takes the latest KDSP version as {0}.
        /// </summary>
        public static TextKey Kdsp532 => getKey("TEXT_Kdsp532");
    }
}
