using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Network.Messages;
using IPALProtocol.Messages.Outgoing;

namespace IPALProtocol.Messages.Maps
{
    /// <summary>
    /// Turns the reply to a DSP parameter read or write into operations, one overload for each
    /// request type.
    /// </summary>
    public interface ParamMessageVisitor
    {
        IEnumerable<Operation> map(DSPGetParamChannel msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPSetParamChannel msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPGetParamPressure msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPSetParamPressure msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPGetParamSpeaker msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPSetParamSpeaker msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPGetParamLimiter msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPSetParamLimiter msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPGetParamCrossoverFilter msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPSetParamCrossoverFilter msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPGetParamParametricFilter msgout, IncomingMessage gMsgin);
        IEnumerable<Operation> map(DSPSetParamParametricFilter msgout, IncomingMessage gMsgin);
    }
}
