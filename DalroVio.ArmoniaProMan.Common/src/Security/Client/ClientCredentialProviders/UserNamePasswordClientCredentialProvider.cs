using System.ServiceModel.Description;

namespace it.aldalia.Framework.Security.Client.ClientCredentialProviders
{
    /// <summary>
    /// Presents a user name and a password to the services.
    /// </summary>
    public class UserNamePasswordClientCredentialProvider : ClientCredentialProvider
    {
        public string UserName { get; private set; }

        public string Password { get; private set; }

        /// <summary>
        /// Sets the credentials that the clients created from now on present.
        /// </summary>
        public void Init(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public override void Apply(ClientCredentials credentials)
        {
            credentials.UserName.UserName = UserName;
            credentials.UserName.Password = Password;
        }
    }
}
