/*
 * Discovery ping type whose messages carry, and are matched against, its own fixed signature.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Discovery;

internal class SmaartLEPing
    : BaseSapiPingMessage
{
    public override uint Signature => 0x21454C53;

    public SmaartLEPing(
        uint port
    ) : base(
        port
    )
    {
    }
}
