namespace Armonia.Common.CheckLicense
{
    /// <summary>
    /// The content of the local licence file
    /// </summary>
    public class LicenseFile
    {
        /// <summary>
        /// Gets or sets the licence the file holds
        /// </summary>
        public License License { get; set; }
    }
}
