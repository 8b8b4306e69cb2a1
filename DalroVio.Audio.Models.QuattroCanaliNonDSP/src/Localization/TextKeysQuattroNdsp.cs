using DalroVio.Audio.Models.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization
{
    /// <summary>
    /// The text keys of the non-DSP amplifiers' own table (Helper.LocalizationSource) that the UI shows as TextKey:
    /// the mains states the shared audio keys do not name. The keys are the ones LocalizationTable holds.
    /// </summary>
    public abstract class TextKeysQuattroNdsp : TextKeysAudioModels
    {
        public static TextKey FuseBlown => getKey("OVERVIEW_FUSEBLOWN");
        public static TextKey OverVoltage => getKey("OVERVIEW_OVERVOLTAGE");
        public static TextKey UnderVoltage => getKey("OVERVIEW_UNDERVOLTAGE");

        private static TextKey getKey(string keyName)
        {
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }
    }
}
