/*
 * Exposes the system-list module's user-facing texts as static TextKey properties, each mapping a
 * fixed resource name through the private getKey helper, which passes that name and
 * Helper.LocalizationSource to BaseTextKeys.GetKey. Every property is expression-bodied, so the
 * lookup call runs on each read and this class stores nothing. Resource names mix prefixed
 * literals (TEXT_, HEADER_, SCHEDULER_, MESSAGE_, ERROR_, IMPEDANCE_), bare literals and
 * nameof-derived names, and each must match a resource entry exactly. The class is abstract and
 * has only static members, so callers reach it by type name, and any public static members of the
 * base type are also reachable through it.
 */
using DalroVio.Audio.Extensions.SystemList;
using DalroVio.Globalization;

namespace DalroVio.Audio.Extensions.SystemList.Localization
{
    /// <summary>
    /// Each key resolves through Helper.LocalizationSource, so these texts come from this module's
    /// resources.
    /// </summary>
    public abstract class TextKeysSysList : Armonia.UI.ViewModels.Localization.TextKeysArmoniaVm
    {
        /// <summary>
        /// The resource string key for 'Scheduler'
        /// </summary>
        public static TextKey Scheduler => getKey("TEXT_Scheduler");

        /// <summary>
        /// Bare literal: getKey adds no prefix, so the resource looked up is exactly "UseBigRows",
        /// matching the member name only by choice.
        /// </summary>
        public static TextKey UseBigRows => getKey("UseBigRows");

        public static TextKey UseSmallRows => getKey("UseSmallRows");

        public static TextKey ClearSelection => getKey("ClearSelection");

        public static TextKey UpdateDevices => getKey("UpdateDevices");

        /// <summary>
        /// The resource name ends in _1 and the member is named Format, so the text is expected to
        /// take one argument.
        /// </summary>
        public static TextKey DevicesCantUpdateDueToPoeFormat => getKey("DevicesCantUpdateDueToPoe_1");

        /// <summary>
        /// Although the string equals the member name, it is a literal rather than nameof, so
        /// renaming this property leaves the key unchanged.
        /// </summary>
        public static TextKey UpdateOtherSelectedDevices => getKey("UpdateOtherSelectedDevices");

        /// <summary>
        /// Each modal message has its own resource, so the stand-by-to-off, stand-by-to-on and
        /// general stand-by texts can be worded independently.
        /// </summary>
        public static TextKey MessageUpdateModal => getKey("MessageUpdateModal");

        public static TextKey MessageStandByToOffModal => getKey("MessageStandByToOffModal");

        public static TextKey MessageStandByToOnModal => getKey("MessageStandByToOnModal");

        public static TextKey MessageStandByModal => getKey("MessageStandByModal");

        public static TextKey SelectOutdated => getKey("SelectOutdated");

        /// <summary>
        /// The property drops the TEXT_ prefix that the resource name carries, so searching
        /// resources for "UnitsWillBeUpdated" alone finds TEXT_UnitsWillBeUpdated.
        /// </summary>
        public static TextKey UnitsWillBeUpdated => getKey("TEXT_UnitsWillBeUpdated");

        /// <summary>
        /// Keys built with nameof must keep the member name equal to the resource name, so renaming
        /// the property changes the key.
        /// </summary>
        public static TextKey Rack => getKey(nameof(Rack));

        /// <summary>
        /// nameof(PresetList) becomes the literal "PresetList" at compile time, so this key has no
        /// TEXT_ prefix even though PresetListColumn further down has one.
        /// </summary>
        public static TextKey PresetList => getKey(nameof(PresetList));

        public static TextKey DevicesDiscovered => getKey(nameof(DevicesDiscovered));

        public static TextKey PoweredSpk => getKey(nameof(PoweredSpk));

        public static TextKey Amplifiers => getKey("TEXT_Amplifiers");

        public static TextKey Fetching => getKey("TEXT_Fetching");

        /// <summary>
        /// Used as a format string for a count of other devices.
        /// </summary>
        public static TextKey OtherDevicesNumberFormat => getKey("TEXT_OtherDevicesNumberFormat");

        /// <summary>
        /// The three count formats use different naming: this one reads "PoweredSpkNumberFormat"
        /// via nameof, while its neighbours read TEXT_-prefixed literals.
        /// </summary>
        public static TextKey PoweredSpkNumberFormat => getKey(nameof(PoweredSpkNumberFormat));

        public static TextKey AmplifiersNumberFormat => getKey("TEXT_AmplifiersNumberFormat");

        /// <summary>
        /// The resource must be named "DanteOrAES67Name" with this exact spelling, since nameof
        /// copies the member name as written.
        /// </summary>
        public static TextKey DanteOrAES67Name => getKey(nameof(DanteOrAES67Name));

        public static TextKey HardMute => getKey(nameof(HardMute));

        public static TextKey Meters => getKey(nameof(Meters));

        public static TextKey Headroom => getKey(nameof(Headroom));

        public static TextKey FilterModel => getKey("TEXT_FilterModel");

        public static TextKey LoadImp => getKey("TEXT_LoadImp");

        public static TextKey Impedance => getKey("TEXT_Impedance");

        public static TextKey TurnOn => getKey("TEXT_TurnOn");

        public static TextKey TurnOff => getKey("TEXT_TurnOff");

        public static TextKey MacAddress => getKey("TEXT_MacAddress");

        /// <summary>
        /// HEADER_ keys are spread through the class: MainsLimit and Snapshot here, then GainRed,
        /// ShowDetails and Status further down.
        /// </summary>
        public static TextKey MainsLimit => getKey("HEADER_MainsLimit");

        public static TextKey Snapshot => getKey("HEADER_Snapshot");

        public static TextKey RefreshList => getKey("TEXT_RefreshList");

        /// <summary>
        /// Scheduler texts from Daily to Weeks share the SCHEDULER_ prefix, and each weekday is a
        /// separate key from Sunday to Saturday.
        /// </summary>
        public static TextKey Daily => getKey("SCHEDULER_Daily");

        public static TextKey Weekly => getKey("SCHEDULER_Weekly");

        public static TextKey Every => getKey("SCHEDULER_Every");
        
        public static TextKey Days => getKey("SCHEDULER_Days");

        public static TextKey Sunday => getKey("SCHEDULER_Sunday");

        public static TextKey Monday => getKey("SCHEDULER_Monday");

        public static TextKey Tuesday => getKey("SCHEDULER_Tuesday");

        public static TextKey Wednesday => getKey("SCHEDULER_Wednesday");

        public static TextKey Thursday => getKey("SCHEDULER_Thursday");

        public static TextKey Friday => getKey("SCHEDULER_Friday");

        public static TextKey Saturday => getKey("SCHEDULER_Saturday");

        public static TextKey OnOffTime => getKey("SCHEDULER_OnOffTime");

        public static TextKey Duration => getKey("SCHEDULER_Duration");

        public static TextKey StartDate => getKey("SCHEDULER_StartDate");

        public static TextKey EndDate => getKey("SCHEDULER_EndDate");

        /// <summary>
        /// Occurs and Weeks resolve independently of Daily and Weekly; none of these keys builds
        /// its name from another.
        /// </summary>
        public static TextKey Occurs => getKey("SCHEDULER_Occurs");

        public static TextKey Weeks => getKey("SCHEDULER_Weeks");

        /// <summary>
        /// The resource name's suffix suggests one format argument.
        /// </summary>
        public static TextKey CheckIssuesAndRetryFormat => getKey("MESSAGE_CheckIssuesAndRetry__1");

        /// <summary>
        /// MESSAGE_ prefix here; this key and CheckIssuesAndRetryFormat above are the only MESSAGE_
        /// keys in the class.
        /// </summary>
        public static TextKey SchedulerSettingsErrorExclamation => getKey("MESSAGE_SchedulerSettingsErrorExclamation");

        /// <summary>
        /// Error keys put ERROR_ at the start of the resource name and Error at the end of the
        /// property name, so the two names differ at both ends.
        /// </summary>
        public static TextKey InvalidNumberOfDaysError => getKey("ERROR_InvalidNumberOfDays");

        public static TextKey InvalidNumberOfWeeksError => getKey("ERROR_InvalidNumberOfWeeks");

        /// <summary>
        /// This member reads the StartTime resource name; the key string, not the property name,
        /// decides which text is shown.
        /// </summary>
        public static TextKey InvalidPowerOnStartTimeError => getKey("ERROR_InvalidPowerOnStartTime");

        /// <summary>
        /// This member reads the EndTime resource name; the key string, not the property name,
        /// decides which text is shown.
        /// </summary>
        public static TextKey InvalidPowerOnEndTimeError => getKey("ERROR_InvalidPowerOnEndTime");

        /// <summary>
        /// The combined start/end message is its own resource, separate from the single-field
        /// InvalidPowerOnStartTime and InvalidPowerOnEndTime texts above.
        /// </summary>
        public static TextKey PowerOnStartTimeAndEndTimeIncompatibleError => getKey("ERROR_PowerOnStartTimeAndEndTimeIncompatible");

        public static TextKey InvalidDurationStartDateError => getKey("ERROR_InvalidDurationStartDate");

        public static TextKey InvalidDurationEndDateError => getKey("ERROR_InvalidDurationEndDate");

        public static TextKey DurationStartDateAndEndDateIncompatibleError => getKey("ERROR_DurationStartDateAndEndDateIncompatible");

        /// <summary>
        /// Named N_A because it reads the impedance not-available text.
        /// </summary>
        public static TextKey N_A => getKey("IMPEDANCE_NotAvailable");

        /// <summary>
        /// Learning and High read IMPEDANCE_-prefixed resources, so these short words come from the
        /// impedance group rather than from a TEXT_ entry.
        /// </summary>
        public static TextKey Learning => getKey("IMPEDANCE_Learning");

        public static TextKey High => getKey("IMPEDANCE_High");

        /// <summary>
        /// This suffix has a double underscore before the 1, like MESSAGE_CheckIssuesAndRetry__1,
        /// while DevicesCantUpdateDueToPoe_1 has a single one; copy the exact suffix when adding
        /// keys.
        /// </summary>
        public static TextKey ImpedanceValueFormat => getKey("IMPEDANCE_Value__1");

        public static TextKey GainRed => getKey("HEADER_GainRed");

        public static TextKey OnOff => getKey("TEXT_OnOff");

        public static TextKey Pwr => getKey("TEXT_Pwr");

        /// <summary>
        /// Empty-grid texts repeat "Text" after the prefix, e.g. this property reads
        /// TEXT_TextEmptyAmpliGrid, so the resource name contains Text twice.
        /// </summary>
        public static TextKey TextEmptyAmpliGrid => getKey("TEXT_TextEmptyAmpliGrid");

        public static TextKey TextEmptyPoweredSpkGrid => getKey("TEXT_TextEmptyPoweredSpkGrid");

        public static TextKey TextEmptyOtherDevicesGrid => getKey("TEXT_TextEmptyOtherDevicesGrid");

        public static TextKey TextNoDiscoveredDevicesGrid => getKey("TEXT_TextNoDiscoveredDevicesGrid");

        public static TextKey UpdateToFirmware => getKey("TEXT_UpdateToFirmware");

        public static TextKey ShowDetails => getKey("HEADER_ShowDetails");

        public static TextKey Status => getKey("HEADER_Status");

        public static TextKey Update => getKey("TEXT_Update");

        public static TextKey StandBy => getKey("TEXT_StandBy");

        public static TextKey DspFw => getKey("TEXT_DspFw");

        public static TextKey UnitsSelected => getKey("TEXT_UnitsSelected");

        public static TextKey FirmwareUpdate => getKey("TEXT_FirmwareUpdate");

        public static TextKey PresetListColumn => getKey("TEXT_PresetListColumn");

        public static TextKey UpdateReady => getKey("TEXT_UpdateReady");

        public static TextKey UpToDateFirmwareShort => getKey("TEXT_UpToDateFirmwareShort");

        public static TextKey DownloadingFirmware => getKey("TEXT_DownloadingFirmware");

        public static TextKey Installing => getKey("TEXT_Installing");
        
        public static TextKey Uploading => getKey("TEXT_Uploading");
        
        /// <summary>
        /// The property name and resource name differ here: Initialization reads TEXT_Init, so
        /// searching resources for the property name finds nothing.
        /// </summary>
        public static TextKey Initialization => getKey("TEXT_Init");

        public static TextKey InstallationError => getKey("TEXT_InstallationError");

        public static TextKey InstallationSuccess => getKey("TEXT_InstallationSuccess");

        public static TextKey DownloadNeeded => getKey("TEXT_DownloadNeeded");

        public static TextKey SelectAll => getKey("TEXT_SelectAll");

        public static TextKey DeselectAll => getKey("TEXT_DeselectAll");

        /// <summary>
        /// The Msg suffix exists only on the property; the resource name ends in RemoveCancel.
        /// </summary>
        public static TextKey FwUpdateRemEntityRemoveCancelMsg => getKey("TEXT_FwUpdateRemEntityRemoveCancel");

        public static TextKey OtherDevices => getKey("TEXT_OtherDevices");

        public static TextKey WorkspaceDevices => getKey("TEXT_WorkspaceDevices");

        /// <summary>
        /// nameof gives the unprefixed "Select", unlike SelectAll and DeselectAll above, which read
        /// TEXT_SelectAll and TEXT_DeselectAll.
        /// </summary>
        public static TextKey Select => getKey(nameof(Select));

        public static TextKey Discovery => getKey("TEXT_Discovery");

        /// <summary>
        /// Single place that binds every key to this module's localization source.
        /// </summary>
        static TextKey getKey(string keyName)
        {
            // keyName is passed through unchanged, so every prefix, suffix and character in a key
            // string is part of the resource name; being private, this helper is not reachable
            // from derived types.
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }
    }
}
