/*
 * String constants used as key names for speaker library entries. Each value is its constant's
 * name in Pascal case, so GREYBOX maps to GreyBox.
 */
namespace DalroVio.Audio.Windows.Status
{
    public static class SpeakerLibraryKeys
    {
        /// <summary>
        /// As const fields, these values are compiled into referencing code, so changing one
        /// requires rebuilding those callers. Eight keys share both name and value with
        /// ActiveSpeakerLibraryKeys.
        /// </summary>
        public const string IS_SNAPPABLE = "IsSnappable";
        public const string PRESET_TYPE = "PresetType";
        public const string BRAND = "Brand";
        public const string FAMILY = "Family";
        public const string MODEL = "Model";
        public const string APPLICATION = "Application";
        public const string WAYS_NUM = "WaysNum";
        public const string DESCRIPTION = "Description";
        public const string DATA = "Data";
        public const string PATH = "Path";
        public const string MANUFACTURER_ID = "ManufacturerId";
        public const string WAYS_TYPE = "WaysType";
        public const string GREYBOX = "GreyBox";
        public const string MEZZO_COMPATIBLE = "MezzoCompatible";
    }
}
