using System.ServiceModel.Description;

namespace it.aldalia.Framework.Security.Client
{
    /// <summary>
    /// Supplies the credentials that the service clients present to their services.
    /// </summary>
    public abstract class ClientCredentialProvider
    {
        /// <summary>
        /// Puts this provider's credentials on a service client's credentials.
        /// </summary>
        public abstract void Apply(ClientCredentials credentials);
    }
}
