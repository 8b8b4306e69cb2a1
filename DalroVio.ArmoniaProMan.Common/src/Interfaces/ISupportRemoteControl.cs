using System;
using System.Collections.Generic;
using DalroVio.ArmoniaProMan.Common.Remote;
using DalroVio.Events;

namespace DalroVio.ArmoniaProMan.Common.Interfaces
{
    /// <summary>
    /// A part of the program that the remote control can drive: it names the requests it manages,
    /// validates a request's JSON and processes it, and reports the response when it is done.
    /// </summary>
    public interface ISupportRemoteControl
    {
        /// <summary>
        /// The requests this part handles
        /// </summary>
        IEnumerable<RequestResponseID> RequestsManaged { get; }

        /// <summary>
        /// Reads the request <paramref name="id"/> from its JSON and checks it
        /// </summary>
        /// <returns>Whether the request can be processed; then <paramref name="request"/> holds it</returns>
        bool ValidateRequest(RequestResponseID id, string json, out BaseRequest request);

        /// <summary>
        /// Starts processing a validated request; ProcessRemoteMessageCompleted reports its response
        /// </summary>
        void ProcessRemoteMessage(BaseRequest request);

        event EventHandler<EventArgsWrapper<BaseResponse>> ProcessRemoteMessageCompleted;
    }
}
