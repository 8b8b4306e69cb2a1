namespace DalroVio.Network.Abstraction.Http
{
    /// <summary>
    /// Markers of the frames the HTTP link manager hands to the protocols: a frame runs from SOH
    /// through the next STX. Between them: the message type (4 bytes), then the message id, the
    /// status code and the Base64 body as text separated by FIELD_SEPARATOR, so no marker can
    /// appear inside a frame.
    /// </summary>
    public static class HttpMessage
    {
        public const byte SOH = 0x01;

        public const byte STX = 0x02;

        public const byte FIELD_SEPARATOR = 0x1F;
    }
}
