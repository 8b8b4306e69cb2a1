/*
 * Defines a device memory map as a tree of nested areas, each built from a parent, a start address
 * and an end address. Each constructor registers child fields or whole child areas with AddField,
 * so building an outer area builds its whole subtree. The zone part holds per-line mute bytes,
 * float gains, UInt32 source and zone identifiers, and EQ channels made of biquad filter blocks,
 * each tagged with a dotted key naming an input-process line. The Dante part places nineteen
 * sub-areas at fixed child addresses, and several of them derive from a base that adds a shared
 * 16-byte header first. Where the sizes can be checked (biquad, general info, network), the field
 * sizes add up exactly to their range width, which fits fields being laid out back to back in call
 * order.
 */
using DalroVio.Audio.Protocols.Flexa.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    /// <summary>
    /// This is the internal memory map structure.
    /// </summary>
    public partial class MezzoArea : MainBaseArea
    {
        /// <summary>
        /// Zone Block
        /// </summary>
        public partial class ZoneBlockArea : MainBaseArea
        {
            /// <summary>
            /// Zone Common Settings
            /// </summary>
            public partial class ZoneCommonSettingsArea : MainBaseArea
            {
                /// <summary>
                /// Zone Mute Settings
                /// </summary>
                public partial class MuteArea : MainBaseArea
                {
                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="parent"></param>
                    /// <param name="startAddress"></param>
                    /// <param name="endAddress"></param>
                    /// <param name="index"></param>
                    /// <param name="blockIndex"></param>
                    public MuteArea(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        this.ZoneMute1 = this.AddField(1, Types.Byte, "flexa.inputprocess.lines.0.zone.mute.mute");
                        this.ZoneMute2 = this.AddField(1, Types.Byte, "flexa.inputprocess.lines.1.zone.mute.mute");
                        this.ZoneMute3 = this.AddField(1, Types.Byte, "flexa.inputprocess.lines.2.zone.mute.mute");
                        this.ZoneMute4 = this.AddField(1, Types.Byte, "flexa.inputprocess.lines.3.zone.mute.mute");
                    }
                }

                /// <summary>
                /// Gain Settings
                /// </summary>
                public class GainArea : MainBaseArea
                {
                    /**
                     * Zone gain values
                     */
                    public MainBaseArea ZoneGain1 { get; private set; }
                    /// <summary>
                    /// Each gain entry is one SIZE_FLOAT field of type Float. The set of four
                    /// follows the same pattern as the mute flags, with property suffix N mapping
                    /// to line N-1 in the key.
                    /// </summary>
                    public MainBaseArea ZoneGain2 { get; private set; }
                    public MainBaseArea ZoneGain3 { get; private set; }
                    public MainBaseArea ZoneGain4 { get; private set; }

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="parent"></param>
                    /// <param name="startAddress"></param>
                    /// <param name="endAddress"></param>
                    /// <param name="index"></param>
                    /// <param name="blockIndex"></param>
                    public GainArea(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The gains are registered in line order 0 to 3. With four-byte floats the
                        // block spans 16 bytes, so swapping two calls would swap which line's gain
                        // is read from each slot while the keys stay attached to the properties.
                        this.ZoneGain1 = this.AddField(SIZE_FLOAT, Types.Float, "flexa.inputprocess.lines.0.zone.gain.gain");
                        this.ZoneGain2 = this.AddField(SIZE_FLOAT, Types.Float, "flexa.inputprocess.lines.1.zone.gain.gain");
                        this.ZoneGain3 = this.AddField(SIZE_FLOAT, Types.Float, "flexa.inputprocess.lines.2.zone.gain.gain");
                        this.ZoneGain4 = this.AddField(SIZE_FLOAT, Types.Float, "flexa.inputprocess.lines.3.zone.gain.gain");
                    }
                }

                /// <summary>
                /// Source GUID Settings
                /// </summary>
                public class SourceGUIDArea : MainBaseArea
                {
                    /// <summary>
                    /// Four UInt32 source identifiers, one per line. The key path ends in
                    /// activesourceid, so each value identifies the source currently selected for
                    /// that line's zone.
                    /// </summary>
                    public MainBaseArea SourceGUID1 { get; private set; }
                    public MainBaseArea SourceGUID2 { get; private set; }
                    public MainBaseArea SourceGUID3 { get; private set; }
                    public MainBaseArea SourceGUID4 { get; private set; }

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="parent"></param>
                    /// <param name="startAddress"></param>
                    /// <param name="endAddress"></param>
                    /// <param name="index"></param>
                    /// <param name="blockIndex"></param>
                    public SourceGUIDArea(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        this.SourceGUID1 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.0.zone.activesourceid");
                        this.SourceGUID2 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.1.zone.activesourceid");
                        this.SourceGUID3 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.2.zone.activesourceid");
                        this.SourceGUID4 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.3.zone.activesourceid");
                    }
                }

                /// <summary>
                /// Zone GUID Settings
                /// </summary>
                public class ZoneGUIDArea : MainBaseArea
                {
                    /// <summary>
                    /// Zone Guid values
                    /// </summary>
                    public MainBaseArea ZoneGUID1 { get; private set; }
                    /// <summary>
                    /// These are the remaining three zone-identifier slots; together with ZoneGUID1
                    /// they give one UInt32 per line.
                    /// </summary>
                    public MainBaseArea ZoneGUID2 { get; private set; }
                    public MainBaseArea ZoneGUID3 { get; private set; }
                    public MainBaseArea ZoneGUID4 { get; private set; }

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="parent"></param>
                    /// <param name="startAddress"></param>
                    /// <param name="endAddress"></param>
                    /// <param name="index"></param>
                    /// <param name="blockIndex"></param>
                    public ZoneGUIDArea(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        this.ZoneGUID1 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.0.zone.zoneid");
                        this.ZoneGUID2 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.1.zone.zoneid");
                        this.ZoneGUID3 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.2.zone.zoneid");
                        this.ZoneGUID4 = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines.3.zone.zoneid");
                    }
                }
            }

            /// <summary>
            /// EQ Settings
            /// </summary>
            public class ZoneEQArea : MainBaseArea
            {
                /// <summary>
                /// Source EQ Channels
                /// </summary>
                public SourceEQChannel_Area SourceEQChannel1 { get; private set; }
                /// <summary>
                /// The four source EQ channels each span 0x30 bytes, which holds two 24-byte biquad
                /// blocks.
                /// </summary>
                public SourceEQChannel_Area SourceEQChannel2 { get; private set; }
                public SourceEQChannel_Area SourceEQChannel3 { get; private set; }
                public SourceEQChannel_Area SourceEQChannel4 { get; private set; }

                /// <summary>
                /// Zone Eq Channels
                /// </summary>
                public ZoneEQChannel_Area ZoneEQChannel1 { get; private set; }
                /// <summary>
                /// The four zone EQ channels each span 0x60 bytes, which holds four 24-byte biquad
                /// blocks, twice the width of a source channel.
                /// </summary>
                public ZoneEQChannel_Area ZoneEQChannel2 { get; private set; }
                public ZoneEQChannel_Area ZoneEQChannel3 { get; private set; }
                public ZoneEQChannel_Area ZoneEQChannel4 { get; private set; }

                /// <summary>
                /// Constructor
                /// </summary>
                /// <param name="parent"></param>
                /// <param name="startAddress"></param>
                /// <param name="endAddress"></param>
                /// <param name="index"></param>
                /// <param name="blockIndex"></param>
                public ZoneEQArea(MainBaseArea parent, uint startAddress, uint endAddress,
                    int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The source channels tile 0xF100 to 0xF1C0 with no gap, each ending where the
                    // next begins: 0xF100, 0xF130, 0xF160, 0xF190, 0xF1C0. That gives four
                    // 0x30-byte channels. The first call omits the index argument, so it takes the
                    // default of 0, and the following calls pass 1, 2 and 3.
                    this.SourceEQChannel1 = this.AddField(new SourceEQChannel_Area(this, this.CalculateChildAddress(0xF100), this.CalculateChildAddress(0xF130)));
                    this.SourceEQChannel2 = this.AddField(new SourceEQChannel_Area(this, this.CalculateChildAddress(0xF130), this.CalculateChildAddress(0xF160), 1));
                    this.SourceEQChannel3 = this.AddField(new SourceEQChannel_Area(this, this.CalculateChildAddress(0xF160), this.CalculateChildAddress(0xF190), 2));
                    this.SourceEQChannel4 = this.AddField(new SourceEQChannel_Area(this, this.CalculateChildAddress(0xF190), this.CalculateChildAddress(0xF1C0), 3));
                    //Zone EQ Areas
                    this.ZoneEQChannel1 = this.AddField(new ZoneEQChannel_Area(this, this.CalculateChildAddress(0xF1C0), this.CalculateChildAddress(0xF220)));
                    // The zone channels continue straight on from 0xF1C0, where the source
                    // channels end, and run to 0xF340 in steps of 0x60. In total, 4 × 0x30 + 4 ×
                    // 0x60 = 0x240 bytes are laid out from 0xF100.
                    this.ZoneEQChannel2 = this.AddField(new ZoneEQChannel_Area(this, this.CalculateChildAddress(0xF220), this.CalculateChildAddress(0xF280), 1));
                    this.ZoneEQChannel3 = this.AddField(new ZoneEQChannel_Area(this, this.CalculateChildAddress(0xF280), this.CalculateChildAddress(0xF2E0), 2));
                    this.ZoneEQChannel4 = this.AddField(new ZoneEQChannel_Area(this, this.CalculateChildAddress(0xF2E0), this.CalculateChildAddress(0xF340), 3));
                }
                /// <summary>
                /// Source EQ Channel Area
                /// </summary>
                public class SourceEQChannel_Area : MainBaseArea
                {
                    /// <summary>
                    /// Two biquad filter blocks per source channel, each 24 bytes, filling the
                    /// channel's 0x30-byte span.
                    /// </summary>
                    public SourceEqChannelBiQuad_SettingsArea SourceEqChannelBiQuad1Settings { get; private set; }
                    public SourceEqChannelBiQuad_SettingsArea SourceEqChannelBiQuad2Settings { get; private set; }

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="parent"></param>
                    /// <param name="startAddress"></param>
                    /// <param name="endAddress"></param>
                    /// <param name="index"></param>
                    /// <param name="blockIndex"></param>
                    public SourceEQChannel_Area(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Every source channel passes the same constants, 0xF100 to 0xF118 and
                        // 0xF118 to 0xF130, whatever its own start address. Where each channel's
                        // filters actually land therefore depends on how CalculateChildAddress
                        // relates these constants to this area's own start. The second block
                        // passes index 1; the first takes the default of 0.
                        this.SourceEqChannelBiQuad1Settings = this.AddField(new SourceEqChannelBiQuad_SettingsArea(this, this.CalculateChildAddress(0xF100), this.CalculateChildAddress(0xF118)));
                        this.SourceEqChannelBiQuad2Settings = this.AddField(new SourceEqChannelBiQuad_SettingsArea(this, this.CalculateChildAddress(0xF118), this.CalculateChildAddress(0xF130), 1));
                    }

                    /// <summary>
                    /// Area biquad settings
                    /// </summary>
                    public class SourceEqChannelBiQuad_SettingsArea : MainBaseArea
                    {
                        /// <summary>
                        /// Biquad filter values
                        /// </summary>
                        public MainBaseArea Enabled { get; private set; }
                        /// <summary>
                        /// The six biquad parameters are Enabled, Type, Q, Slope, Frequency and
                        /// Gain. With four bytes each they make up the 24-byte block. Frequency is
                        /// stored as an integer, while Q, Slope and Gain are floats.
                        /// </summary>
                        public MainBaseArea Type { get; private set; }
                        public MainBaseArea Q { get; private set; }
                        public MainBaseArea Slope { get; private set; }
                        public MainBaseArea Frequency { get; private set; }
                        public MainBaseArea Gain { get; private set; }

                        /// <summary>
                        /// Constructor
                        /// </summary>
                        /// <param name="parent"></param>
                        /// <param name="startAddress"></param>
                        /// <param name="endAddress"></param>
                        /// <param name="index"></param>
                        /// <param name="blockIndex"></param>
                        public SourceEqChannelBiQuad_SettingsArea(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Each key embeds the parent channel's BlockIndex as the line number
                            // and this block's BlockIndex as the filter number, under layer 0 of
                            // the active-source EQ. For example, parent BlockIndex 2 and own
                            // BlockIndex 1 yield a key containing lines.2 and filters.1. If either
                            // BlockIndex is null, C# concatenation inserts nothing, leaving an
                            // empty segment between two dots. Enabled is a Bool given an explicit
                            // four-byte width rather than a single byte, which keeps the block at
                            // 6 × 4 = 24 bytes.
                            this.Enabled = this.AddField(4, MainBaseArea.Types.Bool, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + this.BlockIndex + ".enable");
                            this.Type = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + this.BlockIndex + ".type");
                            this.Q = this.AddField(SIZE_FLOAT, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + this.BlockIndex + ".q");
                            this.Slope = this.AddField(SIZE_FLOAT, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + this.BlockIndex + ".slope");
                            this.Frequency = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + this.BlockIndex + ".frequency");
                            this.Gain = this.AddField(SIZE_FLOAT, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + this.BlockIndex + ".gain");
                        }
                    }
                }
                /// <summary>
                /// Zone EQ Channel Area
                /// </summary>
                public class ZoneEQChannel_Area : MainBaseArea
                {
                    /// <summary>
                    /// Four biquad filter blocks per zone channel, filling the channel's 0x60-byte
                    /// span at 24 bytes each.
                    /// </summary>
                    public ZoneEqChannelBiQuad_SettingsArea ZoneEqChannelBiQuad1Settings { get; private set; }
                    public ZoneEqChannelBiQuad_SettingsArea ZoneEqChannelBiQuad2Settings { get; private set; }
                    public ZoneEqChannelBiQuad_SettingsArea ZoneEqChannelBiQuad3Settings { get; private set; }
                    public ZoneEqChannelBiQuad_SettingsArea ZoneEqChannelBiQuad4Settings { get; private set; }

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    /// <param name="parent"></param>
                    /// <param name="startAddress"></param>
                    /// <param name="endAddress"></param>
                    /// <param name="index"></param>
                    /// <param name="blockIndex"></param>
                    public ZoneEQChannel_Area(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // As with the source channels, every zone channel passes the same
                        // constants, stepping by 0x18 from 0xF1C0 to 0xF220. Each channel's
                        // placement therefore rests on how CalculateChildAddress relates these
                        // constants to this area's start. The index goes 0 (default), 1, 2, 3.
                        this.ZoneEqChannelBiQuad1Settings = this.AddField(new ZoneEqChannelBiQuad_SettingsArea(this, this.CalculateChildAddress(0xF1C0), this.CalculateChildAddress(0xF1D8)));
                        this.ZoneEqChannelBiQuad2Settings = this.AddField(new ZoneEqChannelBiQuad_SettingsArea(this, this.CalculateChildAddress(0xF1D8), this.CalculateChildAddress(0xF1F0), 1));
                        this.ZoneEqChannelBiQuad3Settings = this.AddField(new ZoneEqChannelBiQuad_SettingsArea(this, this.CalculateChildAddress(0xF1F0), this.CalculateChildAddress(0xF208), 2));
                        this.ZoneEqChannelBiQuad4Settings = this.AddField(new ZoneEqChannelBiQuad_SettingsArea(this, this.CalculateChildAddress(0xF208), this.CalculateChildAddress(0xF220), 3));
                    }

                    /// <summary>
                    /// Bequad settings Area
                    /// </summary>
                    public class ZoneEqChannelBiQuad_SettingsArea : MainBaseArea
                    {
                        /// <summary>
                        /// Biquad filter values
                        /// </summary>
                        public MainBaseArea Enabled { get; private set; }
                        /// <summary>
                        /// This block has the same six four-byte parameters and the same 24-byte
                        /// layout as the source biquad. Only the key prefix differs.
                        /// </summary>
                        public MainBaseArea Type { get; private set; }
                        public MainBaseArea Q { get; private set; }
                        public MainBaseArea Slope { get; private set; }
                        public MainBaseArea Frequency { get; private set; }
                        public MainBaseArea Gain { get; private set; }


                        /// <summary>
                        /// Constructor
                        /// </summary>
                        /// <param name="parent"></param>
                        /// <param name="startAddress"></param>
                        /// <param name="endAddress"></param>
                        /// <param name="index"></param>
                        /// <param name="blockIndex"></param>
                        public ZoneEqChannelBiQuad_SettingsArea(MainBaseArea parent, uint startAddress, uint endAddress,
                        int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The keys follow the source biquad pattern but sit under zone.eq
                            // rather than zone.activesourceeq. The line number comes from the
                            // parent's BlockIndex and the filter number from this block's
                            // BlockIndex, so a wrong BlockIndex on either level would bind values
                            // to another line's or filter's key.
                            this.Enabled = this.AddField(4, MainBaseArea.Types.Bool, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.eq.layers.0.filters." + this.BlockIndex + ".enable");
                            this.Type = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.eq.layers.0.filters." + this.BlockIndex + ".type");
                            this.Q = this.AddField(SIZE_FLOAT, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.eq.layers.0.filters." + this.BlockIndex + ".q");
                            this.Slope = this.AddField(SIZE_FLOAT, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.eq.layers.0.filters." + this.BlockIndex + ".slope");
                            this.Frequency = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.eq.layers.0.filters." + this.BlockIndex + ".frequency");
                            this.Gain = this.AddField(SIZE_FLOAT, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + this.Parent.BlockIndex + ".zone.eq.layers.0.filters." + this.BlockIndex + ".gain");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dante Settings
        /// </summary>
        public partial class DanteSettingsArea : MainBaseArea
        {
            /// <summary>
            /// General Settings Area
            /// </summary>
            public GeneralInfoArea GeneralInfo { get; private set; }

            /// <summary>
            /// Network Basic Settings Area
            /// </summary>
            public NetworkBasicArea NetworkBasic { get; private set; }

            /// <summary>
            /// Model ManuFacturer Info
            /// </summary>
            public ModelManufacturerInfoArea ModelManufacturerInfo { get; private set; }

            /// <summary>
            /// Audio Basic Settings Area
            /// </summary>
            public AudioBasicArea AudioBasic { get; private set; }

            /// <summary>
            /// Routing RXChannels Settings
            /// </summary>
            public RoutingRXChannelsSettingsArea RoutingRXChannelsSettings { get; private set; }

            /// <summary>
            /// Routing TXChannels Settings
            /// </summary>
            public RoutingTXChannelsSettingsArea RoutingTXChannelsSettings { get; private set; }

            /// <summary>
            /// Device Identity Settings
            /// </summary>
            public DeviceIdentityArea DeviceIdentity { get; private set; }

            /// <summary>
            /// Device SRate Settings
            /// </summary>
            public DeviceSRateArea DeviceSRate { get; private set; }

            /// <summary>
            /// Device AES67 Setting
            /// </summary>
            public DeviceAES67Area DeviceAES67 { get; private set; }

            /// <summary>
            /// Device Routing Performance Settings
            /// </summary>
            public DeviceRoutingPerformanceArea DeviceRoutingPerformance { get; private set; }

            /// <summary>
            /// Device Lock Unlock Settings
            /// </summary>
            public DeviceLockUnlockArea DeviceLockUnlock { get; private set; }

            /// <summary>
            /// Device Basic Clock Settings
            /// </summary>
            public DeviceBasicClockArea DeviceBasicClock { get; private set; }

            /// <summary>
            /// Device VLAN Settings
            /// </summary>
            public DeviceVLANArea DeviceVLAN { get; private set; }

            /// <summary>
            /// Device Switch Status
            /// </summary>
            public DeviceSwitchStatusArea DeviceSwitchStatus { get; private set; }

            /// <summary>
            /// Set Dante Network
            /// </summary>
            public SetDanteNetworkArea SetDanteNetwork { get; private set; }

            /// <summary>
            /// Set Dante Id
            /// </summary>
            public SetDanteIDArea SetDanteID { get; private set; }

            /// <summary>
            /// Set Dante Tx Label
            /// </summary>
            public SetDanteTxLabelArea SetDanteTxLabel { get; private set; }

            /// <summary>
            /// Dante Tapping
            /// </summary>
            public DanteTappingArea DanteTapping { get; private set; }

            /// <summary>
            /// Dante Reboot
            /// </summary>
            public DanteRebootArea DanteReboot { get; private set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="startAddress"></param>
            /// <param name="endAddress"></param>
            /// <param name="index"></param>
            /// <param name="blockIndex"></param>
            public DanteSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress,
                int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // The nineteen Dante sub-areas are placed mostly on 0x100 boundaries from 0x10000
                // up to 0x11200, with the set-style areas from 0x12000 onward packed more tightly.
                // GeneralInfo spans 0x74 bytes, which matches its fields exactly (see
                // GeneralInfoArea).
                this.GeneralInfo = this.AddField(new GeneralInfoArea(this, this.CalculateChildAddress(0x10000), this.CalculateChildAddress(0x10074)));
                this.NetworkBasic = this.AddField(new NetworkBasicArea(this, this.CalculateChildAddress(0x10100), this.CalculateChildAddress(0x10134)));
                this.ModelManufacturerInfo = this.AddField(new ModelManufacturerInfoArea(this, this.CalculateChildAddress(0x10200), this.CalculateChildAddress(0x10268)));
                this.AudioBasic = this.AddField(new AudioBasicArea(this, this.CalculateChildAddress(0x10300), this.CalculateChildAddress(0x10324)));
                // The routing ranges are the widest: the RX range runs 0x10400 to 0x106A0 (0x2A0 =
                // 672 bytes) and the TX range 0x10800 to 0x10980 (0x180 = 384 bytes).
                this.RoutingRXChannelsSettings = this.AddField(new RoutingRXChannelsSettingsArea(this, this.CalculateChildAddress(0x10400), this.CalculateChildAddress(0x106A0)));
                this.RoutingTXChannelsSettings = this.AddField(new RoutingTXChannelsSettingsArea(this, this.CalculateChildAddress(0x10800), this.CalculateChildAddress(0x10980)));
                // The DeviceIdentity range has an odd width, 0xA5 = 165 bytes, so the fields
                // inside it are not all multiples of four bytes.
                this.DeviceIdentity = this.AddField(new DeviceIdentityArea(this, this.CalculateChildAddress(0x10A00), this.CalculateChildAddress(0x10AA5)));
                // These five areas, DeviceSRate through DeviceBasicClock, are given a start equal
                // to their end, so each is constructed with a zero-width range. Any fields they
                // register are not covered by the range given here.
                this.DeviceSRate = this.AddField(new DeviceSRateArea(this, this.CalculateChildAddress(0x10B00), this.CalculateChildAddress(0x10B00)));
                this.DeviceAES67 = this.AddField(new DeviceAES67Area(this, this.CalculateChildAddress(0x10C00), this.CalculateChildAddress(0x10C00)));
                this.DeviceRoutingPerformance = this.AddField(new DeviceRoutingPerformanceArea(this, this.CalculateChildAddress(0x10D00), this.CalculateChildAddress(0x10D00)));
                this.DeviceLockUnlock = this.AddField(new DeviceLockUnlockArea(this, this.CalculateChildAddress(0x10E00), this.CalculateChildAddress(0x10E00)));
                this.DeviceBasicClock = this.AddField(new DeviceBasicClockArea(this, this.CalculateChildAddress(0x10F00), this.CalculateChildAddress(0x10F00)));
                this.DeviceVLAN = this.AddField(new DeviceVLANArea(this, this.CalculateChildAddress(0x11000), this.CalculateChildAddress(0x110F8)));
                this.DeviceSwitchStatus = this.AddField(new DeviceSwitchStatusArea(this, this.CalculateChildAddress(0x11200), this.CalculateChildAddress(0x1122C)));
                // SetDanteID ends at 0x12030, exactly where SetDanteTxLabel begins, so these two
                // ranges touch with no gap. Resizing either would make them overlap or leave a
                // hole.
                this.SetDanteNetwork = this.AddField(new SetDanteNetworkArea(this, this.CalculateChildAddress(0x12000), this.CalculateChildAddress(0x1200C)));
                this.SetDanteID = this.AddField(new SetDanteIDArea(this, this.CalculateChildAddress(0x12010), this.CalculateChildAddress(0x12030)));
                this.SetDanteTxLabel = this.AddField(new SetDanteTxLabelArea(this, this.CalculateChildAddress(0x12030), this.CalculateChildAddress(0x12052)));
                this.DanteTapping = this.AddField(new DanteTappingArea(this, this.CalculateChildAddress(0x12060), this.CalculateChildAddress(0x120A2)));
                // DanteReboot spans a single byte, 0x120B0 to 0x120B1.
                this.DanteReboot = this.AddField(new DanteRebootArea(this, this.CalculateChildAddress(0x120B0), this.CalculateChildAddress(0x120B1)));
            }

            /// <summary>
            /// Common base for Dante areas that start with a read-tracking header. Derived
            /// constructors run only after this constructor has finished, so these four fields are
            /// always registered before any field a subclass adds, and they occupy the first 16
            /// bytes of each such area.
            /// </summary>
            public class BasebasicElementArea : MainBaseArea
            {
                public MainBaseArea TimeOfLastRead { get; private set; }
                public MainBaseArea TimeOfPrevRead { get; private set; }
                public MainBaseArea TimeOfLastChange { get; private set; }
                public MainBaseArea DataIsValid { get; private set; }

                /// <summary>
                /// The constructor forwards the address range and indices to the base unchanged,
                /// then registers the header fields. None of these fields carries a key, unlike the
                /// zone fields.
                /// </summary>
                public BasebasicElementArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The header is four UInt32 values: time of last read, time of previous read,
                    // time of last change, and a data-valid word. That is 4 × 4 = 16 bytes.
                    this.TimeOfLastRead = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.TimeOfPrevRead = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.TimeOfLastChange = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.DataIsValid = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                }
            }

            /// <summary>
            /// General information block; its 16-byte header comes from BasebasicElementArea.
            /// </summary>
            public class GeneralInfoArea : BasebasicElementArea
            {
                public MainBaseArea ModuleIDString { get; private set; }
                public MainBaseArea ModelID { get; private set; }
                public MainBaseArea SoftwareVersion { get; private set; }
                public MainBaseArea SoftwareBuild { get; private set; }
                public MainBaseArea FirmwareVersion { get; private set; }
                public MainBaseArea FirmwareBuild { get; private set; }
                public MainBaseArea BootLoaderVersion { get; private set; }
                public MainBaseArea BootLoaderBuild { get; private set; }
                public MainBaseArea ApiVersion { get; private set; }
                public MainBaseArea CapFlags { get; private set; }
                public MainBaseArea StatusFlags { get; private set; }

                /// <summary>
                /// By the time this body runs, the base constructor has already added the 16-byte
                /// header, so the fields below follow it.
                /// </summary>
                public GeneralInfoArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Two 32-byte strings are followed by nine UInt32 values. That gives 16
                    // (header) + 32 + 32 + 9 × 4 = 116 = 0x74 bytes, exactly the 0x10000 to
                    // 0x10074 range given by DanteSettingsArea. Adding or resizing a field here
                    // without widening that range would overrun it.
                    this.ModuleIDString = this.AddField(32, MainBaseArea.Types.String);
                    this.ModelID = this.AddField(32, MainBaseArea.Types.String);
                    this.SoftwareVersion = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.SoftwareBuild = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.FirmwareVersion = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.FirmwareBuild = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.BootLoaderVersion = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.BootLoaderBuild = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.ApiVersion = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.CapFlags = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.StatusFlags = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                }
            }

            /// <summary>
            /// Network block; its 16-byte header comes from BasebasicElementArea.
            /// </summary>
            public class NetworkBasicArea : BasebasicElementArea
            {
                public MainBaseArea NumberOfInterfaces { get; private set; }
                public MainBaseArea SpareFields { get; private set; }
                public MainBaseArea MACAddress { get; private set; }
                public MainBaseArea Flags { get; private set; }
                public MainBaseArea Mode { get; private set; }
                public MainBaseArea SpareFields2 { get; private set; }
                public MainBaseArea Speed { get; private set; }
                public MainBaseArea NumberOfAddresses { get; private set; }
                public MainBaseArea Family { get; private set; }
                public MainBaseArea IPAddress { get; private set; }
                public MainBaseArea NetMask { get; private set; }
                public MainBaseArea Gateway { get; private set; }

                /// <summary>
                /// The body adds the network fields after the inherited header. The layout mixes
                /// two-, four- and six-byte fields in a fixed order, so the order of these calls
                /// sets each field's offset.
                /// </summary>
                public NetworkBasicArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Summing the sizes gives 2 + 2 + 6 + 2 + 2 + 2 + 4 + 2 + 2 + 4 + 4 + 4 = 36
                    // bytes. Plus the 16-byte header that is 52 = 0x34, exactly the 0x10100 to
                    // 0x10134 range. The two spare fields hold their place in the layout so the
                    // fields after them keep their offsets.
                    this.NumberOfInterfaces = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    this.SpareFields = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    // The MAC address is a six-byte PhysicalAddress, matching the length of an
                    // Ethernet hardware address. It is the only field in this block whose width is
                    // not a multiple of two, apart from the packing around it, and it starts at
                    // header offset 16 + 4 = 20.
                    this.MACAddress = this.AddField(6, MainBaseArea.Types.PhysicalAddress);
                    this.Flags = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    this.Mode = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    this.SpareFields2 = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    this.Speed = this.AddField(SIZE_UINT32, MainBaseArea.Types.UInt32);
                    this.NumberOfAddresses = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    this.Family = this.AddField(SIZE_UINT16, MainBaseArea.Types.UInt16);
                    // The IP address, netmask and gateway are each four bytes typed as IPAddress,
                    // the width of one IPv4 address each. They end the block at offset 52.
                    this.IPAddress = this.AddField(SIZE_UINT32, MainBaseArea.Types.IPAddress);
                    this.NetMask = this.AddField(SIZE_UINT32, MainBaseArea.Types.IPAddress);
                    this.Gateway = this.AddField(SIZE_UINT32, MainBaseArea.Types.IPAddress);
                }
            }

            public partial class ModelManufacturerInfoArea : BasebasicElementArea
            {
                /// <summary>
                /// Manufacturer and model identity fields placed after the inherited 16-byte
                /// header. DanteSettingsArea gives this area the range 0x10200 to 0x10268, which is
                /// 0x68 = 104 bytes.
                /// </summary>
                public MainBaseArea ManufacturerID { get; private set; }
                public MainBaseArea ModelID { get; private set; }
                public MainBaseArea SoftwareVersion { get; private set; }
                public MainBaseArea SoftwareBuild { get; private set; }
                public MainBaseArea FirmwareVersion { get; private set; }
            }
        }
    }
}
