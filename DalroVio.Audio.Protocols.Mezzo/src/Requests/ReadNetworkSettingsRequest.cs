/*
 * Requests the address mode, current IP address, netmask, default gateway and the Dante
 * NetworkBasic area in one message.
 */
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// The nullable tag is passed unchanged to the base; the five collections are fixed, so every
    /// instance reads the same fields.
    /// </summary>
    public class ReadNetworkSettingsRequest : BaseOutgoingMessage
    {
        #region Constructors
        /// <param name="tag">The unique identifier of the request.</param> 
        public ReadNetworkSettingsRequest(int? tag) : base(
            tag,
            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Network.NetworkSettings.NetworkConfigurationDataStruct.AddressMode),
            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Network.NetworkInformations.IPAddress),
            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Network.NetworkInformations.NetMask),
            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.Network.NetworkInformations.DefaultGW),
            new RCPAdvReadParametersCollection(MezzoMemoryMap.Map.DanteSettings.NetworkBasic)
            )
        {
        }
        #endregion
    }
}
