using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Protocols.Flexa;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    #region area

    /// <summary>
    /// A memory map area for client: the followings are the names of the area/object that we found for a call to a client 
    /// </summary>
    public partial class MezzoArea : MainBaseArea
    {
        #region Firmware Area

        /// <summary>
        /// A memory map area for client: the followings are the names of the area/object that we found for a call to a client 
        /// </summary>
        public partial class FirmwareAreaArea : MainBaseArea
        {
            public FirmwareAreaArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // The first argument is the field size in bytes, so this reserves 0x100000 =
                // 1,048,576 bytes for the firmware image.
                Firmware = this.AddField(0x100000u, Types.ByteArray);
            }
        }

        #endregion

        #region Firmware Start Area

        /// <summary>
        /// A memory map area for client: the followings are the names of the area/object that we found for a call to a client 
        /// </summary>
        public class FirmwareStartArea : MainBaseArea
        {
            public MainBaseArea FirmwareCRC { get; private set; }
            public MainBaseArea FirmwareSize { get; private set; }

            public FirmwareStartArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // 2 bytes holds the UInt16 CRC, and the 4-byte UInt32 size follows it.
                FirmwareCRC = this.AddField(2u, Types.UInt16);
                FirmwareSize = this.AddField(4u, Types.UInt32);
            }
        }

        #endregion

        #region Firmware Flash Erase Area

        /// <summary>
        /// A memory map area for client: the followings are the names of the area/object that we found for a call to a client 
        /// </summary>
        public class FirmwareFlashEraseArea : MainBaseArea
        {
            public MainBaseArea StartUpgrade { get; private set; }
            public FirmwareFlashEraseArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // One byte, matching Types.Byte.
                StartUpgrade = this.AddField(1u, Types.Byte);

            }
        }

        #endregion

        #region Unlock Write Info Params

        /// <summary>
        ///  Unlock Write Info Params Class
        /// </summary>
        public class UnlockWriteInfoParamsArea : MainBaseArea
        {
            public MainBaseArea UnlockWriteInfo { get; private set; }
            public UnlockWriteInfoParamsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // 4 bytes, matching Types.UInt32.
                UnlockWriteInfo = this.AddField(4u, Types.UInt32);
            }
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// The memory map definition for a mezzo 
    /// </summary>
    public static class MezzoMemoryMap
    {
        static readonly DalroVio.Collections.Threading.ThreadSafeDictionary<uint, MainBaseArea> m_addressToMemoryArea;
        static readonly DalroVio.Collections.Threading.ThreadSafeDictionary<string, MainBaseArea> m_flexaToMemoryArea;
        static readonly DalroVio.Collections.Threading.ThreadSafeDictionary<MainBaseArea, string> m_memoryAreaToFlexa;

        public static MezzoArea Map { get; private set; }

        static MezzoMemoryMap()
        {
            m_flexaToMemoryArea = new DalroVio.Collections.Threading.ThreadSafeDictionary<string, MainBaseArea>();
            m_addressToMemoryArea = new DalroVio.Collections.Threading.ThreadSafeDictionary<uint, MainBaseArea>();
            m_memoryAreaToFlexa = new DalroVio.Collections.Threading.ThreadSafeDictionary<MainBaseArea, string>();

            // The dictionaries are created first, so they already exist if building the map
            // inserts areas.
            Map = new MezzoArea();
        }

        /// <summary>
        /// Get the whole tree
        /// </summary>
        public static IEnumerable<KeyValuePair<string, MainBaseArea>> GetFlexaTree() { return m_flexaToMemoryArea; }

        /// <summary>
        /// Get all the locking areas: all the parameter group that are a child of each locking group
        /// </summary>
        public static IEnumerable<MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea> GetLockingAreas()
        {
            // Only fields of type BaseLockingArea are returned, and other fields of the locking
            // area are skipped.
            return Map.Info.ReadWriteClientArea.ClientSpare.Locking.GetFields().OfType<MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea.BaseLockingArea>();
        }

        public static void Insert(string flexaKey, MainBaseArea area)
        {
            // Keys are stored lower-cased, and ToMemoryArea lower-cases its argument too, so key
            // lookups ignore case. A null key throws here, before anything is added.
            m_flexaToMemoryArea.Add(flexaKey.ToLower(), area);
            m_memoryAreaToFlexa.Add(area, flexaKey.ToLower());
            // Only the start address is indexed, so an address lookup matches an area only at its
            // first byte, not at any address inside it.
            m_addressToMemoryArea.Add(area.StartAddress, area);
        }

        /// <summary>
        /// Returns null for an area that was never inserted.
        /// </summary>
        public static string ToFlexaKey(MainBaseArea area)
        {
            string returned;
            if (!m_memoryAreaToFlexa.TryGetValue(area, out returned)) return null;

            return returned;
        }

        /// <summary>
        /// Returns null when no inserted area starts at this address, or when that area has no key.
        /// </summary>
        public static string ToFlexaKey(uint memoryAddress)
        {
            var area = ToMemoryArea(memoryAddress);
            if (area != null) return ToFlexaKey(area);
            return null;
        }

        /// <summary>
        /// A null key throws on ToLower. An unknown key returns null.
        /// </summary>
        public static MainBaseArea ToMemoryArea(string flexaKey)
        {
            MainBaseArea returned;
            if (!m_flexaToMemoryArea.TryGetValue(flexaKey.ToLower(), out returned)) return null;

            return returned;
        }

        /// <summary>
        /// Returns null unless the address is exactly the start address of an inserted area.
        /// </summary>
        public static MainBaseArea ToMemoryArea(uint memoryAddress)
        {
            MainBaseArea returned;
            if (!m_addressToMemoryArea.TryGetValue(memoryAddress, out returned)) return null;

            return returned;
        }
    }
}
