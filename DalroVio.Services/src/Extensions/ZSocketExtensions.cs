using ZeroMQ;


namespace DalroVio.Services.Extensions;


[PublicAPI]
public static class ZSocketExtensions
{
    public enum ReceiveFrameBytesResult
    {
        /// <summary>
        /// A frame arrived; its bytes are in the out parameter.
        /// </summary>
        Received,

        /// <summary>
        /// Nothing arrived within the receive timeout: try again.
        /// </summary>
        ShouldContinue,

        /// <summary>
        /// The context is shutting down: leave the loop.
        /// </summary>
        ShouldBreak,
    }


    /// <summary>
    /// Receives one frame. A receive timeout gives ShouldContinue, a terminating context
    /// ShouldBreak; any other socket error is thrown as a ZException.
    /// </summary>
    public static ReceiveFrameBytesResult ReceiveFrameBytes(this ZSocket socket, out byte[]? bytes)
    {
        bytes = null;

        using var frame = socket.ReceiveFrame(out var error);
        if (frame is null)
        {
            if (error == ZError.EAGAIN)
            {
                return ReceiveFrameBytesResult.ShouldContinue;
            }

            if (error == ZError.ETERM)
            {
                return ReceiveFrameBytesResult.ShouldBreak;
            }

            throw new ZException(error);
        }

        bytes = frame.Read();
        return ReceiveFrameBytesResult.Received;
    }
}
