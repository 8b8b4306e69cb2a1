using DalroVio.Network;

namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Conversion context of a Flexa device: besides the entity and the message ids it carries
    /// the client id stamped on every outgoing envelope, so replies to this client are told from
    /// updates made by other clients.
    /// </summary>
    public class FlexaConversionContext : ConversionContext
    {
        public string ClientId { get; }

        public FlexaConversionContext(RemoteEntity entity, string clientId)
            : base(entity)
        {
            ClientId = clientId;
        }
    }
}
