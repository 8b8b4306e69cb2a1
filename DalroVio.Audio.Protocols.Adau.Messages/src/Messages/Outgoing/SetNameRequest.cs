/*
 * Writes a name to NameInfo.OFFSET through ModuleBroadcastAddress. The constructor ASCII-encodes
 * the name into a zero-filled 15-byte buffer, and that whole buffer is what gets written.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Extensions;
using System;
using System.Text;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetNameRequest : BaseOutgoingMessage
    {
        #region Properties

        public byte[] Name { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The module address given to the base is 0; the write address uses ModuleBroadcastAddress
        /// instead.
        /// </summary>
        public SetNameRequest(string destinationID, int tag32, string name)
            : base(destinationID, tag32, 0, ProtocolVersions.IR)
        {
            Name = new byte[15];
            Name.Fill((byte)0);
            // Copies at most NameInfo.LENGTH_NAME bytes from the encoded name; a shorter name
            // leaves the remaining bytes zero-filled.
            byte[] encodedName = Encoding.ASCII.GetBytes(name);
            // Example: "Amp" becomes 0x41 0x6D 0x70 in bytes 0 to 2 of the buffer.
            encodedName.CopyTo(0, Name, 0, Math.Min(encodedName.Length, NameInfo.LENGTH_NAME));
        }

        #endregion

        #region Protocol overrides

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // Name is sent whole, so the write always carries its full 15 bytes.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleBroadcastAddress, NameInfo.OFFSET), Name);
        }

        #endregion
    }
}
