namespace Armonia.UI
{
    using Armonia.UI.LicenseBox;


    /// <summary>
    /// Delegate used to create an instance of the <see cref="ILicenseBox" /> interface.
    /// </summary>
    public delegate ILicenseBox CreateLicenseBox();

    /// <summary>
    /// Delegate used to show the License Box UI to the user.
    /// </summary>
    /// <param name="unlockCode">Unlock code, if any, entered by the user.</param>
    /// <returns>The action taken by the user on the UI (authenticate, or not).</returns>
    public delegate LicenseBoxReturn ShowLicenseBox(out string unlockCode);
}
