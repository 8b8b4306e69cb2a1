/*
 * Describes a device's register map as a tree of nested area objects and builds it entirely in
 * constructors. Each area gets a parent, a start and end address, and an optional index and block
 * index, which it hands to its base class. It then either registers typed fields in call order
 * with AddField(width, type), or creates child areas over fixed ranges whose bounds pass through
 * CalculateChildAddress, with `this` as the parent. Repeated blocks, such as the four receive
 * channels, four transmit channels, four VLAN entries and two switch-port statuses, reuse one
 * class over back-to-back ranges with indexes 0 upward. Every property has a private setter, so
 * the field and child references are fixed once the constructor has run.
 */
using System;
using System.Text;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap {
    public partial class MezzoArea : MainBaseArea {

        #region DanteSettings

        public partial class DanteSettingsArea : MainBaseArea {

            #region ModelManufacturerInfo

            public partial class ModelManufacturerInfoArea : BasebasicElementArea {

                #region Properties

                /// <summary>
                /// These hold the last three 4-byte UInt32 fields that the constructor registers.
                /// The private setter means they are assigned only during construction.
                /// </summary>
                public MainBaseArea FirmwareBuild { get; private set; }
                public MainBaseArea CapFlags { get; private set; }
                public MainBaseArea ModelVersion { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// AddField receives no offset, so a field's position depends only on the order of
                /// the calls and on the widths before it. Moving or resizing a line shifts every
                /// later field. The widths are two 32-byte strings followed by six 4-byte UInt32
                /// values, 32+32+6×4 = 88 bytes in all. By the running total, FirmwareBuild starts
                /// at 76, CapFlags at 80 and ModelVersion at 84.
                /// </summary>
                public ModelManufacturerInfoArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // ManufacturerID
                    ManufacturerID = AddField(32, Types.String);
                    // ModelID
                    ModelID = AddField(32, Types.String);
                    // SoftwareVersion
                    SoftwareVersion = AddField(4, Types.UInt32);
                    // SoftwareBuild
                    SoftwareBuild = AddField(4, Types.UInt32);
                    // FirmwareVersion
                    FirmwareVersion = AddField(4, Types.UInt32);
                    // FirmwareBuild
                    FirmwareBuild = AddField(4, Types.UInt32);
                    // CapFlags
                    CapFlags = AddField(4, Types.UInt32);
                    // ModelVersion
                    ModelVersion = AddField(4, Types.UInt32); ;
                }

                #endregion

            }

            #endregion

            #region AudioBasics

            /// <summary>
            /// Holds one 20-byte group of audio status, channel-count and capability values. Its
            /// properties are separate objects from the same-named properties on the other areas.
            /// </summary>
            public class AudioBasicArea : BasebasicElementArea {

                #region Properties

                public MainBaseArea Status { get; private set; }
                public MainBaseArea ChangeFlags { get; private set; }
                public MainBaseArea SpareFields { get; private set; }
                public MainBaseArea DefaultEncoding { get; private set; }
                public MainBaseArea RxChannels { get; private set; }
                public MainBaseArea TxChannels { get; private set; }
                /// <summary>
                /// This CapFlags is a different field object from
                /// ModelManufacturerInfoArea.CapFlags. Each lives in its own area's range, so
                /// reading one says nothing about the other.
                /// </summary>
                public MainBaseArea CapFlags { get; private set; }
                public MainBaseArea DefaultSampleRate { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// Widths 4+1+1+2+2+2+4+4 = 20 bytes. The running offsets are Status 0, ChangeFlags
                /// 4, SpareFields 5, DefaultEncoding 6, RxChannels 8, TxChannels 10, CapFlags 12
                /// and DefaultSampleRate 16. The one-byte SpareFields keeps DefaultEncoding at
                /// offset 6, so removing it would move all five later fields back by one byte.
                /// </summary>
                public AudioBasicArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Status
                    Status = AddField(4, Types.UInt32);
                    // ChangeFlags
                    ChangeFlags = AddField(1, Types.Byte);
                    // SpareFields
                    SpareFields = AddField(1, Types.Byte);
                    // DefaultEncoding
                    DefaultEncoding = AddField(2, Types.UInt16);
                    // RxChannels
                    RxChannels = AddField(2, Types.UInt16);
                    // TxChannels
                    TxChannels = AddField(2, Types.UInt16);
                    // CapFlags
                    CapFlags = AddField(4, Types.UInt32);
                    // DefaultSampleRate
                    DefaultSampleRate = AddField(4, Types.UInt32); ;
                }

                #endregion

            }

            #endregion

            #region RoutingRxChannelsSettings

            /// <summary>
            /// Groups four receive-channel blocks and adds no scalar fields of its own. Every
            /// property is a child area built from the same class.
            /// </summary>
            public class RoutingRXChannelsSettingsArea : MainBaseArea {

                #region Properties

                /// <summary>
                /// Each property holds what AddField returns for its child. Callers reach a
                /// channel's values through paths such as RXChannel1Settings.SampleRate.
                /// </summary>
                public RXChannel_SettingsArea RXChannel1Settings { get; private set; }
                public RXChannel_SettingsArea RXChannel2Settings { get; private set; }
                public RXChannel_SettingsArea RXChannel3Settings { get; private set; }
                public RXChannel_SettingsArea RXChannel4Settings { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// Places the four channel blocks end to end: 0x10400–0x104A8, 0x104A8–0x10550,
                /// 0x10550–0x105F8 and 0x105F8–0x106A0. Each spans 0xA8 = 168 bytes, and each end
                /// address equals the next start. The first call leaves out the index and so takes
                /// the default 0, while the others pass 1, 2 and 3. This keeps the index equal to
                /// the channel number minus one.
                /// </summary>
                public RoutingRXChannelsSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // RXChannel1_Settings
                    RXChannel1Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00010400), CalculateChildAddress(0x000104A8)));
                    // RXChannel2_Settings
                    RXChannel2Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x000104A8), CalculateChildAddress(0x00010550), 1));
                    // RXChannel3_Settings
                    RXChannel3Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00010550), CalculateChildAddress(0x000105F8), 2));
                    // RXChannel4_Settings
                    RXChannel4Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x000105F8), CalculateChildAddress(0x000106A0), 3));
                }

                #endregion

                #region Subclasses

                #region RXChannel_Settings

                /// <summary>
                /// Holds one receive channel's settings: a name and a label, encoding, sample rate,
                /// PCM map, flags and mask, status bytes, subscription strings and slot
                /// identifiers. The layout is the same for every channel; only the range and index
                /// given by the parent differ.
                /// </summary>
                public class RXChannel_SettingsArea : BasebasicElementArea {

                    #region Properties

                    public MainBaseArea ChannelName { get; private set; }
                    public MainBaseArea Encoding { get; private set; }
                    public MainBaseArea SpareFields { get; private set; }
                    public MainBaseArea SampleRate { get; private set; }
                    public MainBaseArea PCMMap { get; private set; }
                    public MainBaseArea ChannelFlags { get; private set; }
                    public MainBaseArea ChannelFlagsMask { get; private set; }
                    public MainBaseArea ChannelLabel { get; private set; }
                    public MainBaseArea Status { get; private set; }
                    public MainBaseArea Availability { get; private set; }
                    public MainBaseArea Active { get; private set; }
                    public MainBaseArea SubscribedChannel { get; private set; }
                    public MainBaseArea SubscribeDevice { get; private set; }
                    public MainBaseArea FlowID { get; private set; }
                    public MainBaseArea SlotID { get; private set; }
                    /// <summary>
                    /// This is a separate property from SpareFields. The constructor registers two
                    /// UInt16 spare slots, one directly after Encoding and one as the last field.
                    /// </summary>
                    public MainBaseArea SpareFields2 { get; private set; }

                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Registers sixteen fields whose widths sum to 152 bytes. By the running
                    /// total, 32+2+2+4+2+2+2 puts ChannelLabel at 46, and it ends at 78. Status
                    /// follows at 78, Availability at 80 and Active at 81, then SubscribedChannel
                    /// at 82 and SubscribeDevice at 114. FlowID, SlotID and SpareFields2 sit at
                    /// 146, 148 and 150. The parent gives each instance a 168-byte range.
                    /// </summary>
                    public RXChannel_SettingsArea(MainBaseArea parent, uint startAddress, uint endAddress
                        , int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // ChannelName
                        ChannelName = AddField(32, Types.String);
                        // Encoding
                        Encoding = AddField(2, Types.UInt16);
                        // SpareFields
                        SpareFields = AddField(2, Types.UInt16);
                        // SampleRate
                        SampleRate = AddField(4, Types.UInt32);
                        // PCMMap
                        PCMMap = AddField(2, Types.UInt16);
                        // ChannelFlags
                        ChannelFlags = AddField(2, Types.UInt16);
                        // ChannelFlagsMask
                        ChannelFlagsMask = AddField(2, Types.UInt16);
                        // ChannelLabel
                        ChannelLabel = AddField(32, Types.String);
                        // Status
                        Status = AddField(2, Types.UInt16);
                        // Availability
                        Availability = AddField(1, Types.Byte);
                        // Active
                        Active = AddField(1, Types.Byte);
                        // SubscribedChannel
                        SubscribedChannel = AddField(32, Types.String);
                        // SubscribeDevice
                        SubscribeDevice = AddField(32, Types.String);
                        // FlowID
                        FlowID = AddField(2, Types.UInt16);
                        // SlotID
                        SlotID = AddField(2, Types.UInt16);
                        // SpareFields
                        SpareFields2 = AddField(2, Types.UInt16); ;
                    }

                    #endregion

                }

                #endregion

                #endregion

            }

            #endregion

            #region RoutingTxChannelsSettings

            /// <summary>
            /// Groups four transmit-channel blocks with the same index pattern as the receive
            /// container, over a separate, shorter address range.
            /// </summary>
            public class RoutingTXChannelsSettingsArea : MainBaseArea {

                #region Properties

                public TXChannel_SettingsArea TXChannel1Settings { get; private set; }
                public TXChannel_SettingsArea TXChannel2Settings { get; private set; }
                public TXChannel_SettingsArea TXChannel3Settings { get; private set; }
                public TXChannel_SettingsArea TXChannel4Settings { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// Blocks run 0x10800–0x10860, 0x10860–0x108C0, 0x108C0–0x10920 and
                /// 0x10920–0x10980, each 0x60 = 96 bytes and back to back. The first takes the
                /// default index 0, and the rest pass 1, 2 and 3.
                /// </summary>
                public RoutingTXChannelsSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // TXChannel1_Settings
                    TXChannel1Settings = AddField(new TXChannel_SettingsArea(this, CalculateChildAddress(0x00010800), CalculateChildAddress(0x00010860)));
                    // TXChannel2_Settings
                    TXChannel2Settings = AddField(new TXChannel_SettingsArea(this, CalculateChildAddress(0x00010860), CalculateChildAddress(0x000108C0), 1));
                    // TXChannel3_Settings
                    TXChannel3Settings = AddField(new TXChannel_SettingsArea(this, CalculateChildAddress(0x000108C0), CalculateChildAddress(0x00010920), 2));
                    // TXChannel4_Settings
                    TXChannel4Settings = AddField(new TXChannel_SettingsArea(this, CalculateChildAddress(0x00010920), CalculateChildAddress(0x00010980), 3));
                }

                #endregion

                #region Subclasses

                #region TXChannel_Settings

                /// <summary>
                /// Holds one transmit channel's settings. It shares the first eight fields of the
                /// receive layout but has no status, availability or subscription fields.
                /// </summary>
                public class TXChannel_SettingsArea : BasebasicElementArea {

                    #region Properties

                    public MainBaseArea ChannelName { get; private set; }
                    public MainBaseArea Encoding { get; private set; }
                    public MainBaseArea SpareFields { get; private set; }
                    public MainBaseArea SampleRate { get; private set; }
                    public MainBaseArea PCMMap { get; private set; }
                    public MainBaseArea ChannelFlags { get; private set; }
                    public MainBaseArea ChannelFlagsMask { get; private set; }
                    public MainBaseArea ChannelLabel { get; private set; }
                    public MainBaseArea SpareFields2 { get; private set; }

                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Widths 32+2+2+4+2+2+2+32+2 = 80 bytes. The first eight fields match
                    /// RXChannel_SettingsArea in order, width and type, so both classes place
                    /// ChannelName through ChannelLabel at the same offsets, 0 to 78. Only
                    /// SpareFields2 at 78 follows that point here.
                    /// </summary>
                    public TXChannel_SettingsArea(MainBaseArea parent, uint startAddress, uint endAddress
                        , int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // ChannelName
                        ChannelName = AddField(32, Types.String);
                        // Encoding
                        Encoding = AddField(2, Types.UInt16);
                        // SpareFields
                        SpareFields = AddField(2, Types.UInt16);
                        // SampleRate
                        SampleRate = AddField(4, Types.UInt32);
                        // PCMMap
                        PCMMap = AddField(2, Types.UInt16);
                        // ChannelFlags
                        ChannelFlags = AddField(2, Types.UInt16);
                        // ChannelFlagsMask
                        ChannelFlagsMask = AddField(2, Types.UInt16);
                        // ChannelLabel
                        ChannelLabel = AddField(32, Types.String);
                        // SpareFields2
                        SpareFields2 = AddField(2, Types.UInt16); ;
                    }

                    #endregion

                }

                #endregion

                #endregion

            }

            #endregion

            #region DeviceIdentity

            /// <summary>
            /// Holds the device's identity values: two UInt16 numbers, a 17-byte identifier string
            /// and four 32-byte name strings.
            /// </summary>
            public class DeviceIdentityArea : BasebasicElementArea {

                #region Properties

                public MainBaseArea StatusFlags { get; private set; }
                public MainBaseArea ProcessID { get; private set; }
                public MainBaseArea DeviceID { get; private set; }
                public MainBaseArea DefaultName { get; private set; }
                public MainBaseArea FriendlyName { get; private set; }
                public MainBaseArea Domain { get; private set; }
                public MainBaseArea AdvertisedName { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// Widths 2+2+17+4×32 = 149 bytes. DeviceID is the only odd width, so by the
                /// running total it starts at 4 and pushes DefaultName to 21, FriendlyName to 53,
                /// Domain to 85 and AdvertisedName to 117, ending at 149. Changing DeviceID's width
                /// moves all four name strings.
                /// </summary>
                public DeviceIdentityArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // StatusFlags
                    StatusFlags = AddField(2, Types.UInt16);
                    // ProcessID
                    ProcessID = AddField(2, Types.UInt16);
                    // DeviceID
                    DeviceID = AddField(17, Types.String);
                    // DefaultName
                    DefaultName = AddField(32, Types.String);
                    // FriendlyName
                    FriendlyName = AddField(32, Types.String);
                    // Domain
                    Domain = AddField(32, Types.String);
                    // AdvertisedName
                    AdvertisedName = AddField(32, Types.String); ;
                }

                #endregion

            }

            #endregion

            #region DeviceSRate

            /// <summary>
            /// Registers no fields: the constructor only passes its range and indexes to the base.
            /// The area takes its place in the map, but nothing inside it can be addressed through
            /// a property.
            /// </summary>
            public class DeviceSRateArea : MainBaseArea {

                #region Properties
                
                #endregion

                #region Constructors

                public DeviceSRateArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                }

                #endregion

            }

            #endregion

            #region DeviceAES67

            /// <summary>
            /// Like DeviceSRateArea, it holds a range only and adds no fields or children.
            /// </summary>
            public class DeviceAES67Area : MainBaseArea {

                #region Properties
                
                #endregion

                #region Constructors

                public DeviceAES67Area(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                }

                #endregion

            }

            #endregion

            #region DeviceRoutingPerformance

            /// <summary>
            /// Its constructor only forwards its range and indexes. No field inside the range has a
            /// property.
            /// </summary>
            public class DeviceRoutingPerformanceArea : MainBaseArea {

                #region Properties
                
                #endregion

                #region Constructors

                public DeviceRoutingPerformanceArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                }

                #endregion

            }

            #endregion

            #region DeviceLockUnlock

            /// <summary>
            /// Holds a range only: nothing is registered beyond what the base constructor does.
            /// </summary>
            public class DeviceLockUnlockArea : MainBaseArea {

                #region Properties
                
                #endregion

                #region Constructors

                public DeviceLockUnlockArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                }

                #endregion

            }

            #endregion

            #region DeviceBasicClock

            /// <summary>
            /// Adds no fields. Only the address range and indexes given by the parent apply.
            /// </summary>
            public class DeviceBasicClockArea : MainBaseArea {

                #region Properties
                
                #endregion

                #region Constructors

                public DeviceBasicClockArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                }

                #endregion

            }

            #endregion

            #region DeviceVLAN

            /// <summary>
            /// Groups one VLAN configuration block with four VLAN entry blocks over a continuous
            /// range.
            /// </summary>
            public class DeviceVLANArea : MainBaseArea {

                #region Properties

                public VLANConfigArea VLANConfig { get; private set; }
                /// <summary>
                /// The four entry properties share one class. The range and index passed by the
                /// constructor are the only difference between them.
                /// </summary>
                public DeviceVLANID_Area DeviceVLANID1 { get; private set; }
                public DeviceVLANID_Area DeviceVLANID2 { get; private set; }
                public DeviceVLANID_Area DeviceVLANID3 { get; private set; }
                public DeviceVLANID_Area DeviceVLANID4 { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// VLANConfig spans 0x11000–0x11018, 0x18 = 24 bytes. The entries follow at
                /// 0x11018, 0x11050, 0x11088 and 0x110C0, each 0x38 = 56 bytes, ending at 0x110F8.
                /// VLANConfig and DeviceVLANID1 both take the default index 0. The indexes 0 to 3
                /// number the entries of one class, not the children of the container.
                /// </summary>
                public DeviceVLANArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // VLANConfig
                    VLANConfig = AddField(new VLANConfigArea(this, CalculateChildAddress(0x00011000), CalculateChildAddress(0x00011018)));
                    // DeviceVLANID1
                    DeviceVLANID1 = AddField(new DeviceVLANID_Area(this, CalculateChildAddress(0x00011018), CalculateChildAddress(0x00011050)));
                    // DeviceVLANID2
                    DeviceVLANID2 = AddField(new DeviceVLANID_Area(this, CalculateChildAddress(0x00011050), CalculateChildAddress(0x00011088), 1));
                    // DeviceVLANID3
                    DeviceVLANID3 = AddField(new DeviceVLANID_Area(this, CalculateChildAddress(0x00011088), CalculateChildAddress(0x000110C0), 2));
                    // DeviceVLANID4
                    DeviceVLANID4 = AddField(new DeviceVLANID_Area(this, CalculateChildAddress(0x000110C0), CalculateChildAddress(0x000110F8), 3));
                }

                #endregion
                
                #region Subclasses

                #region VLANConfig

                /// <summary>
                /// Holds the VLAN counters and IDs as single bytes, followed by a UInt16 port mask
                /// and a UInt16 spare.
                /// </summary>
                public class VLANConfigArea : BasebasicElementArea {

                    #region Properties

                    public MainBaseArea VLANMaxNum { get; private set; }
                    public MainBaseArea VLANNum { get; private set; }
                    public MainBaseArea VLANCurrentID { get; private set; }
                    public MainBaseArea VLANRebootID { get; private set; }
                    public MainBaseArea VLANConfigPortMask { get; private set; }
                    public MainBaseArea VLANConfigSpareArea { get; private set; }
                    
                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Widths 1+1+1+1+2+2 = 8 bytes, at running offsets 0, 1, 2, 3, 4 and 6. The
                    /// parent gives this area a 24-byte range.
                    /// </summary>
                    public VLANConfigArea(MainBaseArea parent, uint startAddress, uint endAddress
                        , int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // VLANMaxNum
                        VLANMaxNum = AddField(1, Types.Byte);
                        // VLANNum
                        VLANNum = AddField(1, Types.Byte);
                        // VLANCurrentID
                        VLANCurrentID = AddField(1, Types.Byte);
                        // VLANRebootID
                        VLANRebootID = AddField(1, Types.Byte);
                        // VLANConfigPortMask
                        VLANConfigPortMask = AddField(2, Types.UInt16);
                        // VLANConfigSpareArea
                        VLANConfigSpareArea = AddField(2, Types.UInt16); ;
                    }

                    #endregion

                }

                #endregion

                #region DeviceVLANID

                /// <summary>
                /// Describes one VLAN entry. It derives from MainBaseArea, unlike VLANConfigArea
                /// beside it, which derives from BasebasicElementArea.
                /// </summary>
                public class DeviceVLANID_Area : MainBaseArea {

                    #region Properties

                    public MainBaseArea VLANID { get; private set; }
                    public MainBaseArea VLANPrimaryBitmap { get; private set; }
                    public MainBaseArea VLANSecondaryBitmap { get; private set; }
                    public MainBaseArea VLANUser2Bitmap { get; private set; }
                    public MainBaseArea VLANUser3Bitmap { get; private set; }
                    public MainBaseArea VLANNameString { get; private set; }
                    public MainBaseArea VLANID1SpareArea { get; private set; }

                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Five UInt32 values come first, VLANID and the four bitmaps at offsets 0, 4,
                    /// 8, 12 and 16, for 20 bytes. A 33-byte name string at 20 follows, then a
                    /// 3-byte spare typed as String at 53. That gives 20+33+3 = 56 bytes, exactly
                    /// the 0x38 range DeviceVLANArea gives each entry. Without the spare, the entry
                    /// would end at 53 and the next entry's range would start 3 bytes later.
                    /// </summary>
                    public DeviceVLANID_Area(MainBaseArea parent, uint startAddress, uint endAddress
                        , int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // VLANID
                        VLANID = AddField(4, Types.UInt32);
                        // VLANPrimaryBitmap
                        VLANPrimaryBitmap = AddField(4, Types.UInt32);
                        // VLANSecondaryBitmap
                        VLANSecondaryBitmap = AddField(4, Types.UInt32);
                        // VLANUser2Bitmap
                        VLANUser2Bitmap = AddField(4, Types.UInt32);
                        // VLANUser3Bitmap
                        VLANUser3Bitmap = AddField(4, Types.UInt32);
                        // VLANNameString
                        VLANNameString = AddField(33, Types.String);
                        // VLANID1SpareArea
                        VLANID1SpareArea = AddField(3, Types.String); ;
                    }

                    #endregion

                }

                #endregion

                #endregion

            }

            #endregion

            #region DeviceSwitchStatus

            /// <summary>
            /// Groups a port summary block with two per-port status blocks.
            /// </summary>
            public class DeviceSwitchStatusArea : MainBaseArea {

                #region Properties

                public SwitchPortsArea SwitchPorts { get; private set; }
                /// <summary>
                /// Both status properties use one class, told apart only by range and by index 0 or
                /// 1.
                /// </summary>
                public SwitchPortsStatus_Area SwitchPortsStatus1 { get; private set; }
                public SwitchPortsStatus_Area SwitchPortsStatus2 { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// SwitchPorts spans 0x11200–0x11214, 0x14 = 20 bytes. The status blocks follow at
                /// 0x11214–0x11220 and 0x11220–0x1122C, 0xC = 12 bytes each. The second block
                /// passes index 1, and the first takes the default 0.
                /// </summary>
                public DeviceSwitchStatusArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // SwitchPorts
                    SwitchPorts = AddField(new SwitchPortsArea(this, CalculateChildAddress(0x00011200), CalculateChildAddress(0x00011214)));
                    // SwitchPortsStatus1
                    SwitchPortsStatus1 = AddField(new SwitchPortsStatus_Area(this, CalculateChildAddress(0x00011214), CalculateChildAddress(0x00011220)));
                    // SwitchPortsStatus2
                    SwitchPortsStatus2 = AddField(new SwitchPortsStatus_Area(this, CalculateChildAddress(0x00011220), CalculateChildAddress(0x0001122C), 1));
                }

                #endregion
                
                #region Subclasses

                #region SwitchPorts

                /// <summary>
                /// Summarizes the switch ports: a UInt16 value, a port count byte and a spare byte.
                /// </summary>
                public class SwitchPortsArea : BasebasicElementArea {

                    #region Properties

                    public MainBaseArea SwitchStatusEnabledPortsValues { get; private set; }
                    public MainBaseArea SwitchStatusPortsNumber { get; private set; }
                    public MainBaseArea SwitchStatusPortsSpareArea { get; private set; }
                    
                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Widths 2+1+1 = 4 bytes, at offsets 0, 2 and 3, inside the 20-byte range the
                    /// parent gives it.
                    /// </summary>
                    public SwitchPortsArea(MainBaseArea parent, uint startAddress, uint endAddress
                        , int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // SwitchStatusEnabledPortsValues
                        SwitchStatusEnabledPortsValues = AddField(2, Types.UInt16);
                        // SwitchStatusPortsNumber
                        SwitchStatusPortsNumber = AddField(1, Types.Byte);
                        // SwitchStatusPortsSpareArea
                        SwitchStatusPortsSpareArea = AddField(1, Types.Byte); ;
                    }

                    #endregion

                }

                #endregion

                #region SwitchPortsStatus

                /// <summary>
                /// Holds one port's link state: validity flags, speed, port number and mode, a
                /// flags byte with its mask byte, and an error counter.
                /// </summary>
                public class SwitchPortsStatus_Area : MainBaseArea {

                    #region Properties

                    public MainBaseArea ValidFlags { get; private set; }
                    public MainBaseArea LinkSpeed { get; private set; }
                    public MainBaseArea PortNumber { get; private set; }
                    public MainBaseArea PortMode { get; private set; }
                    public MainBaseArea LinkFlagsMask { get; private set; }
                    public MainBaseArea LinkFlags { get; private set; }
                    public MainBaseArea ErrorCount { get; private set; }

                    #endregion

                    #region Constructors

                    /// <summary>
                    /// Widths 2+2+1+1+1+1+4 = 12 bytes, matching the 0xC range each instance gets.
                    /// The four single bytes sit at 4 to 7, so ErrorCount starts at 8. Changing any
                    /// byte-wide field's width would push ErrorCount past the range.
                    /// </summary>
                    public SwitchPortsStatus_Area(MainBaseArea parent, uint startAddress, uint endAddress
                        , int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // ValidFlags
                        ValidFlags = AddField(2, Types.UInt16);
                        // LinkSpeed
                        LinkSpeed = AddField(2, Types.UInt16);
                        // PortNumber
                        PortNumber = AddField(1, Types.Byte);
                        // PortMode
                        PortMode = AddField(1, Types.Byte);
                        // LinkFlagsMask
                        LinkFlagsMask = AddField(1, Types.Byte);
                        // LinkFlags
                        LinkFlags = AddField(1, Types.Byte);
                        // ErrorCount
                        ErrorCount = AddField(4, Types.UInt32); ;
                    }

                    #endregion

                }

                #endregion

                #endregion

            }

            #endregion

            #region SetDanteNetwork

            /// <summary>
            /// Holds three 4-byte network values registered with the IPAddress field type instead
            /// of UInt32.
            /// </summary>
            public class SetDanteNetworkArea : MainBaseArea {

                #region Properties

                public MainBaseArea IPAddress { get; private set; }
                public MainBaseArea NetMask { get; private set; }
                public MainBaseArea DefaultGW { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// The address, mask and gateway sit at running offsets 0, 4 and 8, 12 bytes in
                /// all. The type tag, not the width, is what sets these fields apart from plain
                /// 4-byte integers.
                /// </summary>
                public SetDanteNetworkArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // IPAddress
                    IPAddress = AddField(4, Types.IPAddress);
                    // NetMask
                    NetMask = AddField(4, Types.IPAddress);
                    // DefaultGW
                    DefaultGW = AddField(4, Types.IPAddress); ;
                }

                #endregion

            }

            #endregion

            #region SetDanteID

            /// <summary>
            /// Holds one 32-byte string field at offset 0.
            /// </summary>
            public class SetDanteIDArea : MainBaseArea {

                #region Properties

                public MainBaseArea DanteModuleIDString { get; private set; }

                #endregion

                #region Constructors

                public SetDanteIDArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // DanteModuleIDString
                    DanteModuleIDString = AddField(32, Types.String); ;
                }

                #endregion

            }

            #endregion

            #region SetDanteTxLabel

            /// <summary>
            /// Pairs a transmit channel number with a channel name string.
            /// </summary>
            public class SetDanteTxLabelArea : MainBaseArea {

                #region Properties

                public MainBaseArea DanteTxChannelNumber { get; private set; }
                public MainBaseArea DanteTxChannelNameString { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// The UInt16 channel number takes bytes 0–1, so the 32-byte name starts at 2, for
                /// 34 bytes in all.
                /// </summary>
                public SetDanteTxLabelArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // DanteTxChannelNumber
                    DanteTxChannelNumber = AddField(2, Types.UInt16);
                    // DanteTxChannelNameString
                    DanteTxChannelNameString = AddField(32, Types.String); ;
                }

                #endregion

            }

            #endregion

            #region DanteTapping

            /// <summary>
            /// Holds a receive channel number and two strings naming a transmit channel and a
            /// transmit device.
            /// </summary>
            public class DanteTappingArea : MainBaseArea {

                #region Properties

                public MainBaseArea DanteRxChannelNumber { get; private set; }
                public MainBaseArea DanteTxChannelNameString { get; private set; }
                public MainBaseArea DanteTxDeviceNameString { get; private set; }

                #endregion

                #region Constructors

                /// <summary>
                /// Widths 2+32+32 = 66 bytes. The channel name starts at 2 and the device name at
                /// 34.
                /// </summary>
                public DanteTappingArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // DanteRxChannelNumber
                    DanteRxChannelNumber = AddField(2, Types.UInt16);
                    // DanteTxChannelNameString
                    DanteTxChannelNameString = AddField(32, Types.String);
                    // DanteTxDeviceNameString
                    DanteTxDeviceNameString = AddField(32, Types.String); ;
                }

                #endregion

            }

            #endregion

            #region DanteReboot

            /// <summary>
            /// Holds a single byte field at offset 0 and nothing else.
            /// </summary>
            public class DanteRebootArea : MainBaseArea {

                #region Properties

                public MainBaseArea DanteReboot { get; private set; }

                #endregion

                #region Constructors

                public DanteRebootArea(MainBaseArea parent, uint startAddress, uint endAddress
                    , int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // DanteReboot
                    DanteReboot = AddField(1, Types.Byte); ;
                }

                #endregion

            }

            #endregion

        }

        #endregion

        #region Blink

        /// <summary>
        /// A one-byte area that sits directly under MezzoArea, not inside DanteSettingsArea like
        /// the areas above.
        /// </summary>
        public class BlinkArea : MainBaseArea {

            #region Properties

            public MainBaseArea Blink { get; private set; }

            #endregion

            #region Constructors

            public BlinkArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // Blink
                Blink = AddField(1, Types.Byte); ;
            }

            #endregion

        }

        #endregion

        #region SystemReboot

        /// <summary>
        /// A single one-byte field, also a direct child type of MezzoArea.
        /// </summary>
        public class SystemRebootArea : MainBaseArea {

            #region Properties

            public MainBaseArea SystemReboot { get; private set; }

            #endregion

            #region Constructors

            public SystemRebootArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // SystemReboot
                SystemReboot = AddField(1, Types.Byte); ;
            }

            #endregion

        }

        #endregion

        #region LoadDefaultParameters

        /// <summary>
        /// A single one-byte field, with the same shape as BlinkArea and SystemRebootArea.
        /// </summary>
        public class LoadDefaultParametersArea : MainBaseArea {

            #region Properties

            public MainBaseArea LoadDefaultParameters { get; private set; }

            #endregion

            #region Constructors

            public LoadDefaultParametersArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // LoadDefaultParameters
                LoadDefaultParameters = AddField(1, Types.Byte); ;
            }

            #endregion

        }

        #endregion

        #region WriteEfuseDSP

        /// <summary>
        /// Holds four UInt32 fields, 16 bytes in all.
        /// </summary>
        public class WriteEfuseDSPArea : MainBaseArea {

            #region Properties

            public MainBaseArea InputAddress { get; private set; }
            public MainBaseArea Value { get; private set; }
            public MainBaseArea Page { get; private set; }
            public MainBaseArea Unlock { get; private set; }

            #endregion

            #region Constructors

            /// <summary>
            /// InputAddress, Value, Page and Unlock sit at running offsets 0, 4, 8 and 12. Each is
            /// a 4-byte UInt32, so reordering them changes which value lands at which offset
            /// without changing the total.
            /// </summary>
            public WriteEfuseDSPArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // InputAddress
                InputAddress = AddField(4, Types.UInt32);
                // Value
                Value = AddField(4, Types.UInt32);
                // Page
                Page = AddField(4, Types.UInt32);
                // Unlock
                Unlock = AddField(4, Types.UInt32); ;
            }

            #endregion

        }

        #endregion

        #region WriteEfuseSOA

        /// <summary>
        /// Same four-field, 16-byte layout as WriteEfuseDSPArea, with identical constructor calls.
        /// The two remain distinct types, so properties of one cannot stand in for the other.
        /// </summary>
        public class WriteEfuseSOAArea : MainBaseArea {

            #region Properties

            public MainBaseArea InputAddress { get; private set; }
            public MainBaseArea Value { get; private set; }
            public MainBaseArea Page { get; private set; }
            public MainBaseArea Unlock { get; private set; }

            #endregion

            #region Constructors

            public WriteEfuseSOAArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // InputAddress
                InputAddress = AddField(4, Types.UInt32);
                // Value
                Value = AddField(4, Types.UInt32);
                // Page
                Page = AddField(4, Types.UInt32);
                // Unlock
                Unlock = AddField(4, Types.UInt32); ;
            }

            #endregion

        }

        #endregion

        #region UniqueIdDSP

        /// <summary>
        /// Holds one 8-byte field.
        /// </summary>
        public class UniqueIdDSPArea : MainBaseArea {

            #region Properties

            public MainBaseArea UniqueIdDSP { get; private set; }

            #endregion
            #region Constructors

            /// <summary>
            /// The field is tagged Types.Undefined, so it records only an 8-byte width at offset 0
            /// and no value type.
            /// </summary>
            public UniqueIdDSPArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // UniqueIdDSP
                UniqueIdDSP = AddField(8, Types.Undefined); ;
            }

            #endregion

        }

        #endregion

        #region UniqueIdSOA

        /// <summary>
        /// Same 8-byte, Types.Undefined layout as UniqueIdDSPArea, as a separate type.
        /// </summary>
        public class UniqueIdSOAArea : MainBaseArea {

            #region Properties

            public MainBaseArea UniqueIdSOA { get; private set; }

            #endregion
            #region Constructors

            public UniqueIdSOAArea(MainBaseArea parent, uint startAddress, uint endAddress
                , int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // UniqueIdSOA
                UniqueIdSOA = AddField(8, Types.Undefined); ;
            }

            #endregion

        }

        #endregion

        #region FirmwareArea

        public partial class FirmwareAreaArea : MainBaseArea {

            #region Properties

            /// <summary>
            /// Has a private setter, so only code inside FirmwareAreaArea can assign it.
            /// </summary>
            public MainBaseArea Firmware { get; private set; }

            #endregion

        }

        #endregion

    }

}
