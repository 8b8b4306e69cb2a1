/*
 * Describes one command as an action, a list of property objects and a target, which
 * WebSocketRequest turns into a message.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Models;
using Newtonsoft.Json.Linq;

public abstract class BaseRequest
{
    public abstract string GetAction();
    
    public abstract IEnumerable<JToken> GetProperties();
    public abstract object GetTarget();
}
