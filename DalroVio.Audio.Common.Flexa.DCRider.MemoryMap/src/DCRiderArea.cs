/*
 * Describes a device register map as a tree of MemoryAreaDetailed nodes, built entirely in
 * constructors. The root constructor spans the full 32-bit range and adds top-level areas in
 * ascending address order, with AddSpace gaps between them. Each nested area's constructor does
 * the same for its own children, passing itself as parent and giving both ends through
 * CalculateChildAddress. Leaf fields are declared by byte width, data type and often a parameter
 * key built from BlockIndex values reached through Parent chains. Repeated blocks such as inputs,
 * outputs, RX channels and locking entries reuse one class per kind, told apart only by addresses
 * and index arguments.
 */
using System;
using System.Text;

namespace DalroVio.Audio.Common.Flexa.DCRider.MemoryMap
{
    /// <summary>
    /// Root of the map. It derives from MemoryAreaMain rather than MemoryAreaDetailed, and it is
    /// the only area here built without a parent argument. Every nested area receives this
    /// instance, or one of its descendants, as its parent. Because every Parent chain used for key
    /// building ends here or below, the depth of each Parent.Parent... walk depends on the exact
    /// nesting set up in these constructors.
    /// </summary>
    public class DCRiderArea : MemoryAreaMain
    {
        /// <summary>
        /// The identification block at 0x0..0x204: model strings, MAC address, firmware string and
        /// the four MCAP version bytes. Like every property in this map, it is assigned once in the
        /// constructor from the value AddField returns. Its setter is private, so outside code can
        /// only read the node and never replace it.
        /// </summary>
        public InfoArea Info { get; private set; }
        /// <summary>
        /// Typed as plain MemoryAreaDetailed because it is a single leaf field, not a nested area.
        /// Locking at the bottom of the list is the only other top-level leaf. Every other
        /// top-level property is one of the nested area classes.
        /// </summary>
        public MemoryAreaDetailed MatrixType { get; private set; }
        public RoutingConfigurationArea RoutingConfiguration { get; private set; }
        /// <summary>
        /// Sixteen input blocks of 0x8000 bytes each, covering 0x10000..0x90000. Individual blocks
        /// are reached through Inputs.Inputs1..Inputs16.
        /// </summary>
        public InputsArea Inputs { get; private set; }
        /// <summary>
        /// Sixteen output blocks of 0x20000 bytes each, covering 0x180000..0x380000. Each block
        /// holds user settings, speaker layout, way processing and meters.
        /// </summary>
        public OutputsArea Outputs { get; private set; }
        /// <summary>
        /// Readings and settings for the AES67 audio-over-IP interface, spanning 0x510000..0x520801
        /// with a readings half and a settings half.
        /// </summary>
        public AES67Area AES67 { get; private set; }
        public ProjectInfoAreaArea ProjectInfoArea { get; private set; }
        /// <summary>
        /// Spans 0x610000..0x610ce0. It holds the nickname, 96 locking entries, the line output
        /// configuration, a description string and a 4-byte hidden spare.
        /// </summary>
        public ClientAreaArea ClientArea { get; private set; }
        public StandbyArea Standby { get; private set; }
        public MachineAlarmsArea MachineAlarms { get; private set; }
        public ReadingsArea Readings { get; private set; }
        public CommandsArea Commands { get; private set; }
        /// <summary>
        /// Top-level 4-byte Integer at 0xEE000000. It is a different node from
        /// ClientArea.ClientSpare.Locking, which holds the 96 keyed-id locking entries. The two
        /// share only the name.
        /// </summary>
        public MemoryAreaDetailed Locking { get; private set; }

        /// <summary>
        /// The whole 32-bit address space is modelled, so each AddSpace gap must bring the running
        /// offset exactly to the next area's start. The gaps below are worked out from the previous
        /// area's end address. Changing one size without adjusting the gap that follows shifts
        /// every later area.
        /// </summary>
        public DCRiderArea() : base(0x0000000, 0xffffffff)
        {
            // Info's range is 0x0..0x204, which matches InfoArea's own children: they end with the
            // MCAP bytes at 0x204. The AddSpace value below is computed from that end value, so
            // the range given here and the content the child lays out must agree. If InfoArea grew
            // past 0x204 without changing both, MatrixType would no longer sit at 0x2800.
            Info = AddField<InfoArea>(new InfoArea(this, CalculateChildAddress(0x00000000), CalculateChildAddress(0x00000204)));
            // Info ends at 0x204, and 0x204 + 0x25fc = 0x2800. MatrixType sits at 0x2800, and the
            // 0xfc gap after its 4 bytes reaches 0x2900 for RoutingConfiguration.
            AddSpace(0x000025fc);
            // This 4-byte Boolean is exposed as MatrixType and keyed as the advanced input matrix
            // mode switch.
            MatrixType = AddField(4, MemoryAreaDetailed.Types.Boolean, "flexa.inputmatrix.advancedmodeenable");
            AddSpace(0x000000fc);
            // Each top-level child follows the same call shape. The area is constructed with this
            // as parent and with CalculateChildAddress for both ends, then passed to AddField<T>,
            // and the T it returns is stored in the property. RoutingConfiguration spans 16 bytes,
            // 0x2900..0x2910.
            RoutingConfiguration = AddField<RoutingConfigurationArea>(new RoutingConfigurationArea(this, CalculateChildAddress(0x00002900), CalculateChildAddress(0x00002910)));
            // 0x2910 + 0xd6f0 = 0x10000, the start of the first input block.
            AddSpace(0x0000d6f0);
            // Inputs covers 0x10000..0x90000, exactly 16 × 0x8000. That is the size of the sixteen
            // blocks InputsArea adds back to back with no gaps. Widening a block would need a
            // matching change to this end address and to the gap after it.
            Inputs = AddField<InputsArea>(new InputsArea(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x00090000)));
            // 0x90000 + 0xf0000 = 0x180000, the start of the first output block.
            AddSpace(0x000f0000);
            // Outputs covers 0x180000..0x380000, exactly 16 × 0x20000 for the sixteen output
            // blocks. The end value 0x380000 feeds the 0x190000 gap below.
            Outputs = AddField<OutputsArea>(new OutputsArea(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x00380000)));
            // 0x380000 + 0x190000 = 0x510000, the start of AES67.
            AddSpace(0x00190000);
            // AES67 covers 0x510000..0x520801: 0x10000 bytes of readings, then settings that stop
            // one byte past 0x520800. The odd end carries through to the odd-sized gap that
            // follows.
            AES67 = AddField<AES67Area>(new AES67Area(this, CalculateChildAddress(0x00510000), CalculateChildAddress(0x00520801)));
            // The AES67 end address 0x520801 is odd because the last PTP priority register is a
            // single byte. 0x520801 + 0xdf7ff = 0x600000.
            AddSpace(0x000df7ff);
            // ProjectInfoArea is one 128-byte (0x80) string at 0x600000, so it ends at 0x600080.
            // The 0xff80 gap after it brings the offset to 0x610000, where ClientArea begins.
            ProjectInfoArea = AddField<ProjectInfoAreaArea>(new ProjectInfoAreaArea(this, CalculateChildAddress(0x00600000), CalculateChildAddress(0x00600080)));
            AddSpace(0x0000ff80);
            // ClientArea spans 0x610000..0x610ce0, and 0x610ce0 + 0x2f320 = 0x640000, where
            // Standby starts. Its end value comes from the three children ClientAreaArea tiles
            // without gaps.
            ClientArea = AddField<ClientAreaArea>(new ClientAreaArea(this, CalculateChildAddress(0x00610000), CalculateChildAddress(0x00610ce0)));
            AddSpace(0x0002f320);
            // Standby is one 4-byte Integer at 0x640000..0x640004. The next gap is computed from
            // the end value 0x640004.
            Standby = AddField<StandbyArea>(new StandbyArea(this, CalculateChildAddress(0x00640000), CalculateChildAddress(0x00640004)));
            // 0x640004 + 0x9bfffc = 0x01000000, where MachineAlarms starts.
            AddSpace(0x009bfffc);
            // MachineAlarms is one 4-byte flags Integer at 0x01000000..0x01000004. The 0xfffc gap
            // after it reaches 0x01010000, where Readings begins.
            MachineAlarms = AddField<MachineAlarmsArea>(new MachineAlarmsArea(this, CalculateChildAddress(0x01000000), CalculateChildAddress(0x01000004)));
            AddSpace(0x0000fffc);
            // Readings spans 33 bytes rather than a multiple of four because of the single
            // push-button byte between the rail and battery floats. That odd end is why the gap
            // that follows is also odd.
            Readings = AddField<ReadingsArea>(new ReadingsArea(this, CalculateChildAddress(0x01010000), CalculateChildAddress(0x01010021)));
            // Readings ends at 0x01010021 (33 bytes), and 0x01010021 + 0x02feffdf = 0x04000000,
            // where Commands starts.
            AddSpace(0x02feffdf);
            // Commands spans 0x04000000..0x04000011, 17 bytes including its own internal padding.
            // The gap below starts from 0x04000011.
            Commands = AddField<CommandsArea>(new CommandsArea(this, CalculateChildAddress(0x04000000), CalculateChildAddress(0x04000011)));
            // 0x04000011 + 0xe9ffffef = 0xEE000000, so Locking is a 4-byte field at 0xEE000000. It
            // carries no parameter key.
            AddSpace(0xe9ffffef);
            // Being the last call, this field's position depends on every size and gap above it.
            // One miscounted gap would move it off 0xEE000000. Nothing is added after it, so the
            // mapped content ends at 0xEE000004 while the root range runs on to 0xffffffff.
            Locking = AddField(4, MemoryAreaDetailed.Types.Integer);
        }

        /// <summary>
        /// Device identification block. Its constructor places the model strings at offset 0, the
        /// MAC address at 0x140, the firmware string at 0x150 and the MCAP version bytes at 0x200.
        /// The bytes between these groups are unmapped.
        /// </summary>
        public class InfoArea : MemoryAreaDetailed
        {
            public ModelInfoArea ModelInfo { get; private set; }
            public MemoryAreaDetailed MACAddress { get; private set; }
            public MemoryAreaDetailed FWInfo { get; private set; }
            public MCAPInfoArea MCAPInfo { get; private set; }
            public InfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // ModelInfo is 32+32+16+32+32+20 = 164 (0xa4) bytes. 0xa4 + 0x9c = 0x140, where
                // the MAC address starts.
                ModelInfo = AddField<ModelInfoArea>(new ModelInfoArea(this, CalculateChildAddress(0x00000000), CalculateChildAddress(0x000000a4)));
                AddSpace(0x0000009c);
                // MACAddress and FWInfo carry keys, as does SerialNumber inside ModelInfo. The
                // remaining model strings and the MCAP bytes are mapped by position only, with no
                // key.
                MACAddress = AddField(6, MemoryAreaDetailed.Types.MACAddress, "flexa.macaddress");
                // The 6-byte MAC address ends at 0x146. 0x146 + 0xa = 0x150 for the firmware
                // string.
                AddSpace(0x0000000a);
                FWInfo = AddField(20, MemoryAreaDetailed.Types.String, "flexa.firmware");
                // The firmware string ends at 0x164. 0x164 + 0x9c = 0x200, where the four 1-byte
                // MCAP version fields start.
                AddSpace(0x0000009c);
                // MCAPInfo's range 0x200..0x204 also ends at the value the root gave InfoArea
                // itself, so these four bytes fill Info to its last byte.
                MCAPInfo = AddField<MCAPInfoArea>(new MCAPInfoArea(this, CalculateChildAddress(0x00000200), CalculateChildAddress(0x00000204)));
            }

            /// <summary>
            /// Six packed strings with no gaps between them: ModelID at 0x00, ModelName at 0x20,
            /// SerialNumber at 0x40, OemID at 0x50, OemModel at 0x70 and OemSerialNumber at 0x90,
            /// ending at 0xa4. Changing any width moves every string after it and the end that
            /// InfoArea's 0x9c gap relies on.
            /// </summary>
            public class ModelInfoArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed ModelID { get; private set; }
                public MemoryAreaDetailed ModelName { get; private set; }
                public MemoryAreaDetailed SerialNumber { get; private set; }
                public MemoryAreaDetailed OemID { get; private set; }
                public MemoryAreaDetailed OemModel { get; private set; }
                public MemoryAreaDetailed OemSerialNumber { get; private set; }
                public ModelInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    ModelID = AddField(32, MemoryAreaDetailed.Types.String);
                    ModelName = AddField(32, MemoryAreaDetailed.Types.String);
                    // SerialNumber is the only keyed string in this block. The other five strings
                    // are reachable only through their properties.
                    SerialNumber = AddField(16, MemoryAreaDetailed.Types.String, "flexa.serialnumber");
                    OemID = AddField(32, MemoryAreaDetailed.Types.String);
                    OemModel = AddField(32, MemoryAreaDetailed.Types.String);
                    // OemSerialNumber is 20 bytes, not 16 like SerialNumber. That width is why the
                    // block ends at 0xa4 rather than 0xa0.
                    OemSerialNumber = AddField(20, MemoryAreaDetailed.Types.String);
                }
            }

            /// <summary>
            /// Four single-byte fields read with the ASCII type, at 0x200, 0x201, 0x202 and 0x203
            /// of the Info block. None of them carries a key.
            /// </summary>
            public class MCAPInfoArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed HW_VER_CODE { get; private set; }
                public MemoryAreaDetailed FW_VER_MAJOR { get; private set; }
                public MemoryAreaDetailed FW_VER_MINOR { get; private set; }
                public MemoryAreaDetailed FW_VER_PATCH { get; private set; }
                public MCAPInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Field order here is the byte order in the register: the hardware code first,
                    // then major, minor and patch. Reordering these calls would swap which byte
                    // each property reads.
                    HW_VER_CODE = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    FW_VER_MAJOR = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    FW_VER_MINOR = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    FW_VER_PATCH = AddField(1, MemoryAreaDetailed.Types.ASCII);
                }
            }
        }

        /// <summary>
        /// Holds one 16-byte unsigned array. Its key shares the flexa.internalrouting prefix with
        /// the per-output speaker fields, which use flexa.internalrouting.speaker.{n}.
        /// </summary>
        public class RoutingConfigurationArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed Routing { get; private set; }
            public RoutingConfigurationArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // A single 16-byte unsigned array fills the whole 0x2900..0x2910 routing range.
                Routing = AddField(16, MemoryAreaDetailed.Types.ArrayUnsigned, "flexa.internalrouting.configuration");
            }
        }

        /// <summary>
        /// Container for sixteen identical input blocks. Block k (0..15) spans 0x10000 + k × 0x8000
        /// to 0x18000 + k × 0x8000. For example, k = 3 spans 0x28000..0x30000. Each block holds a
        /// matrix column, fast meters and slow meters.
        /// </summary>
        public class InputsArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Inputs1..Inputs16 are numbered from 1, while the index arguments they are built with
            /// run from 0 to 15. Inputs1 relies on the default index.
            /// </summary>
            public Inputs_Area Inputs1 { get; private set; }
            public Inputs_Area Inputs2 { get; private set; }
            public Inputs_Area Inputs3 { get; private set; }
            public Inputs_Area Inputs4 { get; private set; }
            public Inputs_Area Inputs5 { get; private set; }
            public Inputs_Area Inputs6 { get; private set; }
            public Inputs_Area Inputs7 { get; private set; }
            public Inputs_Area Inputs8 { get; private set; }
            public Inputs_Area Inputs9 { get; private set; }
            public Inputs_Area Inputs10 { get; private set; }
            public Inputs_Area Inputs11 { get; private set; }
            public Inputs_Area Inputs12 { get; private set; }
            public Inputs_Area Inputs13 { get; private set; }
            public Inputs_Area Inputs14 { get; private set; }
            public Inputs_Area Inputs15 { get; private set; }
            public Inputs_Area Inputs16 { get; private set; }
            public InputsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // Inputs1 passes no index and so takes the default 0. The other blocks pass 1..15.
                // These indexes end up in every matrix parameter key, so the ordering here fixes
                // which key belongs to which register block.
                Inputs1 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x00018000)));
                // Each input block is 0x8000 bytes. Block n starts at 0x10000 + n * 0x8000; for
                // example, index 15 starts at 0x88000.
                Inputs2 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00018000), CalculateChildAddress(0x00020000), 1));
                // From one block to the next only the start/end pair and the trailing index
                // argument change; blockIndex is left null. Every block uses the same Inputs_Area
                // class, so a change to that class affects all sixteen blocks at once.
                Inputs3 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00020000), CalculateChildAddress(0x00028000), 2));
                Inputs4 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00028000), CalculateChildAddress(0x00030000), 3));
                Inputs5 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00030000), CalculateChildAddress(0x00038000), 4));
                Inputs6 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00038000), CalculateChildAddress(0x00040000), 5));
                Inputs7 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00040000), CalculateChildAddress(0x00048000), 6));
                Inputs8 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00048000), CalculateChildAddress(0x00050000), 7));
                Inputs9 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00050000), CalculateChildAddress(0x00058000), 8));
                Inputs10 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00058000), CalculateChildAddress(0x00060000), 9));
                Inputs11 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00060000), CalculateChildAddress(0x00068000), 10));
                Inputs12 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00068000), CalculateChildAddress(0x00070000), 11));
                Inputs13 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00070000), CalculateChildAddress(0x00078000), 12));
                Inputs14 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00078000), CalculateChildAddress(0x00080000), 13));
                Inputs15 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00080000), CalculateChildAddress(0x00088000), 14));
                // Inputs16 ends at 0x90000, the end address the root gave InputsArea, so the
                // sixteen blocks fill it with no spare bytes.
                Inputs16 = AddField<Inputs_Area>(new Inputs_Area(this, CalculateChildAddress(0x00088000), CalculateChildAddress(0x00090000), 15));
            }

            /// <summary>
            /// One input block. Mapped content sits at offsets 0x600..0x840 (matrix column),
            /// 0x4000..0x40e8 (fast meters) and 0x4180..0x4304 (slow meters) within the 0x8000-byte
            /// block. Everything else in the block is unmapped.
            /// </summary>
            public class Inputs_Area : MemoryAreaDetailed
            {
                public MatrixColumn__Area MatrixColumn { get; private set; }
                public FastMeters__Area FastMeters { get; private set; }
                public SlowMeters__Area SlowMeters { get; private set; }
                public Inputs_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // The child addresses in this constructor are written as for the first input
                    // block at 0x00010000, while every block is 0x8000 wide. The padding is
                    // computed from UsedSize so that MatrixColumn always lands at offset 0x600
                    // inside the block.
                    AddSpace(0x00000600 - UsedSize);
                    // The CRC key is built from this input block's own BlockIndex. Two blocks that
                    // get the same index would produce the same key.
                    MatrixColumn = AddField<MatrixColumn__Area>(new MatrixColumn__Area(this, CalculateChildAddress(0x00010600), CalculateChildAddress(0x00010840)), $"crc.flexa.matrix.{BlockIndex}");
                    // 0x10840 + 0x37c0 = 0x14000, so fast meters start at offset 0x4000 in the
                    // block.
                    AddSpace(0x000037c0);
                    // FastMeters spans 0x14000..0x140e8 in first-block terms, 0xe8 bytes, although
                    // its own mapped content starts only 0x80 in. It gets no CRC key, unlike
                    // MatrixColumn.
                    FastMeters = AddField<FastMeters__Area>(new FastMeters__Area(this, CalculateChildAddress(0x00014000), CalculateChildAddress(0x000140e8)));
                    // 0x140e8 + 0x98 = 0x14180, so slow meters start at offset 0x4180.
                    AddSpace(0x00000098);
                    // SlowMeters spans 0x14180..0x14304, and only its last 4 bytes, the alarm
                    // flags, are mapped. This is the last mapped range in the block, ending at
                    // offset 0x4304. The remaining bytes up to the 0x8000 block boundary stay
                    // unmapped.
                    SlowMeters = AddField<SlowMeters__Area>(new SlowMeters__Area(this, CalculateChildAddress(0x00014180), CalculateChildAddress(0x00014304)));
                }

                /// <summary>
                /// One input's column of the routing matrix. It holds the input's own mute and
                /// gain, then one mute and one gain per output channel, sixteen of each. The CRC
                /// key Inputs_Area attaches is set on this whole 0x240-byte area, not on its
                /// individual fields.
                /// </summary>
                public class MatrixColumn__Area : MemoryAreaDetailed
                {
                    public AdvancedMatrix___Area AdvancedMatrix { get; private set; }
                    public Matrix___OutMuteArea MatrixOutMute { get; private set; }
                    public Matrix___OutGainArea MatrixOutGain { get; private set; }
                    public MatrixColumn__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // AdvancedMatrix is 8 bytes, 0x10600..0x10608: the 4-byte mute Boolean
                        // followed by the 4-byte gain Float.
                        AdvancedMatrix = AddField<AdvancedMatrix___Area>(new AdvancedMatrix___Area(this, CalculateChildAddress(0x00010600), CalculateChildAddress(0x00010608)));
                        // Mute and gain are 4 bytes each and end at 0x10608. 0x10608 + 0xf8 =
                        // 0x10700.
                        AddSpace(0x000000f8);
                        // The mutes occupy 0x10700..0x10710, sixteen single bytes.
                        MatrixOutMute = AddField<Matrix___OutMuteArea>(new Matrix___OutMuteArea(this, CalculateChildAddress(0x00010700), CalculateChildAddress(0x00010710)));
                        // Sixteen 1-byte mutes end at 0x10710. 0x10710 + 0xf0 = 0x10800.
                        AddSpace(0x000000f0);
                        // The gains occupy 0x10800..0x10840, which is also the end of the
                        // MatrixColumn range passed in by Inputs_Area. Adding a channel here would
                        // overrun that range unless the end value and the 0x37c0 gap after it were
                        // both changed.
                        MatrixOutGain = AddField<Matrix___OutGainArea>(new Matrix___OutGainArea(this, CalculateChildAddress(0x00010800), CalculateChildAddress(0x00010840)));
                    }

                    /// <summary>
                    /// Per-input mute and gain keyed flexa.inputmatrix.input.{n}.mute and .gain,
                    /// where n is the BlockIndex of the owning input block.
                    /// </summary>
                    public class AdvancedMatrix___Area : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SourcePreMute { get; private set; }
                        public MemoryAreaDetailed SourcePreGain { get; private set; }
                        public AdvancedMatrix___Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Parent.Parent is the Inputs_Area that owns this matrix column, so
                            // the key carries the input number rather than this area's own index.
                            SourcePreMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.input.{Parent.Parent.BlockIndex}.mute");
                            // Gain is a 4-byte Float at offset 4. With an owning BlockIndex of 3,
                            // its key is flexa.inputmatrix.input.3.gain.
                            SourcePreGain = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.input.{Parent.Parent.BlockIndex}.gain");
                        }
                    }

                    /// <summary>
                    /// Sixteen 1-byte mute flags, one per output, for the owning input. Property
                    /// names count outputs from 1, while keys count them from 0.
                    /// </summary>
                    public class Matrix___OutMuteArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH1 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH2 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH3 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH4 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH5 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH6 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH7 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH8 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH9 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH10 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH11 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH12 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH13 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH14 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH15 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnMuteOutputCH16 { get; private set; }
                        public Matrix___OutMuteArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Mutes here are 1 byte each, unlike most Boolean fields in this map,
                            // which are 4 bytes. Field width is set per field, not by the data
                            // type. Key layout: matrixnode.{input}.{output}.mute, with outputs
                            // numbered from 0. CH1 is therefore output 0.
                            MatrixColumnMuteOutputCH1 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.0.mute");
                            // Worked example: in an input block whose BlockIndex is 2, this CH2
                            // field gets the key flexa.inputmatrix.matrixnode.2.1.mute and lies at
                            // offset 0x701 within the block.
                            MatrixColumnMuteOutputCH2 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.1.mute");
                            MatrixColumnMuteOutputCH3 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.2.mute");
                            MatrixColumnMuteOutputCH4 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.3.mute");
                            MatrixColumnMuteOutputCH5 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.4.mute");
                            MatrixColumnMuteOutputCH6 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.5.mute");
                            MatrixColumnMuteOutputCH7 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.6.mute");
                            MatrixColumnMuteOutputCH8 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.7.mute");
                            MatrixColumnMuteOutputCH9 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.8.mute");
                            MatrixColumnMuteOutputCH10 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.9.mute");
                            MatrixColumnMuteOutputCH11 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.10.mute");
                            MatrixColumnMuteOutputCH12 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.11.mute");
                            MatrixColumnMuteOutputCH13 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.12.mute");
                            MatrixColumnMuteOutputCH14 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.13.mute");
                            MatrixColumnMuteOutputCH15 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.14.mute");
                            // CH16 is the last byte, at offset 0x70f within the block. It is
                            // followed by 0xf0 unmapped bytes before the gains.
                            MatrixColumnMuteOutputCH16 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.15.mute");
                        }
                    }

                    /// <summary>
                    /// Sixteen 4-byte Float gains, one per output, in 4-byte steps from offset
                    /// 0x800 within the block. The output numbering in the keys matches the mute
                    /// area, so mute and gain for one node share the same input and output numbers.
                    /// </summary>
                    public class Matrix___OutGainArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed MatrixColumnGainOutputCH1 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH2 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH3 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH4 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH5 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH6 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH7 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH8 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH9 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH10 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH11 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH12 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH13 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH14 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH15 { get; private set; }
                        public MemoryAreaDetailed MatrixColumnGainOutputCH16 { get; private set; }
                        public Matrix___OutGainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Gains are 4-byte floats; 16 × 4 = 0x40 bytes, ending at 0x10840. Key
                            // layout: matrixnode.{input}.{output}.gain, with outputs numbered from
                            // 0.
                            MatrixColumnGainOutputCH1 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.0.gain");
                            // CH2 sits at 0x804, and each later channel adds 4 bytes. CHk
                            // therefore sits at 0x800 + (k - 1) × 4, which puts CH16 at 0x83c.
                            MatrixColumnGainOutputCH2 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.1.gain");
                            MatrixColumnGainOutputCH3 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.2.gain");
                            MatrixColumnGainOutputCH4 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.3.gain");
                            MatrixColumnGainOutputCH5 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.4.gain");
                            MatrixColumnGainOutputCH6 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.5.gain");
                            MatrixColumnGainOutputCH7 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.6.gain");
                            MatrixColumnGainOutputCH8 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.7.gain");
                            MatrixColumnGainOutputCH9 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.8.gain");
                            MatrixColumnGainOutputCH10 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.9.gain");
                            MatrixColumnGainOutputCH11 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.10.gain");
                            MatrixColumnGainOutputCH12 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.11.gain");
                            MatrixColumnGainOutputCH13 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.12.gain");
                            MatrixColumnGainOutputCH14 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.13.gain");
                            MatrixColumnGainOutputCH15 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.14.gain");
                            // For an input block whose BlockIndex is 2, this key is
                            // flexa.inputmatrix.matrixnode.2.15.gain. It pairs with the CH16 mute
                            // key through the shared input and output numbers.
                            MatrixColumnGainOutputCH16 = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.15.gain");
                        }
                    }
                }

                /// <summary>
                /// Live per-input meter values, none of which carry a key. The area is 0xe8 bytes:
                /// 0x80 unmapped bytes, 10 bytes of input meters at 0x80, then matrix meters at
                /// 0xe0.
                /// </summary>
                public class FastMeters__Area : MemoryAreaDetailed
                {
                    public FastMeterInput___Area FastMeterInput { get; private set; }
                    public FastMeterMatrix___Area FastMeterMatrix { get; private set; }
                    public FastMeters__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Padding is computed from UsedSize so that the input meter fields start
                        // at offset 0x80 inside this area (0x14080 for the first block).
                        AddSpace(0x00000080 - UsedSize);
                        // FastMeterInput spans 0x14080..0x1408a, ten bytes, in first-block terms.
                        FastMeterInput = AddField<FastMeterInput___Area>(new FastMeterInput___Area(this, CalculateChildAddress(0x00014080), CalculateChildAddress(0x0001408a)));
                        // The input meter fields take 4+4+1+1 = 10 bytes and end at 0x1408a.
                        // 0x1408a + 0x56 = 0x140e0.
                        AddSpace(0x00000056);
                        // FastMeterMatrix spans 0x140e0..0x140e8, two 4-byte floats that end
                        // FastMeters exactly at the end value Inputs_Area passed.
                        FastMeterMatrix = AddField<FastMeterMatrix___Area>(new FastMeterMatrix___Area(this, CalculateChildAddress(0x000140e0), CalculateChildAddress(0x000140e8)));
                    }

                    /// <summary>
                    /// Two floats followed by two single-byte Booleans, packed: VPeak at 0, VRms at
                    /// 4, signal presence at 8 and clip at 9.
                    /// </summary>
                    public class FastMeterInput___Area : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed ChannelSourceVPeak { get; private set; }
                        public MemoryAreaDetailed ChannelSourceVRms { get; private set; }
                        public MemoryAreaDetailed ChannelSignalPresence { get; private set; }
                        public MemoryAreaDetailed ChannelClip { get; private set; }
                        public FastMeterInput___Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            ChannelSourceVPeak = AddField(4, MemoryAreaDetailed.Types.Float);
                            ChannelSourceVRms = AddField(4, MemoryAreaDetailed.Types.Float);
                            // These two Booleans are 1 byte wide. The way meters in the output
                            // blocks use 4-byte Booleans, so the width must be set on each field,
                            // not inferred from the type.
                            ChannelSignalPresence = AddField(1, MemoryAreaDetailed.Types.Boolean);
                            ChannelClip = AddField(1, MemoryAreaDetailed.Types.Boolean);
                        }
                    }

                    /// <summary>
                    /// Two floats: the matrix peak value at offset 0 and the RMS value at offset 4.
                    /// </summary>
                    public class FastMeterMatrix___Area : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed VPeakMatrix { get; private set; }
                        public MemoryAreaDetailed VRmsMatrix { get; private set; }
                        public FastMeterMatrix___Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            VPeakMatrix = AddField(4, MemoryAreaDetailed.Types.Float);
                            VRmsMatrix = AddField(4, MemoryAreaDetailed.Types.Float);
                        }
                    }
                }

                /// <summary>
                /// Holds only the input alarm flags, placed 0x180 into the area.
                /// </summary>
                public class SlowMeters__Area : MemoryAreaDetailed
                {
                    public SlowMetersInput___AlarmsArea SlowMetersInputAlarms { get; private set; }
                    public SlowMeters__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Padding is computed from UsedSize so that the alarm flags start at
                        // offset 0x180 inside this area (0x14300 for the first block).
                        AddSpace(0x00000180 - UsedSize);
                        SlowMetersInputAlarms = AddField<SlowMetersInput___AlarmsArea>(new SlowMetersInput___AlarmsArea(this, CalculateChildAddress(0x00014300), CalculateChildAddress(0x00014304)));
                    }

                    /// <summary>
                    /// A single 4-byte Integer of input alarm flags, added without a key.
                    /// </summary>
                    public class SlowMetersInput___AlarmsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed InputAlarmsFlags { get; private set; }
                        public SlowMetersInput___AlarmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            InputAlarmsFlags = AddField(4, MemoryAreaDetailed.Types.Integer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Container for sixteen output blocks. Block k spans 0x180000 + k × 0x20000 up to the next
        /// block; for example, k = 1 spans 0x1a0000..0x1c0000.
        /// </summary>
        public class OutputsArea : MemoryAreaDetailed
        {
            public Outputs_Area Outputs1 { get; private set; }
            public Outputs_Area Outputs2 { get; private set; }
            public Outputs_Area Outputs3 { get; private set; }
            public Outputs_Area Outputs4 { get; private set; }
            public Outputs_Area Outputs5 { get; private set; }
            public Outputs_Area Outputs6 { get; private set; }
            public Outputs_Area Outputs7 { get; private set; }
            public Outputs_Area Outputs8 { get; private set; }
            public Outputs_Area Outputs9 { get; private set; }
            public Outputs_Area Outputs10 { get; private set; }
            public Outputs_Area Outputs11 { get; private set; }
            public Outputs_Area Outputs12 { get; private set; }
            public Outputs_Area Outputs13 { get; private set; }
            public Outputs_Area Outputs14 { get; private set; }
            public Outputs_Area Outputs15 { get; private set; }
            public Outputs_Area Outputs16 { get; private set; }
            public OutputsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // Outputs1 takes the default index 0. Block n starts at 0x180000 + n * 0x20000;
                // for example, index 15 starts at 0x360000 and ends at 0x380000.
                Outputs1 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x001a0000)));
                // As with the inputs, each later block differs only in its address pair and
                // trailing index argument, with blockIndex left null. Outputs1 relies on the
                // default index of 0.
                Outputs2 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x001a0000), CalculateChildAddress(0x001c0000), 1));
                Outputs3 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x001c0000), CalculateChildAddress(0x001e0000), 2));
                Outputs4 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x001e0000), CalculateChildAddress(0x00200000), 3));
                Outputs5 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00200000), CalculateChildAddress(0x00220000), 4));
                Outputs6 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00220000), CalculateChildAddress(0x00240000), 5));
                Outputs7 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00240000), CalculateChildAddress(0x00260000), 6));
                Outputs8 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00260000), CalculateChildAddress(0x00280000), 7));
                Outputs9 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00280000), CalculateChildAddress(0x002a0000), 8));
                Outputs10 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x002a0000), CalculateChildAddress(0x002c0000), 9));
                Outputs11 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x002c0000), CalculateChildAddress(0x002e0000), 10));
                Outputs12 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x002e0000), CalculateChildAddress(0x00300000), 11));
                Outputs13 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00300000), CalculateChildAddress(0x00320000), 12));
                Outputs14 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00320000), CalculateChildAddress(0x00340000), 13));
                Outputs15 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00340000), CalculateChildAddress(0x00360000), 14));
                // Outputs16 ends at 0x380000, matching the end the root passed to OutputsArea.
                Outputs16 = AddField<Outputs_Area>(new Outputs_Area(this, CalculateChildAddress(0x00360000), CalculateChildAddress(0x00380000), 15));
            }

            /// <summary>
            /// One output block. Within its 0x20000 bytes, mapped ranges are user settings at
            /// 0x0000, speaker layout at 0x3000, ways at 0x5600, fast meters at 0x10000 and slow
            /// meters at 0x10800..0x10904. Everything else is unmapped.
            /// </summary>
            public class Outputs_Area : MemoryAreaDetailed
            {
                public User__Area User { get; private set; }
                public SpeakerLayout__Area SpeakerLayout { get; private set; }
                public Ways__Area Ways { get; private set; }
                public FastMetersOutput__Area FastMetersOutput { get; private set; }
                public SlowMetersOutput__Area SlowMetersOutput { get; private set; }
                public Outputs_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Child addresses are written as for the first output block at 0x180000, and
                    // each block is 0x20000 wide. User, SpeakerLayout and Ways each get a CRC key
                    // carrying this output's BlockIndex.
                    User = AddField<User__Area>(new User__Area(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x00181000)), $"crc.flexa.user.{BlockIndex}");
                    // UserCommon fills only 0x14 bytes of User's 0x1000-byte range. 0x181000 +
                    // 0x2000 = 0x183000.
                    AddSpace(0x00002000);
                    // SpeakerLayout spans 0x183000..0x1837d0. Its CRC key follows the same
                    // crc.flexa.{name}.{BlockIndex} pattern as User and Ways, so two output blocks
                    // with equal BlockIndex would share all three CRC keys.
                    SpeakerLayout = AddField<SpeakerLayout__Area>(new SpeakerLayout__Area(this, CalculateChildAddress(0x00183000), CalculateChildAddress(0x001837d0)), $"crc.flexa.speakerlayout.{BlockIndex}");
                    // 0x1837d0 + 0x1e30 = 0x185600.
                    AddSpace(0x00001e30);
                    // Ways spans 0x185600..0x189600, 0x4000 bytes, but its mapped content reaches
                    // only 0x186510.
                    Ways = AddField<Ways__Area>(new Ways__Area(this, CalculateChildAddress(0x00185600), CalculateChildAddress(0x00189600)), $"crc.flexa.ways.{BlockIndex}");
                    // 0x189600 + 0x6a00 = 0x190000, so fast meters start at offset 0x10000 in the
                    // block.
                    AddSpace(0x00006a00);
                    // FastMetersOutput spans 0x190000..0x190410 and, like the slow meters below,
                    // is added without a CRC key.
                    FastMetersOutput = AddField<FastMetersOutput__Area>(new FastMetersOutput__Area(this, CalculateChildAddress(0x00190000), CalculateChildAddress(0x00190410)));
                    // 0x190410 + 0x3f0 = 0x190800.
                    AddSpace(0x000003f0);
                    // SlowMetersOutput spans 0x190800..0x190904, the last mapped bytes of the
                    // block. The space from there up to the next block boundary is unmapped.
                    SlowMetersOutput = AddField<SlowMetersOutput__Area>(new SlowMetersOutput__Area(this, CalculateChildAddress(0x00190800), CalculateChildAddress(0x00190904)));
                }

                /// <summary>
                /// A 0x1000-byte range of which only the first 0x14 bytes are mapped, through
                /// UserCommon.
                /// </summary>
                public class User__Area : MemoryAreaDetailed
                {
                    public User___CommonArea UserCommon { get; private set; }
                    public User__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // UserCommon spans 0x180000..0x180014, five 4-byte fields, in first-block
                        // terms.
                        UserCommon = AddField<User___CommonArea>(new User___CommonArea(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x00180014)));
                    }

                    /// <summary>
                    /// Gain, delay and shading Floats followed by polarity and mute Booleans, all 4
                    /// bytes, at offsets 0, 4, 8, 12 and 16. All are keyed under
                    /// flexa.inputprocess.lines.{n}, with n taken from the owning output block.
                    /// </summary>
                    public class User___CommonArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed UserGain { get; private set; }
                        public MemoryAreaDetailed UserDelay { get; private set; }
                        public MemoryAreaDetailed UserShading { get; private set; }
                        public MemoryAreaDetailed UserPolarity { get; private set; }
                        public MemoryAreaDetailed UserMute { get; private set; }
                        public User___CommonArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Parent.Parent is the Outputs_Area, so the key carries the output
                            // number. Polarity and mute are 4-byte Booleans.
                            UserGain = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.gain.gain");
                            // Each key repeats its last segment, as in delay.delay. For example,
                            // an output block whose BlockIndex is 5 keys this field
                            // flexa.inputprocess.lines.5.delay.delay.
                            UserDelay = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.delay.delay");
                            UserShading = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.shading.shading");
                            UserPolarity = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.polarity.polarity");
                            UserMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.mute.mute");
                        }
                    }
                }

                /// <summary>
                /// Speaker identification and type settings for one output, held in a single child
                /// area.
                /// </summary>
                public class SpeakerLayout__Area : MemoryAreaDetailed
                {
                    public SpeakerSettings___Area SpeakerSettings { get; private set; }
                    public SpeakerLayout__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The settings take 0x4bc bytes and leave 0x314 bytes unused before the
                        // SpeakerLayout end at 0x1837d0.
                        SpeakerSettings = AddField<SpeakerSettings___Area>(new SpeakerSettings___Area(this, CalculateChildAddress(0x00183000), CalculateChildAddress(0x001834bc)));
                    }

                    /// <summary>
                    /// Nine single-field child areas packed back to back from offset 0x3000 of the
                    /// output block. Each gets its own start/end pair, so a width change has to be
                    /// reflected both in the wrapper's AddField call and in every following address
                    /// pair.
                    /// </summary>
                    public class SpeakerSettings___Area : MemoryAreaDetailed
                    {
                        public SpeakerDescription____Area SpeakerDescription { get; private set; }
                        public BrandName____Area BrandName { get; private set; }
                        public FamilyName____Area FamilyName { get; private set; }
                        public ModelName____Area ModelName { get; private set; }
                        public ApplicationName____Area ApplicationName { get; private set; }
                        public SpeakerNote____Area SpeakerNote { get; private set; }
                        public SpeakerType____Area SpeakerType { get; private set; }
                        public PresetType____Area PresetType { get; private set; }
                        public IsHiZActive____Area IsHiZActive { get; private set; }
                        public SpeakerSettings___Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Each child area wraps exactly one field, so each start/end pair must
                            // span that field's size. Description and note are 400 (0x190) bytes;
                            // brand, family, model and application are 100 (0x64) bytes; the last
                            // three are 4 bytes each. Ending at 0x1834bc confirms the sum.
                            SpeakerDescription = AddField<SpeakerDescription____Area>(new SpeakerDescription____Area(this, CalculateChildAddress(0x00183000), CalculateChildAddress(0x00183190)));
                            // Brand, family, model and application names each take 0x64 bytes, so
                            // their starts step by 0x64: 0x183190, 0x1831f4, 0x183258 and
                            // 0x1832bc.
                            BrandName = AddField<BrandName____Area>(new BrandName____Area(this, CalculateChildAddress(0x00183190), CalculateChildAddress(0x001831f4)));
                            FamilyName = AddField<FamilyName____Area>(new FamilyName____Area(this, CalculateChildAddress(0x001831f4), CalculateChildAddress(0x00183258)));
                            ModelName = AddField<ModelName____Area>(new ModelName____Area(this, CalculateChildAddress(0x00183258), CalculateChildAddress(0x001832bc)));
                            ApplicationName = AddField<ApplicationName____Area>(new ApplicationName____Area(this, CalculateChildAddress(0x001832bc), CalculateChildAddress(0x00183320)));
                            // SpeakerNote is the second 400-byte field, spanning
                            // 0x183320..0x1834b0.
                            SpeakerNote = AddField<SpeakerNote____Area>(new SpeakerNote____Area(this, CalculateChildAddress(0x00183320), CalculateChildAddress(0x001834b0)));
                            SpeakerType = AddField<SpeakerType____Area>(new SpeakerType____Area(this, CalculateChildAddress(0x001834b0), CalculateChildAddress(0x001834b4)));
                            PresetType = AddField<PresetType____Area>(new PresetType____Area(this, CalculateChildAddress(0x001834b4), CalculateChildAddress(0x001834b8)));
                            // IsHiZActive ends at 0x1834bc, the end value SpeakerLayout__Area gave
                            // this whole settings area.
                            IsHiZActive = AddField<IsHiZActive____Area>(new IsHiZActive____Area(this, CalculateChildAddress(0x001834b8), CalculateChildAddress(0x001834bc)));
                        }

                        /// <summary>
                        /// One 400-byte String wrapped in its own area, giving it a separate
                        /// start/end pair like its eight siblings.
                        /// </summary>
                        public class SpeakerDescription____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SpeakerDescriptionSpeaker { get; private set; }
                            public SpeakerDescription____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Parent.Parent.Parent walks from here through SpeakerSettings and
                                // SpeakerLayout to the Outputs_Area, so the key carries the output
                                // number. The same depth applies to every sibling area below.
                                SpeakerDescriptionSpeaker = AddField(400, MemoryAreaDetailed.Types.String, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.speakerdescription");
                            }
                        }

                        public class BrandName____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed BrandNameSpeaker { get; private set; }
                            public BrandName____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // For an output block whose BlockIndex is 0, this key is
                                // flexa.internalrouting.speaker.0.brandname.
                                BrandNameSpeaker = AddField(100, MemoryAreaDetailed.Types.String, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.brandname");
                            }
                        }

                        public class FamilyName____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed FamilyNameSpeaker { get; private set; }
                            public FamilyName____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                FamilyNameSpeaker = AddField(100, MemoryAreaDetailed.Types.String, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.familyname");
                            }
                        }

                        public class ModelName____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed ModelNameSpeaker { get; private set; }
                            public ModelName____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                ModelNameSpeaker = AddField(100, MemoryAreaDetailed.Types.String, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.modelname");
                            }
                        }

                        public class ApplicationName____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed ApplicationNameSpeaker { get; private set; }
                            public ApplicationName____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                ApplicationNameSpeaker = AddField(100, MemoryAreaDetailed.Types.String, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.applicationname");
                            }
                        }

                        public class SpeakerNote____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SpeakerNoteSpeaker { get; private set; }
                            public SpeakerNote____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                SpeakerNoteSpeaker = AddField(400, MemoryAreaDetailed.Types.String, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.speakernote");
                            }
                        }

                        public class SpeakerType____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SpeakerTypeSpeaker { get; private set; }
                            public SpeakerType____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // SpeakerType and PresetType are the only Enum-typed fields in the
                                // map, and both are 4 bytes.
                                SpeakerTypeSpeaker = AddField(4, MemoryAreaDetailed.Types.Enum, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.speakertype");
                            }
                        }

                        public class PresetType____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed PresetTypeSpeaker { get; private set; }
                            public PresetType____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                PresetTypeSpeaker = AddField(4, MemoryAreaDetailed.Types.Enum, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.presettype");
                            }
                        }

                        public class IsHiZActive____Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed IsHiZActiveSpeaker { get; private set; }
                            public IsHiZActive____Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // A 4-byte Boolean at 0x4b8 from the start of the speaker
                                // settings. With an owning BlockIndex of 7, its key is
                                // flexa.internalrouting.speaker.7.ishizactive.
                                IsHiZActiveSpeaker = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.ishizactive");
                            }
                        }
                    }
                }

                /// <summary>
                /// Per-output processing settings keyed under flexa.ways.{n}. They cover common
                /// gain, delay, polarity, mute and state; a name; high-pass and low-pass crossover
                /// filters; five EQ bands; and three limiters, each at a fixed offset within the
                /// 0x4000-byte range.
                /// </summary>
                public class Ways__Area : MemoryAreaDetailed
                {
                    public Way___CommonArea WayCommon { get; private set; }
                    public MemoryAreaDetailed WayName { get; private set; }
                    public XOver___Area XOver { get; private set; }
                    public Way___EqBiQuad_SettingsArea WayEqBiQuad1Settings { get; private set; }
                    public Way___EqBiQuad_SettingsArea WayEqBiQuad2Settings { get; private set; }
                    public Way___EqBiQuad_SettingsArea WayEqBiQuad3Settings { get; private set; }
                    public Way___EqBiQuad_SettingsArea WayEqBiQuad4Settings { get; private set; }
                    public Way___EqBiQuad_SettingsArea WayEqBiQuad5Settings { get; private set; }
                    public Way___LimitersArea WayLimiters { get; private set; }
                    public Ways__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // WayCommon spans 0x185600..0x185614 in first-block terms.
                        WayCommon = AddField<Way___CommonArea>(new Way___CommonArea(this, CalculateChildAddress(0x00185600), CalculateChildAddress(0x00185614)));
                        // WayCommon is 5 × 4 = 20 bytes and ends at 0x185614. 0x185614 + 0x8c =
                        // 0x1856a0, where the 16-byte name begins.
                        AddSpace(0x0000008c);
                        // Only one Parent step is needed here because this field belongs directly
                        // to Ways__Area, whose parent is the Outputs_Area.
                        WayName = AddField(16, MemoryAreaDetailed.Types.String, $"flexa.ways.{Parent.BlockIndex}.name");
                        // The name ends at 0x1856b0. 0x1856b0 + 0x50 = 0x185700.
                        AddSpace(0x00000050);
                        // XOver spans 0x185700..0x185790, with the high-pass struct at 0x185700
                        // and the low-pass struct at 0x185780.
                        XOver = AddField<XOver___Area>(new XOver___Area(this, CalculateChildAddress(0x00185700), CalculateChildAddress(0x00185790)));
                        // 0x185790 + 0x470 = 0x185c00.
                        AddSpace(0x00000470);
                        // The fourth argument sets the filter slot used in the key. EQ bands take
                        // slots 2..6, the high-pass filter slot 1 and the low-pass filter slot 18,
                        // all in the same filters.{n} key space. Reusing a slot number would make
                        // two registers share a key.
                        WayEqBiQuad1Settings = AddField<Way___EqBiQuad_SettingsArea>(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185c00), CalculateChildAddress(0x00185c80), 0, 2));
                        // Bands step by 0x80: band i (index 0..4) starts at 0x185c00 + i × 0x80
                        // and uses filter slot i + 2. For example, band i = 1 starts at 0x185c80
                        // with slot 3.
                        WayEqBiQuad2Settings = AddField<Way___EqBiQuad_SettingsArea>(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185c80), CalculateChildAddress(0x00185d00), 1, 3));
                        WayEqBiQuad3Settings = AddField<Way___EqBiQuad_SettingsArea>(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185d00), CalculateChildAddress(0x00185d80), 2, 4));
                        WayEqBiQuad4Settings = AddField<Way___EqBiQuad_SettingsArea>(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185d80), CalculateChildAddress(0x00185e00), 3, 5));
                        // The fifth band, slot 6, ends at 0x185e80.
                        WayEqBiQuad5Settings = AddField<Way___EqBiQuad_SettingsArea>(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185e00), CalculateChildAddress(0x00185e80), 4, 6));
                        // Five bands of 0x80 each end at 0x185e80. 0x185e80 + 0x580 = 0x186400.
                        AddSpace(0x00000580);
                        // WayLimiters spans 0x186400..0x186510, the last mapped bytes in Ways.
                        WayLimiters = AddField<Way___LimitersArea>(new Way___LimitersArea(this, CalculateChildAddress(0x00186400), CalculateChildAddress(0x00186510)));
                    }

                    /// <summary>
                    /// Five packed 4-byte fields at offsets 0, 4, 8, 12 and 16. Parent.Parent
                    /// reaches the Outputs_Area for the key number.
                    /// </summary>
                    public class Way___CommonArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayGain { get; private set; }
                        public MemoryAreaDetailed WayDelay { get; private set; }
                        public MemoryAreaDetailed WayPolarity { get; private set; }
                        public MemoryAreaDetailed WayMute { get; private set; }
                        public MemoryAreaDetailed WayState { get; private set; }
                        public Way___CommonArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            WayGain = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.ways.{Parent.Parent.BlockIndex}.gain.gain");
                            WayDelay = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.ways.{Parent.Parent.BlockIndex}.delay.delay");
                            WayPolarity = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.BlockIndex}.polarity.polarity");
                            WayMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.BlockIndex}.mute.mute");
                            // State is the only field here whose key has no repeated last segment:
                            // flexa.ways.{n}.state, not state.state. It is also the only Integer
                            // among these five fields.
                            WayState = AddField(4, MemoryAreaDetailed.Types.Integer, $"flexa.ways.{Parent.Parent.BlockIndex}.state");
                        }
                    }

                    /// <summary>
                    /// Two crossover filter structs of identical layout, 0x80 apart, told apart
                    /// only by the blockIndex each receives.
                    /// </summary>
                    public class XOver___Area : MemoryAreaDetailed
                    {
                        public BaseXOverStructArea WayHpFilter { get; private set; }
                        public BaseXOverStructArea WayLpFilter { get; private set; }
                        public XOver___Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The blockIndex of 1 and 18 becomes the filter slot in the keys, as
                            // distinct from the EQ slots 2..6.
                            WayHpFilter = AddField<BaseXOverStructArea>(new BaseXOverStructArea(this, CalculateChildAddress(0x00185700), CalculateChildAddress(0x00185710), 0, 1));
                            // The high-pass struct is 16 bytes and ends at 0x185710. 0x185710 +
                            // 0x70 = 0x185780.
                            AddSpace(0x00000070);
                            // The index argument is 0 for both structs, so only blockIndex 18
                            // separates the low-pass keys from the high-pass ones. For an output
                            // whose BlockIndex is 4, the result is
                            // flexa.ways.4.eq.layers.0.filters.18.frequency.
                            WayLpFilter = AddField<BaseXOverStructArea>(new BaseXOverStructArea(this, CalculateChildAddress(0x00185780), CalculateChildAddress(0x00185790), 0, 18));
                        }

                        /// <summary>
                        /// Four 4-byte fields: an enable Boolean, then alignment, slope and
                        /// frequency as Integers. Slope is an Integer here, whereas the EQ bands
                        /// store slope as a Float.
                        /// </summary>
                        public class BaseXOverStructArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed Enabled { get; private set; }
                            public MemoryAreaDetailed Type { get; private set; }
                            public MemoryAreaDetailed Slope { get; private set; }
                            public MemoryAreaDetailed Frequency { get; private set; }
                            public BaseXOverStructArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Three Parent steps reach the Outputs_Area, which gives the way
                                // number. The final index comes from this struct's own BlockIndex,
                                // set by XOver___Area. Type is stored under the "alignment" key.
                                Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.enable");
                                Type = AddField(4, MemoryAreaDetailed.Types.Integer, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.alignment");
                                Slope = AddField(4, MemoryAreaDetailed.Types.Integer, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.slope");
                                Frequency = AddField(4, MemoryAreaDetailed.Types.Integer, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.frequency");
                            }
                        }
                    }

                    /// <summary>
                    /// One 0x80-byte EQ band slot. Its blockIndex (2..6, from Ways__Area) supplies
                    /// the filter number in the inner record's keys.
                    /// </summary>
                    public class Way___EqBiQuad_SettingsArea : MemoryAreaDetailed
                    {
                        public Way____EqBiQuad__Area WayEqBiQuad { get; private set; }
                        public Way___EqBiQuad_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The fixed addresses are those of the first band at 0x185c00. Only
                            // 0x18 bytes of each 0x80 band are mapped.
                            WayEqBiQuad = AddField<Way____EqBiQuad__Area>(new Way____EqBiQuad__Area(this, CalculateChildAddress(0x00185c00), CalculateChildAddress(0x00185c18)));
                        }

                        /// <summary>
                        /// Six packed 4-byte fields, 24 bytes in all: enable Boolean, type Integer,
                        /// Q and slope Floats, frequency Integer and gain Float.
                        /// </summary>
                        public class Way____EqBiQuad__Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed Enabled { get; private set; }
                            public MemoryAreaDetailed Type { get; private set; }
                            public MemoryAreaDetailed Q { get; private set; }
                            public MemoryAreaDetailed Slope { get; private set; }
                            public MemoryAreaDetailed Frequency { get; private set; }
                            public MemoryAreaDetailed Gain { get; private set; }
                            public Way____EqBiQuad__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // The filter slot comes from Parent, the settings area that
                                // received the blockIndex, because this inner area is created
                                // without one.
                                Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.enable");
                                // This key ends in type, whereas the crossover structs key the
                                // matching field as alignment.
                                Type = AddField(4, MemoryAreaDetailed.Types.Integer, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.type");
                                Q = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.q");
                                Slope = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.slope");
                                Frequency = AddField(4, MemoryAreaDetailed.Types.Integer, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.frequency");
                                // Example: for an output whose BlockIndex is 1 and the third band
                                // (slot 4), this key is flexa.ways.1.eq.layers.0.filters.4.gain.
                                Gain = AddField(4, MemoryAreaDetailed.Types.Float, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.gain");
                            }
                        }
                    }

                    /// <summary>
                    /// Peak, RMS and clip limiter structs, each 16 bytes and spaced 0x80 apart from
                    /// offset 0x6400 of the output block.
                    /// </summary>
                    public class Way___LimitersArea : MemoryAreaDetailed
                    {
                        public Way____VoltagePeakLimiterArea WayVoltagePeakLimiter { get; private set; }
                        public Way____VoltageRMSLimiterArea WayVoltageRMSLimiter { get; private set; }
                        public Way____VoltageClipLimiterArea WayVoltageClipLimiter { get; private set; }
                        public Way___LimitersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            WayVoltagePeakLimiter = AddField<Way____VoltagePeakLimiterArea>(new Way____VoltagePeakLimiterArea(this, CalculateChildAddress(0x00186400), CalculateChildAddress(0x00186410)));
                            // Each limiter struct is 16 bytes, so a 0x70 gap puts the next one
                            // 0x80 further on: 0x186400, 0x186480 and 0x186500.
                            AddSpace(0x00000070);
                            WayVoltageRMSLimiter = AddField<Way____VoltageRMSLimiterArea>(new Way____VoltageRMSLimiterArea(this, CalculateChildAddress(0x00186480), CalculateChildAddress(0x00186490)));
                            AddSpace(0x00000070);
                            WayVoltageClipLimiter = AddField<Way____VoltageClipLimiterArea>(new Way____VoltageClipLimiterArea(this, CalculateChildAddress(0x00186500), CalculateChildAddress(0x00186510)));
                        }

                        /// <summary>
                        /// Shared layout for the three limiters: an enable Boolean at offset 0,
                        /// then threshold, attack time and release time Floats at 4, 8 and 12. Each
                        /// subclass supplies only the key prefix.
                        /// </summary>
                        public abstract class BaselimiterStructArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed Enable { get; private set; }
                            public MemoryAreaDetailed Threshold { get; private set; }
                            public MemoryAreaDetailed AttackTime { get; private set; }
                            public MemoryAreaDetailed ReleaseTime { get; private set; }
                            /// <summary>
                            /// Supplies the key prefix. The four field keys append .enable,
                            /// .threshold, .attacktime and .releasetime to it.
                            /// </summary>
                            public abstract string LimiterId { get; }
                            /// <summary>
                            /// LimiterId is read while this base constructor runs, before the
                            /// derived constructor body. Overrides may depend only on state set by
                            /// the MemoryAreaDetailed base constructor, such as Parent.
                            /// </summary>
                            protected BaselimiterStructArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                Enable = AddField(4, MemoryAreaDetailed.Types.Boolean, $"{LimiterId}.enable");
                                Threshold = AddField(4, MemoryAreaDetailed.Types.Float, $"{LimiterId}.threshold");
                                AttackTime = AddField(4, MemoryAreaDetailed.Types.Float, $"{LimiterId}.attacktime");
                                // For the peak limiter of an output whose BlockIndex is 2, this
                                // key is flexa.ways.2.peaklimiter.releasetime.
                                ReleaseTime = AddField(4, MemoryAreaDetailed.Types.Float, $"{LimiterId}.releasetime");
                            }
                        }

                        /// <summary>
                        /// Peak limiter at 0x186400, which adds no fields of its own. All its
                        /// content comes from the base constructor.
                        /// </summary>
                        public class Way____VoltagePeakLimiterArea : BaselimiterStructArea
                        {
                            /// <summary>
                            /// Three Parent steps go through Way___LimitersArea and Ways__Area to
                            /// the Outputs_Area.
                            /// </summary>
                            public override string LimiterId => $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.peaklimiter";
                            public Way____VoltagePeakLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                            }
                        }

                        /// <summary>
                        /// RMS limiter at 0x186480. Its prefix, flexa.ways.{n}.voltagelimiter,
                        /// matches the id that Way_RMSLimiterArea builds in the locking entries.
                        /// </summary>
                        public class Way____VoltageRMSLimiterArea : BaselimiterStructArea
                        {
                            /// <summary>
                            /// The RMS limiter is keyed as "voltagelimiter", not "rmslimiter".
                            /// </summary>
                            public override string LimiterId => $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.voltagelimiter";
                            public Way____VoltageRMSLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                            }
                        }

                        /// <summary>
                        /// Clip limiter at 0x186500, ending the limiter block at 0x186510.
                        /// </summary>
                        public class Way____VoltageClipLimiterArea : BaselimiterStructArea
                        {
                            public override string LimiterId => $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.cliplimiter";
                            public Way____VoltageClipLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                            }
                        }
                    }
                }

                /// <summary>
                /// Live meter readings for one output, none keyed: seven way meters at offset 0 and
                /// four gain-reduction values at 0x400.
                /// </summary>
                public class FastMetersOutput__Area : MemoryAreaDetailed
                {
                    public FastMeterWays___Area FastMeterWays { get; private set; }
                    public FastMeterWays___LimitersArea FastMeterWaysLimiters { get; private set; }
                    public FastMetersOutput__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        FastMeterWays = AddField<FastMeterWays___Area>(new FastMeterWays___Area(this, CalculateChildAddress(0x00190000), CalculateChildAddress(0x0019001c)));
                        // The seven way meters are 28 bytes and end at 0x19001c. 0x19001c + 0x3e4
                        // = 0x190400.
                        AddSpace(0x000003e4);
                        FastMeterWaysLimiters = AddField<FastMeterWays___LimitersArea>(new FastMeterWays___LimitersArea(this, CalculateChildAddress(0x00190400), CalculateChildAddress(0x00190410)));
                    }

                    /// <summary>
                    /// Seven 4-byte fields: four voltage and current Floats at 0..12, two 4-byte
                    /// Booleans at 16 and 20, and a headroom Float at 24.
                    /// </summary>
                    public class FastMeterWays___Area : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed FastMeterWaysVPeak { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysVRms { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysIPeak { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysIRms { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysSignalPresence { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysSignalClipping { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysHeadroom { get; private set; }
                        public FastMeterWays___Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            FastMeterWaysVPeak = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysVRms = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysIPeak = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysIRms = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysSignalPresence = AddField(4, MemoryAreaDetailed.Types.Boolean);
                            FastMeterWaysSignalClipping = AddField(4, MemoryAreaDetailed.Types.Boolean);
                            FastMeterWaysHeadroom = AddField(4, MemoryAreaDetailed.Types.Float);
                        }
                    }

                    /// <summary>
                    /// Four gain-reduction Floats, one per limiter kind plus a total, at offsets 0,
                    /// 4, 8 and 12.
                    /// </summary>
                    public class FastMeterWays___LimitersArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed FastMeterWaysGainReductionVoltageLimiterPeak { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysGainReductionVoltageLimiterRms { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysGainReductionClipLimiter { get; private set; }
                        public MemoryAreaDetailed FastMeterWaysGainReductionTotal { get; private set; }
                        public FastMeterWays___LimitersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            FastMeterWaysGainReductionVoltageLimiterPeak = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysGainReductionVoltageLimiterRms = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysGainReductionClipLimiter = AddField(4, MemoryAreaDetailed.Types.Float);
                            FastMeterWaysGainReductionTotal = AddField(4, MemoryAreaDetailed.Types.Float);
                        }
                    }
                }

                /// <summary>
                /// Pilot-tone readings at 0x800 and alarm flags at 0x900 of the output block.
                /// </summary>
                public class SlowMetersOutput__Area : MemoryAreaDetailed
                {
                    public SlowMeterWays___PilotToneArea SlowMeterWaysPilotTone { get; private set; }
                    public SlowMetersOutput___AlarmsArea SlowMetersOutputAlarms { get; private set; }
                    public SlowMetersOutput__Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        SlowMeterWaysPilotTone = AddField<SlowMeterWays___PilotToneArea>(new SlowMeterWays___PilotToneArea(this, CalculateChildAddress(0x00190800), CalculateChildAddress(0x00190818)));
                        // The pilot tone fields are 6 × 4 = 0x18 bytes. 0x190818 + 0xe8 =
                        // 0x190900.
                        AddSpace(0x000000e8);
                        SlowMetersOutputAlarms = AddField<SlowMetersOutput___AlarmsArea>(new SlowMetersOutput___AlarmsArea(this, CalculateChildAddress(0x00190900), CalculateChildAddress(0x00190904)));
                    }

                    /// <summary>
                    /// Six packed 4-byte fields: two Floats at offsets 0 and 4, then flags at 8,
                    /// 12, 16 and 20.
                    /// </summary>
                    public class SlowMeterWays___PilotToneArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed DetectionWays { get; private set; }
                        public MemoryAreaDetailed DetectionImpedanceWays { get; private set; }
                        public MemoryAreaDetailed DetectedRmsWays { get; private set; }
                        public MemoryAreaDetailed DetectedImpedanceWays { get; private set; }
                        public MemoryAreaDetailed DetectionRmsIsValidWays { get; private set; }
                        public MemoryAreaDetailed DetectionImpedanceRmsIsValidWays { get; private set; }
                        public SlowMeterWays___PilotToneArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            DetectionWays = AddField(4, MemoryAreaDetailed.Types.Float);
                            DetectionImpedanceWays = AddField(4, MemoryAreaDetailed.Types.Float);
                            DetectedRmsWays = AddField(4, MemoryAreaDetailed.Types.Boolean);
                            DetectedImpedanceWays = AddField(4, MemoryAreaDetailed.Types.Boolean);
                            DetectionRmsIsValidWays = AddField(4, MemoryAreaDetailed.Types.Boolean);
                            // This last flag is read as Integer, unlike the Boolean flags before
                            // it.
                            DetectionImpedanceRmsIsValidWays = AddField(4, MemoryAreaDetailed.Types.Integer);
                        }
                    }

                    /// <summary>
                    /// One unkeyed 4-byte Integer of output alarm flags at 0x190900, ending the
                    /// block's mapped content.
                    /// </summary>
                    public class SlowMetersOutput___AlarmsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed OutputAlarmsFlags { get; private set; }
                        public SlowMetersOutput___AlarmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            OutputAlarmsFlags = AddField(4, MemoryAreaDetailed.Types.Integer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits its range into a 0x10000-byte readings half and a settings half that starts at
        /// 0x520000. None of the AES67 fields carries a parameter key.
        /// </summary>
        public class AES67Area : MemoryAreaDetailed
        {
            public AES67ReadingsArea AES67Readings { get; private set; }
            public AES67SettingsArea AES67Settings { get; private set; }
            public AES67Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // Readings and Settings are placed back to back without AddSpace, because their
                // ranges meet at 0x520000. Readings' content ends at 0x511400 and leaves the rest
                // of its range unmapped.
                AES67Readings = AddField<AES67ReadingsArea>(new AES67ReadingsArea(this, CalculateChildAddress(0x00510000), CalculateChildAddress(0x00520000)));
                AES67Settings = AddField<AES67SettingsArea>(new AES67SettingsArea(this, CalculateChildAddress(0x00520000), CalculateChildAddress(0x00520801)));
            }

            /// <summary>
            /// General info at 0x510000, network basics at 0x510200, PTP info at 0x510300 and
            /// sixteen RX channel slots from 0x510400. Each group starts on a 0x100 boundary.
            /// </summary>
            public class AES67ReadingsArea : MemoryAreaDetailed
            {
                public GeneralInfoArea GeneralInfo { get; private set; }
                public NetworkBasicArea NetworkBasic { get; private set; }
                public DevicePTPInfoArea DevicePTPInfo { get; private set; }
                public RoutingRXChannelsSettingsArea RoutingRXChannelsSettings { get; private set; }
                public AES67ReadingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    GeneralInfo = AddField<GeneralInfoArea>(new GeneralInfoArea(this, CalculateChildAddress(0x00510000), CalculateChildAddress(0x00510064)));
                    // GeneralInfo is 64+20+4×4 = 100 (0x64) bytes. 0x510064 + 0x19c = 0x510200.
                    AddSpace(0x0000019c);
                    NetworkBasic = AddField<NetworkBasicArea>(new NetworkBasicArea(this, CalculateChildAddress(0x00510200), CalculateChildAddress(0x00510217)));
                    // NetworkBasic is 5×1 + 3×4 + 6 = 23 (0x17) bytes. 0x510217 + 0xe9 = 0x510300.
                    AddSpace(0x000000e9);
                    DevicePTPInfo = AddField<DevicePTPInfoArea>(new DevicePTPInfoArea(this, CalculateChildAddress(0x00510300), CalculateChildAddress(0x00510303)));
                    // The three PTP bytes end at 0x510303. 0x510303 + 0xfd = 0x510400.
                    AddSpace(0x000000fd);
                    // Sixteen slots of 0x100 bytes give 0x1000 bytes, hence the end at 0x511400.
                    RoutingRXChannelsSettings = AddField<RoutingRXChannelsSettingsArea>(new RoutingRXChannelsSettingsArea(this, CalculateChildAddress(0x00510400), CalculateChildAddress(0x00511400)));
                }

                /// <summary>
                /// Packed fields: the device name string at 0, the firmware string at 64, then RX
                /// channel count, TX channel count, sample rate and latency Integers at 84, 88, 92
                /// and 96.
                /// </summary>
                public class GeneralInfoArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed DeviceName { get; private set; }
                    public MemoryAreaDetailed FWInfo { get; private set; }
                    public MemoryAreaDetailed RxChannels { get; private set; }
                    public MemoryAreaDetailed TxChannels { get; private set; }
                    public MemoryAreaDetailed SampleRate { get; private set; }
                    public MemoryAreaDetailed Latency { get; private set; }
                    public GeneralInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        DeviceName = AddField(64, MemoryAreaDetailed.Types.String);
                        FWInfo = AddField(20, MemoryAreaDetailed.Types.String);
                        RxChannels = AddField(4, MemoryAreaDetailed.Types.Integer);
                        TxChannels = AddField(4, MemoryAreaDetailed.Types.Integer);
                        SampleRate = AddField(4, MemoryAreaDetailed.Types.Integer);
                        Latency = AddField(4, MemoryAreaDetailed.Types.Integer);
                    }
                }

                /// <summary>
                /// Five 1-byte fields, three IPv4 addresses and a MAC address, 23 bytes with no
                /// padding.
                /// </summary>
                public class NetworkBasicArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed NumberOfInterfaces { get; private set; }
                    public MemoryAreaDetailed Mode { get; private set; }
                    public MemoryAreaDetailed SupportedVLANModes { get; private set; }
                    public MemoryAreaDetailed VLANConfig { get; private set; }
                    public MemoryAreaDetailed Speed { get; private set; }
                    public MemoryAreaDetailed IPAddress { get; private set; }
                    public MemoryAreaDetailed NetMask { get; private set; }
                    public MemoryAreaDetailed Gateway { get; private set; }
                    public MemoryAreaDetailed MACAddress { get; private set; }
                    public NetworkBasicArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        NumberOfInterfaces = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        Mode = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        SupportedVLANModes = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        VLANConfig = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        Speed = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        // The fields are packed with no alignment, so these IPv4 values start at
                        // offset 5, right after five 1-byte fields.
                        IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        NetMask = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        Gateway = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        // The MAC address at offset 17 (5 + 3 × 4) ends the area at 23 bytes,
                        // address 0x510217.
                        MACAddress = AddField(6, MemoryAreaDetailed.Types.MACAddress);
                    }
                }

                /// <summary>
                /// Three single bytes at 0x510300, 0x510301 and 0x510302. The settings half has
                /// same-named single-byte areas, PtpDomain, PtpPriority1 and PtpPriority2, at
                /// separate 0x100-aligned addresses.
                /// </summary>
                public class DevicePTPInfoArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed Domain { get; private set; }
                    public MemoryAreaDetailed Priority1 { get; private set; }
                    public MemoryAreaDetailed Priority2 { get; private set; }
                    public DevicePTPInfoArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        Domain = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        Priority1 = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        Priority2 = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    }
                }

                /// <summary>
                /// Sixteen RX channel slots of identical layout. Slot k (0..15) starts at 0x510400
                /// + k × 0x100; for example, k = 10 starts at 0x510e00.
                /// </summary>
                public class RoutingRXChannelsSettingsArea : MemoryAreaDetailed
                {
                    public RXChannel_SettingsArea RXChannel1Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel2Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel3Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel4Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel5Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel6Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel7Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel8Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel9Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel10Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel11Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel12Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel13Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel14Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel15Settings { get; private set; }
                    public RXChannel_SettingsArea RXChannel16Settings { get; private set; }
                    public RoutingRXChannelsSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Each RX channel slot is 0x100 bytes. Slot n starts at 0x510400 + n *
                        // 0x100; the first takes the default index 0.
                        RXChannel1Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510400), CalculateChildAddress(0x00510500)));
                        // Only the address pair and trailing index change between slots. No field
                        // in a slot carries a key, so the index never reaches a key string in this
                        // map.
                        RXChannel2Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510500), CalculateChildAddress(0x00510600), 1));
                        RXChannel3Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510600), CalculateChildAddress(0x00510700), 2));
                        RXChannel4Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510700), CalculateChildAddress(0x00510800), 3));
                        RXChannel5Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510800), CalculateChildAddress(0x00510900), 4));
                        RXChannel6Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510900), CalculateChildAddress(0x00510a00), 5));
                        RXChannel7Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510a00), CalculateChildAddress(0x00510b00), 6));
                        RXChannel8Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510b00), CalculateChildAddress(0x00510c00), 7));
                        RXChannel9Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510c00), CalculateChildAddress(0x00510d00), 8));
                        RXChannel10Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510d00), CalculateChildAddress(0x00510e00), 9));
                        RXChannel11Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510e00), CalculateChildAddress(0x00510f00), 10));
                        RXChannel12Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510f00), CalculateChildAddress(0x00511000), 11));
                        RXChannel13Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00511000), CalculateChildAddress(0x00511100), 12));
                        RXChannel14Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00511100), CalculateChildAddress(0x00511200), 13));
                        RXChannel15Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00511200), CalculateChildAddress(0x00511300), 14));
                        // The last slot, index 15, starts at 0x510400 + 15 × 0x100 = 0x511300.
                        RXChannel16Settings = AddField<RXChannel_SettingsArea>(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00511300), CalculateChildAddress(0x00511400), 15));
                    }

                    /// <summary>
                    /// A packed 113-byte record. Port is the only 2-byte field and uses the
                    /// Unsigned type.
                    /// </summary>
                    public class RXChannel_SettingsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SubscribedChannel { get; private set; }
                        public MemoryAreaDetailed SubscribeDevice { get; private set; }
                        public MemoryAreaDetailed RawLink { get; private set; }
                        public MemoryAreaDetailed IPAddress { get; private set; }
                        public MemoryAreaDetailed Port { get; private set; }
                        public MemoryAreaDetailed SampleRate { get; private set; }
                        public MemoryAreaDetailed MediaClockOffset { get; private set; }
                        public MemoryAreaDetailed TxFlowChannelNumber { get; private set; }
                        public MemoryAreaDetailed Encoding { get; private set; }
                        public RXChannel_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The fields total 32+64+1+4+2+4+4+1+1 = 113 bytes within the
                            // 0x100-byte slot. They are packed, so IPAddress sits at byte offset
                            // 97.
                            SubscribedChannel = AddField(32, MemoryAreaDetailed.Types.String);
                            SubscribeDevice = AddField(64, MemoryAreaDetailed.Types.String);
                            RawLink = AddField(1, MemoryAreaDetailed.Types.ASCII);
                            IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                            // Port sits at offset 101, then SampleRate at 103 and MediaClockOffset
                            // at 107, both 4-byte Integers at odd offsets.
                            Port = AddField(2, MemoryAreaDetailed.Types.Unsigned);
                            SampleRate = AddField(4, MemoryAreaDetailed.Types.Integer);
                            MediaClockOffset = AddField(4, MemoryAreaDetailed.Types.Integer);
                            TxFlowChannelNumber = AddField(1, MemoryAreaDetailed.Types.ASCII);
                            // Encoding at offset 112 is the last byte, leaving 143 bytes of the
                            // 0x100-byte slot unmapped.
                            Encoding = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        }
                    }
                }
            }

            /// <summary>
            /// Nine settings registers, one per 0x100-byte slot from 0x520000 to 0x520800. Each
            /// child is a small area wrapping one to nine fields.
            /// </summary>
            public class AES67SettingsArea : MemoryAreaDetailed
            {
                public NetworkArea Network { get; private set; }
                public DeviceNameArea DeviceName { get; private set; }
                public TappingArea Tapping { get; private set; }
                public RebootArea Reboot { get; private set; }
                public LatencyArea Latency { get; private set; }
                public RawTappingArea RawTapping { get; private set; }
                public PtpDomainArea PtpDomain { get; private set; }
                public PtpPriority1Area PtpPriority1 { get; private set; }
                public PtpPriority2Area PtpPriority2 { get; private set; }
                public AES67SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Each settings register starts on a 0x100 boundary from 0x520000. Every gap
                    // equals 0x100 minus the size of the area before it; for example, Tapping is
                    // 1+32+64 = 97 (0x61) bytes, followed by a 0x9f gap.
                    Network = AddField<NetworkArea>(new NetworkArea(this, CalculateChildAddress(0x00520000), CalculateChildAddress(0x0052000c)));
                    // Network is three IPv4 fields, 12 bytes (0xc), so 0xc + 0xf4 = 0x100 puts
                    // DeviceName at 0x520100.
                    AddSpace(0x000000f4);
                    DeviceName = AddField<DeviceNameArea>(new DeviceNameArea(this, CalculateChildAddress(0x00520100), CalculateChildAddress(0x00520140)));
                    // The device name is 64 bytes (0x40), and 0x40 + 0xc0 = 0x100, which puts
                    // Tapping at 0x520200.
                    AddSpace(0x000000c0);
                    Tapping = AddField<TappingArea>(new TappingArea(this, CalculateChildAddress(0x00520200), CalculateChildAddress(0x00520261)));
                    AddSpace(0x0000009f);
                    Reboot = AddField<RebootArea>(new RebootArea(this, CalculateChildAddress(0x00520300), CalculateChildAddress(0x00520301)));
                    // Reboot is 1 byte, so its gap is 0xff. The same 0xff gap follows each of the
                    // two 1-byte PTP registers below.
                    AddSpace(0x000000ff);
                    Latency = AddField<LatencyArea>(new LatencyArea(this, CalculateChildAddress(0x00520400), CalculateChildAddress(0x00520404)));
                    // Latency is one 4-byte Integer, which leaves 0xfc bytes to the next boundary
                    // at 0x520500.
                    AddSpace(0x000000fc);
                    // RawTapping is 1+1+64+4+2+4+4+1+1 = 82 (0x52) bytes, so its gap is 0x100 -
                    // 0x52 = 0xae.
                    RawTapping = AddField<RawTappingArea>(new RawTappingArea(this, CalculateChildAddress(0x00520500), CalculateChildAddress(0x00520552)));
                    AddSpace(0x000000ae);
                    PtpDomain = AddField<PtpDomainArea>(new PtpDomainArea(this, CalculateChildAddress(0x00520600), CalculateChildAddress(0x00520601)));
                    AddSpace(0x000000ff);
                    PtpPriority1 = AddField<PtpPriority1Area>(new PtpPriority1Area(this, CalculateChildAddress(0x00520700), CalculateChildAddress(0x00520701)));
                    AddSpace(0x000000ff);
                    // This 1-byte register ends the AES67 range at 0x520801.
                    PtpPriority2 = AddField<PtpPriority2Area>(new PtpPriority2Area(this, CalculateChildAddress(0x00520800), CalculateChildAddress(0x00520801)));
                }

                /// <summary>
                /// IP address, netmask and default gateway as consecutive 4-byte IPv4 fields at
                /// offsets 0, 4 and 8.
                /// </summary>
                public class NetworkArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed IPAddress { get; private set; }
                    public MemoryAreaDetailed NetMask { get; private set; }
                    public MemoryAreaDetailed DefaultGW { get; private set; }
                    public NetworkArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        NetMask = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        DefaultGW = AddField(4, MemoryAreaDetailed.Types.IPv4);
                    }
                }

                /// <summary>
                /// A single 64-byte String that fills 0x520100..0x520140.
                /// </summary>
                public class DeviceNameArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed AES67DeviceName { get; private set; }
                    public DeviceNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        AES67DeviceName = AddField(64, MemoryAreaDetailed.Types.String);
                    }
                }

                /// <summary>
                /// A 1-byte channel number followed by 32-byte and 64-byte name strings, 97 bytes
                /// in all.
                /// </summary>
                public class TappingArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed RxChannelNumber { get; private set; }
                    public MemoryAreaDetailed TxChannelNameString { get; private set; }
                    public MemoryAreaDetailed TxDeviceNameString { get; private set; }
                    public TappingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        RxChannelNumber = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        TxChannelNameString = AddField(32, MemoryAreaDetailed.Types.String);
                        TxDeviceNameString = AddField(64, MemoryAreaDetailed.Types.String);
                    }
                }

                /// <summary>
                /// One byte at 0x520300, read with the ASCII type.
                /// </summary>
                public class RebootArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed Reboot { get; private set; }
                    public RebootArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        Reboot = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    }
                }

                public class LatencyArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed Latency { get; private set; }
                    public LatencyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        Latency = AddField(4, MemoryAreaDetailed.Types.Integer);
                    }
                }

                /// <summary>
                /// A packed 82-byte record. After its name it has the same trailing run as
                /// RXChannel_SettingsArea: an IPv4 address, a 2-byte port, two Integers and two
                /// single bytes.
                /// </summary>
                public class RawTappingArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed RxChannelNumber { get; private set; }
                    public MemoryAreaDetailed TxFlowChannelIndex { get; private set; }
                    public MemoryAreaDetailed TxFlowNameString { get; private set; }
                    public MemoryAreaDetailed IPAddress { get; private set; }
                    public MemoryAreaDetailed IPPort { get; private set; }
                    public MemoryAreaDetailed SampleRate { get; private set; }
                    public MemoryAreaDetailed MediaClockOffset { get; private set; }
                    public MemoryAreaDetailed TxFlowChannelsNumber { get; private set; }
                    public MemoryAreaDetailed Encoding { get; private set; }
                    public RawTappingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        RxChannelNumber = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        TxFlowChannelIndex = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        TxFlowNameString = AddField(64, MemoryAreaDetailed.Types.String);
                        // IPAddress sits at offset 66, after the two 1-byte fields and the 64-byte
                        // name.
                        IPAddress = AddField(4, MemoryAreaDetailed.Types.IPv4);
                        IPPort = AddField(2, MemoryAreaDetailed.Types.Unsigned);
                        SampleRate = AddField(4, MemoryAreaDetailed.Types.Integer);
                        MediaClockOffset = AddField(4, MemoryAreaDetailed.Types.Integer);
                        TxFlowChannelsNumber = AddField(1, MemoryAreaDetailed.Types.ASCII);
                        Encoding = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    }
                }

                /// <summary>
                /// One byte at 0x520600.
                /// </summary>
                public class PtpDomainArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PtpDomain { get; private set; }
                    public PtpDomainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PtpDomain = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    }
                }

                /// <summary>
                /// One byte at 0x520700.
                /// </summary>
                public class PtpPriority1Area : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed Priority1 { get; private set; }
                    public PtpPriority1Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        Priority1 = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    }
                }

                public class PtpPriority2Area : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed Priority2 { get; private set; }
                    public PtpPriority2Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        Priority2 = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    }
                }
            }
        }

        /// <summary>
        /// One unkeyed 128-byte String filling 0x600000..0x600080.
        /// </summary>
        public class ProjectInfoAreaArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed ProjectInfo { get; private set; }
            public ProjectInfoAreaArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                ProjectInfo = AddField(128, MemoryAreaDetailed.Types.String);
            }
        }

        /// <summary>
        /// Three children tile 0x610000..0x610ce0. Only NickName and parts of ClientSpare carry
        /// keys; the hidden spare does not.
        /// </summary>
        public class ClientAreaArea : MemoryAreaDetailed
        {
            public NickNameArea NickName { get; private set; }
            public ClientSpareArea ClientSpare { get; private set; }
            public HiddenClientSpareArea HiddenClientSpare { get; private set; }
            public ClientAreaArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // The three children tile the client range with no gaps: 20-byte nickname, then
                // 0xcc8 bytes of spare space, then the 4-byte hidden spare ending at 0x610ce0.
                NickName = AddField<NickNameArea>(new NickNameArea(this, CalculateChildAddress(0x00610000), CalculateChildAddress(0x00610014)));
                ClientSpare = AddField<ClientSpareArea>(new ClientSpareArea(this, CalculateChildAddress(0x00610014), CalculateChildAddress(0x00610cdc)));
                HiddenClientSpare = AddField<HiddenClientSpareArea>(new HiddenClientSpareArea(this, CalculateChildAddress(0x00610cdc), CalculateChildAddress(0x00610ce0)));
            }

            /// <summary>
            /// The 20-byte device name string, keyed flexa.name.
            /// </summary>
            public class NickNameArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed NickName { get; private set; }
                public NickNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    NickName = AddField(20, MemoryAreaDetailed.Types.String, "flexa.name");
                }
            }

            /// <summary>
            /// Locking entries, the line output configuration and a description, packed with no
            /// gaps. The first two get CRC keys; the description does not.
            /// </summary>
            public class ClientSpareArea : MemoryAreaDetailed
            {
                public LockingArea Locking { get; private set; }
                public LineOutputConfigArea LineOutputConfig { get; private set; }
                public EmptyClientSpareArea EmptyClientSpare { get; private set; }
                public ClientSpareArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // LockingArea is 96 entries × 32 bytes = 0xc00, from 0x610014 to 0x610c14.
                    // LineOutputConfig is 4 bytes, and the 196-byte description fills the rest up
                    // to 0x610cdc.
                    Locking = AddField<LockingArea>(new LockingArea(this, CalculateChildAddress(0x00610014), CalculateChildAddress(0x00610c14)), $"crc.flexa.locking");
                    // LineOutputConfig spans 0x610c14..0x610c18 and gets the key
                    // crc.flexa.lineoutconfig. Like crc.flexa.locking, this key carries no index.
                    LineOutputConfig = AddField<LineOutputConfigArea>(new LineOutputConfigArea(this, CalculateChildAddress(0x00610c14), CalculateChildAddress(0x00610c18)), $"crc.flexa.lineoutconfig");
                    // The description area fills the remainder up to 0x610cdc and is added without
                    // a CRC key.
                    EmptyClientSpare = AddField<EmptyClientSpareArea>(new EmptyClientSpareArea(this, CalculateChildAddress(0x00610c18), CalculateChildAddress(0x00610cdc)));
                }

                /// <summary>
                /// 96 entries of 32 bytes in six groups of 16. Entry k of group g starts at
                /// 0x610014 + g × 0x200 + k × 0x20. For example, Way7Damping is g = 2, k = 6, so it
                /// starts at 0x610014 + 0x400 + 0xc0 = 0x6104d4.
                /// </summary>
                public class LockingArea : MemoryAreaDetailed
                {
                    public Way_EqArea Way1Eq { get; private set; }
                    public Way_EqArea Way2Eq { get; private set; }
                    public Way_EqArea Way3Eq { get; private set; }
                    public Way_EqArea Way4Eq { get; private set; }
                    public Way_EqArea Way5Eq { get; private set; }
                    public Way_EqArea Way6Eq { get; private set; }
                    public Way_EqArea Way7Eq { get; private set; }
                    public Way_EqArea Way8Eq { get; private set; }
                    public Way_EqArea Way9Eq { get; private set; }
                    public Way_EqArea Way10Eq { get; private set; }
                    public Way_EqArea Way11Eq { get; private set; }
                    public Way_EqArea Way12Eq { get; private set; }
                    public Way_EqArea Way13Eq { get; private set; }
                    public Way_EqArea Way14Eq { get; private set; }
                    public Way_EqArea Way15Eq { get; private set; }
                    public Way_EqArea Way16Eq { get; private set; }
                    public Speaker_EqArea Speaker1Eq { get; private set; }
                    public Speaker_EqArea Speaker2Eq { get; private set; }
                    public Speaker_EqArea Speaker3Eq { get; private set; }
                    public Speaker_EqArea Speaker4Eq { get; private set; }
                    public Speaker_EqArea Speaker5Eq { get; private set; }
                    public Speaker_EqArea Speaker6Eq { get; private set; }
                    public Speaker_EqArea Speaker7Eq { get; private set; }
                    public Speaker_EqArea Speaker8Eq { get; private set; }
                    public Speaker_EqArea Speaker9Eq { get; private set; }
                    public Speaker_EqArea Speaker10Eq { get; private set; }
                    public Speaker_EqArea Speaker11Eq { get; private set; }
                    public Speaker_EqArea Speaker12Eq { get; private set; }
                    public Speaker_EqArea Speaker13Eq { get; private set; }
                    public Speaker_EqArea Speaker14Eq { get; private set; }
                    public Speaker_EqArea Speaker15Eq { get; private set; }
                    public Speaker_EqArea Speaker16Eq { get; private set; }
                    public Way_DampingArea Way1Damping { get; private set; }
                    public Way_DampingArea Way2Damping { get; private set; }
                    public Way_DampingArea Way3Damping { get; private set; }
                    public Way_DampingArea Way4Damping { get; private set; }
                    public Way_DampingArea Way5Damping { get; private set; }
                    public Way_DampingArea Way6Damping { get; private set; }
                    public Way_DampingArea Way7Damping { get; private set; }
                    public Way_DampingArea Way8Damping { get; private set; }
                    public Way_DampingArea Way9Damping { get; private set; }
                    public Way_DampingArea Way10Damping { get; private set; }
                    public Way_DampingArea Way11Damping { get; private set; }
                    public Way_DampingArea Way12Damping { get; private set; }
                    public Way_DampingArea Way13Damping { get; private set; }
                    public Way_DampingArea Way14Damping { get; private set; }
                    public Way_DampingArea Way15Damping { get; private set; }
                    public Way_DampingArea Way16Damping { get; private set; }
                    public Way_RMSLimiterArea Way1RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way2RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way3RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way4RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way5RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way6RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way7RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way8RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way9RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way10RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way11RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way12RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way13RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way14RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way15RMSLimiter { get; private set; }
                    public Way_RMSLimiterArea Way16RMSLimiter { get; private set; }
                    public Way_PeakLimiterArea Way1PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way2PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way3PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way4PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way5PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way6PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way7PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way8PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way9PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way10PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way11PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way12PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way13PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way14PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way15PeakLimiter { get; private set; }
                    public Way_PeakLimiterArea Way16PeakLimiter { get; private set; }
                    public Way_ClipLimiterArea Way1ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way2ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way3ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way4ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way5ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way6ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way7ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way8ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way9ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way10ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way11ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way12ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way13ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way14ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way15ClipLimiter { get; private set; }
                    public Way_ClipLimiterArea Way16ClipLimiter { get; private set; }
                    public LockingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Entries are laid out as six groups of 16, each 0x200 bytes: way EQ,
                        // speaker EQ, damping, RMS limiter, peak limiter and clip limiter. Each
                        // entry is 0x20 bytes, and the last argument (0..15) is its index within
                        // its group.
                        Way1Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610014), CalculateChildAddress(0x00610034), 0));
                        Way2Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610034), CalculateChildAddress(0x00610054), 1));
                        Way3Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610054), CalculateChildAddress(0x00610074), 2));
                        Way4Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610074), CalculateChildAddress(0x00610094), 3));
                        Way5Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610094), CalculateChildAddress(0x006100b4), 4));
                        Way6Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x006100b4), CalculateChildAddress(0x006100d4), 5));
                        Way7Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x006100d4), CalculateChildAddress(0x006100f4), 6));
                        Way8Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x006100f4), CalculateChildAddress(0x00610114), 7));
                        Way9Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610114), CalculateChildAddress(0x00610134), 8));
                        Way10Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610134), CalculateChildAddress(0x00610154), 9));
                        Way11Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610154), CalculateChildAddress(0x00610174), 10));
                        Way12Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610174), CalculateChildAddress(0x00610194), 11));
                        Way13Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x00610194), CalculateChildAddress(0x006101b4), 12));
                        Way14Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x006101b4), CalculateChildAddress(0x006101d4), 13));
                        Way15Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x006101d4), CalculateChildAddress(0x006101f4), 14));
                        Way16Eq = AddField<Way_EqArea>(new Way_EqArea(this, CalculateChildAddress(0x006101f4), CalculateChildAddress(0x00610214), 15));
                        // The speaker EQ group starts at 0x610214, 0x200 after the way EQ group.
                        Speaker1Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610214), CalculateChildAddress(0x00610234), 0));
                        Speaker2Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610234), CalculateChildAddress(0x00610254), 1));
                        Speaker3Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610254), CalculateChildAddress(0x00610274), 2));
                        Speaker4Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610274), CalculateChildAddress(0x00610294), 3));
                        Speaker5Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610294), CalculateChildAddress(0x006102b4), 4));
                        Speaker6Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x006102b4), CalculateChildAddress(0x006102d4), 5));
                        Speaker7Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x006102d4), CalculateChildAddress(0x006102f4), 6));
                        Speaker8Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x006102f4), CalculateChildAddress(0x00610314), 7));
                        Speaker9Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610314), CalculateChildAddress(0x00610334), 8));
                        Speaker10Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610334), CalculateChildAddress(0x00610354), 9));
                        Speaker11Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610354), CalculateChildAddress(0x00610374), 10));
                        Speaker12Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610374), CalculateChildAddress(0x00610394), 11));
                        Speaker13Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x00610394), CalculateChildAddress(0x006103b4), 12));
                        Speaker14Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x006103b4), CalculateChildAddress(0x006103d4), 13));
                        Speaker15Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x006103d4), CalculateChildAddress(0x006103f4), 14));
                        Speaker16Eq = AddField<Speaker_EqArea>(new Speaker_EqArea(this, CalculateChildAddress(0x006103f4), CalculateChildAddress(0x00610414), 15));
                        // The damping group starts at 0x610414.
                        Way1Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610414), CalculateChildAddress(0x00610434), 0));
                        Way2Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610434), CalculateChildAddress(0x00610454), 1));
                        Way3Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610454), CalculateChildAddress(0x00610474), 2));
                        Way4Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610474), CalculateChildAddress(0x00610494), 3));
                        Way5Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610494), CalculateChildAddress(0x006104b4), 4));
                        Way6Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x006104b4), CalculateChildAddress(0x006104d4), 5));
                        Way7Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x006104d4), CalculateChildAddress(0x006104f4), 6));
                        Way8Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x006104f4), CalculateChildAddress(0x00610514), 7));
                        Way9Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610514), CalculateChildAddress(0x00610534), 8));
                        Way10Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610534), CalculateChildAddress(0x00610554), 9));
                        Way11Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610554), CalculateChildAddress(0x00610574), 10));
                        Way12Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610574), CalculateChildAddress(0x00610594), 11));
                        Way13Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x00610594), CalculateChildAddress(0x006105b4), 12));
                        Way14Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x006105b4), CalculateChildAddress(0x006105d4), 13));
                        Way15Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x006105d4), CalculateChildAddress(0x006105f4), 14));
                        Way16Damping = AddField<Way_DampingArea>(new Way_DampingArea(this, CalculateChildAddress(0x006105f4), CalculateChildAddress(0x00610614), 15));
                        // The RMS limiter group starts at 0x610614.
                        Way1RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610614), CalculateChildAddress(0x00610634), 0));
                        Way2RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610634), CalculateChildAddress(0x00610654), 1));
                        Way3RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610654), CalculateChildAddress(0x00610674), 2));
                        Way4RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610674), CalculateChildAddress(0x00610694), 3));
                        Way5RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610694), CalculateChildAddress(0x006106b4), 4));
                        Way6RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006106b4), CalculateChildAddress(0x006106d4), 5));
                        Way7RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006106d4), CalculateChildAddress(0x006106f4), 6));
                        Way8RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006106f4), CalculateChildAddress(0x00610714), 7));
                        Way9RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610714), CalculateChildAddress(0x00610734), 8));
                        Way10RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610734), CalculateChildAddress(0x00610754), 9));
                        Way11RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610754), CalculateChildAddress(0x00610774), 10));
                        Way12RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610774), CalculateChildAddress(0x00610794), 11));
                        Way13RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x00610794), CalculateChildAddress(0x006107b4), 12));
                        Way14RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006107b4), CalculateChildAddress(0x006107d4), 13));
                        Way15RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006107d4), CalculateChildAddress(0x006107f4), 14));
                        Way16RMSLimiter = AddField<Way_RMSLimiterArea>(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006107f4), CalculateChildAddress(0x00610814), 15));
                        // The peak limiter group starts at 0x610814.
                        Way1PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610814), CalculateChildAddress(0x00610834), 0));
                        Way2PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610834), CalculateChildAddress(0x00610854), 1));
                        Way3PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610854), CalculateChildAddress(0x00610874), 2));
                        Way4PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610874), CalculateChildAddress(0x00610894), 3));
                        Way5PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610894), CalculateChildAddress(0x006108b4), 4));
                        Way6PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x006108b4), CalculateChildAddress(0x006108d4), 5));
                        Way7PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x006108d4), CalculateChildAddress(0x006108f4), 6));
                        Way8PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x006108f4), CalculateChildAddress(0x00610914), 7));
                        Way9PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610914), CalculateChildAddress(0x00610934), 8));
                        Way10PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610934), CalculateChildAddress(0x00610954), 9));
                        Way11PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610954), CalculateChildAddress(0x00610974), 10));
                        Way12PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610974), CalculateChildAddress(0x00610994), 11));
                        Way13PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610994), CalculateChildAddress(0x006109b4), 12));
                        Way14PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x006109b4), CalculateChildAddress(0x006109d4), 13));
                        Way15PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x006109d4), CalculateChildAddress(0x006109f4), 14));
                        Way16PeakLimiter = AddField<Way_PeakLimiterArea>(new Way_PeakLimiterArea(this, CalculateChildAddress(0x006109f4), CalculateChildAddress(0x00610a14), 15));
                        // The clip limiter group starts at 0x610a14. Its last entry ends at
                        // 0x610c14, the LockingArea end passed by ClientSpareArea.
                        Way1ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610a14), CalculateChildAddress(0x00610a34), 0));
                        Way2ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610a34), CalculateChildAddress(0x00610a54), 1));
                        Way3ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610a54), CalculateChildAddress(0x00610a74), 2));
                        Way4ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610a74), CalculateChildAddress(0x00610a94), 3));
                        Way5ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610a94), CalculateChildAddress(0x00610ab4), 4));
                        Way6ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610ab4), CalculateChildAddress(0x00610ad4), 5));
                        Way7ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610ad4), CalculateChildAddress(0x00610af4), 6));
                        Way8ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610af4), CalculateChildAddress(0x00610b14), 7));
                        Way9ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610b14), CalculateChildAddress(0x00610b34), 8));
                        Way10ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610b34), CalculateChildAddress(0x00610b54), 9));
                        Way11ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610b54), CalculateChildAddress(0x00610b74), 10));
                        Way12ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610b74), CalculateChildAddress(0x00610b94), 11));
                        Way13ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610b94), CalculateChildAddress(0x00610bb4), 12));
                        Way14ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610bb4), CalculateChildAddress(0x00610bd4), 13));
                        Way15ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610bd4), CalculateChildAddress(0x00610bf4), 14));
                        Way16ClipLimiter = AddField<Way_ClipLimiterArea>(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610bf4), CalculateChildAddress(0x00610c14), 15));
                    }

                    /// <summary>
                    /// Shared 32-byte layout for every locking entry. Subclasses differ only in
                    /// LockingId, which builds an id string from the entry's own BlockIndex.
                    /// </summary>
                    public abstract class BaseLockingArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Mode { get; private set; }
                        public MemoryAreaDetailed Password { get; private set; }
                        public abstract string LockingId { get; }
                        protected BaseLockingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Mode (4 bytes) and Password (28 bytes) make up the 32-byte stride
                            // used by every locking entry. These fields are added without
                            // parameter keys.
                            Mode = AddField(4, MemoryAreaDetailed.Types.Integer);
                            Password = AddField(28, MemoryAreaDetailed.Types.String);
                        }
                    }

                    public class Way_EqArea : BaseLockingArea
                    {
                        /// <summary>
                        /// Uses this entry's own BlockIndex, not a parent's, because the entry is a
                        /// direct child of LockingArea.
                        /// </summary>
                        public override string LockingId => $"flexa.ways.{BlockIndex}.eq";
                        public Way_EqArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                        }
                    }

                    /// <summary>
                    /// Its id uses the preoutputprocess.lines prefix rather than ways. For an entry
                    /// whose BlockIndex is 3, LockingId is flexa.preoutputprocess.lines.3.eq.
                    /// </summary>
                    public class Speaker_EqArea : BaseLockingArea
                    {
                        public override string LockingId => $"flexa.preoutputprocess.lines.{BlockIndex}.eq";
                        public Speaker_EqArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                        }
                    }

                    /// <summary>
                    /// For an entry whose BlockIndex is 0, the id is flexa.ways.0.dampingcontrol.
                    /// </summary>
                    public class Way_DampingArea : BaseLockingArea
                    {
                        public override string LockingId => $"flexa.ways.{BlockIndex}.dampingcontrol";
                        public Way_DampingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                        }
                    }

                    /// <summary>
                    /// The id is flexa.ways.{n}.voltagelimiter, the same prefix
                    /// Way____VoltageRMSLimiterArea uses for its parameter keys.
                    /// </summary>
                    public class Way_RMSLimiterArea : BaseLockingArea
                    {
                        public override string LockingId => $"flexa.ways.{BlockIndex}.voltagelimiter";
                        public Way_RMSLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                        }
                    }

                    /// <summary>
                    /// The id is flexa.ways.{n}.peaklimiter, matching the peak limiter key prefix
                    /// in Ways__Area.
                    /// </summary>
                    public class Way_PeakLimiterArea : BaseLockingArea
                    {
                        public override string LockingId => $"flexa.ways.{BlockIndex}.peaklimiter";
                        public Way_PeakLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                        }
                    }

                    /// <summary>
                    /// The id is flexa.ways.{n}.cliplimiter, matching the clip limiter key prefix
                    /// in Ways__Area.
                    /// </summary>
                    public class Way_ClipLimiterArea : BaseLockingArea
                    {
                        public override string LockingId => $"flexa.ways.{BlockIndex}.cliplimiter";
                        public Way_ClipLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                        }
                    }
                }

                /// <summary>
                /// Two 2-byte fields read as signed arrays and keyed under flexa.general. They are
                /// the only ArraySigned fields in the map.
                /// </summary>
                public class LineOutputConfigArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed LineOutMode { get; private set; }
                    public MemoryAreaDetailed ConnectedAmplifierGain { get; private set; }
                    public LineOutputConfigArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Two 2-byte signed-array fields fill the 4 bytes between 0x610c14 and
                        // 0x610c18.
                        LineOutMode = AddField(2, MemoryAreaDetailed.Types.ArraySigned, "flexa.general.lineoutmode");
                        ConnectedAmplifierGain = AddField(2, MemoryAreaDetailed.Types.ArraySigned, "flexa.general.connectedamplifiergain");
                    }
                }

                /// <summary>
                /// A single 196-byte String. It is keyed despite its class name.
                /// </summary>
                public class EmptyClientSpareArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed EmptyClientSpare { get; private set; }
                    public EmptyClientSpareArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The field is named as spare space but is keyed as the general
                        // description. 196 bytes fill 0x610c18..0x610cdc exactly.
                        EmptyClientSpare = AddField(196, MemoryAreaDetailed.Types.String, "flexa.general.description");
                    }
                }
            }

            /// <summary>
            /// One unkeyed 4-byte Integer at 0x610cdc..0x610ce0, ending ClientArea.
            /// </summary>
            public class HiddenClientSpareArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed HiddenClientSpare { get; private set; }
                public HiddenClientSpareArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    HiddenClientSpare = AddField(4, MemoryAreaDetailed.Types.Integer);
                }
            }
        }

        /// <summary>
        /// A 4-byte Integer keyed flexa.general.standby, filling 0x640000..0x640004.
        /// </summary>
        public class StandbyArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed Standby { get; private set; }
            public StandbyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                Standby = AddField(4, MemoryAreaDetailed.Types.Integer, "flexa.general.standby");
            }
        }

        /// <summary>
        /// One unkeyed 4-byte Integer at 0x01000000.
        /// </summary>
        public class MachineAlarmsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed MachineAlarmsFlags { get; private set; }
            public MachineAlarmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                MachineAlarmsFlags = AddField(4, MemoryAreaDetailed.Types.Integer);
            }
        }

        /// <summary>
        /// Unkeyed readings: four rail voltages, a push-button byte, two battery voltages and two
        /// temperature values. Every field is a Float except the button byte.
        /// </summary>
        public class ReadingsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed VRAIL1 { get; private set; }
            public MemoryAreaDetailed VRAIL2 { get; private set; }
            public MemoryAreaDetailed VRAIL3 { get; private set; }
            public MemoryAreaDetailed VRAIL4 { get; private set; }
            public MemoryAreaDetailed PushButtonStatus { get; private set; }
            public MemoryAreaDetailed VBATT1 { get; private set; }
            public MemoryAreaDetailed VBATT2 { get; private set; }
            public MemoryAreaDetailed CombinedTemperature { get; private set; }
            public MemoryAreaDetailed PercentageTemperature { get; private set; }
            public ReadingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                VRAIL1 = AddField(4, MemoryAreaDetailed.Types.Float);
                VRAIL2 = AddField(4, MemoryAreaDetailed.Types.Float);
                VRAIL3 = AddField(4, MemoryAreaDetailed.Types.Float);
                VRAIL4 = AddField(4, MemoryAreaDetailed.Types.Float);
                // This single byte makes the four floats after it start at odd offsets (17, 21,
                // 25, 29). The total is 33 bytes, matching the end at 0x01010021.
                PushButtonStatus = AddField(1, MemoryAreaDetailed.Types.ASCII);
                VBATT1 = AddField(4, MemoryAreaDetailed.Types.Float);
                VBATT2 = AddField(4, MemoryAreaDetailed.Types.Float);
                CombinedTemperature = AddField(4, MemoryAreaDetailed.Types.Float);
                PercentageTemperature = AddField(4, MemoryAreaDetailed.Types.Float);
            }
        }

        /// <summary>
        /// Unkeyed command registers: a 4-byte reboot Integer, a 1-byte default value, three LED
        /// bytes and a blink byte, with padding that puts them at offsets 0, 4, 8 and 0x10.
        /// </summary>
        public class CommandsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed SystemReboot { get; private set; }
            public MemoryAreaDetailed SystemDefault { get; private set; }
            public LEDsArea LEDs { get; private set; }
            public MemoryAreaDetailed Blink { get; private set; }
            public CommandsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                SystemReboot = AddField(4, MemoryAreaDetailed.Types.Integer);
                SystemDefault = AddField(1, MemoryAreaDetailed.Types.ASCII);
                // SystemReboot (4 bytes) and SystemDefault (1 byte) end at offset 5. Three bytes
                // of padding place the LEDs at 0x04000008.
                AddSpace(0x00000003);
                LEDs = AddField<LEDsArea>(new LEDsArea(this, CalculateChildAddress(0x04000008), CalculateChildAddress(0x0400000b)));
                // The three LED bytes end at 0x0400000b. Five bytes of padding place Blink at
                // 0x04000010, and it ends the area at 0x04000011.
                AddSpace(0x00000005);
                Blink = AddField(1, MemoryAreaDetailed.Types.ASCII);
            }

            /// <summary>
            /// Three consecutive single bytes for the status, network and signal LEDs, at
            /// 0x04000008..0x0400000a.
            /// </summary>
            public class LEDsArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed StatusLED { get; private set; }
                public MemoryAreaDetailed NetworkLED { get; private set; }
                public MemoryAreaDetailed SignalLED { get; private set; }
                public LEDsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    StatusLED = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    NetworkLED = AddField(1, MemoryAreaDetailed.Types.ASCII);
                    SignalLED = AddField(1, MemoryAreaDetailed.Types.ASCII);
                }
            }
        }
    }
}
