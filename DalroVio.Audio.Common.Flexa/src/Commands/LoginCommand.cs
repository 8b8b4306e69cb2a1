namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Also used without a lock by RemoteEntityExtensions.
    /// </summary>
    public class LoginCommand : BaseCommand
    {
        public string DiscoveryMessage { get; set; }
        public bool NoLock { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }

        public LoginCommand(string username, string password, string discoveryMessage) : base()
        {
            Username = username;
            Password = password;
            DiscoveryMessage = discoveryMessage;
            m_SetBusyState = true; //Forcing busy state, since normal flow does not allow a command to read other commands responses (known limitation).
        }
    }
}
