/*
 * Serializes one group's settings as a fixed 67-byte record. The record holds a type byte, 16 GUID
 * bytes, a 40-byte NUL-padded ASCII name, an attenuation byte, a mute byte, then gain and delay as
 * 4-byte floats. Encode writes the fields in the same order that Decode reads them.
 */
using System;
using System.IO;
using System.Text;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Common.Grouping
{
	public class GroupParametersCollection : ParametersCollection
	{
		private Single m_Delay;
		private Single m_Gain;
		private Guid m_Id;
		private Boolean m_Mute;
		private String m_Name;
		private Byte m_OutputAttenuation;
		private GroupDataType m_Type;
		private const Int32 INVERSE_BIT_SIZE = sizeof(Byte) * 8;

		public const UInt32 GROUP_TYPE_SIZE = sizeof(Byte);
		/// <summary>
		/// 16 + 40 + 1 + 1 + 4 + 4 gives 66 bytes.
		/// </summary>
		public const UInt32 PARAMETERS_SIZE = GUID_SIZE + NAME_SIZE + OUTPUT_ATTENUATION_SIZE + MUTE_SIZE + GAIN_SIZE + DELAY_SIZE;
		public const UInt32 OUTPUT_ATTENUATION_SIZE = sizeof(Byte);
		public const UInt32 MUTE_SIZE = sizeof(Byte);
		public const UInt32 GAIN_SIZE = sizeof(Single);
		public const UInt32 DELAY_SIZE = sizeof(Single);
		/// <summary>
		/// Adding the type byte gives 67 bytes.
		/// </summary>
		public const UInt32 SIZE = GROUP_TYPE_SIZE + PARAMETERS_SIZE;

		private const UInt32 GUID_SIZE = 16;
		private const UInt32 NAME_SIZE = 40;

		public Guid Id { get { return m_Id; } set { m_Id = value; } }

		public String Name { get { return m_Name; } set { m_Name = value; } }

		public Byte OutputAttenuation { get { return m_OutputAttenuation; } set { m_OutputAttenuation = value; } }

		public Boolean Mute { get { return m_Mute; } set { m_Mute = value; } }

		public GroupDataType GroupType { get { return m_Type; } set { m_Type = value; } }

		public Single Gain { get { return m_Gain; } set { m_Gain = value; } }

		public Single Delay { get { return m_Delay; } set { m_Delay = value; } }

		public override Boolean Decode(Byte[] buffer, int offset, int count, out int decodedCount)
		{
			decodedCount = 0;
			// The block must hold every field, the trailing delay float included, since
			// the read below consumes it.
			if (count >= SIZE)
			{
				int start = offset;

				m_Type = (GroupDataType)buffer[offset];
				offset++;

				// The Guid(byte[]) constructor and ToByteArray use the same byte layout, so an id
				// written by Encode reads back unchanged.
				Byte[] guidByteArr = new Byte[16];
				Buffer.BlockCopy(buffer, offset, guidByteArr, 0, guidByteArr.Length);
				m_Id = new Guid(guidByteArr);
				offset += guidByteArr.Length;

				// Every NUL is removed, including any in the middle of the name, not only the
				// trailing padding. Bytes above 127 decode as '?'.
				m_Name = Encoding.ASCII.GetString(buffer, offset, (int)NAME_SIZE).Replace("\0", "");
				offset += 40;
				m_OutputAttenuation = buffer[offset];
				offset++;
				m_Mute = buffer[offset].ToBoolean();
				offset++;

				// Gain and delay are read in the same order Encode writes them with BitConverter,
				// which uses the machine's byte order.
				offset += Utilities.ReadBinary(buffer, offset, out m_Gain);
				offset += Utilities.ReadBinary(buffer, offset, out m_Delay);

				decodedCount = offset - start;
				if (decodedCount >= count & decodedCount > count)
					throw new ArgumentOutOfRangeException("parsedCount", "Too many bytes have been parsed [check " + GetType().ToString() + ".Decode(...)]");

				return true;
			}
			else
			{
				return false;
			}
		}

		public override void Encode(Stream stream)
		{
			stream.WriteByte((Byte)m_Type);
			Byte[] guidByteArr = m_Id.ToByteArray();
			stream.Write(guidByteArr, 0, guidByteArr.Length);

			// Name must not be null, because Encoding.GetBytes throws on a null string. Characters
			// outside ASCII become '?'.
			var bytes = Encoding.ASCII.GetBytes(m_Name);
			// "Stage" writes 5 bytes plus 35 zero bytes. A name longer than 40 bytes is cut to 40;
			// tail is then negative and the loop adds no padding.
			var tail = (int)NAME_SIZE - bytes.Length;
			stream.Write(bytes, 0, Math.Min(bytes.Length, (int)NAME_SIZE));

			for (int i = 0; i < tail; i++)
			{
				stream.WriteByte(0);
			}

			stream.WriteByte(m_OutputAttenuation);
			stream.WriteByte(m_Mute.ToByte());
			stream.Write(BitConverter.GetBytes(m_Gain));
			stream.Write(BitConverter.GetBytes(m_Delay));
		}
	}
}
