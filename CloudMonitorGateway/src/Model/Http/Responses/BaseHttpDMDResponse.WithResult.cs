/*
 * Generic form of BaseHttpDMDResponse that adds a settable Result of type T.
 */
namespace CloudMonitorGateway.Model.Http.Responses;

public class BaseHttpDMDResponse<T> : BaseHttpDMDResponse
{
    public T Result { get; set; }
}
