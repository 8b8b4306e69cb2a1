namespace Armonia.UI.LicenseBox
{
    /// <summary>
    /// Describes the functions that a License Box UI must implement.
    /// </summary>
    public interface ILicenseBox
    {
        /// <summary>
        /// Gets or sets the unlock code. In order for this to work, the code
        /// must be bound using the TwoWay binding mode in WPF.
        /// </summary>
        string UnlockCode { get; set; }

        /// <summary>
        /// Gets or sets the application name. Text-block or label-like
        /// component suffices.
        /// </summary>
        string ApplicationName { get; set; }

        /// <summary>
        /// Gets or sets the Hardware Unique Identifier. Text-block or label-like
        /// component suffices.
        /// </summary>
        string HwUniqueId { get; set; }

        /// <summary>
        /// Gets the result of the dialog.
        /// </summary>
        LicenseBoxReturn Result { get; }
    }
}
