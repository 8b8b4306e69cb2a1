/*
 * Empty base type for HTTP response models, with only a public parameterless constructor.
 */
namespace CloudMonitorGateway.Model.Http.Responses
{
    public class BaseHttpDMDResponse
    {
        public BaseHttpDMDResponse()
        {

        }
    }
}
