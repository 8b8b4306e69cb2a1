/*
 * Holds a version byte and a one-byte bitmap of 8 group slots. The set bits are decoded into slot
 * numbers, and Encode turns those numbers back into bits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Grouping
{
	public class GroupsParametersCollection : ParametersCollection
	{

		private const Int32 INVERSE_BIT_SIZE = sizeof(Byte) * 8;
		public const UInt32 MAX_GROUP_SLOTS = 8;
		public const UInt32 SIZE = VERSION_SIZE + GROUPS_ACTIVATION_LIST_SIZE;
		public const UInt32 VERSION_SIZE = sizeof(Byte);
		public const UInt32 GROUPS_ACTIVATION_LIST_SIZE = sizeof(Byte);
    
		private const UInt32 GROUPS_ACTIVATIOM_MASK = 1;

		private IEnumerable<UInt16> m_ActiveSlots;
		private Byte m_Version;

		public Byte Version
		{
			get
			{
				return m_Version;
			}
		}

		public IEnumerable<UInt16> ActiveSlots { get { return m_ActiveSlots; } set { m_ActiveSlots = value; } }

		/// <summary>
		/// New instances take CURRENT_VERSION. Decode then replaces it with the version byte from
		/// the data.
		/// </summary>
		public GroupsParametersCollection() : this(CURRENT_VERSION) { }
		protected GroupsParametersCollection(Byte version) { m_Version = version; }

		public override Boolean Decode(Byte[] buffer, int offset, int count, out int decodedCount)
		{
			decodedCount = 0;
			// Both the version byte and the bitmap byte are required here.
			if (count >= SIZE)
			{
				int start = offset;
				m_Version = buffer[offset];
				offset++;

				// With 8 slots the bitmap fits in one byte, so index i / 8 is always 0.
				Byte[] bitmapArray = new Byte[1];
				Buffer.BlockCopy(buffer, offset, bitmapArray, 0, 1);
				offset++;

				List<UInt16> activeSlots = new List<UInt16>();
				for (int i = 0; i < MAX_GROUP_SLOTS; i++)
				{
					// Bitmap 0b00000101 gives slots 0 and 2.
					if (((bitmapArray[i / INVERSE_BIT_SIZE] >> i % INVERSE_BIT_SIZE) & 1) != 0)
						activeSlots.Add((UInt16)i);
				}
				m_ActiveSlots = activeSlots.AsReadOnly();

				decodedCount = offset - start;
				if (decodedCount >= count && decodedCount > count)
					throw new ArgumentOutOfRangeException("decodedCount", "Too many bytes have been parsed [check " + GetType().ToString() + ".Decode(...)]");

				return true;
			}
			else
			{
				return false;
			}
		}

		public override void Encode(Stream stream)
		{
			stream.WriteByte(m_Version);

			// A null slot list encodes as an empty bitmap.
			IList<UInt16> activeSlots = m_ActiveSlots != null ? m_ActiveSlots.AsList<UInt16>() : new List<UInt16>();

			Byte[] bitmapArray = new Byte[1];
			// Only slots 0 to 7 are tested, so larger numbers in ActiveSlots are dropped, and
			// duplicates set the same bit only once.
			for (int j = 0; j < MAX_GROUP_SLOTS; j++)
			{
				int arrayIndex = j / INVERSE_BIT_SIZE;
				if (activeSlots.Contains((UInt16)j))
					bitmapArray[arrayIndex] = (Byte)(bitmapArray[arrayIndex] | 1 << j % INVERSE_BIT_SIZE);
			}

			stream.Write(bitmapArray);
		}

		/// <summary>
		/// The version used by the parameterless constructor. It is written first by Encode.
		/// </summary>
		public static Byte CURRENT_VERSION = 3;
	}
}
