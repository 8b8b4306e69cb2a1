/*
 * Get requests. The action is sealed, so subclasses choose only properties and target.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

public abstract class BaseGetRequest
    : BaseRequest
{
    public sealed override string GetAction()
    {
        return "get";
    }
}
