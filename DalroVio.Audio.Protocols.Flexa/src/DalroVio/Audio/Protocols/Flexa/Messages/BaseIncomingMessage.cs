using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Flexa.Messages
{
    /// <summary>
    /// Reply or event of any Flexa protocol version. Tag32 is the tag of the request it answers.
    /// </summary>
    public abstract class BaseIncomingMessage : ResponseMessage
    {
        public int Tag32 { get; protected set; }

        public abstract int ProtocolVersion { get; }

        public override string MessageId => Tag32.ToString();

        public override string ReferenceId => Tag32.ToString();

        protected BaseIncomingMessage(int priority, byte[] buffer, int offset, int count)
            : base(priority, buffer, offset, count)
        { }
    }
}
