/*
 * Models a node of a device memory map: an address range with a data type, child fields packed
 * inside it and a minimum firmware version. A layout is built by calling AddField on a parent,
 * which reserves space through AddSpace, links the child, passes down the firmware version and can
 * register the child in MezzoMemoryMap under a key. For reads, GetValue on a parent slices a
 * child's bytes out of a block read from the parent's start and decodes them by the child's
 * DataType. For writes, GetBytes encodes a value into Size bytes. GetFieldsTree walks the built
 * tree, optionally filtered by firmware.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Numerics;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public class MainBaseArea : MemoryAreaAdv
    {
        /// <summary>
        /// Selects the decoder in GetValue and the conversion in GetBytes; for Bool, the conversion
        /// also depends on Size.
        /// </summary>
        public enum Types
        {
            Undefined,

            String,
            Char,

            UInt32,
            UInt16,
            Int32,
            Int16,
            Bool,

            Float,
            FloatArray,
            Byte,
            ByteArray,
            SByte,

            IPAddress,
            PhysicalAddress,
            SpeakerLayout,
            ComplexArray,
        }
        private readonly List<MainBaseArea> m_fields;
        private uint? m_gap;
        public MainBaseArea Parent { get; private set; }
        public int Index { get; }
        public int BlockIndex { get; }
        protected uint UsedSize { get; private set; }
        public Types DataType { get; protected set; }
        public FirmwareVersion MinimumFirmwareVersion { get; protected set; }

        /// <summary>
        /// The base is built with zeros, and its address fields are set here. Size is end - start,
        /// so end is exclusive. The firmware version comes from minFwVersion if given, else from
        /// the parent, else FirmwareVersion.Empty. BlockIndex falls back to index.
        /// </summary>
        public MainBaseArea(MainBaseArea parent, uint start, uint end, int index = 0, int? blockIndex = null, string minFwVersion = null)
            : base(0, 0, 0)
        {
            m_fields = new List<MainBaseArea>();
            StartAddress = start;
            EndAddress = end;
            AddressOffset = 0;
            Size = end - start;
            UsedSize = 0;
            Index = index;
            BlockIndex = blockIndex ?? index;
            Parent = parent;
            MinimumFirmwareVersion = !string.IsNullOrWhiteSpace(minFwVersion) ? FirmwareVersion.Parse(minFwVersion) : (parent?.MinimumFirmwareVersion ?? FirmwareVersion.Empty);
        }

        /// <summary>
        /// Offset of this repeated block: Index * Size plus the parent's gap, summed up the chain.
        /// Example: Index 2 and Size 16 under a parent gap of 64 give 2*16+64 = 96. The value is
        /// cached in m_gap on the first call, so later changes to Parent do not change it.
        /// </summary>
        protected uint GetGap()
        {
            if (!m_gap.HasValue)
            {
                m_gap = (uint)(Index * Size);
                if (Parent != null)
                    m_gap += Parent.GetGap();
            }

            return m_gap ?? 0;
        }

        public T AddField<T>() where T : MainBaseArea, new()
        {
            // The new instance's Size comes from T's parameterless constructor. The addresses it
            // holds are not moved into this parent's free space.
            return AddField(new T());
        }

        public T AddField<T>(T block, string flexaKey) where T : MainBaseArea
        {
            var field = AddField(block);
            if (!string.IsNullOrEmpty(flexaKey))
                MezzoMemoryMap.Insert(flexaKey, field);
            return field;
        }

        public T AddField<T>(T block) where T : MainBaseArea
        {
            // Space is reserved first, so an overflow throws before the block is linked. The block
            // keeps whatever start and end addresses it was built with.
            AddSpace(block.Size);
            block.Parent = this;
            // Only an unset version is replaced, so a child keeps any version of its own.
            if (block.MinimumFirmwareVersion == FirmwareVersion.Empty)
                block.MinimumFirmwareVersion = MinimumFirmwareVersion;
            m_fields.Add(block);
            return block;
        }

        public MainBaseArea AddField(int size, Types valueType, string flexaKey, string minFwVersion)
        {
            var field = AddField(size, valueType, flexaKey);
            // This runs after the field is added, so it overrides the version taken from the
            // parent; minFwVersion is parsed without a null check here.
            field.MinimumFirmwareVersion = FirmwareVersion.Parse(minFwVersion);
            return field;
        }

        public MainBaseArea AddField(int size, Types valueType, string flexaKey)
        {
            var field = AddField(size, valueType);
            if (!string.IsNullOrEmpty(flexaKey))
                MezzoMemoryMap.Insert(flexaKey, field);
            return field;
        }

        public MainBaseArea AddField(int size, Types valueType)
        {
            // Zero and negative sizes are rejected before the cast, which would otherwise turn -1
            // into 4294967295.
            if (size <= 0)
                throw new ArgumentOutOfRangeException();
            return AddField((uint)size, valueType);
        }

        public MainBaseArea AddField(uint size, Types valueType)
        {
            // Addresses are computed from UsedSize before AddField calls AddSpace, so consecutive
            // fields pack end to end. Example: with parent start 0x1000 and UsedSize 0, adding 4
            // gives 0x1000 to 0x1004 and UsedSize 4. Adding 2 next gives 0x1004 to 0x1006.
            return AddField(new MainBaseArea(this, StartAddress + UsedSize, StartAddress + UsedSize + size)
            {
                DataType = valueType
            });
        }

        public void AddSpace(uint size)
        {
            // UsedSize grows before the check. After the exception it stays above Size, so later
            // calls throw too.
            UsedSize += size;
            if (UsedSize > Size)
            {
                throw new ArgumentOutOfRangeException($"Size exceded reserved space: {UsedSize} > {Size}.");
            }
        }

        /// <summary>
        /// Shifts a base address by this block's gap; for example, base 0x2000 with gap 96 gives
        /// 0x2060.
        /// </summary>
        public uint CalculateChildAddress(uint baseAddress) => baseAddress + GetGap();

        /// <summary>
        /// Converts value to the CLR type that matches DataType. The result is then serialized with
        /// the GetBytes extension and passed to TakeOrDefault with Size as the count. The array
        /// types return early from inside the switch. A non-enumerable value for them falls through
        /// to the common serializer unchanged.
        /// </summary>
        public byte[] GetBytes(object value)
        {
            object convertedValue;
            switch (DataType)
            {
                case Types.SpeakerLayout:
                    // Expects space-separated integers, each converted to a byte. int.Parse throws
                    // on non-numeric parts, and Convert.ToByte throws on values above 255, as in
                    // "1 2 300".
                    convertedValue = value.ToString().Split(' ').Select(c => Convert.ToByte(int.Parse(c)));
                    break;
                case Types.Undefined:
                case Types.IPAddress:
                case Types.PhysicalAddress:
                    convertedValue = value;
                    break;

                case Types.String:
                    // Null becomes an empty string instead of throwing.
                    convertedValue = value != null ? value.ToString() : string.Empty;
                    break;

                case Types.UInt32:
                    convertedValue = Convert.ToUInt32(value);
                    break;

                case Types.UInt16:
                    convertedValue = Convert.ToUInt16(value);
                    break;

                case Types.Int32:
                    convertedValue = Convert.ToInt32(value);
                    break;

                case Types.Int16:
                    convertedValue = Convert.ToInt16(value);
                    break;

                case Types.Bool:
                    // The width decides the encoded type: 1 byte is written as a bool, 2 and 4
                    // bytes as an unsigned integer. Convert gives 1 for true and 0 for false,
                    // which matches the == 1 test in GetValue.
                    switch (Size)
                    {
                        case 1:
                            convertedValue = Convert.ToBoolean(value);
                            break;
                        case 2:
                            convertedValue = Convert.ToUInt16(value);
                            break;
                        case 4:
                            convertedValue = Convert.ToUInt32(value);
                            break;
                        default:
                            throw new IndexOutOfRangeException();
                    }
                    break;

                case Types.Float:
                    convertedValue = Convert.ToSingle(value);
                    break;

                case Types.Byte:
                    convertedValue = Convert.ToByte(value);
                    break;

                case Types.SByte:
                    convertedValue = Convert.ToSByte(value);
                    break;

                case Types.ByteArray:
                    if (!(value is IEnumerable adata))
                        convertedValue = value;
                    else
                        return adata.Cast<object>().Select(obj => Convert.ToByte(obj)).TakeOrDefault((int)Size).ToArray();
                    break;

                case Types.FloatArray:
                    if (!(value is IEnumerable fdata))
                        convertedValue = value;
                    else
                    {
                        var floats = new List<byte>();
                        foreach (var f in fdata)
                        {
                            floats.AddRange(Convert.ToSingle(f).GetBytes(Encoding.UTF8));
                        }
                        return floats.TakeOrDefault((int)Size).ToArray();
                    }
                    break;

                case Types.ComplexArray:
                    if (!(value is IEnumerable cdata))
                        convertedValue = value;
                    else
                        return cdata.Cast<Complex>().GetBytes().TakeOrDefault((int)Size).ToArray();
                    break;

                case Types.Char:
                    if (value is string svalue)
                        convertedValue = svalue.FirstOrDefault();
                    else
                        convertedValue = Convert.ToChar(value);
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
            return convertedValue.GetBytes(Encoding.UTF8).TakeOrDefault((int)Size).ToArray();

        }

        /// <summary>
        /// Yields fields in insertion order through an iterator, so callers cannot reach or change
        /// the underlying list.
        /// </summary>
        public IEnumerable<MainBaseArea> GetFields()
        {
            foreach (var field in m_fields)
            {
                yield return field;
            }
        }

        /// <summary>
        /// Depth-first pre-order: each field comes before its own descendants, and then its next
        /// sibling follows.
        /// </summary>
        public IEnumerable<MainBaseArea> GetFieldsTree()
        {
            foreach (var field in GetFields())
            {
                yield return field;
                foreach (var sfield in field.GetFieldsTree())
                {
                    yield return sfield;
                }
            }
        }

        public IEnumerable<MainBaseArea> GetFieldsTree(FirmwareVersion compatibleWithFirmwareVersion)
        {
            // Each node is tested on its own, so a child can be returned even when its parent is
            // filtered out.
            return GetFieldsTree().Where(x => x.MinimumFirmwareVersion <= compatibleWithFirmwareVersion);
        }

        public object GetValue(IRCPReadParametersCollection collection, MainBaseArea subArea) => GetValue(collection.GetBytes(), subArea);
        public object GetValue(byte[] data, MainBaseArea subArea)
        {
            // A subArea that starts before this area cannot lie in data, so null is returned.
            if (subArea.StartAddress < StartAddress)
            {
                return null;
            }

            // Calculate the offset inside this pack...
            var offset = subArea.StartAddress - StartAddress;
            // Example: with this area at 0x100 and a subArea at 0x108 with Size 4, data bytes 8 to
            // 11 are taken. If data is shorter, Take returns fewer bytes and the subArea's decoder
            // sees a short array.
            return subArea.GetValue(data.Skip((int)offset).Take((int)subArea.Size).ToArray());
        }

        public object GetValue(IRCPReadParametersCollection collection) => GetValue(collection.GetBytes());
        /// <summary>
        /// BitConverter reads in the machine's byte order and throws ArgumentException when data is
        /// too short for the type.
        /// </summary>
        public object GetValue(byte[] data)
        {
            switch (DataType)
            {
                case Types.SpeakerLayout:
                    return string.Join(" ", data);

                case Types.Undefined:
                case Types.ByteArray:
                    return data;

                case Types.String:
                    // Bytes after the first NUL are dropped, so a zero-padded fixed-width field
                    // yields only its text.
                    return Encoding.UTF8.GetString(data).Split('\0')[0];

                case Types.UInt32:
                    return BitConverter.ToUInt32(data, 0);

                case Types.UInt16:
                    return BitConverter.ToUInt16(data, 0);

                case Types.Int32:
                    return BitConverter.ToInt32(data, 0);

                case Types.Int16:
                    return BitConverter.ToInt16(data, 0);

                case Types.Bool:
                    switch (Size)
                    {
                        case 1:
                            return BitConverter.ToBoolean(data, 0);
                        case 2:
                            // The 2-byte and 4-byte encodings count as true only for exactly 1;
                            // any other nonzero value decodes as false.
                            return (BitConverter.ToUInt16(data, 0) == 1);
                        case 4:
                            return (BitConverter.ToUInt32(data, 0) == 1);
                        default:
                            throw new IndexOutOfRangeException();
                    }

                case Types.Float:
                    return BitConverter.ToSingle(data, 0);

                case Types.FloatArray:
                    return BitConverterEx.ToSingleArray(data, 0);

                case Types.Byte:
                    // An empty array yields 0.
                    return data.FirstOrDefault();

                case Types.SByte:
                    return (sbyte)data.FirstOrDefault();

                case Types.PhysicalAddress:
                    // Short data is returned as the raw byte array, not as an address.
                    if (data.Length < 6)
                        return data;
                    return new PhysicalAddress(data);

                case Types.IPAddress:
                    if (data.Length < 4)
                        return data;
                    return new IPAddress(data);

                case Types.ComplexArray:
                    return BitConverterEx.ToComplexArray(data, 0);

                case Types.Char:
                    return Encoding.UTF8.GetChars(data, 0, data.Length).FirstOrDefault();

                default:
                    throw new IndexOutOfRangeException("Data type invalid");
            }
        }
    }
}
