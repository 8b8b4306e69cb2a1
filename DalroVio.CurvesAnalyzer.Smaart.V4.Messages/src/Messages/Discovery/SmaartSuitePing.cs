/*
 * Discovery ping variant whose encoding and parsing differ only in its signature.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Discovery;

internal class SmaartSuitePing
    : BaseSapiPingMessage
{
    public override uint Signature => 0x4F4C4548;

    public SmaartSuitePing(
        uint port
    ) : base(
        port
    )
    {
    }
}
