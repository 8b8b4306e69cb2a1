/*
 * Describes part of a device memory map as nested area objects: per-line source and zone
 * identifiers and sub-zone gains, banks of source and zone EQ biquad filters, and a block of Dante
 * and AoIP settings. Each area's constructor builds its children in address order and stores each
 * one in a property that only the class can set. A child is either a scalar field made with
 * AddField(size, type, key) or a nested area whose bounds come from CalculateChildAddress. The
 * dotted key of each scalar field ties it to a settings path that carries line and filter numbers.
 * AddSpace calls account for unmapped bytes, so the next child begins at its stated address.
 */
using System;
using System.Numerics;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {

        public partial class ZoneBlockArea : MemoryAreaDetailed
        {
            public partial class ZoneCommonSettingsArea : MemoryAreaDetailed
            {
                public partial class SourceGUIDArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Handle to the fourth line's active source identifier. The constructor below
                    /// assigns it together with the first three.
                    /// </summary>
                    public MemoryAreaDetailed SourceGUID4 { get; private set; }

                    /// <summary>
                    /// Adds four 4-byte Int fields, one for each line from 0 to 3. The fields carry
                    /// sizes but no offsets, so the order of these calls is their order in the
                    /// area, and together they take 16 bytes.
                    /// </summary>
                    public SourceGUIDArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        // Line numbers in the keys are zero-based while property numbers are
                        // one-based, so SourceGUID1 maps to lines.0 and SourceGUID4 to lines.3.
                        SourceGUID1 = AddField(4, Types.Int, "flexa.inputprocess.lines.0.zone.activesourceid");
                        SourceGUID2 = AddField(4, Types.Int, "flexa.inputprocess.lines.1.zone.activesourceid");
                        SourceGUID3 = AddField(4, Types.Int, "flexa.inputprocess.lines.2.zone.activesourceid");
                        SourceGUID4 = AddField(4, Types.Int, "flexa.inputprocess.lines.3.zone.activesourceid");
                    }
                }

                /// <summary>
                /// Same four-field, 16-byte shape as the source identifier area, but each Int sits
                /// under the zone id path of its line instead of the active source id path.
                /// </summary>
                public class ZoneGUIDArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed ZoneGUID1 { get; private set; }
                    public MemoryAreaDetailed ZoneGUID2 { get; private set; }
                    public MemoryAreaDetailed ZoneGUID3 { get; private set; }
                    public MemoryAreaDetailed ZoneGUID4 { get; private set; }

                    public ZoneGUIDArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Reordering these four calls would move each line's zone id to a
                        // different 4-byte slot, because position follows call order.
                        ZoneGUID1 = AddField(4, Types.Int, "flexa.inputprocess.lines.0.zone.zoneid");
                        ZoneGUID2 = AddField(4, Types.Int, "flexa.inputprocess.lines.1.zone.zoneid");
                        ZoneGUID3 = AddField(4, Types.Int, "flexa.inputprocess.lines.2.zone.zoneid");
                        ZoneGUID4 = AddField(4, Types.Int, "flexa.inputprocess.lines.3.zone.zoneid");
                    }
                }

                public class SubZoneGainArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed SubZoneGain1 { get; private set; }
                    public MemoryAreaDetailed SubZoneGain2 { get; private set; }
                    public MemoryAreaDetailed SubZoneGain3 { get; private set; }
                    public MemoryAreaDetailed SubZoneGain4 { get; private set; }

                    public SubZoneGainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The key ends in gain.gain and is used as written, so any lookup by key
                        // must match the full string.
                        SubZoneGain1 = AddField(4, Types.Float, "flexa.inputprocess.lines.0.zone.subzone.gain.gain");
                        SubZoneGain2 = AddField(4, Types.Float, "flexa.inputprocess.lines.1.zone.subzone.gain.gain");
                        SubZoneGain3 = AddField(4, Types.Float, "flexa.inputprocess.lines.2.zone.subzone.gain.gain");
                        SubZoneGain4 = AddField(4, Types.Float, "flexa.inputprocess.lines.3.zone.subzone.gain.gain");
                    }

                }
            }

            /// <summary>
            /// Lays out eight EQ channel areas back to back. Four source EQ channels of 0x30 bytes
            /// each run from 0xF100 to 0xF1C0, then four zone EQ channels of 0x60 bytes each run
            /// from 0xF1C0 to 0xF340.
            /// </summary>
            public class ZoneEQArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Source channels 1 to 4 are created with index 0 to 3, and the zone channels
                /// below follow the same numbering.
                /// </summary>
                public SourceEQChannel_Area SourceEQChannel1 { get; private set; }
                public SourceEQChannel_Area SourceEQChannel2 { get; private set; }
                public SourceEQChannel_Area SourceEQChannel3 { get; private set; }
                public SourceEQChannel_Area SourceEQChannel4 { get; private set; }
                public ZoneEQChannel_Area ZoneEQChannel1 { get; private set; }
                public ZoneEQChannel_Area ZoneEQChannel2 { get; private set; }
                public ZoneEQChannel_Area ZoneEQChannel3 { get; private set; }
                public ZoneEQChannel_Area ZoneEQChannel4 { get; private set; }

                /// <summary>
                /// Each channel starts where the previous one ends. For example, source channel 2
                /// spans 0xF130 to 0xF160, which is 0x30 bytes, the room for two 0x18-byte biquad
                /// blocks. Changing one bound means shifting every later one.
                /// </summary>
                public ZoneEQArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                { 
                    // Each channel gets this area as its parent and gets its index. The biquad
                    // blocks built inside a channel read Parent.BlockIndex, which is the
                    // channel's, as the line number in their keys.
                    SourceEQChannel1 = base.AddField(new SourceEQChannel_Area(
                        parent: this, 
                        startAddress: CalculateChildAddress(0xF100), 
                        endAddress: CalculateChildAddress(0xF130), 
                        index: 0));
                    SourceEQChannel2 = AddField(new SourceEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF130),
                        endAddress: CalculateChildAddress(0xF160),
                        index: 1));
                    SourceEQChannel3 = AddField(new SourceEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF160),
                        endAddress: CalculateChildAddress(0xF190),
                        index: 2));
                    SourceEQChannel4 = AddField(new SourceEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF190),
                        endAddress: CalculateChildAddress(0xF1C0),
                        index: 3));
                    // Zone channels are twice as wide as source channels because each holds four
                    // biquad blocks of 0x18 bytes: 0xF1C0 + 0x60 = 0xF220.
                    ZoneEQChannel1 = AddField(new ZoneEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF1C0),
                        endAddress: CalculateChildAddress(0xF220),
                        index: 0));
                    ZoneEQChannel2 = AddField(new ZoneEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF220),
                        endAddress: CalculateChildAddress(0xF280),
                        index: 1));
                    ZoneEQChannel3 = AddField(new ZoneEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF280),
                        endAddress: CalculateChildAddress(0xF2E0),
                        index: 2));
                    // The last zone channel ends at 0xF340, which closes the EQ layout built by
                    // this constructor.
                    ZoneEQChannel4 = AddField(new ZoneEQChannel_Area(
                        parent: this,
                        startAddress: CalculateChildAddress(0xF2E0),
                        endAddress: CalculateChildAddress(0xF340),
                        index: 3));


                }

                /// <summary>
                /// One source EQ channel holding two biquad filter blocks of 0x18 bytes each, 0x30
                /// bytes in all.
                /// </summary>
                public class SourceEQChannel_Area : MemoryAreaDetailed
                {
                    public SourceEqChannel__BiQuad_SettingsArea SourceEqChannelBiQuad1Settings { get; private set; }
                    public SourceEqChannel__BiQuad_SettingsArea SourceEqChannelBiQuad2Settings { get; private set; }

                    public SourceEQChannel_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                     {
                        // The bounds given here are the first source channel's, 0xF100 to 0xF130,
                        // in every instance. Only the index passed when the channel was created
                        // tells the four instances apart.
                        SourceEqChannelBiQuad1Settings = base.AddField(new SourceEqChannel__BiQuad_SettingsArea(
                            parent: this, 
                            startAddress: CalculateChildAddress(0xF100), 
                            endAddress: CalculateChildAddress(0xF118), 
                            index: 0));
                        // The second filter follows the first directly. 0xF118 - 0xF100 = 0x18,
                        // the 24 bytes of six 4-byte fields.
                        SourceEqChannelBiQuad2Settings = base.AddField(new SourceEqChannel__BiQuad_SettingsArea(
                            parent: this,
                            startAddress: CalculateChildAddress(0xF118),
                            endAddress: CalculateChildAddress(0xF130),
                            index: 1));
                    }

                    /// <summary>
                    /// One biquad filter as six 4-byte fields in the order enable, type, q, slope,
                    /// frequency, gain. Six fields of 4 bytes give 24 bytes, which matches the 0x18
                    /// span the channel assigns.
                    /// </summary>
                    public class SourceEqChannel__BiQuad_SettingsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enabled { get; private set; }
                        public MemoryAreaDetailed Type { get; private set; }
                        public MemoryAreaDetailed Q { get; private set; }
                        public MemoryAreaDetailed Slope { get; private set; }
                        public MemoryAreaDetailed Frequency { get; private set; }
                        public MemoryAreaDetailed Gain { get; private set; }

                        public SourceEqChannel__BiQuad_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                        {
                            // Each key carries two numbers: Parent.BlockIndex from the owning
                            // channel as the line and this area's own BlockIndex as the filter,
                            // under activesourceeq at layer 0. The keys are built once here, so
                            // both values must already be set when this constructor runs.
                            Enabled = AddField(4, Types.Bool, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + base.BlockIndex + ".enable");
                            Type = AddField(4, Types.Int, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + base.BlockIndex + ".type");
                            Q = AddField(4, Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + base.BlockIndex + ".q");
                            Slope = AddField(4, Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + base.BlockIndex + ".slope");
                            // Frequency is an Int while Q, Slope and Gain are Float, so each field
                            // has to be decoded with its own declared type.
                            Frequency = AddField(4, Types.Int, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + base.BlockIndex + ".frequency");
                            Gain = AddField(4, Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.activesourceeq.layers.0.filters." + base.BlockIndex + ".gain");
                        }
                    }
                }

                /// <summary>
                /// One zone EQ channel with four biquad blocks of 0x18 bytes, 0x60 bytes in all.
                /// </summary>
                public class ZoneEQChannel_Area : MemoryAreaDetailed
                {
                    public ZoneEqChannel__BiQuad_SettingsArea ZoneEqChannelBiQuad1Settings { get; private set; }
                    public ZoneEqChannel__BiQuad_SettingsArea ZoneEqChannelBiQuad2Settings { get; private set; }
                    public ZoneEqChannel__BiQuad_SettingsArea ZoneEqChannelBiQuad3Settings { get; private set; }
                    public ZoneEqChannel__BiQuad_SettingsArea ZoneEqChannelBiQuad4Settings { get; private set; }

                    public ZoneEQChannel_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        // The same fixed bounds, the first zone channel's 0xF1C0 to 0xF220, are
                        // used in every instance. They are split into four 0x18 steps starting at
                        // 0xF1C0, 0xF1D8, 0xF1F0 and 0xF208.
                        ZoneEqChannelBiQuad1Settings = base.AddField(new ZoneEqChannel__BiQuad_SettingsArea(
                            parent: this, 
                            startAddress: CalculateChildAddress(0xF1C0), 
                            endAddress: CalculateChildAddress(0xF1D8), 
                            index: 0));
                        ZoneEqChannelBiQuad2Settings = base.AddField(new ZoneEqChannel__BiQuad_SettingsArea(
                            parent: this,
                            startAddress: CalculateChildAddress(0xF1D8),
                            endAddress: CalculateChildAddress(0xF1F0),
                            index: 1));
                        ZoneEqChannelBiQuad3Settings = base.AddField(new ZoneEqChannel__BiQuad_SettingsArea(
                            parent: this,
                            startAddress: CalculateChildAddress(0xF1F0),
                            endAddress: CalculateChildAddress(0xF208),
                            index: 2));
                        ZoneEqChannelBiQuad4Settings = base.AddField(new ZoneEqChannel__BiQuad_SettingsArea(
                            parent: this,
                            startAddress: CalculateChildAddress(0xF208),
                            endAddress: CalculateChildAddress(0xF220),
                            index: 3));
                    }

                    /// <summary>
                    /// Field layout matches the source biquad block. The key path differs, using
                    /// zone.eq instead of zone.activesourceeq, so the two filter banks produce
                    /// distinct keys.
                    /// </summary>
                    public class ZoneEqChannel__BiQuad_SettingsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enabled { get; private set; }
                        public MemoryAreaDetailed Type { get; private set; }
                        public MemoryAreaDetailed Q { get; private set; }
                        public MemoryAreaDetailed Slope { get; private set; }
                        public MemoryAreaDetailed Frequency { get; private set; }
                        public MemoryAreaDetailed Gain { get; private set; }

                        public ZoneEqChannel__BiQuad_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) 
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                        {
                            // If the channel's BlockIndex is 1 and this area's is 2, the key reads
                            // flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.enable. All
                            // six keys share that prefix and differ only in the last segment.
                            Enabled = AddField(4, Types.Bool, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.eq.layers.0.filters." + base.BlockIndex + ".enable");
                            Type = AddField(4, Types.Int, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.eq.layers.0.filters." + base.BlockIndex + ".type");
                            Q = AddField(4, Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.eq.layers.0.filters." + base.BlockIndex + ".q");
                            Slope = AddField(4, Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.eq.layers.0.filters." + base.BlockIndex + ".slope");
                            Frequency = AddField(4, Types.Int, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.eq.layers.0.filters." + base.BlockIndex + ".frequency");
                            Gain = AddField(4, Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".zone.eq.layers.0.filters." + base.BlockIndex + ".gain");
                        }
                    }
                }
            }
        }

        public partial class DanteSettingsArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Twenty-six child areas, each assigned once in the constructor below in ascending
            /// address order.
            /// </summary>
            public GeneralInfoArea GeneralInfo { get; private set; }
            public NetworkBasicArea NetworkBasic { get; private set; }
            public ModelManufacturerInfoArea ModelManufacturerInfo { get; private set; }
            public AudioBasicArea AudioBasic { get; private set; }
            public RoutingRXChannelsSettingsArea RoutingRXChannelsSettings { get; private set; }
            public RoutingTXChannelsSettingsArea RoutingTXChannelsSettings { get; private set; }
            public DeviceIdentityArea DeviceIdentity { get; private set; }
            public DeviceSampleRateArea DeviceSampleRate { get; private set; }
            public DeviceAES67Area DeviceAES67 { get; private set; }
            public DeviceRoutingPerformanceArea DeviceRoutingPerformance { get; private set; }
            public DevicePTPInfoArea DevicePTPInfo { get; private set; }
            public DeviceVLANArea DeviceVLAN { get; private set; }
            public DeviceSwitchStatusArea DeviceSwitchStatus { get; private set; }
            public RoutingRXRawChannelsSettingsArea RoutingRXRawChannelsSettings { get; private set; }
            public SetDanteNetworkArea SetDanteNetwork { get; private set; }
            public SetDanteIDArea SetDanteID { get; private set; }
            public SetDanteTxLabelArea SetDanteTxLabel { get; private set; }
            public DanteTappingArea DanteTapping { get; private set; }
            public DanteRebootArea DanteReboot { get; private set; }
            public DanteSetLatencyArea DanteSetLatency { get; private set; }
            public DanteSetAes67Area DanteSetAes67 { get; private set; }
            public DanteSetVlanConfigArea DanteSetVlanConfig { get; private set; }
            public AoIPRawTappingArea AoIPRawTapping { get; private set; }
            public AoIPSetPtpDomainArea AoIPSetPtpDomain { get; private set; }
            public AoIPSetPtpPriority1Area AoIPSetPtpPriority1 { get; private set; }
            public AoIPSetPtpPriority2Area AoIPSetPtpPriority2 { get; private set; }

            /// <summary>
            /// Builds the children in ascending address order and, between them, calls AddSpace
            /// with the exact size of each unmapped gap, so the running layout reaches the next
            /// child's start address. Inserting, resizing or moving a child means recomputing the
            /// neighbouring AddSpace sizes.
            /// </summary>
            public DanteSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // GeneralInfo is 0x74 bytes long, and the following 0x8C gap brings the layout to
                // 0x10100, because 0x74 + 0x8C = 0x100.
                GeneralInfo = AddField(new GeneralInfoArea(this,
                    startAddress: CalculateChildAddress(0x10000),
                    endAddress: CalculateChildAddress(0x10074)));
                AddSpace(0x8C);

                // 0x10134 + 0xCC = 0x10200, where ModelManufacturerInfo starts.
                NetworkBasic = AddField(new NetworkBasicArea(this,
                    startAddress: CalculateChildAddress(0x10100),
                    endAddress: CalculateChildAddress(0x10134)));
                AddSpace(0xCC);

                // 0x10268 + 0x98 = 0x10300, where AudioBasic starts.
                ModelManufacturerInfo = AddField(new ModelManufacturerInfoArea(this,
                    startAddress: CalculateChildAddress(0x10200),
                    endAddress: CalculateChildAddress(0x10268)));
                AddSpace(0x98);

                AudioBasic = AddField(new AudioBasicArea(this,
                    startAddress: CalculateChildAddress(0x10300),
                    endAddress: CalculateChildAddress(0x10324)));
                AddSpace(0xdc);

                // Receive routing is the largest child here at 0x2A0 bytes. Together with the
                // 0x160 gap it fills 0x10400 to 0x10800.
                RoutingRXChannelsSettings = AddField(new RoutingRXChannelsSettingsArea(this,
                    startAddress: CalculateChildAddress(0x10400),
                    endAddress: CalculateChildAddress(0x106a0)));
                AddSpace(0x160);

                // Transmit routing spans 0x180 bytes, and 0x80 of padding takes the layout to
                // 0x10a00.
                RoutingTXChannelsSettings = AddField(new RoutingTXChannelsSettingsArea(this,
                    startAddress: CalculateChildAddress(0x10800),
                    endAddress: CalculateChildAddress(0x10980)));
                AddSpace(0x80);

                // DeviceIdentity ends on an odd address, 0x10aa5, so its gap is 0x5B to reach
                // 0x10b00.
                DeviceIdentity = AddField(new DeviceIdentityArea(this,
                    startAddress: CalculateChildAddress(0x10a00),
                    endAddress: CalculateChildAddress(0x10aa5)));
                AddSpace(0x5b);

                DeviceSampleRate = AddField(new DeviceSampleRateArea(this,
                    startAddress: CalculateChildAddress(0x10b00),
                    endAddress: CalculateChildAddress(0x10b2c)));
                AddSpace(0xd4);

                // DeviceAES67 is only 0x13 bytes, so 0xED bytes pad it to 0x10d00.
                DeviceAES67 = AddField(new DeviceAES67Area(this,
                    startAddress: CalculateChildAddress(0x10c00),
                    endAddress: CalculateChildAddress(0x10c13)));
                AddSpace(0xed);

                DeviceRoutingPerformance = AddField(new DeviceRoutingPerformanceArea(this,
                    startAddress: CalculateChildAddress(0x10d00),
                    endAddress: CalculateChildAddress(0x10d1c)));
                // Three consecutive gaps of 0xE4, 0x100 and 0x80 add up to 0x264. They cover
                // 0x10d1c to 0x10f80, passing 0x10e00 and 0x10f00, with no child in between.
                AddSpace(0xe4);
                AddSpace(0x100);
                AddSpace(0x80);

                DevicePTPInfo = AddField(new DevicePTPInfoArea(this,
                    startAddress: CalculateChildAddress(0x10f80),
                    endAddress: CalculateChildAddress(0x10f93)));
                AddSpace(0x6d);

                // DeviceVLAN spans 0xF8 bytes, and 0xF8 + 0x108 = 0x200 brings the layout to
                // 0x11200.
                DeviceVLAN = AddField(new DeviceVLANArea(this,
                    startAddress: CalculateChildAddress(0x11000),
                    endAddress: CalculateChildAddress(0x110F8)));
                AddSpace(0x108);

                DeviceSwitchStatus = AddField(new DeviceSwitchStatusArea(this,
                    startAddress: CalculateChildAddress(0x11200),
                    endAddress: CalculateChildAddress(0x1122c)));
                AddSpace(0xd4);

                // The raw receive routing block spans 0x200 bytes. The 0xB00 gap then carries the
                // layout from 0x11500 to 0x12000.
                RoutingRXRawChannelsSettings = AddField(new RoutingRXRawChannelsSettingsArea(this,
                    startAddress: CalculateChildAddress(0x11300),
                    endAddress: CalculateChildAddress(0x11500)));
                AddSpace(0xb00);

                // From 0x12000 on, children start on 0x10 boundaries. SetDanteNetwork's 0x0C bytes
                // plus 0x04 of padding reach 0x12010.
                SetDanteNetwork = AddField(new SetDanteNetworkArea(this, 
                    startAddress: CalculateChildAddress(0x12000),
                    endAddress: CalculateChildAddress(0x1200c)));
                AddSpace(0x04);

                // SetDanteID ends exactly where SetDanteTxLabel starts, at 0x12030, so no AddSpace
                // sits between them.
                SetDanteID = AddField(new SetDanteIDArea(this,
                    startAddress: CalculateChildAddress(0x12010),
                    endAddress: CalculateChildAddress(0x12030)));

                SetDanteTxLabel= AddField(new SetDanteTxLabelArea(this,
                    startAddress: CalculateChildAddress(0x12030),
                    endAddress: CalculateChildAddress(0x12052)));
                AddSpace(0x0E);

                DanteTapping = AddField(new DanteTappingArea(this,
                    startAddress: CalculateChildAddress(0x12060),
                    endAddress: CalculateChildAddress(0x120A2)));
                AddSpace(0x0E);

                // One-byte areas such as DanteReboot, spanning 0x120B0 to 0x120B1, are followed by
                // 0x0F of padding to the next 0x10 boundary. DanteSetAes67 and DanteSetVlanConfig
                // repeat this pattern.
                DanteReboot = AddField(new DanteRebootArea(this,
                    startAddress: CalculateChildAddress(0x120B0),
                    endAddress: CalculateChildAddress(0x120B1)));
                AddSpace(0x0F);

                // DanteSetLatency is 4 bytes, so its padding is 0x0C rather than 0x0F.
                DanteSetLatency = AddField(new DanteSetLatencyArea(this,
                    startAddress: CalculateChildAddress(0x120C0),
                    endAddress: CalculateChildAddress(0x120C4)));
                AddSpace(0x0C);

                DanteSetAes67 = AddField(new DanteSetAes67Area(this,
                    startAddress: CalculateChildAddress(0x120D0),
                    endAddress: CalculateChildAddress(0x120D1)));
                AddSpace(0x0F);

                DanteSetVlanConfig = AddField(new DanteSetVlanConfigArea(this,
                    startAddress: CalculateChildAddress(0x120E0),
                    endAddress: CalculateChildAddress(0x120E1)));
                AddSpace(0x0F);

                AoIPRawTapping = AddField(new AoIPRawTappingArea(this,
                    startAddress: CalculateChildAddress(0x120f0),
                    endAddress: CalculateChildAddress(0x12126)));

                AoIPSetPtpDomain = AddField(new AoIPSetPtpDomainArea(this,
                    startAddress: CalculateChildAddress(0x12100),
                    endAddress: CalculateChildAddress(0x12101)));
                
                // After the one-byte PTP domain area, 0x0F bytes pad the layout to 0x12110 for the
                // first priority area. The same 1 + 0x0F pattern leads to 0x12120.
                AddSpace(0x0F);
 
                AoIPSetPtpPriority1 = AddField(new AoIPSetPtpPriority1Area(this,
                    startAddress: CalculateChildAddress(0x12110),
                    endAddress: CalculateChildAddress(0x12111)));

                AddSpace(0x0F);
 
                // The last child ends at 0x12121, and no AddSpace follows it.
                AoIPSetPtpPriority2 = AddField(new AoIPSetPtpPriority2Area(this,
                    startAddress: CalculateChildAddress(0x12120),
                    endAddress: CalculateChildAddress(0x12121)));
             
            }

            public partial class BasebasicElementArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Private setters mean only code inside this class can assign these four handles.
                /// </summary>
                public MemoryAreaDetailed TimeOfLastRead { get; private set; }
                public MemoryAreaDetailed TimeOfPrevRead { get; private set; }
                public MemoryAreaDetailed TimeOfLastChange { get; private set; }
                public MemoryAreaDetailed DataIsValid { get; private set; }
            }
        }
    }
}
