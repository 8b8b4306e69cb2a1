namespace DalroVio.Audio.Protocols.Common.v1.Models.Flexa;

/// <summary>
/// Versions of the Flexa protobuf protocol; a message of version 1 passes V1.
/// </summary>
public static class FlexaVersion
{
    public const int V1 = 1;
}
