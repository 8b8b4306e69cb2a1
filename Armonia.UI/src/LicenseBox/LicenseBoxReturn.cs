namespace Armonia.UI.LicenseBox
{
    /// <summary>
    /// The return value of a License Box.
    /// </summary>
    public enum LicenseBoxReturn
    {
        /// <summary>License expired or invalid.</summary>
        NotAuthenticated,

        /// <summary>License valid.</summary>
        Authenticated,
    }
}
