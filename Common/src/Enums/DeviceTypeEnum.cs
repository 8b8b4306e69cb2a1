namespace Common.Enums
{
    using System;

    /// <summary>
    /// Enum that represents the type of device. 
    /// </summary>
    [Flags]
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// Each kind gets its own bit, so kinds can be combined.
        /// </summary>
        Amplifier = 1 << 0,
        Wallmount = 1 << 1,
        Server = 1 << 2,
        Fallback = 1 << 3
    }
}
