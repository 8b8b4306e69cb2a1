namespace Armonia.UI.AccessManDepre
{
    /// <summary>
    /// Cancel is the default value, so an unset result reads as cancelled.
    /// </summary>
    public enum AccessManagerDeprecatedReturn
    {
        Cancel,
        Accepted,
    }
    public interface IAccessManagerDeprecatedBox
    {
        /// <summary>
        /// Gets the result of the Access Manager Deprecated Warning
        /// </summary>
        AccessManagerDeprecatedReturn Result { get; }
    }
}
