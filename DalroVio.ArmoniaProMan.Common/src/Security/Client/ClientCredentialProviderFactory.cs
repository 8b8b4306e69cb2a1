using it.aldalia.Framework.Security.Client.ClientCredentialProviders;

namespace it.aldalia.Framework.Security.Client
{
    /// <summary>
    /// Holds the one credential provider of the process, which the caller initializes before the
    /// service clients are created.
    /// </summary>
    public class ClientCredentialProviderFactory
    {
        private static readonly ClientCredentialProviderFactory m_instance = new ClientCredentialProviderFactory();

        public static ClientCredentialProviderFactory Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// User name and password credentials, empty until initialized.
        /// </summary>
        public ClientCredentialProvider ClientCredentialProvider { get; private set; }

        private ClientCredentialProviderFactory()
        {
            ClientCredentialProvider = new UserNamePasswordClientCredentialProvider();
        }
    }
}
