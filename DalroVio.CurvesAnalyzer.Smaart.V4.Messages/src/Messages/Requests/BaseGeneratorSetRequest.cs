/*
 * Set requests aimed at the "signalGenerator" target; subclasses add only properties.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

internal abstract class BaseGeneratorSetRequest
    : BaseSetRequest
{
    public override object GetTarget()
    {
        return "signalGenerator";
    }
}
