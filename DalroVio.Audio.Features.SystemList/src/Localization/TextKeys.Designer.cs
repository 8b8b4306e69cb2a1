namespace DalroVio.Audio.Features.SystemList.Localization
{
    public static class TextKeys
    {
        public static string Scheduler
        {
            get
            {
                return "TEXT_Scheduler";
            }
        }

        public static string Filter
        {
            get
            {
                return "TEXT_Filter";
            }
        }

        public static string FilterName
        {
            get
            {
                return "TEXT_FilterName";
            }
        }

        public static string FilterModel
        {
            get
            {
                return "TEXT_FilterModel";
            }
        }

        public static string Apply
        {
            get
            {
                return "TEXT_Apply";
            }
        }

        public static string LoadImp
        {
            get
            {
                return "TEXT_LoadImp";
            }
        }

        public static string LinkId
        {
            get
            {
                return "TEXT_LinkId";
            }
        }

        public static string MuteAll
        {
            get
            {
                return "TEXT_MuteAll";
            }
        }

        public static string UnmuteAll
        {
            get
            {
                return "TEXT_UnmuteAll";
            }
        }

        public static string TurnOnAll
        {
            get
            {
                return "TEXT_TurnOnAll";
            }
        }

        public static string TurnOffAll
        {
            get
            {
                return "TEXT_TurnOffAll";
            }
        }

        public static string ClearAllFilters
        {
            get
            {
                return "TEXT_ClearAllFilters";
            }
        }

        public static string MacAddress
        {
            get
            {
                return "TEXT_MacAddress";
            }
        }

        public static string MainsLimit
        {
            get
            {
                return "HEADER_MainsLimit";
            }
        }

        public static string SetColumnVisibility
        {
            get
            {
                return "TEXT_SetColumnVisibility";
            }
        }

        public static string NotAvailable
        {
            get
            {
                return "TEXT_NotAvailable";
            }
        }

        public static string SystemAmplifierCountFormat
        {
            get
            {
                return "TEXT_SystemAmplifierCount__1";
            }
        }

        public static string Daily
        {
            get
            {
                return "SCHEDULER_Daily";
            }
        }

        public static string Weekly
        {
            get
            {
                return "SCHEDULER_Weekly";
            }
        }

        public static string TurnOffAvailableIf
        {
            get
            {
                return "SCHEDULER_TurnOffAvailableIf";
            }
        }

        public static string Every
        {
            get
            {
                return "SCHEDULER_Every";
            }
        }

        public static string Days
        {
            get
            {
                return "SCHEDULER_Days";
            }
        }

        public static string Sunday
        {
            get
            {
                return "SCHEDULER_Sunday";
            }
        }

        public static string Monday
        {
            get
            {
                return "SCHEDULER_Monday";
            }
        }

        public static string Tuesday
        {
            get
            {
                return "SCHEDULER_Tuesday";
            }
        }

        public static string Wednesday
        {
            get
            {
                return "SCHEDULER_Wednesday";
            }
        }

        public static string Thursday
        {
            get
            {
                return "SCHEDULER_Thursday";
            }
        }

        public static string Friday
        {
            get
            {
                return "SCHEDULER_Friday";
            }
        }

        public static string Saturday
        {
            get
            {
                return "SCHEDULER_Saturday";
            }
        }

        public static string OnOffTime
        {
            get
            {
                return "SCHEDULER_OnOffTime";
            }
        }

        public static string Duration
        {
            get
            {
                return "SCHEDULER_Duration";
            }
        }

        public static string StartDate
        {
            get
            {
                return "SCHEDULER_StartDate";
            }
        }

        public static string EndDate
        {
            get
            {
                return "SCHEDULER_EndDate";
            }
        }

        public static string Occurs
        {
            get
            {
                return "SCHEDULER_Occurs";
            }
        }

        public static string Weeks
        {
            get
            {
                return "SCHEDULER_Weeks";
            }
        }

        public static string CheckIssuesAndRetryFormat
        {
            get
            {
                return "MESSAGE_CheckIssuesAndRetry__1";
            }
        }

        public static string ConfirmMuteAllDevices
        {
            get
            {
                return "MESSAGE_ConfirmMuteAllDevices";
            }
        }

        public static string ConfirmUnmuteAllDevices
        {
            get
            {
                return "MESSAGE_ConfirmUnmuteAllDevices";
            }
        }

        public static string ConfirmTurnOffAllDevices
        {
            get
            {
                return "MESSAGE_ConfirmTurnOffAllDevices";
            }
        }

        public static string ConfirmTurnOnAllDevices
        {
            get
            {
                return "MESSAGE_ConfirmTurnOnAllDevices";
            }
        }

        public static string ConfirmStandbyOffAllDevices
        {
            get
            {
                return "MESSAGE_ConfirmStandbyOffAllDevices";
            }
        }

        public static string ConfirmStandbyOnAllDevices
        {
            get
            {
                return "MESSAGE_ConfirmStandbyAllDevices";
            }
        }

        public static string MuteAllDevicesQuestion
        {
            get
            {
                return "MESSAGE_MuteAllDevicesQuestion";
            }
        }

        public static string UnmuteAllDevicesQuestion
        {
            get
            {
                return "MESSAGE_UnmuteAllDevicesQuestion";
            }
        }

        public static string TurnOnAllDevicesQuestion
        {
            get
            {
                return "MESSAGE_TurnOnAllDevicesQuestion";
            }
        }

        public static string TurnOffAllDevicesQuestion
        {
            get
            {
                return "MESSAGE_TurnOffAllDevicesQuestion";
            }
        }

        public static string ClearAllFiltersQuestion
        {
            get
            {
                return "MESSAGE_ClearAllFiltersQuestion";
            }
        }

        public static string SchedulerSettingsErrorExclamation
        {
            get
            {
                return "MESSAGE_SchedulerSettingsErrorExclamation";
            }
        }

        public static string InvalidNumberOfDaysError
        {
            get
            {
                return "ERROR_InvalidNumberOfDays";
            }
        }

        public static string InvalidNumberOfWeeksError
        {
            get
            {
                return "ERROR_InvalidNumberOfWeeks";
            }
        }

        public static string InvalidPowerOnStartTimeError
        {
            get
            {
                return "ERROR_InvalidPowerOnStartTime";
            }
        }

        public static string InvalidPowerOnEndTimeError
        {
            get
            {
                return "ERROR_InvalidPowerOnEndTime";
            }
        }

        public static string PowerOnStartTimeAndEndTimeIncompatibleError
        {
            get
            {
                return "ERROR_PowerOnStartTimeAndEndTimeIncompatible";
            }
        }

        public static string InvalidDurationStartDateError
        {
            get
            {
                return "ERROR_InvalidDurationStartDate";
            }
        }

        public static string InvalidDurationEndDateError
        {
            get
            {
                return "ERROR_InvalidDurationEndDate";
            }
        }

        public static string DurationStartDateAndEndDateIncompatibleError
        {
            get
            {
                return "ERROR_DurationStartDateAndEndDateIncompatible";
            }
        }

        public static string ImpedanceValueFormat
        {
            get
            {
                return "IMPEDANCE_Value__1";
            }
        }

        public static string Unknown
        {
            get
            {
                return "IMPEDANCE_Unknown";
            }
        }

        public static string N_A
        {
            get
            {
                return "IMPEDANCE_NotAvailable";
            }
        }

        public static string Learning
        {
            get
            {
                return "IMPEDANCE_Learning";
            }
        }

        public static string High
        {
            get
            {
                return "IMPEDANCE_High";
            }
        }

        public static string Devices
        {
            get
            {
                return "HEADER_Devices";
            }
        }

        public static string Channels
        {
            get
            {
                return "HEADER_Channels";
            }
        }

        public static string GainRed
        {
            get
            {
                return "HEADER_GainRed";
            }
        }

        public static string InputProc
        {
            get
            {
                return "HEADER_InputProc";
            }
        }

        public static string Headroom
        {
            get
            {
                return "HEADER_Headroom";
            }
        }

        public static string OnOff
        {
            get
            {
                return "TEXT_OnOff";
            }
        }

        public static string Standby
        {
            get
            {
                return "TEXT_Standby";
            }
        }

        public static string FirmwareOutOfDate
        {
            get
            {
                return "TEXT_FirmwareOutOfDate";
            }
        }

        public static string FirmwareUpdated
        {
            get
            {
                return "TEXT_FirmwareUpdated";
            }
        }

        public static string ShowDetails
        {
            get
            {
                return "HEADER_ShowDetails";
            }
        }

        public static string Status
        {
            get
            {
                return "HEADER_Status";
            }
        }
    }
}
