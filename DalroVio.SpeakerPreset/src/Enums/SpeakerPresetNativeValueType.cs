namespace DalroVio.SpeakerPreset.Enums
{
    /// <summary>
    /// The native type of a speaker preset value, i.e. how its text is converted for the device.
    /// The upper-case names are the same values under the names the Flexa command helpers use.
    /// </summary>
    public enum SpeakerPresetNativeValueType
    {
        String,
        Int32,
        Boolean,
        Double,
        Byte,
        UInt32,
        /// <summary>
        /// Space-separated list of doubles.
        /// </summary>
        DoubleList,
        Int16,

        STRING = String,
        INT = Int32,
        BOOL = Boolean,
        DOUBLE = Double,
        BYTE = Byte,
        UINT = UInt32,
        DOUBLE_ARRAY = DoubleList,
        SHORT = Int16
    }
}
