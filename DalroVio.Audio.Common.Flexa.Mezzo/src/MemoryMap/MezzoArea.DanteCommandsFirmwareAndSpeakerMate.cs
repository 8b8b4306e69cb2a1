
/*
 * Lays out the bytes of a device memory map as nested MemoryAreaDetailed classes. The areas cover
 * Dante and AoIP network settings and commands, switch port status, raw receive channels, system
 * commands, e-fuse writes, unique IDs, firmware upload and the SpeakerMate children. Each
 * constructor passes its parent, address range, index, block index and minimum firmware version to
 * the base constructor. It then calls AddField in order, giving a byte width and a
 * MemoryAreaDetailed.Types value, and keeps the returned field in a property. Container areas
 * instead build child areas on back-to-back ranges from CalculateChildAddress and register them
 * through AddField<T>. Where a range is shown, the field widths add up to exactly its length, so
 * changing a width or the order of the calls shifts every later field.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class DanteSettingsArea : MemoryAreaDetailed
        {
            public partial class DeviceVLANArea : MemoryAreaDetailed
            {
                public partial class DeviceVLANID_Area : MemoryAreaDetailed
                {
                    /// <summary>
                    /// The fields follow the order of the AddField calls below, and their widths
                    /// total 4 × 5 + 33 + 3 = 56 bytes. Reordering the calls or changing a width
                    /// moves VLANNameString and the spare bytes within the block.
                    /// </summary>
                    public DeviceVLANID_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // VLANID and the four bitmaps are 4-byte IntOnly fields at offsets 0, 4,
                        // 8, 12 and 16, so the name starts at offset 20.
                        VLANID = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        VLANPrimaryBitmap = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        VLANSecondaryBitmap = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        VLANUser2Bitmap = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        VLANUser3Bitmap = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        // The name takes 33 bytes, from offset 20 to 52. The 3 spare bytes after
                        // it bring the block from 53 to 56 bytes, a multiple of 4.
                        VLANNameString = AddField(33, MemoryAreaDetailed.Types.TextOnly);
                        VLANID1SpareArea = AddField(3, MemoryAreaDetailed.Types.TextOnly);
                    }
                }
            }
            /// <summary>
            /// Holds three child areas on back-to-back ranges: a 20-byte SwitchPortsArea followed
            /// by two 12-byte SwitchPortsStatus_Area blocks. Together they span 0x2C = 44 bytes.
            /// </summary>
            public class DeviceSwitchStatusArea : MemoryAreaDetailed
            {
                public SwitchPortsArea SwitchPorts { get; private set; }
                /// <summary>
                /// Both status blocks share one type. They differ only in their address range and
                /// in the index argument: the default 0 for the first and 1 for the second.
                /// </summary>
                public SwitchPortsStatus_Area SwitchPortsStatus1 { get; private set; }
                public SwitchPortsStatus_Area SwitchPortsStatus2 { get; private set; }
                /// <summary>
                /// Each child is built with this area as its parent and then handed to
                /// AddField&lt;T&gt;. The returned object is kept in the matching property, and all
                /// three setters are private, so only this class assigns them.
                /// </summary>
                public DeviceSwitchStatusArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Each range ends where the next begins (0x11214, then 0x11220), so the three
                    // children cover 0x11200 to 0x1122C with no gap or overlap. Both ends of every
                    // range go through CalculateChildAddress.
                    SwitchPorts = AddField<SwitchPortsArea>(new SwitchPortsArea(this, CalculateChildAddress(0x11200), CalculateChildAddress(0x11214)));
                    SwitchPortsStatus1 = AddField<SwitchPortsStatus_Area>(new SwitchPortsStatus_Area(this, CalculateChildAddress(0x11214), CalculateChildAddress(0x11220)));
                    // Only this call passes an explicit index. The first status block keeps the
                    // default 0, so the two blocks can be told apart by index as well as by
                    // address.
                    SwitchPortsStatus2 = AddField<SwitchPortsStatus_Area>(new SwitchPortsStatus_Area(this, CalculateChildAddress(0x11220), CalculateChildAddress(0x1122C), 1));
                }

                /// <summary>
                /// Derives from BasebasicElementArea rather than MemoryAreaDetailed. Its 20-byte
                /// range (0x11214 − 0x11200) holds 16 leading bytes plus 4 bytes of fields.
                /// </summary>
                public class SwitchPortsArea : BasebasicElementArea
                {
                    public MemoryAreaDetailed SwitchStatusEnabledPortsValues { get; private set; }
                    public MemoryAreaDetailed SwitchStatusPortsNumber { get; private set; }
                    public MemoryAreaDetailed SwitchStatusPortsSpareArea { get; private set; }
                    public SwitchPortsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Adds 16 − UsedSize bytes, so whatever the base class has already placed,
                        // SwitchStatusEnabledPortsValues starts at byte 16 of the area. This
                        // relies on UsedSize being at most 16 when the constructor body runs.
                        AddSpace(16 - UsedSize);
                        // The widths give 16 + 2 + 1 + 1 = 20 bytes, exactly the 0x14-byte range
                        // that DeviceSwitchStatusArea assigns to this area.
                        SwitchStatusEnabledPortsValues = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        SwitchStatusPortsNumber = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                        SwitchStatusPortsSpareArea = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                    }
                }

                /// <summary>
                /// Each port status block is 2 + 2 + 1 + 1 + 1 + 1 + 4 = 12 bytes, matching the
                /// 0x0C-byte ranges that DeviceSwitchStatusArea hands out.
                /// </summary>
                public class SwitchPortsStatus_Area : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed ValidFlags { get; private set; }
                    public MemoryAreaDetailed LinkSpeed { get; private set; }
                    public MemoryAreaDetailed PortNumber { get; private set; }
                    public MemoryAreaDetailed PortMode { get; private set; }
                    public MemoryAreaDetailed LinkFlagsMask { get; private set; }
                    public MemoryAreaDetailed LinkFlags { get; private set; }
                    public MemoryAreaDetailed ErrorCount { get; private set; }
                    public SwitchPortsStatus_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // In this file every 2-byte field is MultyField and every 1-byte field is
                        // ByteOnly. Four-byte fields are IntOnly unless they hold an IPv4 address.
                        ValidFlags = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        LinkSpeed = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        // PortNumber, PortMode, LinkFlagsMask and LinkFlags occupy single bytes at
                        // offsets 4, 5, 6 and 7.
                        PortNumber = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                        PortMode = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                        LinkFlagsMask = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                        LinkFlags = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                        // ErrorCount occupies offsets 8 to 11, the last four bytes of the block.
                        ErrorCount = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                    }
                }
            }
            /// <summary>
            /// Holds four identical RXRawChannel_SettingsArea children, each 0x80 = 128 bytes,
            /// spanning 0x1240 to 0x1440 (4 × 0x80 = 0x200).
            /// </summary>
            public class RoutingRXRawChannelsSettingsArea : MemoryAreaDetailed
            {
                public RXRawChannel_SettingsArea RXRawChannel1Settings { get; private set; }
                public RXRawChannel_SettingsArea RXRawChannel2Settings { get; private set; }
                public RXRawChannel_SettingsArea RXRawChannel3Settings { get; private set; }
                public RXRawChannel_SettingsArea RXRawChannel4Settings { get; private set; }
                public RoutingRXRawChannelsSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Channel n starts at 0x1240 + (n − 1) × 0x80; for channel 3 that is 0x1240 +
                    // 2 × 0x80 = 0x1340. The first child takes the default index 0 and the others
                    // get 1, 2 and 3, so each index is one less than the number in its property
                    // name.
                    RXRawChannel1Settings = AddField<RXRawChannel_SettingsArea>(new RXRawChannel_SettingsArea(this, CalculateChildAddress(0x1240), CalculateChildAddress(0x12C0)));
                    RXRawChannel2Settings = AddField<RXRawChannel_SettingsArea>(new RXRawChannel_SettingsArea(this, CalculateChildAddress(0x12C0), CalculateChildAddress(0x1340), 1));
                    RXRawChannel3Settings = AddField<RXRawChannel_SettingsArea>(new RXRawChannel_SettingsArea(this, CalculateChildAddress(0x1340), CalculateChildAddress(0x13C0), 2));
                    RXRawChannel4Settings = AddField<RXRawChannel_SettingsArea>(new RXRawChannel_SettingsArea(this, CalculateChildAddress(0x13C0), CalculateChildAddress(0x1440), 3));
                }

                /// <summary>
                /// Each channel is 128 bytes: 16 leading bytes from the base layout and AddSpace,
                /// then 4 + 2 + 2 + 4 + 4 + 2 + 2 = 20 bytes of stream settings, then 92 spare
                /// bytes. That gives 16 + 20 + 92 = 128.
                /// </summary>
                public class RXRawChannel_SettingsArea : BasebasicElementArea
                {
                    public MemoryAreaDetailed IPAddress { get; private set; }
                    public MemoryAreaDetailed Port { get; private set; }
                    public MemoryAreaDetailed TxFlowChannelNumber { get; private set; }
                    public MemoryAreaDetailed SampleRate { get; private set; }
                    public MemoryAreaDetailed MediaClockOffset { get; private set; }
                    public MemoryAreaDetailed Encoding { get; private set; }
                    public MemoryAreaDetailed RawLink { get; private set; }
                    public MemoryAreaDetailed RawSpareFields { get; private set; }
                    public RXRawChannel_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // As in SwitchPortsArea, this padding places IPAddress at byte 16 of the
                        // channel. The stream settings then fill bytes 16 to 35 and RawSpareFields
                        // fills bytes 36 to 127.
                        AddSpace(16 - UsedSize);
                        // IPAddress, Port, TxFlowChannelNumber, SampleRate, MediaClockOffset and
                        // Encoding match the order and widths of the same fields in
                        // AoIPRawTappingArea. RawLink is the extra field in this layout.
                        IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        Port = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        TxFlowChannelNumber = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        SampleRate = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        MediaClockOffset = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                        Encoding = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        RawLink = AddField(2, MemoryAreaDetailed.Types.MultyField);
                        // The spare width is what keeps each channel at exactly 0x80 bytes.
                        // Growing any field above requires shrinking this one by the same amount,
                        // or the fields no longer fit the 0x80-byte range each channel is given.
                        RawSpareFields = AddField(92, MemoryAreaDetailed.Types.ByteOnly);
                    }
                }
            }
            /// <summary>
            /// Twelve bytes made of three 4-byte IPv4 fields: the address at offset 0, the mask at
            /// 4 and the gateway at 8.
            /// </summary>
            public class SetDanteNetworkArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed IPAddress { get; private set; }
                public MemoryAreaDetailed NetMask { get; private set; }
                public MemoryAreaDetailed DefaultGW { get; private set; }
                public SetDanteNetworkArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                    NetMask = AddField(4, MemoryAreaDetailed.Types.IPv4);
                    DefaultGW = AddField(4, MemoryAreaDetailed.Types.IPv4);
                }
            }
            /// <summary>
            /// A single 32-byte TextOnly field fills the whole area.
            /// </summary>
            public class SetDanteIDArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed DanteModuleIDString { get; private set; }
                public SetDanteIDArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    DanteModuleIDString = AddField(32, MemoryAreaDetailed.Types.TextOnly);
                }
            }
            /// <summary>
            /// Thirty-four bytes: a 2-byte channel number at offset 0, then a 32-byte TextOnly name
            /// at offsets 2 to 33.
            /// </summary>
            public class SetDanteTxLabelArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed DanteTxChannelNumber { get; private set; }
                public MemoryAreaDetailed DanteTxChannelNameString { get; private set; }
                public SetDanteTxLabelArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    DanteTxChannelNumber = AddField(2, MemoryAreaDetailed.Types.MultyField);
                    DanteTxChannelNameString = AddField(32, MemoryAreaDetailed.Types.TextOnly);
                }
            }
            /// <summary>
            /// Sixty-six bytes: a 2-byte receive channel number, then two 32-byte TextOnly names
            /// starting at offsets 2 and 34.
            /// </summary>
            public class DanteTappingArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed DanteRxChannelNumber { get; private set; }
                public MemoryAreaDetailed DanteTxChannelNameString { get; private set; }
                public MemoryAreaDetailed DanteTxDeviceNameString { get; private set; }
                public DanteTappingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    DanteRxChannelNumber = AddField(2, MemoryAreaDetailed.Types.MultyField);
                    DanteTxChannelNameString = AddField(32, MemoryAreaDetailed.Types.TextOnly);
                    DanteTxDeviceNameString = AddField(32, MemoryAreaDetailed.Types.TextOnly);
                }
            }
            /// <summary>
            /// Holds one ByteOnly field. DanteSetAes67Area, DanteSetVlanConfigArea and the three
            /// PTP areas below have the same single-byte shape and differ only in the range passed
            /// to their constructors.
            /// </summary>
            public class DanteRebootArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed DanteReboot { get; private set; }
                public DanteRebootArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    DanteReboot = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                }
            }
            /// <summary>
            /// Holds one 4-byte IntOnly field at offset 0.
            /// </summary>
            public class DanteSetLatencyArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed Latency { get; private set; }
                public DanteSetLatencyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Latency = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                }
            }
            public class DanteSetAes67Area : MemoryAreaDetailed
            {
                public MemoryAreaDetailed Aes67Enable { get; private set; }
                public DanteSetAes67Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Aes67Enable = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                }
            }
            public class DanteSetVlanConfigArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed VlanConfig { get; private set; }
                public DanteSetVlanConfigArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    VlanConfig = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                }
            }
            /// <summary>
            /// Fifty-four bytes: 2 + 2 + 32 + 4 + 2 + 2 + 4 + 4 + 2. The name fills offsets 4 to 35
            /// and the IPv4 address fills 36 to 39, so SampleRate starts at 44, MediaClockOffset at
            /// 48 and Encoding at 52.
            /// </summary>
            public class AoIPRawTappingArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed RxChannelNumber { get; private set; }
                public MemoryAreaDetailed TxFlowChannelIndex { get; private set; }
                public MemoryAreaDetailed TxFlowNameString { get; private set; }
                public MemoryAreaDetailed IPAddress { get; private set; }
                public MemoryAreaDetailed IPPort { get; private set; }
                public MemoryAreaDetailed TxFlowChannelsNumber { get; private set; }
                public MemoryAreaDetailed SampleRate { get; private set; }
                public MemoryAreaDetailed MediaClockOffset { get; private set; }
                public MemoryAreaDetailed Encoding { get; private set; }
                public AoIPRawTappingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    RxChannelNumber = AddField(2, MemoryAreaDetailed.Types.MultyField);
                    TxFlowChannelIndex = AddField(2, MemoryAreaDetailed.Types.MultyField);
                    TxFlowNameString = AddField(32, MemoryAreaDetailed.Types.TextOnly);
                    // From here the fields repeat the stream settings of RXRawChannel_SettingsArea
                    // with the same widths and order, without RawLink or spare bytes.
                    IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                    IPPort = AddField(2, MemoryAreaDetailed.Types.MultyField);
                    TxFlowChannelsNumber = AddField(2, MemoryAreaDetailed.Types.MultyField);
                    SampleRate = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                    MediaClockOffset = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                    Encoding = AddField(2, MemoryAreaDetailed.Types.MultyField);
                }
            }
            /// <summary>
            /// PtpDomain, Priority1 and Priority2 are kept in three separate areas rather than one,
            /// each a single ByteOnly field at offset 0 of its own range.
            /// </summary>
            public class AoIPSetPtpDomainArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed PtpDomain { get; private set; }
                public AoIPSetPtpDomainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    PtpDomain = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                }
            }
            public class AoIPSetPtpPriority1Area : MemoryAreaDetailed
            {
                public MemoryAreaDetailed Priority1 { get; private set; }
                public AoIPSetPtpPriority1Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Priority1 = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                }
            }
            public class AoIPSetPtpPriority2Area : MemoryAreaDetailed
            {
                public MemoryAreaDetailed Priority2 { get; private set; }
                public AoIPSetPtpPriority2Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Priority2 = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
                }
            }
        }
        /// <summary>
        /// This class and the ones after it nest directly in MezzoArea, not in DanteSettingsArea.
        /// The 256-byte spare field here is typed TextOnly.
        /// </summary>
        public class OEMSpareAreaArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed SpareArea { get; private set; }
            public OEMSpareAreaArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                SpareArea = AddField(256, MemoryAreaDetailed.Types.TextOnly);
            }
        }
        /// <summary>
        /// Holds one 128-byte TextOnly field.
        /// </summary>
        public class ProjectInfoAreaArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed ProjectInfo { get; private set; }
            public ProjectInfoAreaArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                ProjectInfo = AddField(128, MemoryAreaDetailed.Types.TextOnly);
            }
        }
        /// <summary>
        /// BlinkArea, SystemRebootArea, LoadDefaultParametersArea and SystemBlockArea each hold a
        /// single ByteOnly field at offset 0.
        /// </summary>
        public class BlinkArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed Blink { get; private set; }
            public BlinkArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                Blink = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
            }
        }
        public class SystemRebootArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed SystemReboot { get; private set; }
            public SystemRebootArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                SystemReboot = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
            }
        }
        public class LoadDefaultParametersArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed LoadDefaultParameters { get; private set; }
            public LoadDefaultParametersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                LoadDefaultParameters = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
            }
        }
        public class SystemBlockArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed SystemBlock { get; private set; }
            public SystemBlockArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                SystemBlock = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
            }
        }
        /// <summary>
        /// Four consecutive 4-byte IntOnly fields, 16 bytes in all. WriteEfuseSOAArea has an
        /// identical layout but is a separate class, so changing one leaves the other unchanged.
        /// </summary>
        public class WriteEfuseDSPArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed InputAddress { get; private set; }
            public MemoryAreaDetailed Value { get; private set; }
            public MemoryAreaDetailed Page { get; private set; }
            public MemoryAreaDetailed Unlock { get; private set; }
            public WriteEfuseDSPArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // Offsets within the area: InputAddress 0, Value 4, Page 8, Unlock 12.
                InputAddress = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                Value = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                Page = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                Unlock = AddField(4, MemoryAreaDetailed.Types.IntOnly);
            }
        }
        public class WriteEfuseSOAArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed InputAddress { get; private set; }
            public MemoryAreaDetailed Value { get; private set; }
            public MemoryAreaDetailed Page { get; private set; }
            public MemoryAreaDetailed Unlock { get; private set; }
            public WriteEfuseSOAArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                InputAddress = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                Value = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                Page = AddField(4, MemoryAreaDetailed.Types.IntOnly);
                Unlock = AddField(4, MemoryAreaDetailed.Types.IntOnly);
            }
        }
        /// <summary>
        /// Holds one 8-byte HexOnly field. UniqueIdSOAArea repeats the same shape in its own class.
        /// </summary>
        public class UniqueIdDSPArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed UniqueIdDSP { get; private set; }
            public UniqueIdDSPArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                UniqueIdDSP = AddField(8, MemoryAreaDetailed.Types.HexOnly);
            }
        }
        public class UniqueIdSOAArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed UniqueIdSOA { get; private set; }
            public UniqueIdSOAArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                UniqueIdSOA = AddField(8, MemoryAreaDetailed.Types.HexOnly);
            }
        }
        /// <summary>
        /// The single field spans 1048576 bytes (1024 × 1024) typed ByteWithTextArray. It is by far
        /// the widest field in this file.
        /// </summary>
        public class FirmwareAreaArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed Firmware { get; private set; }
            public FirmwareAreaArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                Firmware = AddField(1048576, MemoryAreaDetailed.Types.ByteWithTextArray);
            }
        }
        /// <summary>
        /// Six bytes: a 2-byte MultyField CRC at offset 0 and a 4-byte IntOnly size at offset 2.
        /// The size field therefore does not start on a 4-byte boundary within the area.
        /// </summary>
        public class FirmwareStartArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed FirmwareCRC { get; private set; }
            public MemoryAreaDetailed FirmwareSize { get; private set; }
            public FirmwareStartArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                FirmwareCRC = AddField(2, MemoryAreaDetailed.Types.MultyField);
                FirmwareSize = AddField(4, MemoryAreaDetailed.Types.IntOnly);
            }
        }
        /// <summary>
        /// Holds one ByteOnly field, exposed as StartUpgrade.
        /// </summary>
        public class FirmwareFlashEraseArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed StartUpgrade { get; private set; }
            public FirmwareFlashEraseArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                StartUpgrade = AddField(1, MemoryAreaDetailed.Types.ByteOnly);
            }
        }
        /// <summary>
        /// Holds one 4-byte IntOnly field at offset 0.
        /// </summary>
        public class UnlockWriteInfoParamsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed UnlockWriteInfo { get; private set; }
            public UnlockWriteInfoParamsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                UnlockWriteInfo = AddField(4, MemoryAreaDetailed.Types.IntOnly);
            }
        }
        public partial class SpeakerMateArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Each child property has a private setter, so only code within SpeakerMateArea can
            /// assign these areas. Callers read them through the getters.
            /// </summary>
            public DiscoveryArea Discovery { get; private set; }
            public LedCommandArea LedCommand { get; private set; }
            public MeasCommandNOTIMPLEMENTEDArea MeasCommandNOTIMPLEMENTED { get; private set; }
            public GetInfoCommandArea GetInfoCommand { get; private set; }
            public BufferAcquisitionCommandArea BufferAcquisitionCommand { get; private set; }
            public DFTMeasCommandArea DFTMeasCommand { get; private set; }
            public AccelerometerCommandArea AccelerometerCommand { get; private set; }
            public FWUploadBroadcastArea FWUploadBroadcast { get; private set; }
            public SpeakerMateFWUpdateArea SpeakerMateFWUpdate { get; private set; }
            public SpareAreaArea SpareArea { get; private set; }
        }
    }
}
