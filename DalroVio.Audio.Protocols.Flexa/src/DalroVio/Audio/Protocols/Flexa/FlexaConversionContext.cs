using DalroVio.Audio.Common.Flexa.Configs;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Conversion context of a Flexa device: besides the entity and the message ids it carries
    /// the client id stamped on every outgoing envelope, so replies to this client are told from
    /// updates made by other clients. A device played through a hub also carries the hub's
    /// channel mapping, its limits and the device's network-audio channel map, which turn an
    /// active preset reply into hub channels.
    /// </summary>
    public class FlexaConversionContext : ConversionContext
    {
        public string ClientId { get; }

        public HubChannelMapping HubChannelMapping { get; set; }

        public HubLimitation HubLimitation { get; set; }

        public DanteDeviceChannelMap DanteDeviceChannelMap { get; set; }

        public FlexaConversionContext(RemoteEntity entity, string clientId)
            : base(entity)
        {
            ClientId = clientId;
        }
    }
}
