using System.Security.Principal;

namespace it.aldalia.Framework.Commons.Authentication
{
    /// <summary>
    /// Identità di un client: è autenticata solo se ha un nome.
    /// </summary>
    public class Identity : IIdentity
    {
        private readonly string _name;
        private readonly string _authenticationType;

        public Identity(string name, string authenticationType)
        {
            _name = name;
            _authenticationType = authenticationType;
        }

        public string Name
        {
            get { return _name; }
        }

        public string AuthenticationType
        {
            get { return _authenticationType; }
        }

        public bool IsAuthenticated
        {
            get { return !string.IsNullOrEmpty(_name); }
        }
    }
}
