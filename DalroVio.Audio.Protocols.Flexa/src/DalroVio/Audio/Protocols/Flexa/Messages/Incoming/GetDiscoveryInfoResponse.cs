using System.Text;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Flexa.Messages.Incoming
{
    /// <summary>
    /// Discovery reply received over UDP, already unescaped: STX, '?', the discovery string
    /// ("model|serial|..."), ETX. The device counts as initialized when the string carries a
    /// serial; UniqueId is then "model|serial".
    /// </summary>
    public class GetDiscoveryInfoResponse : BaseIncomingMessage, IDiscoveryStringAwareMessage
    {
        public string DiscoveryString { get; private set; }
        public string ModelId { get; private set; }
        public string SerialNumber { get; private set; }
        public string UniqueId { get; private set; }
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// The discovery frame is the same for every protocol version.
        /// </summary>
        public override int ProtocolVersion => FlexaDiscoveryVersion;

        private const int FlexaDiscoveryVersion = 1;

        public GetDiscoveryInfoResponse(byte[] buffer, int offset, int count)
            : base(0, buffer, offset, count)
        { }

        protected override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
        {
            sourceId = string.Empty;
            if (count < 3 || buffer[offset] != Constants.STX || buffer[offset + 1] != Constants.DISCOVERY)
                return false;

            // The string runs from after '?' up to ETX (or the end when ETX is missing).
            var length = count - 2;
            if (buffer[offset + count - 1] == Constants.ETX)
                length--;
            DiscoveryString = Encoding.ASCII.GetString(buffer, offset + 2, length).Trim('\0');

            var fields = DiscoveryString.Split('|');
            ModelId = fields[0];
            SerialNumber = fields.Length > 1 ? fields[1] : string.Empty;
            IsInitialized = !string.IsNullOrEmpty(SerialNumber);
            UniqueId = IsInitialized ? $"{ModelId}|{SerialNumber}" : null;
            sourceId = ModelId;
            return true;
        }

        /// <summary>
        /// Replaces the UniqueId taken from the reply with one given by the caller.
        /// </summary>
        public void ForceUniqueId(string pseudoSerial)
        {
            UniqueId = pseudoSerial;
        }
    }
}
