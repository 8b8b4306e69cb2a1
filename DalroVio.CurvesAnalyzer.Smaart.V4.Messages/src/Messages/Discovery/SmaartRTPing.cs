/*
 * Discovery ping variant; ReadBytes accepts only messages that start with this signature.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Discovery;

internal class SmaartRTPing
    : BaseSapiPingMessage
{
    public override uint Signature => 0x21545253;

    public SmaartRTPing(
        uint port
    ) : base(
        port
    )
    {
    }
}
