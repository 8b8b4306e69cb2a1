namespace Armonia.Common.CheckLicense
{
    /// <summary>
    /// The licence of this installation: the local licence file (first run of the trial) and the
    /// online login that lets a registered user past the trial wait.
    /// </summary>
    public interface ILicenseService
    {
        /// <summary>
        /// Reads the local licence file
        /// </summary>
        LicenseFile LoadLicense();

        /// <summary>
        /// Logs the user in online
        /// </summary>
        /// <returns>The user id, or null or empty when the login is refused</returns>
        string RemoteLogin(string mail, string password);
    }
}
