/*
 * Discovery ping variant, recognized only by its own fixed signature value.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Discovery;

internal class SmaartSPLPing
    : BaseSapiPingMessage
{
    public override uint Signature => 0x4C505353;

    public SmaartSPLPing(
        uint port
    ) : base(
        port
    )
    {
    }
}
