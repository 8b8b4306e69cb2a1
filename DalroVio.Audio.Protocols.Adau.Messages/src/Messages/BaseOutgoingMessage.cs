/*
 * Base for requests. Subclasses supply their parameter collections. `Encode` frames them in this
 * order: start byte 2, the two ASCII destination characters, the message id and the 4 tag bytes.
 * The collections follow, then a checksum slot and end byte 3. The checksum is written into its
 * slot before reserved bytes are escaped, so it covers the unescaped data. `ReferenceId` is shaped
 * like the one on incoming messages so the two can be compared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    public abstract class BaseOutgoingMessage : RequestMessage
    {
        public int Tag { get; private set; }

        private readonly byte m_MessageId;

        public sealed override string MessageId => m_MessageId.ToString("X2");

        public uint ModuleId { get; private set; }

        /// <summary>
        /// Module number of the fields every module shares (name, slot locking); the handler's
        /// reply registry keys them on module 0.
        /// </summary>
        protected const uint ModuleBroadcastAddress = 0;

        /// <summary>
        /// `DestinationId` must parse as a decimal byte; unlike the incoming version there is no
        /// catch here, so a bad id throws.
        /// </summary>
        public override string ReferenceId => $"{MessageId}|{byte.Parse(DestinationId).ToHexString()}|{Tag.ToString("X4")}|{GetCollectionsReferenceString()}";

        public override TimeSpan Timeout => TimeSpan.FromSeconds(2.0);

        /// <summary>
        /// Calls `GetParameterCollections` on every access, so subclasses that build collections in
        /// an iterator return new objects each time.
        /// </summary>
        public ReadOnlyCollection<BaseRCPParametersCollection> Collections => GetParameterCollections().AsList().AsReadOnly();

        /// <summary>
        /// Uses message id 74 when the caller gives none.
        /// </summary>
        protected BaseOutgoingMessage(string destinationId, int tag32, uint moduleId, int priority)
            : this(destinationId, tag32, moduleId, 74, priority)
        {
        }

        protected BaseOutgoingMessage(string destinationId, int tag32, uint moduleId, byte messageId, int priority)
            : base(destinationId, priority ,3)
        {
            m_MessageId = messageId;
            Tag = tag32;
            ModuleId = moduleId;
        }

        protected abstract IEnumerable<BaseRCPParametersCollection> GetParameterCollections();

        /// <summary>
        /// Covers every byte except the last two, which are the checksum slot and the end byte.
        /// </summary>
        private static byte[] ComputeChecksum(byte[] encodedData)
        {
            return new byte[1 + 0] { Utilities.ComputeChecksum(encodedData, encodedData.Length - 1 - 1) };
        }

        private string GetCollectionsReferenceString()
        {
            return
                GetParameterCollections().ToSequenceString(string.Empty, string.Empty, "|", delegate (BaseRCPParametersCollection x)
                    {
#pragma warning disable CA1305 // Specify IFormatProvider
                        return $"{(char)x.ID}*{x.Address:X4}";
#pragma warning restore CA1305 // Specify IFormatProvider
                    });
        }

        public override byte[] Encode()
        {
            using MemoryStream memoryStream = new MemoryStream();
            memoryStream.WriteByte(2);
            memoryStream.Write(Encoding.ASCII.GetBytes(DestinationId), 0, 2);
            memoryStream.WriteByte(m_MessageId);
            memoryStream.Write(BitConverter.GetBytes(Tag), 0, 4);
            GetParameterCollections().ForEach(delegate (BaseRCPParametersCollection parameter)
                {
                    EncodeParametersCollection(parameter, memoryStream);
                });
            // Reserves one zero byte for the checksum ahead of the end byte.
            for (int i = 0; i < 1; i++)
            {
                memoryStream.WriteByte(0);
            }

            memoryStream.WriteByte(3);
            byte[] array = memoryStream.ToArray();
            byte[] obj = ComputeChecksum(array);
            for (int j = 0; j < 1; j++)
            {
                // Overwrites the zero placeholder, which sits second from the end.
                array[array.Length - 1 - 1 + j] = obj[j];
            }

            // Escapes reserved bytes everywhere except the first and last byte, so the start and
            // end markers stay intact.
            return Utilities.GetEscapedFrame(array);
        }

        private static void EncodeParametersCollection(BaseRCPParametersCollection p, Stream stream)
        {
            byte[] array = p.Encode();
            foreach (byte b in array)
                stream.WriteByte(b);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder("[STX|");
            stringBuilder.Append(base.DestinationId);
            stringBuilder.Append("|");
            stringBuilder.Append(m_MessageId.ToHexString());
            stringBuilder.Append("|");
            stringBuilder.Append(Tag.ToHexString());
            stringBuilder.Append("|");
            stringBuilder.Append(GetParameterCollections().ToSequenceString(string.Empty, string.Empty, "|"));
            // The checksum is shown as "?" because it is only computed in `Encode`.
            stringBuilder.Append("|?|ETX]");
            return stringBuilder.ToString();
        }
    }
}
