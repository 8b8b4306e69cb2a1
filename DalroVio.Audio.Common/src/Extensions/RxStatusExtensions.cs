/*
 * Turns an RxStatus value into a severity and a localized description. The severity comes from a
 * StatusSeverityAttribute on the enum value, with Normal as the default. The description is looked
 * up through LocalizationManager, with an empty string as the default.
 */
using System;
using DalroVio.Audio.Common.Localization;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Wrapper.Audinate.Enums;

namespace DalroVio.Audio.Common.Extensions
{
    public static class RxStatusExtensions
    {
        public static StatusSeverity GetStatusSeverity(this RxStatus status)
        {
            var attribute = status.GetAttributeOfType<StatusSeverityAttribute>();
            if (attribute != null)
                return attribute.Severity;

            return StatusSeverity.Normal;
        }

        public static String GetErrorDesctiption(this RxStatus status)
        {
            var localizationKey = LocalizationManager.GetEnumLocalizationKey(status);
            // A status without a localization key gives String.Empty rather than null.
            if (localizationKey != null)
                return LocalizationManager.GetResource<String>(Localization.Helper.LocalizationSource, localizationKey);

            return String.Empty;
        }
    }
}
