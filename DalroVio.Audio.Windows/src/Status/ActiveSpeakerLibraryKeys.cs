/*
 * String constants used as key names for active speaker library entries. Each value is its
 * constant's name in Pascal case.
 */
namespace DalroVio.Audio.Windows.Status
{
    public static class ActiveSpeakerLibraryKeys
    {
        /// <summary>
        /// Because these are const, their values are compiled into referencing code, so changing
        /// one requires rebuilding those callers.
        /// </summary>
        public const string PRESET_TYPE = "PresetType";
        public const string PRESET_NAME = "PresetName";
        public const string APPLICATION = "Application";
        public const string REVISION = "Revision";
        public const string WAYS_NUM = "WaysNum";
        public const string DESCRIPTION = "Description";
        public const string DATA = "Data";
        public const string PATH = "Path";
        public const string MANUFACTURER_ID = "ManufacturerId";
        public const string WAYS_TYPE = "WaysType";
    }
}
