/*
 * Set requests. The action is sealed, so subclasses supply only properties and target.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

public abstract class BaseSetRequest
    : BaseRequest
{
    public sealed override string GetAction()
    {
        return "set";
    }
}
