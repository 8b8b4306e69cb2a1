/*
 * Holds the DDM client connection settings as read-only values. Null strings are stored as empty,
 * and a configuration counts as enabled once it has a host or a domain.
 */
namespace DalroVio.Wrapper.Audinate.Models
{
    /// <summary>
    /// Expresses the parameters for the DDM client.
    /// </summary>
    public sealed class DdmConfig
    {
        /// <summary>
        /// Every string is empty here, so IsEnabled is false.
        /// </summary>
        public static readonly DdmConfig None = new (string.Empty, 0, string.Empty, string.Empty, string.Empty);

        public string Domain { get; }

        public string Host { get; }

        /// <summary>
        /// Gets a value indicating whether the configuration isn't empty.
        /// </summary>
        public bool IsEnabled => Host.Length > 0 || Domain.Length > 0;

        public string Password { get; }

        public ushort Port { get; }

        public string Username { get; }

        public DdmConfig(string host, ushort port, string username, string password, string domain)
        {
            // Null inputs become empty strings so the Length checks in IsEnabled cannot throw.
            Host = host ?? string.Empty;
            Port = port;
            Username = username ?? string.Empty;
            Password = password ?? string.Empty;
            Domain = domain ?? string.Empty;
        }

        /// <summary>
        /// Host stays empty and port is 0, so IsEnabled depends only on a non-empty domain.
        /// </summary>
        public static DdmConfig AutoDiscover(string domain, string username, string password) => new DdmConfig(string.Empty, 0, username, password, domain);
    }
}
