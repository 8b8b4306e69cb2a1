using System.Collections.Generic;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using Flexa.Protocol;

namespace DalroVio.Audio.Protocols.Flexa.protobuf.v1.Messages.Outgoing
{
    /// <summary>
    /// Lock-management request that sets the given locks on the device, in the given order.
    /// </summary>
    public class LockManagementRequest : OutgoingRequest
    {
        public LockManagementRequest(string destinationID, int tag32, IEnumerable<SpecialAction.LockManagement.Lock> locks)
            : base(destinationID, tag32)
        {
            var lockManagement = new SpecialAction.LockManagement
            {
                operation = SpecialAction.LockManagement.Operation.Set
            };
            lockManagement.@lock.AddRange(locks);

            Content = new Envelope
            {
                payload = new Payload
                {
                    type = Payload.Type.Specialaction,
                    specialAction = new SpecialAction
                    {
                        type = SpecialAction.Type.LockManagement,
                        lockManagement = lockManagement
                    }
                }
            };
        }
    }
}
