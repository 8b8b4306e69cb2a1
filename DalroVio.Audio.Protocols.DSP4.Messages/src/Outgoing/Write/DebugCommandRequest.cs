using System;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write
{
    /// <summary>
    /// Writes a debug command's text to the debug area as ASCII, zero padded to the area's size;
    /// text longer than the area is cut. The device's answer is read back from the same area.
    /// </summary>
    public class DebugCommandRequest : BaseOutgoingMessage
    {
        public string Message { get; private set; }

        public DebugCommandRequest(int tag32, string message)
            : base(tag32, new RCPWriteParametersCollection(new DebugAddress().AbsoluteAddress, ComputeValue(message)))
        {
            Message = message;
        }

        private static byte[] ComputeValue(string message)
        {
            var value = new byte[new DebugAddress().Size];
            var messageBytes = Encoding.ASCII.GetBytes(message ?? string.Empty);
            Array.Copy(messageBytes, value, Math.Min(value.Length, messageBytes.Length));
            return value;
        }
    }
}
