/*
 * Maps a temperature in degrees onto a percentage scale where 10 is the floor, 100 sits at the
 * warning threshold and 150 at the alarm threshold, with straight-line interpolation between
 * thresholds. The extension methods read the thresholds from a provider, and a percentage reported
 * by the device is used in place of the conversion when it is positive.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Helper
{
    public static class TemperatureHelper
    {
        public const int PERCENTAGE_WARNING = 100;
        public const int PERCENTAGE_ALARM = 150;
        public const int PERCENTAGE_MAX = 200;
        public const int PERCENTAGE_MIN = 10;

        public static int ConvertDegreesToPercentage(this IProvideTemperatureThresholds provider, double temperature)
        {
            return ConvertDegreesToPercentage(temperature, provider.TemperatureLowThreshold, provider.TemperatureWarningThreshold, provider.TemperatureAlarmThreshold);
        }

        public static int ConvertDegreesToPercentage(double temperature, double lowThreshold, double warningThreshold, double alarmThreshold)
        {
            int result;

            if (temperature > lowThreshold)
            {
                //oltre soglia bassa
                if (temperature > warningThreshold)
                {
                    // Above warning it scales linearly, 100 to 150 across warning to alarm; with
                    // warning 70 and alarm 90, 80 °C gives 125.
                    result = (int)((temperature - warningThreshold) * (PERCENTAGE_ALARM - PERCENTAGE_WARNING) / (alarmThreshold - warningThreshold) + PERCENTAGE_WARNING);
                }
                else
                {
                    // Between the low and warning thresholds it scales from 10 to 100; with low 30
                    // and warning 70, 50 °C gives 55. The int cast truncates the fraction.
                    result = (int)((temperature - lowThreshold) * (PERCENTAGE_WARNING - PERCENTAGE_MIN) / (warningThreshold - lowThreshold) + PERCENTAGE_MIN);
                }
            }
            else
            {
                // At or below the low threshold the result is always the floor of 10.
                result = PERCENTAGE_MIN;
            }
            return result;
        }


        public static int GetTemperaturePercentage(this IProvideTemperature provider)
        {
            var val = provider.TemperaturePercentage.RemoteState;
            // A positive remote percentage wins; zero or a negative value falls back to converting
            // the remote temperature with the provider's thresholds.
            return val > 0 ? val : provider.ConvertDegreesToPercentage(provider.Temperature.RemoteState);
        }
    }
}
