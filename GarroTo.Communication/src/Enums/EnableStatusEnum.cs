namespace GarroTo.Communication.Enums
{
    /// <summary>
    /// Numeric values are sent as single ASCII digits, so they must stay within 0 to 9.
    /// </summary>
    public enum EnableStatusEnum
    {
        /// <summary>
        /// Disable setting 
        /// </summary>
        Disable = 0,
        /// <summary>
        /// Enable setting 
        /// </summary>
        Enable = 1
    }
}
