using DalroVio.Extensions;
using System;
using System.IO;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents a collection of RCP parameters.
	/// </summary>
	public class BaseRCPParametersCollection : GenericRCPParametersCollection<ushort>
	{
		/// <summary>
		/// This overload is for collections whose address and size are filled in later by Decode.
		/// </summary>
		protected BaseRCPParametersCollection(byte id) : this(id, 0, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseRCPParametersCollection"/> class.
		/// </summary>
		public BaseRCPParametersCollection(byte id, uint address, ushort size) : base(id, address, size)
		{
		}

		/// <summary>
		/// Decodes the RCP parameters from a byte buffer.
		/// </summary>
		/// <param name="buffer">The data buffer.</param>
		/// <param name="offset">The offset to start reading the data from.</param>
		/// <param name="count">The maximum number of bytes to read.</param>
		/// <param name="decodedCount">The actual number of bytes that were read.</param>
		/// <returns><see langword="true"/> if the parameters could be decoded, <see langword="false"/> otherwise.</returns>
		public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
		{
			// The record takes 7 bytes: a 1-byte ID, a 4-byte address and a 2-byte size. Shorter
			// input, or a leading byte that does not match ID, fails with decodedCount set to 0.
			if (count >= 7)
			{
				int startOffset = offset;

				if (buffer[offset] == ID)
				{
					offset++;

					// BitConverter uses the machine's byte order, which is little-endian on the
					// usual .NET platforms. Encode must write the fields in the same order.
					m_Address = BitConverter.ToUInt32(buffer, offset);
					offset += 4;
					m_Size = BitConverter.ToUInt16(buffer, offset);
					offset += 2;

					decodedCount = offset - startOffset;
					return true;
				}
			}
			decodedCount = 0;
			return false;
		}

		/// <summary>
		/// Encodes the RCP parameters to a stream.
		/// </summary>
		public override void Encode(Stream stream)
		{
			// The field order must mirror Decode: ID, then address, then size.
			stream.Write(ID);
			stream.Write(m_Address);
			stream.Write(m_Size);
		}

		/// <summary>
		/// Converts the parameters of this collection to a string.
		/// </summary>
		public override string ToString() => ((char)ID).ToString() + "*" + m_Address.ToHexString() + "*" + m_Size.ToHexString();
	}
}
