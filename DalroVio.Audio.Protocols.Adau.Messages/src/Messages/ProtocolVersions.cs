namespace DalroVio.Audio.Protocols.Adau.Messages
{
    /// <summary>
    /// Send priorities the Adau requests pass to <see cref="BaseOutgoingMessage"/>.
    /// </summary>
    public static class ProtocolVersions
    {
        /// <summary>
        /// Priority of a single addressed request (read or write); the same value
        /// <see cref="GenericRCPRequest"/> gives a request that carries a write.
        /// </summary>
        public const int IR = 3;
    }
}
