using DalroVio.Extensions;
using System;
using System.IO;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Header of an advanced RCP collection: a 1-byte ID, a 4-byte address and a 4-byte size, all
	/// in the machine's byte order; derived collections add their payload after it.
	/// </summary>
	public abstract class BaseRCPAdvParametersCollection : GenericRCPParametersCollection<uint>
	{
		public const int HEADER_SIZE = 9;

		protected BaseRCPAdvParametersCollection(byte id) : this(id, 0, 0)
		{
		}

		protected BaseRCPAdvParametersCollection(byte id, uint address, uint size) : base(id, address, size)
		{
		}

		/// <summary>
		/// Reads the header; fails with decodedCount 0 when fewer than 9 bytes are given or the
		/// first byte is not this collection's ID.
		/// </summary>
		public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
		{
			if (count >= HEADER_SIZE && buffer[offset] == ID)
			{
				m_Address = BitConverter.ToUInt32(buffer, offset + 1);
				m_Size = BitConverter.ToUInt32(buffer, offset + 5);
				decodedCount = HEADER_SIZE;
				return true;
			}

			decodedCount = 0;
			return false;
		}

		public override void Encode(Stream stream)
		{
			stream.Write(ID);
			stream.Write(m_Address);
			stream.Write(m_Size);
		}

		/// <summary>
		/// Bytes this collection takes in a package; derived collections add their payload.
		/// </summary>
		public virtual int GetExpectedPackageSize() => HEADER_SIZE;

		public override string ToString() => ((char)ID).ToString() + "*" + m_Address.ToHexString() + "*" + m_Size.ToHexString();
	}
}
