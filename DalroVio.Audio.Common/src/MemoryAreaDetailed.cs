using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Entities.Firmware;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// One node of a device memory map: the address range [StartAddress, EndAddress) split into
	/// typed child fields laid out back to back. Each AddField places its field at the running
	/// total of everything added before it, AddSpace skips a gap.
	/// </summary>
	public class MemoryAreaDetailed : MemoryAreaAdv
	{
		/// <summary>
		/// How a field's bytes are read and written. The maps name the same kinds with several
		/// words; those names share the value of the kind they stand for. The width of a number
		/// comes from the field's size.
		/// </summary>
		public enum Types
		{
			None,
			Binary,

			String,
			PillarboxText,
			MACAddress,
			IPv4,

			Bool,
			Float,
			Double,

			UInt8,
			UInt16,
			UInt32,
			UInt64,
			SInt8,
			SInt16,
			SInt32,
			SInt64,
			Int8Percent,
			DSPIndex,
			Enum,
			Int,

			// Text
			Text = String,
			TextOnly = String,
			CharacterString = String,
			Utf8String = String,
			sCathegory = String,
			SingleByte = String,
			AsciiString = String,
			UnicodeUtf8 = String,
			AsciiUtf8 = PillarboxText,

			// Addresses
			Mac = MACAddress,
			StringWithSpaceByte = MACAddress,
			IP4Address = IPv4,
			IPValue = IPv4,
			Byte4 = IPv4,

			// Booleans and floating point numbers
			Boolean = Bool,
			BOOLEAN = Bool,
			FloatingPoint = Float,
			FloatingType = Float,
			FLOAT = Float,
			FLOAT32 = Float,
			SINGLE_PRECISION_FLOATING_POINT = Float,
			FixedPoint = Float,
			DoublePrecisionFloatingPoint = Double,

			// Unsigned integers, bit fields and enumerations
			UChar = UInt8,
			UI1 = UInt8,
			UIntType = UInt8,
			WideBytes = UInt8,
			ASCII = UInt8,
			Byte = UInt8,
			ByteOnly = UInt8,
			B8 = UInt8,
			Bitmpa1 = UInt8,
			Bitmask = UInt8,
			UShort = UInt16,
			B16 = UInt16,
			Unsigned = UInt16,
			MultyField = UInt16,
			FiveBits = UInt16,
			UInt = UInt32,
			UI4 = UInt32,
			UINT32_BASE_10 = UInt32,
			Bytes = UInt32,
			Integer = UInt32,
			B32 = UInt32,
			Flags = UInt32,
			Hex32 = UInt32,
			HexValue = UInt32,
			EnumInt32 = UInt32,
			LongType = UInt32,
			ArrayUnsigned = UInt32,
			SpeakerType = UInt32,
			ULong = UInt64,
			HexOnly = UInt64,
			ENUM_SINGLE = Enum,
			ISP4XSharkRoutingType = Enum,
			SourceType = DSPIndex,

			// Signed integers
			Char = SInt8,
			Short = SInt16,
			SignedByte = SInt16,
			ArraySigned = SInt16,
			I4 = SInt32,
			Int32 = SInt32,
			IntOnly = SInt32,
			Long = SInt64,

			// Raw bytes
			ByteArray = Binary,
			Spare = Binary,
			ByteWithTextArray = Binary,
		}

		private enum Kind
		{
			Raw,
			Text,
			Mac,
			IP,
			Bool,
			Floating,
			Unsigned,
			Signed,
		}

		/// <summary>
		/// Child fields in the order they were added; each one begins where the previous one ended.
		/// </summary>
		private readonly List<MemoryAreaDetailed> m_Fields;
		private uint? m_Gap;

		public MemoryAreaDetailed Parent { get; private set; }
		public int Index { get; }
		public int BlockIndex { get; }
		protected uint UsedSize { get; private set; }
		public Types DataType { get; protected set; }
		public FirmwareVersion MinimumFirmwareVersion { get; protected set; }

		/// <summary>
		/// The size is end minus start. BlockIndex is the index unless given. With no minimum
		/// firmware version given, the parent's version is inherited, or FirmwareVersion.Empty when
		/// there is no parent.
		/// </summary>
		public MemoryAreaDetailed(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
			: base(startAddress, endAddress - startAddress)
		{
			m_Fields = new List<MemoryAreaDetailed>();
			EndAddress = endAddress;
			Parent = parent;
			Index = index;
			BlockIndex = blockIndex ?? index;
			MinimumFirmwareVersion = !string.IsNullOrWhiteSpace(minFwVersion) ? FirmwareVersion.Parse(minFwVersion) : (parent?.MinimumFirmwareVersion ?? FirmwareVersion.Empty);
		}

		#region Layout

		/// <summary>
		/// Offset of this repeated block from its first copy (Index times Size), plus the offsets
		/// of its ancestors. The maps give child addresses of the first copy; this moves them onto
		/// the copy being built.
		/// </summary>
		protected uint GetGap()
		{
			if (!m_Gap.HasValue)
			{
				var gap = (uint)Index * Size;
				if (Parent != null)
					gap += Parent.GetGap();
				m_Gap = gap;
			}

			return m_Gap.Value;
		}

		/// <summary>
		/// Maps an address in the first block onto this block's copy.
		/// </summary>
		public uint CalculateChildAddress(uint baseAddress) => baseAddress + GetGap();

		public uint CalculateChildAddress(int baseAddress) => CalculateChildAddress((uint)baseAddress);

		/// <summary>
		/// Reserves size bytes after the fields added so far. Throws when the area would overflow.
		/// </summary>
		public void AddSpace(uint size)
		{
			if ((ulong)UsedSize + size > Size)
				throw new ArgumentOutOfRangeException(nameof(size), $"Size exceeded reserved space: {(ulong)UsedSize + size} > {Size}.");
			UsedSize += size;
		}

		public void AddSpace(int size)
		{
			if (size < 0)
				throw new ArgumentOutOfRangeException(nameof(size));
			AddSpace((uint)size);
		}

		/// <summary>
		/// Reserves the block's size, then attaches it. A block with no firmware version of its own
		/// takes this area's version.
		/// </summary>
		public T AddField<T>(T block) where T : MemoryAreaDetailed
		{
			AddSpace(block.Size);
			block.Parent = this;
			if (block.MinimumFirmwareVersion == FirmwareVersion.Empty)
				block.MinimumFirmwareVersion = MinimumFirmwareVersion;
			m_Fields.Add(block);
			return block;
		}

		/// <summary>
		/// Adds the block and registers it under the key in the map at the root of the tree.
		/// </summary>
		public T AddField<T>(T block, string armoniaKey) where T : MemoryAreaDetailed
		{
			var field = AddField(block);
			register(armoniaKey, field);
			return field;
		}

		/// <summary>
		/// A new field of size bytes at the current fill mark: on an area starting at 100 with 8
		/// bytes used, a 4-byte field covers 108 to 112.
		/// </summary>
		public MemoryAreaDetailed AddField(int size, Types type)
		{
			if (size <= 0)
				throw new ArgumentOutOfRangeException(nameof(size));
			var start = StartAddress + UsedSize;
			return AddField(new MemoryAreaDetailed(this, start, start + (uint)size) { DataType = type });
		}

		public MemoryAreaDetailed AddField(int size, Types type, string description)
		{
			var field = AddField(size, type);
			register(description, field);
			return field;
		}

		/// <summary>
		/// An explicit firmware version overrides the one inherited from this area.
		/// </summary>
		public MemoryAreaDetailed AddField(int firmwareTypeSize, Types type, string comlynxIdentifier = null, string minFwVersion = null)
		{
			var field = AddField(firmwareTypeSize, type, comlynxIdentifier);
			if (!string.IsNullOrWhiteSpace(minFwVersion))
				field.MinimumFirmwareVersion = FirmwareVersion.Parse(minFwVersion);
			return field;
		}

		private void register(string armoniaKey, MemoryAreaDetailed area)
		{
			if (string.IsNullOrEmpty(armoniaKey))
				return;

			var root = this;
			while (root.Parent != null)
				root = root.Parent;
			(root as IStoreArmoniaKeyMap)?.Register(armoniaKey, area);
		}

		public IEnumerable<MemoryAreaDetailed> GetFields()
		{
			foreach (var field in m_Fields)
				yield return field;
		}

		/// <summary>
		/// Every field below this area, each followed by its own fields.
		/// </summary>
		public IEnumerable<MemoryAreaDetailed> GetFieldsTree()
		{
			foreach (var field in m_Fields)
			{
				yield return field;
				foreach (var subField in field.GetFieldsTree())
					yield return subField;
			}
		}

		public IEnumerable<MemoryAreaDetailed> GetFieldsTree(FirmwareVersion compatibleWithFirmwareVersion)
		{
			return GetFieldsTree().Where(x => x.MinimumFirmwareVersion <= compatibleWithFirmwareVersion);
		}

		/// <summary>
		/// Byte offset of a sub-area inside a buffer that starts at this area's start address.
		/// </summary>
		public int FindOffset(MemoryAreaDetailed subArea) => (int)(subArea.StartAddress - StartAddress);

		/// <summary>
		/// Offset of one channel's value inside a sub-area holding one value per channel:
		/// a 16-byte sub-area over 4 channels gives channel 2 at the sub-area offset plus 8.
		/// </summary>
		public int FindOffset(MemoryAreaDetailed subArea, int channel, int channels) => FindOffset(subArea) + channel * (int)(subArea.Size / (uint)channels);

		#endregion

		#region Values

		private static Kind getKind(Types type)
		{
			switch (type)
			{
				case Types.String:
				case Types.PillarboxText:
					return Kind.Text;
				case Types.MACAddress:
					return Kind.Mac;
				case Types.IPv4:
					return Kind.IP;
				case Types.Bool:
					return Kind.Bool;
				case Types.Float:
				case Types.Double:
					return Kind.Floating;
				case Types.UInt8:
				case Types.UInt16:
				case Types.UInt32:
				case Types.UInt64:
				case Types.DSPIndex:
				case Types.Enum:
				case Types.Int:
					return Kind.Unsigned;
				case Types.SInt8:
				case Types.SInt16:
				case Types.SInt32:
				case Types.SInt64:
				case Types.Int8Percent:
					return Kind.Signed;
				default:
					return Kind.Raw;
			}
		}

		/// <summary>
		/// Encodes a value as this field's type, little-endian, cut or zero-filled to Size bytes.
		/// Text is UTF-8; null text is written as an empty string.
		/// </summary>
		public byte[] GetBytes(object value)
		{
			byte[] bytes;
			switch (getKind(DataType))
			{
				case Kind.Text:
					bytes = Encoding.UTF8.GetBytes(value?.ToString() ?? string.Empty);
					break;

				case Kind.Mac:
					if (value is PhysicalAddress physicalAddress)
						bytes = physicalAddress.GetAddressBytes();
					else if (value is string macText)
						bytes = PhysicalAddress.Parse(macText).GetAddressBytes();
					else
						bytes = toByteSequence(value);
					break;

				case Kind.IP:
					if (value is IPAddress ipAddress)
						bytes = ipAddress.GetAddressBytes();
					else if (value is string ipText)
						bytes = IPAddress.Parse(ipText).GetAddressBytes();
					else
						bytes = toByteSequence(value);
					break;

				case Kind.Bool:
					bytes = new[] { Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? (byte)1 : (byte)0 };
					break;

				case Kind.Floating:
					if (Size == sizeof(double))
						bytes = BitConverter.GetBytes(Convert.ToDouble(value, CultureInfo.InvariantCulture));
					else if (value is IEnumerable floats && !(value is string))
						bytes = floats.Cast<object>().SelectMany(f => BitConverter.GetBytes(Convert.ToSingle(f, CultureInfo.InvariantCulture))).ToArray();
					else
						bytes = BitConverter.GetBytes(Convert.ToSingle(value, CultureInfo.InvariantCulture));
					break;

				default:
					if (value is IEnumerable sequence && !(value is string))
						bytes = sequence.Cast<object>().Select(b => Convert.ToByte(b, CultureInfo.InvariantCulture)).ToArray();
					else
						bytes = BitConverter.GetBytes(toRawInteger(value));
					break;
			}

			var result = new byte[Size];
			Array.Copy(bytes, result, Math.Min(bytes.Length, result.Length));
			return result;
		}

		private static byte[] toByteSequence(object value) => ((IEnumerable)value).Cast<object>().Select(b => Convert.ToByte(b, CultureInfo.InvariantCulture)).ToArray();

		/// <summary>
		/// The two's complement bits of an integer value, so signed and unsigned values both
		/// keep their low bytes.
		/// </summary>
		private static ulong toRawInteger(object value)
		{
			if (value is ulong unsignedValue)
				return unsignedValue;
			return unchecked((ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The collection must carry the bytes read from this area's start address.
		/// </summary>
		public object GetValue(IRCPReadParametersCollection collection) => GetValue(collection.Data);

		public object GetValue(IRCPReadParametersCollection collection, MemoryAreaDetailed subArea) => GetValue(collection.Data, subArea);

		/// <summary>
		/// Reads a sub-field out of a buffer that starts at this area's start address. A sub-field
		/// located before this area gives null.
		/// </summary>
		public object GetValue(byte[] data, MemoryAreaDetailed subArea)
		{
			if (subArea.StartAddress < StartAddress)
				return null;

			var offset = (int)(subArea.StartAddress - StartAddress);
			return subArea.GetValue(data.Skip(offset).Take((int)subArea.Size).ToArray());
		}

		/// <summary>
		/// Decodes this field from bytes that begin at its own start address; missing bytes read
		/// as zero. Numbers of 1, 2, 4 or 8 bytes give byte/ushort/uint/ulong (sbyte/short/int/long
		/// when signed), floating point gives float, double for 8 bytes and float[] for longer
		/// fields, text ends at the first NUL. Other sizes give the raw bytes, cut or zero-filled to
		/// Size.
		/// </summary>
		public object GetValue(byte[] data)
		{
			var bytes = new byte[Size];
			Array.Copy(data, bytes, Math.Min(data.Length, bytes.Length));

			switch (getKind(DataType))
			{
				case Kind.Text:
					return Encoding.UTF8.GetString(bytes).Split('\0')[0];

				case Kind.Mac:
					return new PhysicalAddress(bytes);

				case Kind.IP:
					return new IPAddress(bytes);

				case Kind.Bool:
					return bytes.Any(b => b != 0);

				case Kind.Floating:
					if (Size == sizeof(float))
						return BitConverter.ToSingle(bytes, 0);
					if (Size == sizeof(double))
						return BitConverter.ToDouble(bytes, 0);
					return Enumerable.Range(0, (int)Size / sizeof(float)).Select(i => BitConverter.ToSingle(bytes, i * sizeof(float))).ToArray();

				case Kind.Unsigned:
					switch (Size)
					{
						case 1: return bytes[0];
						case 2: return BitConverter.ToUInt16(bytes, 0);
						case 4: return BitConverter.ToUInt32(bytes, 0);
						case 8: return BitConverter.ToUInt64(bytes, 0);
					}
					break;

				case Kind.Signed:
					switch (Size)
					{
						case 1: return (sbyte)bytes[0];
						case 2: return BitConverter.ToInt16(bytes, 0);
						case 4: return BitConverter.ToInt32(bytes, 0);
						case 8: return BitConverter.ToInt64(bytes, 0);
					}
					break;
			}

			return bytes;
		}

		#endregion
	}
}
