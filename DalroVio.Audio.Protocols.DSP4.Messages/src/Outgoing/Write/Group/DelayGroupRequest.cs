/*
 * Builds a write message that sets one group's delay: the group id picks the address, and the
 * delay is sent as four float bytes while the unnarrowed double stays readable in Delay.
 */
using System;
using System.Text;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Group
{
    /// <summary>
    /// Writes the delay of one group as a float narrowed from the double argument.
    /// </summary>
    public class DelayGroupRequest : BaseOutgoingMessage
    {
        public DelayGroupRequest(int tag32, double delay, uint groupId)
            : base(tag32, new RCPWriteParametersCollection(new DelayGroupAddresses(groupId),                                                         
                                                           ComputeValue(delay)))
        {
            Delay = delay;
        }

        public double Delay { get; private set; }

        static byte[] ComputeValue(double value)
        {
            // Narrowing to float can round the value, so the payload may differ slightly from
            // Delay; the bytes come out in host byte order.
            return BitConverter.GetBytes((float)value);
        }
    }
}
