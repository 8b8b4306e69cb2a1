using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;

namespace DalroVio.Audio.Protocols.Flexa.protobuf.v1.Messages.Outgoing
{
    /// <summary>
    /// Login special action; the handler fills Content with the credentials of the login command.
    /// </summary>
    public class LoginRequest : OutgoingRequest
    {
        public LoginRequest(string destinationID, int tag32)
            : base(destinationID, tag32)
        {
        }
    }
}
