/*
 * Get request for the "measurements" target, with no properties.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;
using System.Collections.Generic;

internal class GetMeasurementsRequest
    : BaseGetRequest
{
    public override IEnumerable<JToken> GetProperties()
    {
        return null;
    }

    public override object GetTarget()
    {
        return "measurements";
    }
}
