
namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Contains informations about what protocols are supported, by a
    /// network port, within the currently active network configuration.
    /// </summary>
    /// <param name="CurrentSettings">The current active network configuration</param>
    /// <param name="IsDnsSupported">Is the DNS supported</param>
    /// <param name="IsGatewaySupported">Is the Gateway supported</param>
    public record PortProtocolFeatures(NetInterfaceSettings CurrentSettings,
                                       bool IsDnsSupported,
                                       bool IsGatewaySupported);
}
