namespace DalroVio.Audio.Common
{
    /// <summary>
    /// The Firmware Version required to specific/range for a enum.
    /// </summary>
    public enum enVersionRequired : byte
    {
        /// <summary>
        /// Byte-backed. States whether the firmware version is not checked, must be at least a
        /// given one, or must match exactly.
        /// </summary>
        FwVersionControlNotRequired = 0,
        FwVersionGreaterOrEqualRequired = 1,
        FwVersionSpecificRequired = 2,
    }
}
