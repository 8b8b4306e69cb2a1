// Stand-in for Microsoft.Azure.Devices.Client.Message (Azure IoT SDK, not served): a message body with
// its content type and encoding.
using System;

namespace Microsoft.Azure.Devices.Client
{
    public sealed class Message : IDisposable
    {
        private readonly byte[] m_bytes;

        public Message(byte[] byteArray)
        {
            m_bytes = byteArray ?? Array.Empty<byte>();
        }

        public string ContentEncoding { get; set; }

        public string ContentType { get; set; }

        public byte[] GetBytes() => m_bytes;

        public void Dispose()
        {
        }
    }
}
