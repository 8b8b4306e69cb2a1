namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message decoded from count bytes of a received buffer, starting at offset. The constructor
    /// runs OnDecode: IsValid tells whether the bytes decoded, SourceId names the sender the bytes
    /// carry.
    /// </summary>
    public abstract class IncomingMessage : BaseMessage
    {
        public bool IsValid { get; private set; }

        public string SourceId { get; private set; }

        protected IncomingMessage(int priority, byte[] buffer, int offset, int count)
            : base(priority)
        {
            OnInitialize();

            // Valid while decoding, so the decoder's own checks on IsValid run; the decoder's
            // result then decides.
            IsValid = true;
            IsValid = OnDecode(buffer, offset, count, out string sourceId);
            SourceId = sourceId;
        }

        /// <summary>
        /// Runs before OnDecode, while the constructors of derived messages have not run yet: the
        /// place to prepare what decoding fills.
        /// </summary>
        protected virtual void OnInitialize()
        {
            SourceId = string.Empty;
        }

        protected abstract bool OnDecode(byte[] buffer, int offset, int count, out string sourceId);
    }
}
