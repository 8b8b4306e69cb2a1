/*
 * Exposes the localized UI strings of a health-monitoring audio extension as static TextKey
 * properties, grouped by page and dialog in nested #region blocks. Each getter passes a fixed key
 * string to the private getKey helper, which forwards it with Helper.LocalizationSource to
 * BaseTextKeys.GetKey, so every property here resolves against that one source. Nothing is cached
 * in this class: each property read makes a new GetKey call. The class is abstract, holds only
 * static members and derives from TextKeysArmoniaVm, so callers read entries as
 * TextKeysHealthPlus.Autoscale with no instance, no shared state and no required call order.
 */
using DalroVio.Globalization;
using Armonia.UI.ViewModels.Localization;

namespace DalroVio.Audio.Extensions.HealthPlus.Localization
{
    /// <summary>
    /// Provides global generalized assembly localized text identified via special keys.
    /// 
    /// The key is the constant name.
    /// </summary>
    public abstract class  TextKeysHealthPlus: TextKeysArmoniaVm
    {
        #region Properties

        #region WaveMonitor page

        /// <summary>
        /// Every property in the class follows this shape: the string literal is the lookup key,
        /// and the property name is only the C# handle. Renaming the property leaves the lookup
        /// unchanged, but editing the literal changes which resource entry is fetched. Here the key
        /// is "TEXT_" plus the property name, as it is for most entries.
        /// </summary>
        public static TextKey Autoscale { get { return getKey("TEXT_Autoscale"); } }

        #region ImpedanceMeasurementDialog

        /// <summary>
        /// Keys in this dialog group use the same "TEXT_" plus property-name form, so OpenLoad
        /// reads "TEXT_OpenLoad". A new entry needs both a property here and a matching entry in
        /// the resources behind Helper.LocalizationSource.
        /// </summary>
        public static TextKey OpenLoad { get { return getKey("TEXT_OpenLoad"); } }
        /// <summary>
        /// The export entries come in pairs: a short label and a companion whose name and key end
        /// in "Description". The two keys are separate resource entries, so adding or renaming one
        /// half of a pair leaves the other unchanged.
        /// </summary>
        public static TextKey ExportImpedanceMainText { get { return getKey("TEXT_ExportImpedanceMainText"); } }
        public static TextKey ExportCurrentDataOnly { get { return getKey("TEXT_ExportCurrentDataOnly"); } }
        public static TextKey ExportCurrentDataOnlyDescription { get { return getKey("TEXT_ExportCurrentDataOnlyDescription"); } }
        public static TextKey ExportHistoryData { get { return getKey("TEXT_ExportHistoryData"); } }
        public static TextKey ExportHistoryDataDescription { get { return getKey("TEXT_ExportHistoryDataDescription"); } }
        /// <summary>
        /// MeasuringImpedance and MeasuringImpedanceDescription follow the same
        /// label-plus-Description pairing as the export entries above.
        /// </summary>
        public static TextKey MeasuringImpedance { get { return getKey("TEXT_MeasuringImpedance"); } }
        public static TextKey MeasuringImpedanceDescription { get { return getKey("TEXT_MeasuringImpedanceDescription"); } }
        public static TextKey SelectEntireLine { get { return getKey("TEXT_SelectEntireLine"); } }

        #endregion

        #region CompareSetupDialog

        /// <summary>
        /// The trailing comments on these two lines only restate the property names; the lookup
        /// still depends on the "TEXT_" literals alone.
        /// </summary>
        public static TextKey HideSearch { get { return getKey("TEXT_HideSearch");  } } //HideSearch
        public static TextKey SpeakerOrWayName { get { return getKey("TEXT_SpeakerOrWayName"); } } //SpeakerOrWayName
        public static TextKey ClearCompared { get { return getKey("TEXT_ClearCompared"); } }
        public static TextKey CompareAll { get { return getKey("TEXT_CompareAll"); } }
        public static TextKey CompareAllFiltered { get { return getKey("TEXT_CompareAllFiltered"); } }
        /// <summary>
        /// XComparing keeps its name as it stands, and its key is the literal "TEXT_XComparing";
        /// the property itself supplies no values for the text.
        /// </summary>
        public static TextKey XComparing { get { return getKey("TEXT_XComparing"); } }
        public static TextKey ClearData { get { return getKey("TEXT_ClearData"); } }

        #endregion

        #region ReferenceDialog

        /// <summary>
        /// The reference dialog entries below mix plain labels with "Details" companions, for
        /// example SpeakerMateReferenceMode and SpeakerMateReferenceModeDetails, each resolved
        /// through its own key.
        /// </summary>
        public static TextKey TemperatureReference { get { return getKey("TEXT_TemperatureReference"); } }
        public static TextKey CabinetOrientationReference { get { return getKey("TEXT_CabinetOrientationReference"); } }
        public static TextKey SPLReference { get { return getKey("TEXT_SPLReference"); } }
        public static TextKey ValidationMeasurements { get { return getKey("TEXT_ValidationMeasurements"); } }
        public static TextKey ReferenceCurve { get { return getKey("TEXT_ReferenceCurve"); } }
        public static TextKey ClearingXDevices { get { return getKey("TEXT_ClearingXDevices"); } }
        public static TextKey ClearCantBeRestored { get { return getKey("TEXT_ClearCantBeRestored"); } }
        public static TextKey ClearingData { get { return getKey("TEXT_ClearingData"); } }

        /// <summary>
        /// The Details properties pair with the label directly above them by name only; nothing in
        /// this class links the two lookups.
        /// </summary>
        public static TextKey SpeakerMateReferenceMode { get { return getKey("TEXT_SpeakerMateReferenceMode"); } }
        public static TextKey SpeakerMateReferenceModeDetails { get { return getKey("TEXT_SpeakerMateReferenceModeDetails"); } }

        public static TextKey TemperatureTestDetails { get { return getKey("TEXT_TemperatureTestDetails"); } }

        public static TextKey CabinetOrientation { get { return getKey("TEXT_CabinetOrientation"); } }
        public static TextKey CabinetOrientationDetails { get { return getKey("TEXT_CabinetOrientationDetails"); } }



        /// <summary>
        /// SPLTest and SPLTestDetails form a pair. The two warning entries after them are
        /// independent keys in the same group.
        /// </summary>
        public static TextKey SPLTest { get { return getKey("TEXT_SPLTest"); } }
        public static TextKey SPLTestDetails { get { return getKey("TEXT_SPLTestDetails"); } }
        public static TextKey ExistingAudioWillBeMuted { get { return getKey("TEXT_ExistingAudioWillBeMuted"); } }
        public static TextKey MeasurementWarningDetails { get { return getKey("TEXT_MeasurementWarningDetails"); } }

        public static TextKey VerificationMeasurement { get { return getKey("TEXT_VerificationMeasurement"); } }
        public static TextKey VerificationMeasurementDetails { get { return getKey("TEXT_VerificationMeasurementDetails"); } }

        /// <summary>
        /// Here the Details entry comes before its label, ReferenceMeasurement. Order inside the
        /// class has no effect on lookups.
        /// </summary>
        public static TextKey ReferenceMeasurementDetails { get { return getKey("TEXT_ReferenceMeasurementDetails"); } }
        public static TextKey ReferenceMeasurement { get { return getKey("TEXT_ReferenceMeasurement"); } }

        public static TextKey SelectMode { get { return getKey("TEXT_SelectMode"); } }

        /// <summary>
        /// Both measure-description entries use the "TEXT_" plus property-name key form.
        /// </summary>
        public static TextKey SpeakerMatesMeasureDescription { get { return getKey("TEXT_SpeakerMatesMeasureDescription"); } }
        public static TextKey ImpedanceMeasureDescription { get { return getKey("TEXT_ImpedanceMeasureDescription"); } }


        #endregion

        #region MeasurementDialog
        /// <summary>
        /// MeasurementDialog keys: as elsewhere, each getter calls getKey again on every read
        /// instead of storing a TextKey.
        /// </summary>
        public static TextKey SelectAllChannels { get { return getKey("TEXT_SelectAllChannels"); } }
        public static TextKey XChannels { get { return getKey("TEXT_XChannels"); } }
        public static TextKey Measuring { get { return getKey("TEXT_Measuring"); } }
        public static TextKey Busy { get { return getKey("TEXT_Busy"); } }
        #endregion

        #endregion

        #region EventsHistory page
        /// <summary>
        /// The key here is "EVENTS_CLEAR", not "TEXT_ClearEvents", so searching resources for the
        /// property name will not find it. Its message companion, ClearEventsMessage, uses
        /// "EVENTS_CLEAR_MESSAGE".
        /// </summary>
        public static TextKey ClearEvents { get { return getKey("EVENTS_CLEAR"); } }

        #region Details

        /// <summary>
        /// ViewData sits alone in the Details region and uses the "TEXT_" key form.
        /// </summary>
        public static TextKey ViewData { get { return getKey("TEXT_ViewData"); } }


        #endregion


        #endregion

        #region Measure page

        /// <summary>
        /// The Measure page status texts keep their X-prefixed names exactly as in their keys after
        /// "TEXT_".
        /// </summary>
        public static TextKey MissingReference { get { return getKey("TEXT_MissingReference"); } }
        public static TextKey XNotMeasured { get { return getKey("TEXT_XNotMeasured"); } }
        public static TextKey XPass { get { return getKey("TEXT_XPass"); } }
        public static TextKey XWarning { get { return getKey("TEXT_XWarning"); } }
        public static TextKey XFail { get { return getKey("TEXT_XFail"); } }

        /// <summary>
        /// From here on many property names carry the "TEXT_" prefix themselves, so the name
        /// matches the key string exactly. Entries above drop the prefix, and both styles resolve
        /// the same way.
        /// </summary>
        public static TextKey TEXT_VirtualAmpliMeasure { get { return getKey("TEXT_VirtualAmpliMeasure"); } }
        public static TextKey TEXT_NotPossibleToAddMoreMeasure { get { return getKey("TEXT_NotPossibleToAddMoreMeasure"); } }
        #endregion

        #region EventsHistory
        #region FilterManually Dialog
        /// <summary>
        /// FilterManually dialog keys: every property name equals its key literal, except
        /// ClearEventsMessage at the end of the group.
        /// </summary>
        public static TextKey TEXT_FilterSoftware { get { return getKey("TEXT_FilterSoftware"); } }
        public static TextKey TEXT_FilterAlarm { get { return getKey("TEXT_FilterAlarm"); } }
        public static TextKey TEXT_FilterReference { get { return getKey("TEXT_FilterReference"); } }
        public static TextKey TEXT_AmpDevice { get { return getKey("TEXT_AmpDevice"); } }
        public static TextKey TEXT_Device { get { return getKey("TEXT_Device"); } }
        public static TextKey TEXT_ConfirmationRequest { get { return getKey("TEXT_ConfirmationRequest"); } }
        public static TextKey TEXT_ClearAllEventHistory { get { return getKey("TEXT_ClearAllEventHistory"); } }
        /// <summary>
        /// The entry supplies only text; this class performs no email checking.
        /// </summary>
        public static TextKey TEXT_EmailIsNotValid { get { return getKey("TEXT_EmailIsNotValid"); } }
        public static TextKey TEXT_Low { get { return getKey("TEXT_Low"); } }
        public static TextKey TEXT_Medium { get { return getKey("TEXT_Medium"); } }
        public static TextKey TEXT_Alarm { get { return getKey("TEXT_Alarm"); } }
        public static TextKey TEXT_PhysicalIN { get { return getKey("TEXT_PhysicalIN"); } }
        public static TextKey TEXT_Level { get { return getKey("TEXT_Level"); } }
        public static TextKey TEXT_HideAll { get { return getKey("TEXT_HideAll"); } }
        public static TextKey TEXT_Color { get { return getKey("TEXT_Color"); } }
        public static TextKey TEXT_Show { get { return getKey("TEXT_Show"); } }
        public static TextKey TEXT_Category { get { return getKey("TEXT_Category"); } }
        public static TextKey TEXT_Parameter { get { return getKey("TEXT_Parameter"); } }
        /// <summary>
        /// ClearEventsMessage uses the "EVENTS_" key family, like ClearEvents, and not the "TEXT_"
        /// form of its neighbours.
        /// </summary>
        public static TextKey ClearEventsMessage { get { return getKey("EVENTS_CLEAR_MESSAGE"); } }


        #endregion

        #region Event

        /// <summary>
        /// The single Event-region entry follows the name-equals-key style.
        /// </summary>
        public static TextKey TEXT_OverTemp { get { return getKey("TEXT_OverTemp"); } }

        #endregion

        #region EventHistory

        /// <summary>
        /// EventHistory and ActiveEvents each pair with a Description entry. TEXT_Alarms is a
        /// different key from TEXT_Alarm in the filter group.
        /// </summary>
        public static TextKey EventHistory { get { return getKey("TEXT_EventHistory"); } }
        public static TextKey EventHistoryDescription { get { return getKey("TEXT_EventHistoryDescription"); } }
        public static TextKey TEXT_Alarms { get { return getKey("TEXT_Alarms"); } }
        public static TextKey ActiveEvents { get { return getKey("TEXT_ActiveEvents"); } }
        public static TextKey ActiveEventsDescription { get { return getKey("TEXT_ActiveEventsDescription"); } }
        #endregion

        #region Reporting

        /// <summary>
        /// Reporting keys for output routing labels, in the name-equals-key style.
        /// </summary>
        public static TextKey TEXT_Way { get { return getKey("TEXT_Way"); } }
        public static TextKey TEXT_Out { get { return getKey("TEXT_Out"); } }
        public static TextKey TEXT_LinkedTo { get { return getKey("TEXT_LinkedTo"); } }

        #region Reporting settings

        /// <summary>
        /// The nested Reporting settings region holds one key; the Macro page has another
        /// ReportingSettings region with its own distinct keys.
        /// </summary>
        public static TextKey TEXT_EventsReporting { get { return getKey("TEXT_EventsReporting"); } }

        #endregion

        /// <summary>
        /// The property name and key literal are identical, so the name can be used as it stands to
        /// search the resource files.
        /// </summary>
        public static TextKey TEXT_ReportingGarsalinLoginRequired { get { return getKey("TEXT_ReportingGarsalinLoginRequired"); } }
        #endregion

        #endregion

        #region Signal page

        #region InputsPage
        /// <summary>
        /// InputsPage mixes both naming styles: InputsDescription drops the prefix from its name,
        /// but its key is still "TEXT_InputsDescription".
        /// </summary>
        public static TextKey TEXT_Status { get { return getKey("TEXT_Status"); } }
        public static TextKey TEXT_Impedance { get { return getKey("TEXT_Impedance"); } }
        public static TextKey InputsDescription { get { return getKey("TEXT_InputsDescription"); } }
        public static TextKey TEXT_Active { get { return getKey("TEXT_Active"); } }
        public static TextKey TEXT_Passive { get { return getKey("TEXT_Passive"); } }
        public static TextKey TEXT_Missing { get { return getKey("TEXT_Missing"); } }
        #endregion

        #region SpeakersDashboard
        /// <summary>
        /// SpeakersDashboard and its Description entry drop the prefix from their names; the
        /// remaining entries in this region keep it.
        /// </summary>
        public static TextKey SpeakersDashboard { get { return getKey("TEXT_SpeakersDashboard"); } }
        public static TextKey SpeakersDashboardDescription { get { return getKey("TEXT_SpeakersDashboardDescription"); } }
        public static TextKey TEXT_SaveReference { get { return getKey("TEXT_SaveReference"); } }
        public static TextKey TEXT_AmpName { get { return getKey("TEXT_AmpName"); } }
        public static TextKey TEXT_AmpModelSerial { get { return getKey("TEXT_AmpModelSerial"); } }
        public static TextKey TEXT_ClearReference { get { return getKey("TEXT_ClearReference"); } }
        public static TextKey TEXT_LastSeen { get { return getKey("TEXT_LastSeen"); } }
        public static TextKey TEXT_SampleRate { get { return getKey("TEXT_SampleRate"); } }
        /// <summary>
        /// Only the message text is supplied here; no count limit is applied in this class.
        /// </summary>
        public static TextKey TEXT_NotPossibleToShowMoreThanTwo { get { return getKey("TEXT_NotPossibleToShowMoreThanTwo"); } }
        #endregion

        #region Details SpeakersDetailsDialog & AmplifierDetailsDialog
        /// <summary>
        /// Detail-dialog title keys, shared by the speaker and amplifier detail dialogs named in
        /// the region.
        /// </summary>
        public static TextKey TEXT_AmplifiersDetails { get { return getKey("TEXT_AmplifiersDetails"); } }
        public static TextKey TEXT_InputDetails { get { return getKey("TEXT_InputDetails"); } }
        public static TextKey TEXT_Graphic { get { return getKey("TEXT_Graphic"); } }
        public static TextKey TEXT_SpeakersDetails { get { return getKey("TEXT_SpeakersDetails"); } }
        #endregion

        #endregion

        #region Macro page

        #region Alarms tab
        /// <summary>
        /// Alarms tab entries come as label and Description pairs, plus one firmware-update key.
        /// </summary>
        public static TextKey Diagnosis { get { return getKey("TEXT_Diagnosis"); } }
        public static TextKey DiagnosisDescription { get { return getKey("TEXT_DiagnosisDescription"); } }
        public static TextKey Measurements { get { return getKey("TEXT_Measurements"); } }
        public static TextKey MeasurementsDescription { get { return getKey("TEXT_MeasurementsDescription"); } }
        public static TextKey Amplifiers { get { return getKey("TEXT_Amplifiers"); } }
        public static TextKey AmplifiersDescription { get { return getKey("TEXT_AmplifiersDescription"); } }
        public static TextKey TEXT_FW_Updated { get { return getKey("TEXT_FW_Updated"); } }
        #endregion

        #region Reporting
        #region ReportingSettings


        /// <summary>
        /// ReportingSettings column and field labels, each resolved through its own "TEXT_" key.
        /// </summary>
        public static TextKey TEXT_Date { get { return getKey("TEXT_Date"); } }
        public static TextKey TEXT_Eg { get { return getKey("TEXT_Eg"); } }
        public static TextKey TEXT_Type { get { return getKey("TEXT_Type"); } }
        public static TextKey TEXT_Priority { get { return getKey("TEXT_Priority"); } }
        public static TextKey TEXT_Description { get { return getKey("TEXT_Description"); } }

        #endregion

        /// <summary>
        /// Dashboard and Reporting labels sit directly in the Reporting region, outside
        /// ReportingSettings.
        /// </summary>
        public static TextKey TEXT_Dashboard { get { return getKey("TEXT_Dashboard"); } }
        public static TextKey TEXT_Reporting { get { return getKey("TEXT_Reporting"); } }

        #region Logs
        /// <summary>
        /// The Logs region draws keys from several families: "LOG_" for log fields, "CONFIG_" for
        /// recipient settings and "TEXT_" for Parallel, UserType and AddUser. Resource entries must
        /// exist under those exact prefixed names.
        /// </summary>
        public static TextKey EventId { get { return getKey("LOG_EventId"); } }
        public static TextKey Registry { get { return getKey("LOG_Registry"); } }
        public static TextKey Source { get { return getKey("LOG_Source"); } }
        public static TextKey Parallel { get { return getKey("TEXT_Parallel"); } }
        public static TextKey Timestamp { get { return getKey("LOG_Timestamp"); } }
        public static TextKey Message { get { return getKey("LOG_Message"); } }
        public static TextKey Severity { get { return getKey("LOG_Severity"); } }
        /// <summary>
        /// The key is "CONFIG_RecipientLanguage", so the "CONFIG_" prefix in the key does not
        /// appear in the property name.
        /// </summary>
        public static TextKey RecipientLanguage { get { return getKey("CONFIG_RecipientLanguage"); } }
        public static TextKey UserType { get { return getKey("TEXT_UserType"); } }
        public static TextKey RecipientEmail { get { return getKey("CONFIG_RecipientEmail"); } }
        public static TextKey AddRecipient { get { return getKey("CONFIG_AddRecipient"); } }
        public static TextKey Notify { get { return getKey("CONFIG_Notify"); } }
        public static TextKey AddUser { get { return getKey("TEXT_AddUser"); } }
        #endregion
        #endregion

        #endregion

        #region Speakers

        /// <summary>
        /// Speaker state keys use the "SPEAKERS_" family. The property names put "Speakers" in
        /// front instead, so SpeakersHeadroom reads "SPEAKERS_Headroom".
        /// </summary>
        public static TextKey SpeakersHeadroom { get { return getKey("SPEAKERS_Headroom"); } }
        public static TextKey SpeakersImpedance { get { return getKey("SPEAKERS_Impedance"); } }
        public static TextKey SpeakersWithSignal { get { return getKey("SPEAKERS_WithSignal"); } }
        public static TextKey SpeakersNoSignal { get { return getKey("SPEAKERS_NoSignal"); } }
        public static TextKey SpeakersInactive { get { return getKey("SPEAKERS_Inactive"); } }
        public static TextKey SpeakersMuted { get { return getKey("SPEAKERS_Muted"); } }
        public static TextKey SpeakersPositiveHeadroom { get { return getKey("SPEAKERS_PositiveHeadroom"); } }
        public static TextKey SpeakersLimiting { get { return getKey("SPEAKERS_Limiting"); } }
        public static TextKey SpeakersHeavyLimit { get { return getKey("SPEAKERS_HeavyLimit"); } }
        public static TextKey SpeakersWithin { get { return getKey("SPEAKERS_Within"); } }
        public static TextKey SpeakersFault { get { return getKey("SPEAKERS_Fault"); } }

        #endregion

        #region Amps

        #region PhaseType

        /// <summary>
        /// Phase type labels, one key per property, in the "TEXT_" form without the prefix in the
        /// name.
        /// </summary>
        public static TextKey ThreePhase { get { return getKey("TEXT_ThreePhase"); } }
        public static TextKey BiPhase { get { return getKey("TEXT_BiPhase"); } }
        public static TextKey SinglePhase { get { return getKey("TEXT_SinglePhase"); } }

        #endregion

        #endregion

        #region Filter Controls
        #region Misc
        /// <summary>
        /// Filter control keys keep their literal names, including digits and units, exactly as the
        /// key strings after "TEXT_".
        /// </summary>
        public static TextKey TEXT_Filterx8 { get { return getKey("TEXT_Filterx8"); } }
        #endregion

        #region Events
        /// <summary>
        /// Event filter labels. The "TEXT_Filter"-prefixed keys are separate entries from the
        /// unprefixed ones below, for example TEXT_FilterPhases and TEXT_Phases.
        /// </summary>
        public static TextKey TEXT_FilterStatusInput { get { return getKey("TEXT_FilterStatusInput"); } }
        public static TextKey TEXT_Ignore { get { return getKey("TEXT_Ignore"); } }
        public static TextKey TEXT_FilterAmpName { get { return getKey("TEXT_FilterAmpName"); } }
        public static TextKey TEXT_MatrixIN { get { return getKey("TEXT_MatrixIN"); } }
        public static TextKey TEXT_Filter1 { get { return getKey("TEXT_Filter1"); } }
        public static TextKey TEXT_FilterDanteCh1 { get { return getKey("TEXT_FilterDanteCh1"); } }
        public static TextKey TEXT_FilterDanteName { get { return getKey("TEXT_FilterDanteName"); } }
        public static TextKey TEXT_FilterMajor0 { get { return getKey("TEXT_FilterMajor0"); } }
        public static TextKey TEXT_Filter48KHz { get { return getKey("TEXT_Filter48KHz"); } }
        public static TextKey TEXT_FilterStatusSpeaker { get { return getKey("TEXT_FilterStatusSpeaker"); } }
        public static TextKey TEXT_FilterSpkName { get { return getKey("TEXT_FilterSpkName"); } }
        public static TextKey TEXT_FilterMajor4 { get { return getKey("TEXT_FilterMajor4"); } }
        public static TextKey TEXT_FilterFirmware { get { return getKey("TEXT_FilterFirmware"); } }
        public static TextKey TEXT_FilterStatusMains { get { return getKey("TEXT_FilterStatusMains"); } }
        public static TextKey TEXT_FilterRackName { get { return getKey("TEXT_FilterRackName"); } }
        public static TextKey TEXT_FilterPhases { get { return getKey("TEXT_FilterPhases"); } }
        public static TextKey TEXT_FilterVoltage { get { return getKey("TEXT_FilterVoltage"); } }
        public static TextKey TEXT_FilterCurrent { get { return getKey("TEXT_FilterCurrent"); } }
        public static TextKey TEXT_FilterPower { get { return getKey("TEXT_FilterPower"); } }
        public static TextKey TEXT_FilterStatusAmplifier { get { return getKey("TEXT_FilterStatusAmplifier"); } }
        public static TextKey TEXT_FilterHF { get { return getKey("TEXT_FilterHF"); } }
        public static TextKey TEXT_FilterMinor0 { get { return getKey("TEXT_FilterMinor0"); } }
        public static TextKey TEXT_FilterMinor2 { get { return getKey("TEXT_FilterMinor2"); } }
        /// <summary>
        /// TEXT_TheoreticalImpedance is grouped with the filter keys but is a standalone label key.
        /// </summary>
        public static TextKey TEXT_TheoreticalImpedance { get { return getKey("TEXT_TheoreticalImpedance"); } }
        public static TextKey TEXT_FilterMajor80 { get { return getKey("TEXT_FilterMajor80"); } }
        /// <summary>
        /// These plain measurement labels duplicate no key from the filter entries above; each
        /// literal is distinct.
        /// </summary>
        public static TextKey TEXT_Phases { get { return getKey("TEXT_Phases"); } }
        public static TextKey TEXT_Voltage { get { return getKey("TEXT_Voltage"); } }
        public static TextKey TEXT_Current { get { return getKey("TEXT_Current"); } }
        public static TextKey TEXT_Power { get { return getKey("TEXT_Power"); } }
        public static TextKey TEXT_RackName { get { return getKey("TEXT_RackName"); } }
        public static TextKey TEXT_MultiEvent { get { return getKey("TEXT_MultiEvent"); } }
        public static TextKey TEXT_DanteOrAes67Name { get { return getKey("TEXT_DanteOrAes67Name"); } }
        #endregion
        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Every property in the class passes through this single point, so changing the source
        /// argument would redirect all of them at once. The method is private and static, adds no
        /// checks of its own, and returns whatever BaseTextKeys.GetKey returns for the given key
        /// and Helper.LocalizationSource. All callers here pass non-empty string literals.
        /// </summary>
        private static TextKey getKey(string keyName)
        { return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource); }

        #endregion

    }
}
