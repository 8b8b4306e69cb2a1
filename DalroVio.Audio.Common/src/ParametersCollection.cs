using System.IO;


namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Base for RCP parameter sets: each subclass defines its own wire layout through Decode and
    /// Encode.
    /// </summary>
    public abstract class ParametersCollection
    {
        #region Constructors

        protected ParametersCollection()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Attempts to decode the supplied RCP byte buffer;
        /// </summary>
        /// <param name="buffer">the input byte array</param>
        /// <param name="offset">the buffer offset</param>
        /// <param name="count">the buffer length from the offset</param>
        /// <param name="decodedCount">when the message is decoded, this value represent the number of bytes of the buffer which were consumed</param>
        /// <returns><see langword="true"/> when it successfully decodes the supplied buffer. Otherwise <see langword="false"/>.</returns>
        public abstract bool Decode(byte[] buffer, int offset, int count, out int decodedCount);

        /// <summary>
        /// Encodes the parameter collection into the supplied <see cref="Stream"/>
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to write to.</param>
        public abstract void Encode(Stream stream);

        /// <summary>
        /// Encodes the parameter collection into a byte array
        /// </summary>
        /// <returns>The encoded byte array.</returns>
        public byte[] Encode()
        {
            using var msTargetPackage = new MemoryStream();
            Encode(msTargetPackage);

            // ToArray copies only the bytes written, not the stream's spare capacity, so the
            // result is exactly the encoded message.
            byte[] encodedBuffer = msTargetPackage.ToArray();
            msTargetPackage.Close();
            return encodedBuffer;
        }

        #endregion
    }
}
