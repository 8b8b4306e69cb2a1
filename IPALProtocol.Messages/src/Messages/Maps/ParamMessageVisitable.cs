using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Network.Messages;

namespace IPALProtocol.Messages.Maps
{
    /// <summary>
    /// A DSP parameter request that hands itself and the device reply to a ParamMessageVisitor,
    /// which picks the overload for the request's concrete type.
    /// </summary>
    public interface ParamMessageVisitable
    {
        IEnumerable<Operation> map(ParamMessageVisitor visitor, IncomingMessage incomingMessage);
    }
}
