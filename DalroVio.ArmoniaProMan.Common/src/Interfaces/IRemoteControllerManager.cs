using DalroVio.ArmoniaProMan.Common.Remote;

namespace DalroVio.ArmoniaProMan.Common.Interfaces
{
    /// <summary>
    /// The link to the remote control that a request came from
    /// </summary>
    public interface IRemoteControllerManager
    {
        /// <summary>
        /// Sends a response back to the remote control
        /// </summary>
        void Send(BaseResponse response);
    }
}
