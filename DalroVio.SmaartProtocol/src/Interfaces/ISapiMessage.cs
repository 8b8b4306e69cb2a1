using System.Timers;

namespace DalroVio.SmaartProtocol.Interfaces
{
    /// <summary>
    /// One message converts both ways; ReadBytes returns false on malformed input, so callers must
    /// check it before trusting the object's contents.
    /// </summary>
    public interface ISapiMessage
    {
        /// <summary>
        /// Gets a byte array representation of the SMAART object.
        /// </summary>
        byte[] GetBytes();

        /// <summary>
        /// Reads the given byte array into the object.
        /// </summary>
        /// <param name="messageBytes">The bytes to read from.</param>
        /// <returns>True if the message was properly formatted and read.</returns>
        bool ReadBytes(byte[] messageBytes);

    }
}
