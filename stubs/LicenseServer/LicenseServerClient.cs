// Stand-in for the licence server: the online login of a registered user goes to a server that is not
// reachable here, so this stand-in refuses every login.
namespace LicenseServer
{
    /// <summary>
    /// The licence server's login (stand-in: it always refuses)
    /// </summary>
    public static class LicenseServerClient
    {
        /// <summary>
        /// Logs the user in on the licence server
        /// </summary>
        /// <returns>The user id, or null when the login is refused (always, here)</returns>
        public static string Login(string mail, string password)
        {
            return null;
        }

        /// <summary>
        /// Whether the licence server grants this installation a product licence (the IPAL
        /// locking of DalroVio.Audio.Models.Ipal's IPAL locking manager)
        /// </summary>
        /// <returns>Whether the licence is granted: never, here</returns>
        public static bool HasLicence(string product)
        {
            return false;
        }
    }
}
