namespace DalroVio.Network.Types.Interface
{
    /// <summary>
    /// A link with a socket of its own for authentication commands.
    /// </summary>
    public interface ISupportAuthentication
    {
        void ConfigureAuthenticationSocket(int port);

        void DiscardAuthenticationSocket();

        int GetConfiguredAuthenticationSocketPort();

        int SendAuthCommand(byte[] command, TimeSpan timeout);
    }
}
