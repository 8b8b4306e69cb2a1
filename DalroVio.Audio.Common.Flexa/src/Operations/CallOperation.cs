/*
 * An alarm operation that also implements ICallNotify.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class CallOperation : AlarmOperation, ICallNotify
    {
    }
}
