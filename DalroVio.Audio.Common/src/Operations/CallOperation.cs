/*
 * Operation with no members of its own that also implements ICallNotify.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class CallOperation : Operation, ICallNotify
    {
    }
}
