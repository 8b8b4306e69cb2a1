using System.Net.Sockets;
// To use thread functions

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus operation codes
    /// </summary>
    public enum OpCodes
    {
        /// <summary>
        /// The opcode values are the ASCII codes of 'R', 'W', 'E' and 'C', so each one is a
        /// readable letter on the wire.
        /// </summary>
        PBusRead = 82,
        PBusWrite = 87,
        PBusErase = 69,
        PBusCrc = 67
    };

    /// <summary>
    /// PBus transfer mode
    /// </summary>
    public enum PBusMode
    {
        Client = 0,
        Server,
        // Names the test tools use for the client side, which sends requests and reads replies.
        sender = Client,
        UDP = Client,
        PBUS_MODE_UDP = Client,
        TCP4 = Client,
        Ethernet = Client
    };

    /// <summary>
    /// Internal private enum
    /// </summary>
    enum ParserState
    {
        /// <summary>
        /// These are the states for parsing framed bytes: waiting for the start byte, handling an
        /// escaped byte, and collecting data until the end byte.
        /// </summary>
        WAITSTX,
        ESCAPE,
        WAITETX
    };

}
