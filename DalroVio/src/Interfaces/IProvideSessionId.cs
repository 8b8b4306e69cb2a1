using System;

namespace DalroVio.Interfaces
{
    /// <summary>
    /// The id of this application session, sent to the cloud services.
    /// </summary>
    public interface IProvideSessionId
    {
        Guid SessionId { get; }
    }
}
