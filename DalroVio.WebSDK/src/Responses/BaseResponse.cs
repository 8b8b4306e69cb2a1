/*
 * Response envelope with a code and a message; the generic subclass adds a typed result.
 */
namespace DalroVio.WebSDK.Responses;

public sealed class BaseResponse<T> : BaseResponse
{
    public T Result { get; set; }
}

public class BaseResponse
{
    public int Code { get; set; }

    public string Message { get; set; }
}
