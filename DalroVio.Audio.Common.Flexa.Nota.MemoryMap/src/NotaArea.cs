/*
 * Describes the device's register map as a tree of nested area objects that are built entirely in
 * constructors. Each area constructor calls AddField for its children in ascending address order
 * and AddSpace for unmapped gaps, and stores every child in a property with a private setter. A
 * field's position therefore follows from the order and sizes of the calls before it. Start and
 * end addresses are hex literals passed through CalculateChildAddress. Input, output, filter and
 * slot numbers travel down as the index or blockIndex constructor argument, and deeper classes
 * read them back through chains of Parent to build dotted setting keys and per-block CRC keys.
 */
using System;
using System.Text;

namespace DalroVio.Audio.Common.Flexa.Nota.MemoryMap
{
    /// <summary>
    /// Root of the device register map, spanning the full 32-bit address range. Each child is
    /// appended in order through AddField, with AddSpace filling the gaps, so every field's address
    /// is the running total of everything added before it. Inserting, removing or resizing any
    /// entry shifts every later address unless the neighbouring AddSpace is adjusted by the same
    /// amount.
    /// </summary>
    public class NotaArea : MemoryAreaMain
    {
        /// <summary>
        /// Every child property here is assigned once in the constructor below. The private setters
        /// keep outside code from swapping a subarea, so callers always walk the same object tree
        /// the constructor built.
        /// </summary>
        public InfoArea Info { get; private set; }
        public NameArea Name { get; private set; }
        /// <summary>
        /// Held as a plain MemoryAreaDetailed because it comes from the size-and-type overload of
        /// AddField rather than from a nested area class. Locking at the end of this list is
        /// created the same way.
        /// </summary>
        public MemoryAreaDetailed MatrixType { get; private set; }
        /// <summary>
        /// Two-byte area at 0x2900 whose only content is the internal-routing configuration field.
        /// </summary>
        public RoutingConfigurationArea RoutingConfiguration { get; private set; }
        /// <summary>
        /// Spans 0x10000..0x30000, which is 0x20000 bytes, exactly four input blocks of 0x8000
        /// bytes each.
        /// </summary>
        public InputsArea Inputs { get; private set; }
        /// <summary>
        /// Spans 0x180000..0x1C0000, which is 0x40000 bytes, exactly two output blocks of 0x20000
        /// bytes each.
        /// </summary>
        public OutputsArea Outputs { get; private set; }
        /// <summary>
        /// Audio-over-IP block at 0x510000..0x530400: read-back state, writable settings and four
        /// routing slots.
        /// </summary>
        public AES67Area AES67 { get; private set; }
        /// <summary>
        /// 128-byte project text at 0x600000.
        /// </summary>
        public ProjectInfoAreaArea ProjectInfoArea { get; private set; }
        /// <summary>
        /// Spans 0x610000..0x61029C: 20 unmapped bytes, client spare data and one trailing 4-byte
        /// word.
        /// </summary>
        public ClientAreaArea ClientArea { get; private set; }
        /// <summary>
        /// Four-byte machine alarm word at 0x1000000.
        /// </summary>
        public MachineAlarmsArea MachineAlarms { get; private set; }
        /// <summary>
        /// Forty-five bytes of live readings at 0x1010000, starting with a single status byte.
        /// </summary>
        public ReadingsArea Readings { get; private set; }
        /// <summary>
        /// Seventeen bytes of command registers at 0x4000000.
        /// </summary>
        public CommandsArea Commands { get; private set; }
        /// <summary>
        /// Unlike MatrixType, this 4-byte field is created without a key string, so nothing
        /// identifies it except its position after the final gap.
        /// </summary>
        public MemoryAreaDetailed Locking { get; private set; }

        /// <summary>
        /// The base range covers the whole 32-bit space. Children must stay in this order: each gap
        /// count below is the distance from the previous child's end literal to the next child's
        /// start literal, so the counts only hold for this sequence.
        /// </summary>
        public NotaArea() : base(0x00000000, 0xFFFFFFFF)
        {
            // The gap sizes that follow are the distance from one area's end to the next area's
            // start. Here Info ends at 0x164 and Name starts at 0x1000, so the gap is 0x1000 -
            // 0x164 = 4096 - 356 = 3740 bytes.
            Info = AddField(new InfoArea(this, CalculateChildAddress(0x00000000), CalculateChildAddress(0x0000164)));
            AddSpace(3740); // 0000164-0000FFF
            // 0x1050 + 6064 = 0x2800, which is where the 4-byte MatrixType flag has to land.
            Name = AddField(new NameArea(this, CalculateChildAddress(0x0001000), CalculateChildAddress(0x0001050)));
            AddSpace(6064); // 0001050-00027FF
            // A bare 4-byte field rather than a sub-area, so it moves the cursor by exactly 4:
            // 0x2800 + 4 = 0x2804, then 252 bytes of padding bring it to 0x2900.
            MatrixType = AddField(4, MemoryAreaDetailed.Types.Boolean, "flexa.inputmatrix.advancedmodeenable");
            AddSpace(252); // 0002804-00028FF
            // The area runs from 0x2900 to 0x2902, two bytes, which is exactly the single FiveBits
            // field that RoutingConfigurationArea adds. No padding is needed inside it.
            RoutingConfiguration = AddField(new RoutingConfigurationArea(this, CalculateChildAddress(0x0002900), CalculateChildAddress(0x0002902)));
            // 0x10000 - 0x2902 = 65536 - 10498 = 55038. The gap therefore ends right where the
            // Inputs area begins, on the first 0x10000 boundary.
            AddSpace(55038); // 0002902-000FFFF
            // Inputs covers 0x10000..0x30000. That is four 0x8000-byte blocks, one per input,
            // built inside InputsArea.
            Inputs = AddField(new InputsArea(this, CalculateChildAddress(0x0010000), CalculateChildAddress(0x0030000)));
            // 0x30000 + 1376256 = 0x180000, the start of Outputs.
            AddSpace(1376256); // 0030000-017FFFF
            // Outputs runs from 0x180000 to 0x1C0000. OutputsArea splits this range into two
            // 0x20000 blocks, indexed 0 and 1.
            Outputs = AddField(new OutputsArea(this, CalculateChildAddress(0x0180000), CalculateChildAddress(0x01C0000)));
            // 0x1C0000 + 3473408 = 5308416 = 0x510000, the start of the AES67 area.
            AddSpace(3473408); // 01C0000-050FFFF
            // AES67 runs from 0x510000 to 0x530400. It holds readings up to 0x520000, settings up
            // to 0x520801, a gap, and then four 0x100-byte routing slots.
            AES67 = AddField(new AES67Area(this, CalculateChildAddress(0x0510000), CalculateChildAddress(0x0530400)));
            // 0x600000 - 0x530400 = 6291456 - 5440512 = 850944 bytes, so the gap ends where
            // ProjectInfoArea starts.
            AddSpace(850944); // 0530400-05FFFFF
            // The span is 0x80 = 128 bytes, exactly the one 128-byte project text that
            // ProjectInfoAreaArea adds.
            ProjectInfoArea = AddField(new ProjectInfoAreaArea(this, CalculateChildAddress(0x0600000), CalculateChildAddress(0x0600080)));
            // 0x610000 - 0x600080 = 6356992 - 6291584 = 65408, so the gap ends where ClientArea
            // starts.
            AddSpace(65408); // 0600080-060FFFF
            // 0x29C = 668 bytes. ClientAreaArea uses them as 20 unmapped bytes, 0x284 = 644 bytes
            // of spare data and 4 hidden bytes: 20 + 644 + 4 = 668.
            ClientArea = AddField(new ClientAreaArea(this, CalculateChildAddress(0x0610000), CalculateChildAddress(0x061029C)));
            // 0x61029C + 10419556 = 0x1000000, the start of MachineAlarms.
            AddSpace(10419556); // 061029C-0FFFFFF
            // Four bytes at 0x1000000, holding one raw flag word and nothing else.
            MachineAlarms = AddField(new MachineAlarmsArea(this, CalculateChildAddress(0x1000000), CalculateChildAddress(0x1000004)));
            // 0x1010000 - 0x1000004 = 65532, so Readings begins on the next 0x10000 boundary.
            AddSpace(65532); // 1000004-100FFFF
            // 0x101002D - 0x1010000 = 0x2D = 45 bytes. This equals one status byte plus eleven
            // 4-byte floats in ReadingsArea, so the end literal and the field list must change
            // together.
            Readings = AddField(new ReadingsArea(this, CalculateChildAddress(0x1010000), CalculateChildAddress(0x101002D)));
            // Readings is 45 bytes long (ending at 0x101002D), and 0x101002D + 50266067 =
            // 0x4000000 = 67108864, where Commands begins.
            AddSpace(50266067); // 101002D-3FFFFFF
            // 0x4000011 - 0x4000000 = 0x11 = 17 bytes. CommandsArea reaches this size with 4 + 1 +
            // 3 + 1 + 3 + 4 + 1 bytes.
            Commands = AddField(new CommandsArea(this, CalculateChildAddress(0x4000000), CalculateChildAddress(0x4000011)));
            // This count is larger than int.MaxValue, hence the uint literal. 0x4000011 +
            // 3925868527 = 0xEE000000, so the 4-byte Locking field sits at 0xEE000000..0xEE000003.
            AddSpace(3925868527u); // 4000011-EDFFFFFF
            // Added last, after the large gap. It is the only field placed beyond 0x4000011, and
            // its address depends entirely on the space count above.
            Locking = AddField(4, MemoryAreaDetailed.Types.Bytes);
        }

        /// <summary>
        /// Device identity block, 0x164 bytes: a 0xA4-byte model record, 156 bytes of padding, a
        /// 6-byte MAC, 10 bytes of padding and a 20-byte firmware text. 164 + 156 + 6 + 10 + 20 =
        /// 356 = 0x164.
        /// </summary>
        public class InfoArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Model record at offset 0x00, 0xA4 bytes of text fields.
            /// </summary>
            public ModelInfoArea ModelInfo { get; private set; }
            /// <summary>
            /// The 6-byte MAC at 0x140, keyed flexa.macaddress.
            /// </summary>
            public MemoryAreaDetailed MACAddress { get; private set; }
            /// <summary>
            /// The 20-byte firmware text at 0x150, keyed flexa.firmware.
            /// </summary>
            public MemoryAreaDetailed FWInfo { get; private set; }
				/// <summary>
				/// Like every area constructor in this map, it forwards parent, addresses, index,
				/// blockIndex and minFwVersion unchanged to the base and then adds its children. No
				/// constructor call in this map passes minFwVersion, so every area gets the null
				/// default.
				/// </summary>
				public InfoArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Template span 0x00..0xA4. The six ModelInfoArea texts add up to the same 164
					// bytes, so the literal and the field sizes must agree.
					ModelInfo = AddField(new ModelInfoArea(this, CalculateChildAddress(0x00000000), CalculateChildAddress(0x00000A4)));
					AddSpace(156); // 00000A4-000013F
					// The 6-byte MAC address. Its address is 0xA4 + 156 = 0x140.
					MACAddress = AddField(6, MemoryAreaDetailed.Types.MACAddress, "flexa.macaddress");
					// The MAC ends at 0x140 + 6 = 0x146, and 0x146 + 10 = 0x150, where FWInfo
					// starts.
					AddSpace(10); // 0000146-000014F
					// 0x150 + 20 = 0x164. FWInfo ends exactly at InfoArea's end address, so no gap
					// follows it.
					FWInfo = AddField(20, MemoryAreaDetailed.Types.Text, "flexa.firmware");
				}

				/// <summary>
				/// Six text fields laid out back to back: 32 + 32 + 16 + 32 + 32 + 20 = 164 = 0xA4.
				/// This sum must match the end address passed in by InfoArea.
				/// </summary>
				public class ModelInfoArea : MemoryAreaDetailed
				{
					/// <summary>
					/// Offset 0x00, 32 bytes, no key.
					/// </summary>
					public MemoryAreaDetailed ModelID { get; private set; }
					/// <summary>
					/// Offset 0x20, 32 bytes, no key.
					/// </summary>
					public MemoryAreaDetailed ModelName { get; private set; }
					/// <summary>
					/// Offset 0x40, 16 bytes.
					/// </summary>
					public MemoryAreaDetailed SerialNumber { get; private set; }
					/// <summary>
					/// Offset 0x50, 32 bytes, no key.
					/// </summary>
					public MemoryAreaDetailed OemID { get; private set; }
					/// <summary>
					/// Offset 0x70, 32 bytes, no key.
					/// </summary>
					public MemoryAreaDetailed OemModel { get; private set; }
					/// <summary>
					/// Offset 0x90, 20 bytes, ending at 0xA4.
					/// </summary>
					public MemoryAreaDetailed OemSerialNumber { get; private set; }
					/// <summary>
					/// There are no AddSpace calls here, so each text follows the previous one
					/// directly. Changing any length shifts every later offset and breaks the 0xA4
					/// total that InfoArea relies on.
					/// </summary>
					public ModelInfoArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						ModelID = AddField(32, MemoryAreaDetailed.Types.Text);
						ModelName = AddField(32, MemoryAreaDetailed.Types.Text);
						// This is the one keyed text in the record. The other five have no key
						// string and are reached by position alone.
						SerialNumber = AddField(16, MemoryAreaDetailed.Types.Text, "flexa.serialnumber");
						OemID = AddField(32, MemoryAreaDetailed.Types.Text);
						OemModel = AddField(32, MemoryAreaDetailed.Types.Text);
						OemSerialNumber = AddField(20, MemoryAreaDetailed.Types.Text);
					}
				}
			}

        /// <summary>
        /// 80-byte device name, which is exactly the 0x50 span the root reserves between 0x1000 and
        /// 0x1050.
        /// </summary>
        public class NameArea : MemoryAreaDetailed
        {
            /// <summary>
            /// One 80-byte text keyed flexa.name.
            /// </summary>
            public MemoryAreaDetailed Name { get; private set; }
				public NameArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Eighty bytes fill 0x1000..0x1050 completely, so NameArea needs no padding. A
					// longer name field would run past the end the root passes.
					Name = AddField(80, MemoryAreaDetailed.Types.Text, "flexa.name");
				}
			}

        /// <summary>
        /// Holds a single 2-byte FiveBits field, matching the 0x2900..0x2902 span given by the
        /// root.
        /// </summary>
        public class RoutingConfigurationArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Two-byte field using the FiveBits type. It is the only FiveBits field in this map.
            /// </summary>
            public MemoryAreaDetailed Routing { get; private set; }
				public RoutingConfigurationArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// The size argument of 2 uses up the whole 0x2900..0x2902 span the root gives
					// this area. Any other size would no longer match that span.
					Routing = AddField(2, MemoryAreaDetailed.Types.FiveBits, "flexa.internalrouting.configuration");
				}
			}

        /// <summary>
        /// Four identical input blocks of 0x8000 bytes each.
        /// </summary>
        public class InputsArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Inputs1..Inputs4 are built with index 0..3, and the input number inside each block's
            /// keys comes from that value.
            /// </summary>
            public Inputs_Area Inputs1 { get; private set; }
            public Inputs_Area Inputs2 { get; private set; }
            public Inputs_Area Inputs3 { get; private set; }
            public Inputs_Area Inputs4 { get; private set; }
				/// <summary>
				/// The four blocks are added back to back with no AddSpace, because each ends where
				/// the next begins: 0x10000, 0x18000, 0x20000, 0x28000, 0x30000.
				/// </summary>
				public InputsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Every block passes the same template offsets used for the first block. The
					// only differences between blocks are the block's own start/end and the index,
					// and that index is what the "{BlockIndex}" keys and CRC names inside the
					// block read.
					Inputs1 = AddField(new Inputs_Area(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x00018000), 0));
					Inputs2 = AddField(new Inputs_Area(this, CalculateChildAddress(0x00018000), CalculateChildAddress(0x00020000), 1));
					Inputs3 = AddField(new Inputs_Area(this, CalculateChildAddress(0x00020000), CalculateChildAddress(0x00028000), 2));
					// The fourth block ends at 0x30000, the same end the root passes for
					// InputsArea, so the input range has no trailing gap.
					Inputs4 = AddField(new Inputs_Area(this, CalculateChildAddress(0x00028000), CalculateChildAddress(0x00030000), 3));
				}

				/// <summary>
				/// Per-input block: source selection at +0x0000, matrix column at +0x0600, fast
				/// meters at +0x4000 and slow meters at +0x4180, all relative to the template base
				/// 0x10000.
				/// </summary>
				public class Inputs_Area : MemoryAreaDetailed
				{
					/// <summary>
					/// Source-selection settings at template 0x10000..0x10400, tagged with
					/// crc.flexa.sources.{n}.
					/// </summary>
					public SourceSelection__Area SourceSelection { get; private set; }
					/// <summary>
					/// Matrix column at template 0x10600..0x10840, tagged with
					/// crc.flexa.matrix.{n}.
					/// </summary>
					public MatrixColumn__Area MatrixColumn { get; private set; }
					/// <summary>
					/// Fast meters at template 0x14000..0x140E8. This area has no CRC key.
					/// </summary>
					public FastMeters__Area FastMeters { get; private set; }
					/// <summary>
					/// Slow meters at template 0x14180..0x14304. This area has no CRC key.
					/// </summary>
					public SlowMeters__Area SlowMeters { get; private set; }
					/// <summary>
					/// Every address literal below is the first block's template value. The blocks
					/// differ only in their own start and in BlockIndex, which the CRC keys read:
					/// for the third input the first key becomes crc.flexa.sources.2.
					/// </summary>
					public Inputs_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// The second AddField argument tags the whole sub-area with a per-input
						// CRC key, so each input's source settings are identified separately
						// (sources.0 .. sources.3).
						SourceSelection = AddField(new SourceSelection__Area(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x00010400)), $"crc.flexa.sources.{BlockIndex}");
						// 0x10400 + 512 = 0x10600, where MatrixColumn must start.
						AddSpace(512); // 00010400-000105FF
						// A second CRC key per input, separate from the sources key. The first
						// input yields crc.flexa.matrix.0, so its source and matrix settings are
						// tagged apart.
						MatrixColumn = AddField(new MatrixColumn__Area(this, CalculateChildAddress(0x00010600), CalculateChildAddress(0x00010840)), $"crc.flexa.matrix.{BlockIndex}");
						// 0x10840 + 14272 = 0x14000, the fast-meter base.
						AddSpace(14272); // 00010840-00013FFF
						// The meter areas are added without a second AddField argument. Unlike the
						// two settings areas above, they carry no CRC key.
						FastMeters = AddField(new FastMeters__Area(this, CalculateChildAddress(0x00014000), CalculateChildAddress(0x000140E8)));
						// 0x140E8 + 152 = 0x14180, the slow-meter base.
						AddSpace(152); // 000140E8-0001417F
						// The meters end at 0x14304, and no AddSpace follows. The rest of the
						// 0x8000 block, up to 0x18000 in template terms, is not described by this
						// class.
						SlowMeters = AddField(new SlowMeters__Area(this, CalculateChildAddress(0x00014180), CalculateChildAddress(0x00014304)));
					}

					/// <summary>
					/// Source selection for one input: the sources record (0x1C bytes), 228 bytes
					/// of padding, then the pilot-tone record at +0x100.
					/// </summary>
					public class SourceSelection__Area : MemoryAreaDetailed
					{
						/// <summary>
						/// The sources record, 0x1C bytes at the start of the area.
						/// </summary>
						public Sources___Area Sources { get; private set; }
						/// <summary>
						/// The pilot-tone record, 0x14 bytes at offset 0x100.
						/// </summary>
						public PilotTone___Area PilotTone { get; private set; }
						/// <summary>
						/// The area receives 0x10000..0x10400, but its children end at 0x10114.
						/// Nothing is added after PilotTone, so the remaining bytes of the 0x400
						/// span stay unmapped.
						/// </summary>
						public SourceSelection__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							Sources = AddField(new Sources___Area(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x0001001C)));
							// 0x1001C + 228 = 0x10100, which is where the pilot-tone record must
							// start.
							AddSpace(228); // 0001001C-000100FF
							// 0x10100..0x10114 is 20 bytes, one for each byte of the five 4-byte
							// pilot-tone fields.
							PilotTone = AddField(new PilotTone___Area(this, CalculateChildAddress(0x00010100), CalculateChildAddress(0x00010114)));
						}

						/// <summary>
						/// The sub-records are packed with no padding: 4 source ids, 4 priority
						/// indices, then four 1-byte settings, then 16 bytes of thresholds. 4 + 4 +
						/// 1 + 1 + 1 + 1 + 16 = 28 = 0x1C.
						/// </summary>
						public class Sources___Area : MemoryAreaDetailed
						{
							/// <summary>
							/// Bytes 0x10000..0x10004: four 1-byte source ids.
							/// </summary>
							public SourceId____Area SourceId { get; private set; }
							/// <summary>
							/// Bytes 0x10004..0x10008: four 1-byte priority indices.
							/// </summary>
							public PrioritySourceIndex____Area PrioritySourceIndex { get; private set; }
							/// <summary>
							/// One byte at 0x10008.
							/// </summary>
							public DefaultPriorityIndex____Area DefaultPriorityIndex { get; private set; }
							/// <summary>
							/// One byte at 0x10009.
							/// </summary>
							public ManualPhysicalSourceSelection____Area ManualPhysicalSourceSelection { get; private set; }
							/// <summary>
							/// One byte at 0x1000A.
							/// </summary>
							public BackupStrategyEnable____Area BackupStrategyEnable { get; private set; }
							/// <summary>
							/// One byte at 0x1000B.
							/// </summary>
							public BackupThresholdMode____Area BackupThresholdMode { get; private set; }
							/// <summary>
							/// Bytes 0x1000C..0x1001C: four 4-byte thresholds.
							/// </summary>
							public BackupThreshold____Area BackupThreshold { get; private set; }
							/// <summary>
							/// The seven wrappers are placed with start and end literals that chain
							/// end to start, with no AddSpace between them. Resizing any one of
							/// them means changing every later literal, and the final 0x1001C as
							/// well.
							/// </summary>
							public Sources___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								SourceId = AddField(new SourceId____Area(this, CalculateChildAddress(0x00010000), CalculateChildAddress(0x00010004)));
								PrioritySourceIndex = AddField(new PrioritySourceIndex____Area(this, CalculateChildAddress(0x00010004), CalculateChildAddress(0x00010008)));
								DefaultPriorityIndex = AddField(new DefaultPriorityIndex____Area(this, CalculateChildAddress(0x00010008), CalculateChildAddress(0x00010009)));
								ManualPhysicalSourceSelection = AddField(new ManualPhysicalSourceSelection____Area(this, CalculateChildAddress(0x00010009), CalculateChildAddress(0x0001000A)));
								BackupStrategyEnable = AddField(new BackupStrategyEnable____Area(this, CalculateChildAddress(0x0001000A), CalculateChildAddress(0x0001000B)));
								BackupThresholdMode = AddField(new BackupThresholdMode____Area(this, CalculateChildAddress(0x0001000B), CalculateChildAddress(0x0001000C)));
								// The last end, 0x1001C, matches the end SourceSelection__Area
								// passes for this record. That is how the 28-byte total stays tied
								// to the parent.
								BackupThreshold = AddField(new BackupThreshold____Area(this, CalculateChildAddress(0x0001000C), CalculateChildAddress(0x0001001C)));
							}

							/// <summary>
							/// The keys reach the input number through Parent.Parent.Parent:
							/// Sources, then SourceSelection, then the Inputs_ block. Moving this
							/// class up or down a level changes which BlockIndex ends up in the
							/// key.
							/// </summary>
							public class SourceId____Area : MemoryAreaDetailed
							{
								/// <summary>
								/// Four 1-byte SourceType slots. Slot n is keyed as sources.n, and
								/// the slots occupy the 4 bytes 0x10000..0x10003.
								/// </summary>
								public MemoryAreaDetailed Source1IdCH { get; private set; }
								public MemoryAreaDetailed Source2IdCH { get; private set; }
								public MemoryAreaDetailed Source3IdCH { get; private set; }
								public MemoryAreaDetailed Source4IdCH { get; private set; }
								public SourceId____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// For the second input the key becomes
									// flexa.inputsource.1.sourceselector.sources.0.source. The
									// interpolated value is the input number, and the literal 0 is
									// the slot.
									Source1IdCH = AddField(1, MemoryAreaDetailed.Types.SourceType, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.sources.0.source");
									Source2IdCH = AddField(1, MemoryAreaDetailed.Types.SourceType, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.sources.1.source");
									Source3IdCH = AddField(1, MemoryAreaDetailed.Types.SourceType, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.sources.2.source");
									// The fourth slot sits at 0x10003, the last byte of the 4-byte
									// span. It is keyed sources.3.
									Source4IdCH = AddField(1, MemoryAreaDetailed.Types.SourceType, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.sources.3.source");
								}
							}

							/// <summary>
							/// This area sits at the same depth as SourceId____Area, so its keys
							/// also reach the input number through three Parent hops. It covers
							/// 0x10004..0x10008.
							/// </summary>
							public class PrioritySourceIndex____Area : MemoryAreaDetailed
							{
								/// <summary>
								/// Four 1-byte priority slots. Priority n is keyed as
								/// priorities.n.sourceindex.
								/// </summary>
								public MemoryAreaDetailed Priority1SourceIndexCH { get; private set; }
								public MemoryAreaDetailed Priority2SourceIndexCH { get; private set; }
								public MemoryAreaDetailed Priority3SourceIndexCH { get; private set; }
								public MemoryAreaDetailed Priority4SourceIndexCH { get; private set; }
								public PrioritySourceIndex____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// WideBytes with a size of 1, so each priority index takes one
									// byte. Priorities and sources are numbered in separate key
									// lists, priorities.n and sources.n, even though both run
									// 0..3.
									Priority1SourceIndexCH = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.priorities.0.sourceindex");
									Priority2SourceIndexCH = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.priorities.1.sourceindex");
									Priority3SourceIndexCH = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.priorities.2.sourceindex");
									Priority4SourceIndexCH = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.priorities.3.sourceindex");
								}
							}

							/// <summary>
							/// One byte at 0x10008, keyed sourceselector.defaultpriority, with the
							/// input number taken through three Parent hops.
							/// </summary>
							public class DefaultPriorityIndex____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed DefaultPriorityIndexCH { get; private set; }
								public DefaultPriorityIndex____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// A single byte at 0x10008; the next three settings follow it
									// 1 byte at a time.
									DefaultPriorityIndexCH = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.defaultpriority");
								}
							}

							/// <summary>
							/// One byte at 0x10009. It uses the SourceType type like the four
							/// SourceId slots, not WideBytes like the priority indices.
							/// </summary>
							public class ManualPhysicalSourceSelection____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed ManualSourceSelectionCH { get; private set; }
								public ManualPhysicalSourceSelection____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// For the first input this key is
									// flexa.inputsource.0.sourceselector.manualsource.
									ManualSourceSelectionCH = AddField(1, MemoryAreaDetailed.Types.SourceType, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.manualsource");
								}
							}

							/// <summary>
							/// One byte at 0x1000A, holding a Boolean stored in a single byte.
							/// </summary>
							public class BackupStrategyEnable____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed BackupStrategyEnableCH { get; private set; }
								public BackupStrategyEnable____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The size argument 1 makes this a 1-byte Boolean. The
									// pilot-tone and matrix pre-mute flags use 4-byte Booleans, so
									// the size, not the type, decides how many bytes a flag takes.
									BackupStrategyEnableCH = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.backupstrategyenable");
								}
							}

							/// <summary>
							/// One byte at 0x1000B.
							/// </summary>
							public class BackupThresholdMode____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed BackupThresholdModeCH { get; private set; }
								public BackupThresholdMode____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The key says customthresholdsignaldetectenable even though
									// the property name says mode. The key string, not the
									// property name, is what ties this byte to its setting.
									BackupThresholdModeCH = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.{Parent.Parent.Parent.BlockIndex}.sourceselector.customthresholdsignaldetectenable");
								}
							}

							/// <summary>
							/// Wrapper around the four per-source thresholds, spanning
							/// 0x1000C..0x1001C = 16 bytes.
							/// </summary>
							public class BackupThreshold____Area : MemoryAreaDetailed
							{
								/// <summary>
								/// Holds the 16-byte inner area. The wrapper adds no bytes of its
								/// own.
								/// </summary>
								public ThresholdsCH_____Area ThresholdsCH { get; private set; }
								public BackupThreshold____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// It passes on the same 0x1000C..0x1001C span it received, so
									// the wrapper and the inner area cover identical bytes.
									ThresholdsCH = AddField(new ThresholdsCH_____Area(this, CalculateChildAddress(0x0001000C), CalculateChildAddress(0x0001001C)));
								}

								/// <summary>
								/// Four 4-byte floats, 16 bytes in total.
								/// </summary>
								public class ThresholdsCH_____Area : MemoryAreaDetailed
								{
									public MemoryAreaDetailed ThresholdCHSourceSelection1 { get; private set; }
									public MemoryAreaDetailed ThresholdCHSourceSelection2 { get; private set; }
									public MemoryAreaDetailed ThresholdCHSourceSelection3 { get; private set; }
									public MemoryAreaDetailed ThresholdCHSourceSelection4 { get; private set; }
									/// <summary>
									/// The keys use four Parent hops because this class sits one
									/// level deeper than its siblings (Thresholds, BackupThreshold,
									/// Sources, SourceSelection, Inputs_).
									/// </summary>
									public ThresholdsCH_____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
									{
										// The four 4-byte floats line up with sources.0..3, so
										// threshold n belongs to the source in slot n of SourceId.
										ThresholdCHSourceSelection1 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.Parent.Parent.BlockIndex}.sourceselector.sources.0.customthresholdsignaldetect");
										// The second threshold sits at 0x10010. Each later one is
										// 4 bytes further on.
										ThresholdCHSourceSelection2 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.Parent.Parent.BlockIndex}.sourceselector.sources.1.customthresholdsignaldetect");
										ThresholdCHSourceSelection3 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.Parent.Parent.BlockIndex}.sourceselector.sources.2.customthresholdsignaldetect");
										// The fourth threshold sits at 0x10018 and ends at
										// 0x1001C, the end of Sources___Area.
										ThresholdCHSourceSelection4 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.Parent.Parent.BlockIndex}.sourceselector.sources.3.customthresholdsignaldetect");
									}
								}
							}
						}

						/// <summary>
						/// Five 4-byte fields = 20 = 0x14 bytes, filling 0x10100..0x10114. The keys
						/// reach the input number through only two Parent hops, because this area
						/// hangs directly off SourceSelection.
						/// </summary>
						public class PilotTone___Area : MemoryAreaDetailed
						{
							/// <summary>
							/// Offset 0x00, a 4-byte Boolean.
							/// </summary>
							public MemoryAreaDetailed PilotToneEnableCH { get; private set; }
							/// <summary>
							/// Offset 0x04, a float.
							/// </summary>
							public MemoryAreaDetailed PilotToneFreqCH { get; private set; }
							/// <summary>
							/// Offset 0x08, a float.
							/// </summary>
							public MemoryAreaDetailed PilotToneHighThresholdCH { get; private set; }
							/// <summary>
							/// Offset 0x0C, a float.
							/// </summary>
							public MemoryAreaDetailed PilotToneLowThresholdCH { get; private set; }
							/// <summary>
							/// Offset 0x10, a 4-byte Boolean, ending the 20-byte record.
							/// </summary>
							public MemoryAreaDetailed PilotToneGPOEnableCH { get; private set; }
							public PilotTone___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Parent is SourceSelection__Area and Parent.Parent the Inputs_
								// block. For the first input this yields
								// flexa.inputsource.0.sourceselector.pilottone.enable.
								PilotToneEnableCH = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputsource.{Parent.Parent.BlockIndex}.sourceselector.pilottone.enable");
								PilotToneFreqCH = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.BlockIndex}.sourceselector.pilottone.frequency");
								// The high threshold comes before the low one here. The load
								// monitor in the ways block stores its low threshold first, so the
								// two records cannot be copied across in order.
								PilotToneHighThresholdCH = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.BlockIndex}.sourceselector.pilottone.highth");
								PilotToneLowThresholdCH = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.{Parent.Parent.BlockIndex}.sourceselector.pilottone.lowth");
								PilotToneGPOEnableCH = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputsource.{Parent.Parent.BlockIndex}.sourceselector.pilottone.gpoenable");
							}
						}
					}

					/// <summary>
					/// Matrix column for one input: pre-gain/mute at +0x600, per-output mutes at
					/// +0x700 and per-output gains at +0x800. The padding sizes 248 and 240 bring
					/// each part onto its 0x100 boundary.
					/// </summary>
					public class MatrixColumn__Area : MemoryAreaDetailed
					{
						/// <summary>
						/// Bytes 0x10600..0x10608.
						/// </summary>
						public AdvancedMatrix___Area AdvancedMatrix { get; private set; }
						/// <summary>
						/// Bytes 0x10700..0x10710.
						/// </summary>
						public Matrix___OutMuteArea MatrixOutMute { get; private set; }
						/// <summary>
						/// Bytes 0x10800..0x10840.
						/// </summary>
						public Matrix___OutGainArea MatrixOutGain { get; private set; }
						public MatrixColumn__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Eight bytes: the 4-byte mute followed by the 4-byte gain.
							AdvancedMatrix = AddField(new AdvancedMatrix___Area(this, CalculateChildAddress(0x00010600), CalculateChildAddress(0x00010608)));
							// 0x10608 + 248 = 0x10700.
							AddSpace(248); // 00010608-000106FF
							// The area reserves 16 bytes, but Matrix___OutMuteArea adds two 1-byte
							// mutes, so the last 14 bytes of the span stay unmapped.
							MatrixOutMute = AddField(new Matrix___OutMuteArea(this, CalculateChildAddress(0x00010700), CalculateChildAddress(0x00010710)));
							// 0x10710 + 240 = 0x10800.
							AddSpace(240); // 00010710-000107FF
							// Sixty-four bytes are reserved here, and the two 4-byte gains use the
							// first 8 of them.
							MatrixOutGain = AddField(new Matrix___OutGainArea(this, CalculateChildAddress(0x00010800), CalculateChildAddress(0x00010840)));
						}

						/// <summary>
						/// The 4-byte mute comes before the 4-byte gain, which fills the 8-byte
						/// 0x10600..0x10608 span.
						/// </summary>
						public class AdvancedMatrix___Area : MemoryAreaDetailed
						{
							/// <summary>
							/// Offset 0x10600, a 4-byte Boolean.
							/// </summary>
							public MemoryAreaDetailed SourcePreMute { get; private set; }
							/// <summary>
							/// Offset 0x10604, a float.
							/// </summary>
							public MemoryAreaDetailed SourcePreGain { get; private set; }
							public AdvancedMatrix___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Two hops: Parent is MatrixColumn__Area and Parent.Parent the
								// Inputs_ block. The fourth input therefore yields
								// flexa.inputmatrix.input.3.mute.
								SourcePreMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.input.{Parent.Parent.BlockIndex}.mute");
								// The gain follows the 4-byte mute directly, at 0x10604.
								SourcePreGain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputmatrix.input.{Parent.Parent.BlockIndex}.gain");
							}
						}

						/// <summary>
						/// Node keys read matrixnode.{input}.{output}. The output index is fixed at
						/// 0 and 1 here, so this map models two matrix outputs per input.
						/// </summary>
						public class Matrix___OutMuteArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Output 0 mute at 0x10700.
							/// </summary>
							public MemoryAreaDetailed MatrixColumnMuteOutputCH1 { get; private set; }
							/// <summary>
							/// Output 1 mute at 0x10701.
							/// </summary>
							public MemoryAreaDetailed MatrixColumnMuteOutputCH2 { get; private set; }
							public Matrix___OutMuteArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// For the third input the keys are matrixnode.2.0.mute and
								// matrixnode.2.1.mute. The input number comes first and the output
								// number second.
								MatrixColumnMuteOutputCH1 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.0.mute");
								MatrixColumnMuteOutputCH2 = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.1.mute");
							}
						}

						/// <summary>
						/// Two 4-byte floats, one gain per matrix output, keyed with the same
						/// {input}.{output} order as the mute nodes.
						/// </summary>
						public class Matrix___OutGainArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Output 0 gain at 0x10800.
							/// </summary>
							public MemoryAreaDetailed MatrixColumnGainOutputCH1 { get; private set; }
							/// <summary>
							/// Output 1 gain at 0x10804.
							/// </summary>
							public MemoryAreaDetailed MatrixColumnGainOutputCH2 { get; private set; }
							public Matrix___OutGainArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// For the third input, output 0, this key is
								// flexa.inputmatrix.matrixnode.2.0.gain, the same node as the
								// matching mute key.
								MatrixColumnGainOutputCH1 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.0.gain");
								MatrixColumnGainOutputCH2 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputmatrix.matrixnode.{Parent.Parent.BlockIndex}.1.gain");
							}
						}
					}

					/// <summary>
					/// Read-only meter block. None of its fields carry a key, so they are addressed
					/// only by position.
					/// </summary>
					public class FastMeters__Area : MemoryAreaDetailed
					{
						/// <summary>
						/// Bytes 0x14000..0x1402C.
						/// </summary>
						public FastMeterSourceSelection___Area FastMeterSourceSelection { get; private set; }
						/// <summary>
						/// Bytes 0x140E0..0x140E8.
						/// </summary>
						public FastMeterInputMatrix___Area FastMeterInputMatrix { get; private set; }
						public FastMeters__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// The source-selection meters end at 0x1402C. 0x1402C + 180 = 0x140E0,
							// where the two matrix meters begin.
							FastMeterSourceSelection = AddField(new FastMeterSourceSelection___Area(this, CalculateChildAddress(0x00014000), CalculateChildAddress(0x0001402C)));
							AddSpace(180); // 0001402C-000140DF
							// The span ends at 0x140E8, the end Inputs_Area passes for FastMeters,
							// so nothing follows inside this area.
							FastMeterInputMatrix = AddField(new FastMeterInputMatrix___Area(this, CalculateChildAddress(0x000140E0), CalculateChildAddress(0x000140E8)));
						}

						/// <summary>
						/// 16 + 16 + 4 + 4 + 4 = 44 = 0x2C bytes. The order is peak volts, rms
						/// volts, presence flags, clip flags and the selected-backup word.
						/// </summary>
						public class FastMeterSourceSelection___Area : MemoryAreaDetailed
						{
							public Channel____SourceVPeakArea ChannelSourceVPeak { get; private set; }
							public Channel____SourceVRmsArea ChannelSourceVRms { get; private set; }
							public Channel____SignalPresenceArea ChannelSignalPresence { get; private set; }
							public Channel____ClipArea ChannelClip { get; private set; }
							public Channel____BackupSettingsArea ChannelBackupSettings { get; private set; }
							public FastMeterSourceSelection___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The five parts chain end to start: 0x14000, 0x14010, 0x14020,
								// 0x14024, 0x14028, 0x1402C. No padding sits between them.
								ChannelSourceVPeak = AddField(new Channel____SourceVPeakArea(this, CalculateChildAddress(0x00014000), CalculateChildAddress(0x00014010)));
								ChannelSourceVRms = AddField(new Channel____SourceVRmsArea(this, CalculateChildAddress(0x00014010), CalculateChildAddress(0x00014020)));
								ChannelSignalPresence = AddField(new Channel____SignalPresenceArea(this, CalculateChildAddress(0x00014020), CalculateChildAddress(0x00014024)));
								ChannelClip = AddField(new Channel____ClipArea(this, CalculateChildAddress(0x00014024), CalculateChildAddress(0x00014028)));
								// The 4-byte selected-backup area is the last part of the 44-byte
								// record.
								ChannelBackupSettings = AddField(new Channel____BackupSettingsArea(this, CalculateChildAddress(0x00014028), CalculateChildAddress(0x0001402C)));
							}

							/// <summary>
							/// Four 4-byte floats, one per source slot in the order of SourceId.
							/// </summary>
							public class Channel____SourceVPeakArea : MemoryAreaDetailed
							{
								/// <summary>
								/// Peak for source slot 0, at 0x14000.
								/// </summary>
								public MemoryAreaDetailed InChSource1VPeak { get; private set; }
								public MemoryAreaDetailed InChSource2VPeak { get; private set; }
								public MemoryAreaDetailed InChSource3VPeak { get; private set; }
								public MemoryAreaDetailed InChSource4VPeak { get; private set; }
								public Channel____SourceVPeakArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Unkeyed floats at offsets +0, +4, +8 and +12, so each
									// source's peak is read by position alone.
									InChSource1VPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									InChSource2VPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									InChSource3VPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									InChSource4VPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								}
							}

							/// <summary>
							/// RMS floats for the four source slots at 0x14010..0x14020, in the
							/// same slot order as the peak floats.
							/// </summary>
							public class Channel____SourceVRmsArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed InChSource1VRms { get; private set; }
								public MemoryAreaDetailed InChSource2VRms { get; private set; }
								public MemoryAreaDetailed InChSource3VRms { get; private set; }
								public MemoryAreaDetailed InChSource4VRms { get; private set; }
								public Channel____SourceVRmsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Unkeyed floats at 0x14010, 0x14014, 0x14018 and 0x1401C.
									InChSource1VRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									InChSource2VRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									InChSource3VRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									InChSource4VRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								}
							}

							/// <summary>
							/// Four 1-byte flags, so this sub-area spans exactly 4 bytes
							/// (0x14020..0x14024).
							/// </summary>
							public class Channel____SignalPresenceArea : MemoryAreaDetailed
							{
								/// <summary>
								/// Presence flag for source slot 0, at 0x14020.
								/// </summary>
								public MemoryAreaDetailed InChSource1SignalPresence { get; private set; }
								public MemoryAreaDetailed InChSource2SignalPresence { get; private set; }
								public MemoryAreaDetailed InChSource3SignalPresence { get; private set; }
								public MemoryAreaDetailed InChSource4SignalPresence { get; private set; }
								public Channel____SignalPresenceArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Four 1-byte Booleans at 0x14020..0x14023, one per source
									// slot.
									InChSource1SignalPresence = AddField(1, MemoryAreaDetailed.Types.Boolean);
									InChSource2SignalPresence = AddField(1, MemoryAreaDetailed.Types.Boolean);
									InChSource3SignalPresence = AddField(1, MemoryAreaDetailed.Types.Boolean);
									InChSource4SignalPresence = AddField(1, MemoryAreaDetailed.Types.Boolean);
								}
							}

							/// <summary>
							/// Four 1-byte clip flags at 0x14024..0x14027, in the same slot order
							/// as the presence flags.
							/// </summary>
							public class Channel____ClipArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed InChSource1Clip { get; private set; }
								public MemoryAreaDetailed InChSource2Clip { get; private set; }
								public MemoryAreaDetailed InChSource3Clip { get; private set; }
								public MemoryAreaDetailed InChSource4Clip { get; private set; }
								public Channel____ClipArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Size argument 1, so all four flags fit in the 4-byte span
									// 0x14024..0x14028.
									InChSource1Clip = AddField(1, MemoryAreaDetailed.Types.Boolean);
									InChSource2Clip = AddField(1, MemoryAreaDetailed.Types.Boolean);
									InChSource3Clip = AddField(1, MemoryAreaDetailed.Types.Boolean);
									InChSource4Clip = AddField(1, MemoryAreaDetailed.Types.Boolean);
								}
							}

							/// <summary>
							/// A single 4-byte area at 0x14028.
							/// </summary>
							public class Channel____BackupSettingsArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed InChSelectedBackup { get; private set; }
								public Channel____BackupSettingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// A 4-byte raw value with no key. This map does not split it
									// into fields.
									InChSelectedBackup = AddField(4, MemoryAreaDetailed.Types.Bytes);
								}
							}
						}

						/// <summary>
						/// Two floats for the input-matrix meter at 0x140E0.
						/// </summary>
						public class FastMeterInputMatrix___Area : MemoryAreaDetailed
						{
							/// <summary>
							/// Peak is read before RMS; each is 4 bytes, 8 bytes in total.
							/// </summary>
							public MemoryAreaDetailed VPeakInputMatrix { get; private set; }
							public MemoryAreaDetailed VRmsInputMatrix { get; private set; }
							public FastMeterInputMatrix___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Peak at 0x140E0 and RMS at 0x140E4, ending at the 0x140E8 end of
								// the fast meters.
								VPeakInputMatrix = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								VRmsInputMatrix = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
							}
						}
					}

					/// <summary>
					/// Slow meters: 0x14 bytes of pilot-tone readings, padding up to +0x4300, then
					/// a 4-byte alarm word.
					/// </summary>
					public class SlowMeters__Area : MemoryAreaDetailed
					{
						/// <summary>
						/// Bytes 0x14180..0x14194.
						/// </summary>
						public SlowMetersSourceSelection___PilotToneArea SlowMetersSourceSelectionPilotTone { get; private set; }
						/// <summary>
						/// Bytes 0x14300..0x14304.
						/// </summary>
						public SlowMetersInput___AlarmsArea SlowMetersInputAlarms { get; private set; }
						public SlowMeters__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Twenty bytes: 16 bytes of floats and 4 flag bytes.
							SlowMetersSourceSelectionPilotTone = AddField(new SlowMetersSourceSelection___PilotToneArea(this, CalculateChildAddress(0x00014180), CalculateChildAddress(0x00014194)));
							// 0x14194 + 364 = 0x14300.
							AddSpace(364); // 00014194-000142FF
							// The 4-byte alarm area ends at 0x14304, the end Inputs_Area gives
							// SlowMeters.
							SlowMetersInputAlarms = AddField(new SlowMetersInput___AlarmsArea(this, CalculateChildAddress(0x00014300), CalculateChildAddress(0x00014304)));
						}

						/// <summary>
						/// 16 bytes of per-source RMS floats followed by 4 single-byte validity
						/// flags = 0x14 bytes.
						/// </summary>
						public class SlowMetersSourceSelection___PilotToneArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Bytes 0x14180..0x14190.
							/// </summary>
							public PilotToneDetectedVrmsCH____Area PilotToneDetectedVrmsCH { get; private set; }
							/// <summary>
							/// Bytes 0x14190..0x14194.
							/// </summary>
							public PilotToneDetectedValidityCH___Area PilotToneDetectedValidityCH { get; private set; }
							public SlowMetersSourceSelection___PilotToneArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The float block and the flag block chain end to start, 0x14180
								// to 0x14190 to 0x14194.
								PilotToneDetectedVrmsCH = AddField(new PilotToneDetectedVrmsCH____Area(this, CalculateChildAddress(0x00014180), CalculateChildAddress(0x00014190)));
								PilotToneDetectedValidityCH = AddField(new PilotToneDetectedValidityCH___Area(this, CalculateChildAddress(0x00014190), CalculateChildAddress(0x00014194)));
							}

							/// <summary>
							/// Four unkeyed 4-byte floats, one per source slot.
							/// </summary>
							public class PilotToneDetectedVrmsCH____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed PilotToneDetectedVrmsCHSource1 { get; private set; }
								public MemoryAreaDetailed PilotToneDetectedVrmsCHSource2 { get; private set; }
								public MemoryAreaDetailed PilotToneDetectedVrmsCHSource3 { get; private set; }
								public MemoryAreaDetailed PilotToneDetectedVrmsCHSource4 { get; private set; }
								public PilotToneDetectedVrmsCH____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The floats sit at 0x14180, 0x14184, 0x14188 and 0x1418C.
									PilotToneDetectedVrmsCHSource1 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									PilotToneDetectedVrmsCHSource2 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									PilotToneDetectedVrmsCHSource3 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
									PilotToneDetectedVrmsCHSource4 = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								}
							}

							/// <summary>
							/// Four 1-byte validity flags at 0x14190..0x14193, one per source slot,
							/// in the same order as the RMS floats.
							/// </summary>
							public class PilotToneDetectedValidityCH___Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed PilotToneDetectedValidityCHSource1 { get; private set; }
								public MemoryAreaDetailed PilotToneDetectedValidityCHSource2 { get; private set; }
								public MemoryAreaDetailed PilotToneDetectedValidityCHSource3 { get; private set; }
								public MemoryAreaDetailed PilotToneDetectedValidityCHSource4 { get; private set; }
								public PilotToneDetectedValidityCH___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Each flag is a 1-byte Boolean, so the four fit the 4-byte
									// span after the floats.
									PilotToneDetectedValidityCHSource1 = AddField(1, MemoryAreaDetailed.Types.Boolean);
									PilotToneDetectedValidityCHSource2 = AddField(1, MemoryAreaDetailed.Types.Boolean);
									PilotToneDetectedValidityCHSource3 = AddField(1, MemoryAreaDetailed.Types.Boolean);
									PilotToneDetectedValidityCHSource4 = AddField(1, MemoryAreaDetailed.Types.Boolean);
								}
							}
						}

						/// <summary>
						/// Four-byte area at 0x14300.
						/// </summary>
						public class SlowMetersInput___AlarmsArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed InputAlarmsFlags { get; private set; }
							public SlowMetersInput___AlarmsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// A raw 4-byte flag word. Individual bits are not mapped here.
								InputAlarmsFlags = AddField(4, MemoryAreaDetailed.Types.Bytes);
							}
						}
					}
				}
			}

        /// <summary>
        /// Two identical output blocks of 0x20000 bytes each, indexed 0 and 1.
        /// </summary>
        public class OutputsArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Output block 0, at 0x180000..0x1A0000.
            /// </summary>
            public Outputs_Area Outputs1 { get; private set; }
            /// <summary>
            /// Output block 1, at 0x1A0000..0x1C0000.
            /// </summary>
            public Outputs_Area Outputs2 { get; private set; }
				public OutputsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// As with inputs, both blocks pass the same template offsets (base 0x180000)
					// and differ only by their own start and index.
					Outputs1 = AddField(new Outputs_Area(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x001A0000), 0));
					// The second block ends at 0x1C0000, where OutputsArea itself ends, so no
					// AddSpace follows.
					Outputs2 = AddField(new Outputs_Area(this, CalculateChildAddress(0x001A0000), CalculateChildAddress(0x001C0000), 1));
				}

				/// <summary>
				/// Per-output block: user processing, speaker layout, ways, zone and meters. Each
				/// processing area is tagged with its own per-output CRC key.
				/// </summary>
				public class Outputs_Area : MemoryAreaDetailed
				{
					/// <summary>
					/// User processing at 0x180000..0x181000.
					/// </summary>
					public User__Area User { get; private set; }
					/// <summary>
					/// Speaker layout at 0x183000..0x1837D0.
					/// </summary>
					public SpeakerLayout__Area SpeakerLayout { get; private set; }
					/// <summary>
					/// Ways at 0x185600..0x189600, 0x4000 bytes.
					/// </summary>
					public Ways__Area Ways { get; private set; }
					/// <summary>
					/// Zone at 0x18A000..0x18B000.
					/// </summary>
					public Zone__Area Zone { get; private set; }
					/// <summary>
					/// Output fast meters at 0x190000..0x19041C.
					/// </summary>
					public FastMetersOutput__Area FastMetersOutput { get; private set; }
					/// <summary>
					/// Output slow meters at 0x190800..0x190904.
					/// </summary>
					public SlowMetersOutput__Area SlowMetersOutput { get; private set; }
					/// <summary>
					/// All literals here use the template based at 0x180000. The four settings
					/// areas carry per-output CRC keys and the two meter areas pass none. For
					/// output 1 the keys read crc.flexa.user.1, crc.flexa.speakerlayout.1,
					/// crc.flexa.ways.1 and crc.flexa.zone.1.
					/// </summary>
					public Outputs_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// The area reserves 0x1000 bytes, and User__Area maps only up to 0x180300
						// inside them.
						User = AddField(new User__Area(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x00181000)), $"crc.flexa.user.{BlockIndex}");
						// 0x181000 + 8192 = 0x183000.
						AddSpace(8192); // 00181000-00182FFF
						SpeakerLayout = AddField(new SpeakerLayout__Area(this, CalculateChildAddress(0x00183000), CalculateChildAddress(0x001837D0)), $"crc.flexa.speakerlayout.{BlockIndex}");
						// SpeakerLayout is reserved up to 0x1837D0. 0x1837D0 + 7728 = 0x185600,
						// where Ways starts.
						AddSpace(7728); // 001837D0-001855FF
						Ways = AddField(new Ways__Area(this, CalculateChildAddress(0x00185600), CalculateChildAddress(0x00189600)), $"crc.flexa.ways.{BlockIndex}");
						// 0x189600 + 2560 = 0x18A000.
						AddSpace(2560); // 00189600-00189FFF
						Zone = AddField(new Zone__Area(this, CalculateChildAddress(0x0018A000), CalculateChildAddress(0x0018B000)), $"crc.flexa.zone.{BlockIndex}");
						// 0x18B000 + 20480 = 0x190000, the fast-meter base for this output.
						AddSpace(20480); // 0018B000-0018FFFF
						FastMetersOutput = AddField(new FastMetersOutput__Area(this, CalculateChildAddress(0x00190000), CalculateChildAddress(0x0019041C)));
						// 0x19041C + 996 = 0x190800.
						AddSpace(996); // 0019041C-001907FF
						// The span ends at 0x190904, and no AddSpace follows. The rest of the
						// 0x20000 output block, up to 0x1A0000 in template terms, is not described
						// here.
						SlowMetersOutput = AddField(new SlowMetersOutput__Area(this, CalculateChildAddress(0x00190800), CalculateChildAddress(0x00190904)));
					}

					/// <summary>
					/// User processing: a 20-byte common record, padding to +0x100, then four
					/// biquads in 0x80-byte slots.
					/// </summary>
					public class User__Area : MemoryAreaDetailed
					{
						/// <summary>
						/// Bytes 0x180000..0x180014.
						/// </summary>
						public User___CommonArea UserCommon { get; private set; }
						/// <summary>
						/// First filter slot, 0x180100..0x180180.
						/// </summary>
						public User___BiQuad_Area UserBiQuad1 { get; private set; }
						public User___BiQuad_Area UserBiQuad2 { get; private set; }
						public User___BiQuad_Area UserBiQuad3 { get; private set; }
						public User___BiQuad_Area UserBiQuad4 { get; private set; }
						public User__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// The 20-byte common record sits at offset 0 of the user area.
							UserCommon = AddField(new User___CommonArea(this, CalculateChildAddress(0x00180000), CalculateChildAddress(0x00180014)));
							// 0x180014 + 236 = 0x180100, the start of the first biquad slot.
							AddSpace(236); // 00180014-001800FF
							// The index 0..3 passed here is what the filter keys read through
							// Parent.BlockIndex, as filters.0 .. filters.3.
							UserBiQuad1 = AddField(new User___BiQuad_Area(this, CalculateChildAddress(0x00180100), CalculateChildAddress(0x00180180), 0));
							UserBiQuad2 = AddField(new User___BiQuad_Area(this, CalculateChildAddress(0x00180180), CalculateChildAddress(0x00180200), 1));
							UserBiQuad3 = AddField(new User___BiQuad_Area(this, CalculateChildAddress(0x00180200), CalculateChildAddress(0x00180280), 2));
							// The fourth slot ends at 0x180300. The remainder up to 0x181000 gets
							// no AddSpace.
							UserBiQuad4 = AddField(new User___BiQuad_Area(this, CalculateChildAddress(0x00180280), CalculateChildAddress(0x00180300), 3));
						}

						/// <summary>
						/// 5 × 4 = 20 = 0x14 bytes. The keys use the inputprocess.lines.{output}
						/// path even though this area lives in the output block.
						/// </summary>
						public class User___CommonArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed UserGain { get; private set; }
							public MemoryAreaDetailed UserDelay { get; private set; }
							public MemoryAreaDetailed UserShading { get; private set; }
							public MemoryAreaDetailed UserPolarity { get; private set; }
							public MemoryAreaDetailed UserMute { get; private set; }
							/// <summary>
							/// Fields are packed at +0x00 gain, +0x04 delay, +0x08 shading, +0x0C
							/// polarity and +0x10 mute, with no padding.
							/// </summary>
							public User___CommonArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Parent is User__Area and Parent.Parent the Outputs_ block, so
								// output 1 yields flexa.inputprocess.lines.1.gain.gain.
								UserGain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.gain.gain");
								UserDelay = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.delay.delay");
								UserShading = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.shading.shading");
								// Polarity and mute are 4-byte Booleans, not 1-byte flags, so each
								// takes a full 4-byte slot.
								UserPolarity = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.polarity.polarity");
								UserMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.mute.mute");
							}
						}

						/// <summary>
						/// Wrapper around one 0x80-byte slot. Only the first 0x18 bytes are mapped.
						/// </summary>
						public class User___BiQuad_Area : MemoryAreaDetailed
						{
							/// <summary>
							/// The one child of the slot, 0x18 bytes long.
							/// </summary>
							public User____EqBiQuad__Area UserEqBiQuad { get; private set; }
							/// <summary>
							/// With this single child, each 0x80-byte slot holds 0x18 mapped bytes
							/// followed by 0x68 bytes that no AddSpace covers.
							/// </summary>
							public User___BiQuad_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The template offset 0x180100 is used for every biquad slot, so
								// each slot's fields begin at its own start.
								UserEqBiQuad = AddField(new User____EqBiQuad__Area(this, CalculateChildAddress(0x00180100), CalculateChildAddress(0x00180118)));
							}

							/// <summary>
							/// Six 4-byte fields = 24 = 0x18 bytes. Frequency and Type are stored
							/// as Bytes, while Q, slope and gain are floats.
							/// </summary>
							public class User____EqBiQuad__Area : MemoryAreaDetailed
							{
								/// <summary>
								/// Offset +0x00.
								/// </summary>
								public MemoryAreaDetailed Enabled { get; private set; }
								/// <summary>
								/// Offset +0x04.
								/// </summary>
								public MemoryAreaDetailed Type { get; private set; }
								/// <summary>
								/// Offset +0x08.
								/// </summary>
								public MemoryAreaDetailed Q { get; private set; }
								/// <summary>
								/// Offset +0x0C.
								/// </summary>
								public MemoryAreaDetailed Slope { get; private set; }
								/// <summary>
								/// Offset +0x10.
								/// </summary>
								public MemoryAreaDetailed Frequency { get; private set; }
								/// <summary>
								/// Offset +0x14.
								/// </summary>
								public MemoryAreaDetailed Gain { get; private set; }
								public User____EqBiQuad__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Parent.Parent.Parent steps from here through the biquad slot
									// and User to the output block, giving the output number.
									// Parent.BlockIndex gives the filter number.
									Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.usereq.layers.0.filters.{Parent.BlockIndex}.enable");
									// Type sits at +4, straight after the 4-byte enable.
									Type = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.usereq.layers.0.filters.{Parent.BlockIndex}.type");
									Q = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.usereq.layers.0.filters.{Parent.BlockIndex}.q");
									Slope = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.usereq.layers.0.filters.{Parent.BlockIndex}.slope");
									Frequency = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.usereq.layers.0.filters.{Parent.BlockIndex}.frequency");
									// Gain at +0x14 ends the 24-byte record. For output 0, filter
									// 3 the key is
									// flexa.inputprocess.lines.0.usereq.layers.0.filters.3.gain.
									Gain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.usereq.layers.0.filters.{Parent.BlockIndex}.gain");
								}
							}
						}
					}

					/// <summary>
					/// Speaker layout reserves 0x7D0 bytes. The speaker settings below map the
					/// first 0x4BC of them.
					/// </summary>
					public class SpeakerLayout__Area : MemoryAreaDetailed
					{
						/// <summary>
						/// The settings block, 0x183000..0x1834BC.
						/// </summary>
						public SpeakerSettings___Area SpeakerSettings { get; private set; }
						public SpeakerLayout__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// It maps 0x183000..0x1834BC, so 0x1837D0 - 0x1834BC = 0x314 = 788
							// bytes of the reserved span stay unmapped.
							SpeakerSettings = AddField(new SpeakerSettings___Area(this, CalculateChildAddress(0x00183000), CalculateChildAddress(0x001834BC)));
						}

						/// <summary>
						/// Texts are laid out back to back: 400 + 100 + 100 + 100 + 100 + 400 =
						/// 1200 = 0x4B0. They are followed by three 4-byte fields, for a total of
						/// 0x4BC.
						/// </summary>
						public class SpeakerSettings___Area : MemoryAreaDetailed
						{
							/// <summary>
							/// 400 bytes at 0x183000.
							/// </summary>
							public SpeakerDescription____Area SpeakerDescription { get; private set; }
							/// <summary>
							/// 100 bytes at 0x183190.
							/// </summary>
							public BrandName____Area BrandName { get; private set; }
							public FamilyName____Area FamilyName { get; private set; }
							public ModelName____Area ModelName { get; private set; }
							public ApplicationName____Area ApplicationName { get; private set; }
							/// <summary>
							/// 400 bytes at 0x183320.
							/// </summary>
							public SpeakerNote____Area SpeakerNote { get; private set; }
							/// <summary>
							/// 4 bytes at 0x1834B0.
							/// </summary>
							public SpeakerType____Area SpeakerType { get; private set; }
							public PresetType____Area PresetType { get; private set; }
							public IsHiZActive____Area IsHiZActive { get; private set; }
							public SpeakerSettings___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Each field sits in its own wrapper area, so the start/end pairs
								// must chain without gaps. For example, 0x183000 + 400 = 0x183190
								// is where BrandName starts.
								SpeakerDescription = AddField(new SpeakerDescription____Area(this, CalculateChildAddress(0x00183000), CalculateChildAddress(0x00183190)));
								// 0x183190 + 100 = 0x1831F4.
								BrandName = AddField(new BrandName____Area(this, CalculateChildAddress(0x00183190), CalculateChildAddress(0x001831F4)));
								// 0x1831F4 + 100 = 0x183258.
								FamilyName = AddField(new FamilyName____Area(this, CalculateChildAddress(0x001831F4), CalculateChildAddress(0x00183258)));
								// 0x183258 + 100 = 0x1832BC.
								ModelName = AddField(new ModelName____Area(this, CalculateChildAddress(0x00183258), CalculateChildAddress(0x001832BC)));
								// 0x1832BC + 100 = 0x183320.
								ApplicationName = AddField(new ApplicationName____Area(this, CalculateChildAddress(0x001832BC), CalculateChildAddress(0x00183320)));
								// 0x183320 + 400 = 0x1834B0, the end of the six texts.
								SpeakerNote = AddField(new SpeakerNote____Area(this, CalculateChildAddress(0x00183320), CalculateChildAddress(0x001834B0)));
								// Three 4-byte fields follow back to back: 0x1834B0, 0x1834B4,
								// 0x1834B8.
								SpeakerType = AddField(new SpeakerType____Area(this, CalculateChildAddress(0x001834B0), CalculateChildAddress(0x001834B4)));
								PresetType = AddField(new PresetType____Area(this, CalculateChildAddress(0x001834B4), CalculateChildAddress(0x001834B8)));
								// The last field ends at 0x1834BC, the end SpeakerLayout__Area
								// passes for the settings.
								IsHiZActive = AddField(new IsHiZActive____Area(this, CalculateChildAddress(0x001834B8), CalculateChildAddress(0x001834BC)));
							}

							/// <summary>
							/// A wrapper around one 400-byte text. The wrapper adds no bytes of its
							/// own.
							/// </summary>
							public class SpeakerDescription____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed SpeakerDescriptionSpeaker { get; private set; }
								public SpeakerDescription____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Three Parent hops (SpeakerSettings, SpeakerLayout, Outputs_)
									// give the output number used as speaker.{n}.
									SpeakerDescriptionSpeaker = AddField(400, MemoryAreaDetailed.Types.Text, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.speakerdescription");
								}
							}

							public class BrandName____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed BrandNameSpeaker { get; private set; }
								public BrandName____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// For output 1 this key is
									// flexa.internalrouting.speaker.1.brandname.
									BrandNameSpeaker = AddField(100, MemoryAreaDetailed.Types.Text, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.brandname");
								}
							}

							public class FamilyName____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed FamilyNameSpeaker { get; private set; }
								public FamilyName____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// For output 0 this key is
									// flexa.internalrouting.speaker.0.familyname.
									FamilyNameSpeaker = AddField(100, MemoryAreaDetailed.Types.Text, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.familyname");
								}
							}

							public class ModelName____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed ModelNameSpeaker { get; private set; }
								public ModelName____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									ModelNameSpeaker = AddField(100, MemoryAreaDetailed.Types.Text, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.modelname");
								}
							}

							public class ApplicationName____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed ApplicationNameSpeaker { get; private set; }
								public ApplicationName____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									ApplicationNameSpeaker = AddField(100, MemoryAreaDetailed.Types.Text, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.applicationname");
								}
							}

							public class SpeakerNote____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed SpeakerNoteSpeaker { get; private set; }
								public SpeakerNote____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The speaker note is 400 bytes, the same length as the
									// description and four times each name field.
									SpeakerNoteSpeaker = AddField(400, MemoryAreaDetailed.Types.Text, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.speakernote");
								}
							}

							public class SpeakerType____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed SpeakerTypeSpeaker { get; private set; }
								public SpeakerType____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// A 4-byte field using the SpeakerType type.
									SpeakerTypeSpeaker = AddField(4, MemoryAreaDetailed.Types.SpeakerType, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.speakertype");
								}
							}

							public class PresetType____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed PresetTypeSpeaker { get; private set; }
								public PresetType____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Shares the SpeakerType field type with SpeakerTypeSpeaker,
									// although it is keyed as presettype.
									PresetTypeSpeaker = AddField(4, MemoryAreaDetailed.Types.SpeakerType, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.presettype");
								}
							}

							public class IsHiZActive____Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed IsHiZActiveSpeaker { get; private set; }
								public IsHiZActive____Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// A 4-byte Boolean keyed ishizactive. It is the last field of
									// the settings block.
									IsHiZActiveSpeaker = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.internalrouting.speaker.{Parent.Parent.Parent.BlockIndex}.ishizactive");
								}
							}
						}
					}

					/// <summary>
					/// Per-output ways block. Each part is padded to a fixed offset: common +0x000,
					/// name +0x0A0, crossover +0x100, EQ +0x600, limiters +0xE00, dynamic EQ
					/// +0x1000, diagnostics +0x1E00.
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
						public Way___DynamicEqSettingsArea WayDynamicEqSettings { get; private set; }
						public Way___DiagnosticArea WayDiagnostic { get; private set; }
						/// <summary>
						/// Every part is placed with explicit literals and padded with AddSpace to
						/// a fixed offset. Resizing a part means adjusting the following gap by the
						/// same amount, or every later offset moves.
						/// </summary>
						public Ways__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Bytes 0x185600..0x185614, 20 bytes.
							WayCommon = AddField(new Way___CommonArea(this, CalculateChildAddress(0x00185600), CalculateChildAddress(0x00185614)));
							// 0x185614 + 140 = 0x1856A0, where the 16-byte name goes.
							AddSpace(140); // 00185614-0018569F
							// Declared directly in Ways, so a single Parent hop reaches the output
							// block. The sub-areas need more hops.
							WayName = AddField(16, MemoryAreaDetailed.Types.Text, $"flexa.ways.{Parent.BlockIndex}.name");
							// The 16-byte name ends at 0x1856B0, and 0x1856B0 + 80 = 0x185700.
							AddSpace(80); // 001856B0-001856FF
							// The crossover covers 0x185700..0x185790: a 16-byte high-pass filter,
							// 112 bytes of padding, and a 16-byte low-pass filter.
							XOver = AddField(new XOver___Area(this, CalculateChildAddress(0x00185700), CalculateChildAddress(0x00185790)));
							// 0x185790 + 1136 = 0x185C00.
							AddSpace(1136); // 00185790-00185BFF
							// The fourth argument sets the filter number used in the keys: the
							// five EQ slots become filters 2..6. Crossover high-pass and low-pass
							// use 1 and 18 in the same eq.layers.0.filters list, so those numbers
							// must stay distinct.
							WayEqBiQuad1Settings = AddField(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185C00), CalculateChildAddress(0x00185C80), 0, 2));
							// Slot 2 at 0x185C80, keyed as filter 3.
							WayEqBiQuad2Settings = AddField(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185C80), CalculateChildAddress(0x00185D00), 1, 3));
							WayEqBiQuad3Settings = AddField(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185D00), CalculateChildAddress(0x00185D80), 2, 4));
							WayEqBiQuad4Settings = AddField(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185D80), CalculateChildAddress(0x00185E00), 3, 5));
							// Slot 5 at 0x185E00, keyed as filter 6. It ends at 0x185E80, where
							// the next padding starts.
							WayEqBiQuad5Settings = AddField(new Way___EqBiQuad_SettingsArea(this, CalculateChildAddress(0x00185E00), CalculateChildAddress(0x00185E80), 4, 6));
							// 0x185E80 + 1408 = 0x186400.
							AddSpace(1408); // 00185E80-001863FF
							// Limiters at 0x186400..0x186510.
							WayLimiters = AddField(new Way___LimitersArea(this, CalculateChildAddress(0x00186400), CalculateChildAddress(0x00186510)));
							// 0x186510 + 240 = 0x186600.
							AddSpace(240); // 00186510-001865FF
							// Three 0x80-byte dynamic-EQ slots, 0x186600..0x186780.
							WayDynamicEqSettings = AddField(new Way___DynamicEqSettingsArea(this, CalculateChildAddress(0x00186600), CalculateChildAddress(0x00186780)));
							// 0x186780 + 3200 = 0x187400.
							AddSpace(3200); // 00186780-001873FF
							// Diagnostics reserve 0x80 bytes but use 22 of them (9 + 13). Nothing
							// is added after this area even though Ways extends to 0x189600.
							WayDiagnostic = AddField(new Way___DiagnosticArea(this, CalculateChildAddress(0x00187400), CalculateChildAddress(0x00187480)));
						}

						/// <summary>
						/// 5 × 4 = 20 = 0x14 bytes. Two Parent hops (Ways, then Outputs_) give the
						/// output number.
						/// </summary>
						public class Way___CommonArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed WayGain { get; private set; }
							public MemoryAreaDetailed WayDelay { get; private set; }
							public MemoryAreaDetailed WayPolarity { get; private set; }
							public MemoryAreaDetailed WayMute { get; private set; }
							public MemoryAreaDetailed WayState { get; private set; }
							public Way___CommonArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// For output 0 this key is flexa.ways.0.gain.gain.
								WayGain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.BlockIndex}.gain.gain");
								WayDelay = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.BlockIndex}.delay.delay");
								// Polarity and mute are 4-byte Booleans at +0x08 and +0x0C.
								WayPolarity = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.BlockIndex}.polarity.polarity");
								WayMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.BlockIndex}.mute.mute");
								// State is a raw 4-byte value at +0x10, ending the 20-byte record.
								WayState = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.BlockIndex}.state");
							}
						}

						/// <summary>
						/// The high-pass filter sits at +0x00 and the low-pass at +0x80 inside the
						/// crossover area. Each is 16 bytes, and 112 bytes of padding separate
						/// them.
						/// </summary>
						public class XOver___Area : MemoryAreaDetailed
						{
							/// <summary>
							/// High-pass filter at 0x185700..0x185710, filter number 1.
							/// </summary>
							public BaseXOverStructArea WayHpFilter { get; private set; }
							/// <summary>
							/// Low-pass filter at 0x185780..0x185790, filter number 18.
							/// </summary>
							public BaseXOverStructArea WayLpFilter { get; private set; }
							public XOver___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The blockIndex values 1 (HP) and 18 (LP) become the filter
								// numbers in the keys. They share the filter list with the EQ
								// slots, which use 2..6.
								WayHpFilter = AddField(new BaseXOverStructArea(this, CalculateChildAddress(0x00185700), CalculateChildAddress(0x00185710), 0, 1));
								// 0x185710 + 112 = 0x185780.
								AddSpace(112); // 00185710-0018577F
								// The low-pass filter ends at 0x185790, the end XOver___Area was
								// given.
								WayLpFilter = AddField(new BaseXOverStructArea(this, CalculateChildAddress(0x00185780), CalculateChildAddress(0x00185790), 0, 18));
							}

							/// <summary>
							/// Four 4-byte fields = 16 bytes. Unlike the EQ classes, the filter
							/// number comes from this area's own BlockIndex rather than from its
							/// parent's.
							/// </summary>
							public class BaseXOverStructArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enabled { get; private set; }
								public MemoryAreaDetailed Type { get; private set; }
								public MemoryAreaDetailed Slope { get; private set; }
								public MemoryAreaDetailed Frequency { get; private set; }
								public BaseXOverStructArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The three hops run from this struct through XOver and Ways
									// to Outputs_. For the output 0 high-pass filter the key is
									// flexa.ways.0.eq.layers.0.filters.1.enable.
									Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.enable");
									// Exposed as Type but keyed as alignment.
									Type = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.alignment");
									// Slope is raw Bytes in this record, while the EQ biquad
									// records store slope as a float.
									Slope = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.slope");
									// Frequency at +12, raw Bytes, ending the 16-byte struct.
									Frequency = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{BlockIndex}.frequency");
								}
							}
						}

						/// <summary>
						/// Wrapper around one 0x80-byte EQ slot. Its blockIndex supplies the filter
						/// number used by the inner record.
						/// </summary>
						public class Way___EqBiQuad_SettingsArea : MemoryAreaDetailed
						{
							/// <summary>
							/// The 24-byte record at the start of the slot.
							/// </summary>
							public Way____EqBiQuad__Area WayEqBiQuad { get; private set; }
							public Way___EqBiQuad_SettingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Every slot uses the same template span 0x185C00..0x185C18, so
								// the inner record always starts at its own slot's start.
								WayEqBiQuad = AddField(new Way____EqBiQuad__Area(this, CalculateChildAddress(0x00185C00), CalculateChildAddress(0x00185C18)));
							}

							/// <summary>
							/// Same 24-byte layout as the user and zone biquads. The keys go under
							/// ways.{output}.eq.
							/// </summary>
							public class Way____EqBiQuad__Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enabled { get; private set; }
								public MemoryAreaDetailed Type { get; private set; }
								public MemoryAreaDetailed Q { get; private set; }
								public MemoryAreaDetailed Slope { get; private set; }
								public MemoryAreaDetailed Frequency { get; private set; }
								public MemoryAreaDetailed Gain { get; private set; }
								public Way____EqBiQuad__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The three hops run from the inner record through the
									// settings wrapper and Ways to Outputs_. Parent.BlockIndex is
									// the wrapper's blockIndex, 2..6, so the third slot of output
									// 1 gives flexa.ways.1.eq.layers.0.filters.4.enable.
									Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.enable");
									Type = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.type");
									Q = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.q");
									Slope = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.slope");
									Frequency = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.frequency");
									// Gain at +0x14. The remaining 0x68 bytes of the 0x80 slot are
									// unmapped.
									Gain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.eq.layers.0.filters.{Parent.BlockIndex}.gain");
								}
							}
						}

						/// <summary>
						/// Three limiters of 16 bytes each, placed on 0x80 boundaries: peak at
						/// +0x00, RMS at +0x80 and clip at +0x100.
						/// </summary>
						public class Way___LimitersArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Peak limiter at 0x186400..0x186410.
							/// </summary>
							public Way____VoltagePeakLimiterArea WayVoltagePeakLimiter { get; private set; }
							/// <summary>
							/// RMS limiter at 0x186480..0x186490.
							/// </summary>
							public Way____VoltageRMSLimiterArea WayVoltageRMSLimiter { get; private set; }
							/// <summary>
							/// Clip limiter at 0x186500..0x186510.
							/// </summary>
							public Way____VoltageClipLimiterArea WayVoltageClipLimiter { get; private set; }
							public Way___LimitersArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								WayVoltagePeakLimiter = AddField(new Way____VoltagePeakLimiterArea(this, CalculateChildAddress(0x00186400), CalculateChildAddress(0x00186410)));
								// 0x186410 + 112 = 0x186480.
								AddSpace(112); // 00186410-0018647F
								WayVoltageRMSLimiter = AddField(new Way____VoltageRMSLimiterArea(this, CalculateChildAddress(0x00186480), CalculateChildAddress(0x00186490)));
								// 0x186490 + 112 = 0x186500.
								AddSpace(112); // 00186490-001864FF
								// The clip limiter ends at 0x186510, the end Ways__Area passes for
								// the limiters.
								WayVoltageClipLimiter = AddField(new Way____VoltageClipLimiterArea(this, CalculateChildAddress(0x00186500), CalculateChildAddress(0x00186510)));
							}

							/// <summary>
							/// Enable, threshold, attack and release, 4 bytes each. The key segment
							/// is peaklimiter.
							/// </summary>
							public class Way____VoltagePeakLimiterArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enable { get; private set; }
								public MemoryAreaDetailed Threshold { get; private set; }
								public MemoryAreaDetailed AttackTime { get; private set; }
								public MemoryAreaDetailed ReleaseTime { get; private set; }
								public Way____VoltagePeakLimiterArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Three hops run from here through the limiters and Ways to
									// Outputs_. Output 1 yields flexa.ways.1.peaklimiter.enable.
									Enable = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.peaklimiter.enable");
									Threshold = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.peaklimiter.threshold");
									AttackTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.peaklimiter.attacktime");
									ReleaseTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.peaklimiter.releasetime");
								}
							}

							/// <summary>
							/// The property says RMS but the key segment is voltagelimiter, which
							/// is the same name the locking area uses.
							/// </summary>
							public class Way____VoltageRMSLimiterArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enable { get; private set; }
								public MemoryAreaDetailed Threshold { get; private set; }
								public MemoryAreaDetailed AttackTime { get; private set; }
								public MemoryAreaDetailed ReleaseTime { get; private set; }
								public Way____VoltageRMSLimiterArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Output 0 yields flexa.ways.0.voltagelimiter.enable.
									Enable = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.voltagelimiter.enable");
									Threshold = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.voltagelimiter.threshold");
									AttackTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.voltagelimiter.attacktime");
									ReleaseTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.voltagelimiter.releasetime");
								}
							}

							/// <summary>
							/// Clip limiter: enable, threshold, attack and release, 4 bytes each,
							/// keyed under cliplimiter.
							/// </summary>
							public class Way____VoltageClipLimiterArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enable { get; private set; }
								public MemoryAreaDetailed Threshold { get; private set; }
								public MemoryAreaDetailed AttackTime { get; private set; }
								public MemoryAreaDetailed ReleaseTime { get; private set; }
								public Way____VoltageClipLimiterArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Enable at 0x186500, a 4-byte Boolean, with the three floats
									// following at +4, +8 and +12.
									Enable = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.cliplimiter.enable");
									Threshold = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.cliplimiter.threshold");
									AttackTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.cliplimiter.attacktime");
									ReleaseTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.cliplimiter.releasetime");
								}
							}
						}

						/// <summary>
						/// Three dynamic-EQ bands, each in a 0x80-byte slot, indexed 0..2 for the
						/// filter number in the keys.
						/// </summary>
						public class Way___DynamicEqSettingsArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Band 0, at 0x186600.
							/// </summary>
							public Way____DynamicEq_Area WayDynamicEq1 { get; private set; }
							public Way____DynamicEq_Area WayDynamicEq2 { get; private set; }
							public Way____DynamicEq_Area WayDynamicEq3 { get; private set; }
							public Way___DynamicEqSettingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The band number goes in as the fourth argument with blockIndex
								// left null, and the inner record reads its own BlockIndex rather
								// than its parent's.
								WayDynamicEq1 = AddField(new Way____DynamicEq_Area(this, CalculateChildAddress(0x00186600), CalculateChildAddress(0x00186680), 0));
								WayDynamicEq2 = AddField(new Way____DynamicEq_Area(this, CalculateChildAddress(0x00186680), CalculateChildAddress(0x00186700), 1));
								// The third band ends at 0x186780, the end Ways__Area gives this
								// area.
								WayDynamicEq3 = AddField(new Way____DynamicEq_Area(this, CalculateChildAddress(0x00186700), CalculateChildAddress(0x00186780), 2));
							}

							/// <summary>
							/// Packed record: a 1-byte enable, eleven 4-byte fields and a 1-byte
							/// order field, 1 + 44 + 1 = 46 bytes. Because the enable is a single
							/// byte, every following field starts at an odd offset (FilterType at
							/// +1, Frequency at +5, and so on).
							/// </summary>
							public class Way____DynamicEq_Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enabled { get; private set; }
								public MemoryAreaDetailed FilterType { get; private set; }
								public MemoryAreaDetailed Frequency { get; private set; }
								public MemoryAreaDetailed Q { get; private set; }
								public MemoryAreaDetailed MinGainDB { get; private set; }
								public MemoryAreaDetailed Slope { get; private set; }
								public MemoryAreaDetailed Ratio { get; private set; }
								public MemoryAreaDetailed LimiterType { get; private set; }
								public MemoryAreaDetailed Threshold { get; private set; }
								public MemoryAreaDetailed AttackTime { get; private set; }
								public MemoryAreaDetailed ReleaseTime { get; private set; }
								public MemoryAreaDetailed Position { get; private set; }
								public MemoryAreaDetailed SubPosition { get; private set; }
								public Way____DynamicEq_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Key segments in this record are capitalised (Enable, Type,
									// ...), unlike the lower-case segments elsewhere in the map.
									Enabled = AddField(1, MemoryAreaDetailed.Types.Boolean, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Enable");
									// FilterType at +1, straight after the 1-byte enable.
									FilterType = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Type");
									// Frequency at +5.
									Frequency = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Frequency");
									// Q at +9.
									Q = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Q");
									// Exposed as MinGainDB but keyed as Gain.
									MinGainDB = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Gain");
									// Slope at +17, after the gain at +13.
									Slope = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Slope");
									// Ratio at +21.
									Ratio = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Ratio");
									// Exposed as LimiterType, keyed as Behavior.
									LimiterType = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Behavior");
									// Threshold at +29, after the 4-byte behaviour field at +25.
									Threshold = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Threshold");
									// Attack at +33, release at +37.
									AttackTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.AttackTime");
									ReleaseTime = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.ReleaseTime");
									// Exposed as Position/SubPosition, keyed as InsertPoint/Order.
									Position = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.InsertPoint");
									// Order is one WideBytes byte at +45, which brings the record
									// to 46 bytes. The other 82 bytes of the 0x80 slot are not
									// mapped.
									SubPosition = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.dynamiceq.layers.0.filters.{BlockIndex}.Order");
								}
							}
						}

						/// <summary>
						/// Diagnostics: a 9-byte pilot-tone generator immediately followed by a
						/// 13-byte load monitor, with no padding. 0x187400 + 9 = 0x187409 and
						/// 0x187409 + 13 = 0x187416.
						/// </summary>
						public class Way___DiagnosticArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Bytes 0x187400..0x187409.
							/// </summary>
							public Way____PilotToneGeneratorArea WayPilotToneGenerator { get; private set; }
							/// <summary>
							/// Bytes 0x187409..0x187416.
							/// </summary>
							public Way____LoadMonitorArea WayLoadMonitor { get; private set; }
							public Way___DiagnosticArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								WayPilotToneGenerator = AddField(new Way____PilotToneGeneratorArea(this, CalculateChildAddress(0x00187400), CalculateChildAddress(0x00187409)));
								WayLoadMonitor = AddField(new Way____LoadMonitorArea(this, CalculateChildAddress(0x00187409), CalculateChildAddress(0x00187416)));
							}

							/// <summary>
							/// 1-byte enable + 4-byte frequency + 4-byte amplitude = 9 bytes.
							/// </summary>
							public class Way____PilotToneGeneratorArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed WayPilotToneGeneratorEnable { get; private set; }
								public MemoryAreaDetailed WayPilotToneGeneratorFrequency { get; private set; }
								public MemoryAreaDetailed WayPilotToneGeneratorAmplitude { get; private set; }
								public Way____PilotToneGeneratorArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The enable is one WideBytes byte, not a Boolean, at
									// 0x187400. Frequency follows at 0x187401 and amplitude at
									// 0x187405.
									WayPilotToneGeneratorEnable = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.pilottonegenerator.enable");
									WayPilotToneGeneratorFrequency = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.pilottonegenerator.frequency");
									WayPilotToneGeneratorAmplitude = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.pilottonegenerator.amplitude");
								}
							}

							/// <summary>
							/// 1-byte enable + three 4-byte floats = 13 bytes. The low threshold
							/// comes before the high one in memory.
							/// </summary>
							public class Way____LoadMonitorArea : MemoryAreaDetailed
							{
								public MemoryAreaDetailed WayLoadMonitorEnable { get; private set; }
								public MemoryAreaDetailed WayLoadMonitorFrequency { get; private set; }
								public MemoryAreaDetailed WayLoadMonitorLowThreshold { get; private set; }
								public MemoryAreaDetailed WayLoadMonitorHighThreshold { get; private set; }
								public Way____LoadMonitorArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// The enable sits at 0x187409 as one WideBytes byte, and
									// frequency follows at 0x18740A.
									WayLoadMonitorEnable = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.loadmonitor.enable");
									WayLoadMonitorFrequency = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.loadmonitor.frequency");
									// The low threshold is at 0x18740E and the high one at
									// 0x187412, ending at 0x187416.
									WayLoadMonitorLowThreshold = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.loadmonitor.lowth");
									WayLoadMonitorHighThreshold = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.ways.{Parent.Parent.Parent.BlockIndex}.loadmonitor.highth");
								}
							}
						}
					}

					/// <summary>
					/// Zone processing: a 24-byte common record, four zone biquads starting at
					/// +0x100, padding, then two active-source biquads at +0x800.
					/// </summary>
					public class Zone__Area : MemoryAreaDetailed
					{
						public Zone___CommonArea ZoneCommon { get; private set; }
						public Zone___BiQuad_Area ZoneBiQuad1 { get; private set; }
						public Zone___BiQuad_Area ZoneBiQuad2 { get; private set; }
						public Zone___BiQuad_Area ZoneBiQuad3 { get; private set; }
						public Zone___BiQuad_Area ZoneBiQuad4 { get; private set; }
						public Source___BiQuad_Area SourceBiQuad1 { get; private set; }
						public Source___BiQuad_Area SourceBiQuad2 { get; private set; }
						public Zone__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Bytes 0x18A000..0x18A018, six 4-byte fields.
							ZoneCommon = AddField(new Zone___CommonArea(this, CalculateChildAddress(0x0018A000), CalculateChildAddress(0x0018A018)));
							// 0x18A018 + 232 = 0x18A100.
							AddSpace(232); // 0018A018-0018A0FF
							// Zone biquad 0 sits at 0x18A100. The slots follow every 0x80 bytes
							// with no AddSpace, ending at 0x18A300.
							ZoneBiQuad1 = AddField(new Zone___BiQuad_Area(this, CalculateChildAddress(0x0018A100), CalculateChildAddress(0x0018A180), 0));
							ZoneBiQuad2 = AddField(new Zone___BiQuad_Area(this, CalculateChildAddress(0x0018A180), CalculateChildAddress(0x0018A200), 1));
							ZoneBiQuad3 = AddField(new Zone___BiQuad_Area(this, CalculateChildAddress(0x0018A200), CalculateChildAddress(0x0018A280), 2));
							ZoneBiQuad4 = AddField(new Zone___BiQuad_Area(this, CalculateChildAddress(0x0018A280), CalculateChildAddress(0x0018A300), 3));
							// 0x18A300 + 1280 = 0x18A800.
							AddSpace(1280); // 0018A300-0018A7FF
							// Active-source biquad 0 sits at 0x18A800 and biquad 1 at 0x18A880.
							// The zone area ends at 0x18B000 with no trailing AddSpace.
							SourceBiQuad1 = AddField(new Source___BiQuad_Area(this, CalculateChildAddress(0x0018A800), CalculateChildAddress(0x0018A880), 0));
							SourceBiQuad2 = AddField(new Source___BiQuad_Area(this, CalculateChildAddress(0x0018A880), CalculateChildAddress(0x0018A900), 1));
						}

						/// <summary>
						/// Six 4-byte fields = 24 = 0x18 bytes. The two ids are raw 4-byte values
						/// keyed activesourceid and zoneid.
						/// </summary>
						public class Zone___CommonArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed ZoneEnable { get; private set; }
							public MemoryAreaDetailed ZoneMute { get; private set; }
							public MemoryAreaDetailed ZoneGain { get; private set; }
							public MemoryAreaDetailed ZoneSourceGUID { get; private set; }
							public MemoryAreaDetailed ZoneZoneGUID { get; private set; }
							public MemoryAreaDetailed ZoneSubzoneGain { get; private set; }
							public Zone___CommonArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Two hops run through Zone__Area to the Outputs_ block. Output 0
								// yields flexa.inputprocess.lines.0.zone.enable.
								ZoneEnable = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.zone.enable");
								ZoneMute = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.zone.mute.mute");
								ZoneGain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.zone.gain.gain");
								// A raw 4-byte value at +0x0C, followed by the zone id at +0x10.
								ZoneSourceGUID = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.zone.activesourceid");
								ZoneZoneGUID = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.zone.zoneid");
								// Subzone gain at +0x14 ends the 24-byte record.
								ZoneSubzoneGain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.BlockIndex}.zone.subzone.gain.gain");
							}
						}

						/// <summary>
						/// Wrapper for one 0x80-byte zone EQ slot. Its index 0..3 becomes the
						/// filter number.
						/// </summary>
						public class Zone___BiQuad_Area : MemoryAreaDetailed
						{
							public Zone____EqBiQuad__Area ZoneEqBiQuad { get; private set; }
							public Zone___BiQuad_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The same template span 0x18A100..0x18A118 is used for every zone
								// slot.
								ZoneEqBiQuad = AddField(new Zone____EqBiQuad__Area(this, CalculateChildAddress(0x0018A100), CalculateChildAddress(0x0018A118)));
							}

							/// <summary>
							/// 24-byte biquad record keyed under zone.eq for the output given by
							/// three Parent hops.
							/// </summary>
							public class Zone____EqBiQuad__Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enabled { get; private set; }
								public MemoryAreaDetailed Type { get; private set; }
								public MemoryAreaDetailed Q { get; private set; }
								public MemoryAreaDetailed Slope { get; private set; }
								public MemoryAreaDetailed Frequency { get; private set; }
								public MemoryAreaDetailed Gain { get; private set; }
								public Zone____EqBiQuad__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// For output 1, zone filter 2, this key is
									// flexa.inputprocess.lines.1.zone.eq.layers.0.filters.2.enable.
									Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.eq.layers.0.filters.{Parent.BlockIndex}.enable");
									Type = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.eq.layers.0.filters.{Parent.BlockIndex}.type");
									Q = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.eq.layers.0.filters.{Parent.BlockIndex}.q");
									Slope = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.eq.layers.0.filters.{Parent.BlockIndex}.slope");
									Frequency = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.eq.layers.0.filters.{Parent.BlockIndex}.frequency");
									Gain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.eq.layers.0.filters.{Parent.BlockIndex}.gain");
								}
							}
						}

						/// <summary>
						/// Wrapper for one of the two active-source EQ slots, indexed 0 and 1.
						/// </summary>
						public class Source___BiQuad_Area : MemoryAreaDetailed
						{
							public Source____EqBiQuad__Area SourceEqBiQuad { get; private set; }
							public Source___BiQuad_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The same template span 0x18A800..0x18A818 is used for both
								// active-source slots.
								SourceEqBiQuad = AddField(new Source____EqBiQuad__Area(this, CalculateChildAddress(0x0018A800), CalculateChildAddress(0x0018A818)));
							}

							/// <summary>
							/// Same 24-byte layout as the zone biquad, but keyed under
							/// zone.activesourceeq.
							/// </summary>
							public class Source____EqBiQuad__Area : MemoryAreaDetailed
							{
								public MemoryAreaDetailed Enabled { get; private set; }
								public MemoryAreaDetailed Type { get; private set; }
								public MemoryAreaDetailed Q { get; private set; }
								public MemoryAreaDetailed Slope { get; private set; }
								public MemoryAreaDetailed Frequency { get; private set; }
								public MemoryAreaDetailed Gain { get; private set; }
								public Source____EqBiQuad__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
								{
									// Filter numbers 0 and 1 here belong to the activesourceeq
									// list, which is separate from the zone eq list, so both lists
									// start at 0 without clashing.
									Enabled = AddField(4, MemoryAreaDetailed.Types.Boolean, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.activesourceeq.layers.0.filters.{Parent.BlockIndex}.enable");
									Type = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.activesourceeq.layers.0.filters.{Parent.BlockIndex}.type");
									Q = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.activesourceeq.layers.0.filters.{Parent.BlockIndex}.q");
									Slope = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.activesourceeq.layers.0.filters.{Parent.BlockIndex}.slope");
									Frequency = AddField(4, MemoryAreaDetailed.Types.Bytes, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.activesourceeq.layers.0.filters.{Parent.BlockIndex}.frequency");
									Gain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputprocess.lines.{Parent.Parent.Parent.BlockIndex}.zone.activesourceeq.layers.0.filters.{Parent.BlockIndex}.gain");
								}
							}
						}
					}

					/// <summary>
					/// Read-only output meters. The way readings occupy 28 bytes at +0x000 and the
					/// gain-reduction readings 28 bytes at +0x400.
					/// </summary>
					public class FastMetersOutput__Area : MemoryAreaDetailed
					{
						public FastMeterWays___Area FastMeterWays { get; private set; }
						public FastMeterWays___LimitersArea FastMeterWaysLimiters { get; private set; }
						public FastMetersOutput__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Bytes 0x190000..0x19001C, 28 bytes.
							FastMeterWays = AddField(new FastMeterWays___Area(this, CalculateChildAddress(0x00190000), CalculateChildAddress(0x0019001C)));
							// 0x19001C + 996 = 0x190400.
							AddSpace(996); // 0019001C-001903FF
							// Bytes 0x190400..0x19041C. This end matches the one Outputs_Area
							// passes for FastMetersOutput.
							FastMeterWaysLimiters = AddField(new FastMeterWays___LimitersArea(this, CalculateChildAddress(0x00190400), CalculateChildAddress(0x0019041C)));
						}

						/// <summary>
						/// Seven 4-byte values = 28 = 0x1C. Presence and clipping are 4-byte
						/// booleans in this block, whereas the input meters use 1-byte flags.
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
							public FastMeterWays___Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Voltage peak and RMS at +0x00 and +0x04, current peak and RMS at
								// +0x08 and +0x0C.
								FastMeterWaysVPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysVRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysIPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysIRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								// Presence at +0x10 and clipping at +0x14, both 4-byte Booleans.
								FastMeterWaysSignalPresence = AddField(4, MemoryAreaDetailed.Types.Boolean);
								FastMeterWaysSignalClipping = AddField(4, MemoryAreaDetailed.Types.Boolean);
								// Headroom float at +0x18 ends the 28 bytes.
								FastMeterWaysHeadroom = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
							}
						}

						/// <summary>
						/// Seven 4-byte floats = 28 bytes. The three dynamic-EQ readings follow the
						/// order of the three dynamic-EQ bands.
						/// </summary>
						public class FastMeterWays___LimitersArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed FastMeterWaysGainReductionVoltageLimiterPeak { get; private set; }
							public MemoryAreaDetailed FastMeterWaysGainReductionVoltageLimiterRms { get; private set; }
							public MemoryAreaDetailed FastMeterWaysGainReductionClipLimiter { get; private set; }
							public MemoryAreaDetailed FastMeterWaysGainReductionTotal { get; private set; }
							public MemoryAreaDetailed FastMeterWaysDynamicEq1GainReduction { get; private set; }
							public MemoryAreaDetailed FastMeterWaysDynamicEq2GainReduction { get; private set; }
							public MemoryAreaDetailed FastMeterWaysDynamicEq3GainReduction { get; private set; }
							public FastMeterWays___LimitersArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Gain-reduction floats in the order peak, RMS, clip, total, at
								// +0x00..+0x0C.
								FastMeterWaysGainReductionVoltageLimiterPeak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysGainReductionVoltageLimiterRms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysGainReductionClipLimiter = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysGainReductionTotal = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								// The dynamic-EQ gain reductions for bands 1..3 sit at +0x10,
								// +0x14 and +0x18.
								FastMeterWaysDynamicEq1GainReduction = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysDynamicEq2GainReduction = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								FastMeterWaysDynamicEq3GainReduction = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
							}
						}
					}

					/// <summary>
					/// 24 bytes of pilot-tone readings, padding up to +0x100, then a 4-byte alarm
					/// word.
					/// </summary>
					public class SlowMetersOutput__Area : MemoryAreaDetailed
					{
						public SlowMeterWays___PilotToneArea SlowMeterWaysPilotTone { get; private set; }
						public SlowMetersOutput___AlarmsArea SlowMetersOutputAlarms { get; private set; }
						public SlowMetersOutput__Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Bytes 0x190800..0x190818.
							SlowMeterWaysPilotTone = AddField(new SlowMeterWays___PilotToneArea(this, CalculateChildAddress(0x00190800), CalculateChildAddress(0x00190818)));
							// 0x190818 + 232 = 0x190900.
							AddSpace(232); // 00190818-001908FF
							// The 4-byte alarm area sits at 0x190900..0x190904, the end
							// Outputs_Area gives the slow meters.
							SlowMetersOutputAlarms = AddField(new SlowMetersOutput___AlarmsArea(this, CalculateChildAddress(0x00190900), CalculateChildAddress(0x00190904)));
						}

						/// <summary>
						/// Six 4-byte fields = 24 = 0x18. The field types follow the declared
						/// order: two floats, three booleans, then one raw value.
						/// </summary>
						public class SlowMeterWays___PilotToneArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed DetectionWays { get; private set; }
							public MemoryAreaDetailed DetectionImpedanceWays { get; private set; }
							public MemoryAreaDetailed DetectedRmsWays { get; private set; }
							public MemoryAreaDetailed DetectedImpedanceWays { get; private set; }
							public MemoryAreaDetailed DetectionRmsIsValidWays { get; private set; }
							public MemoryAreaDetailed DetectionImpedanceRmsIsValidWays { get; private set; }
							public SlowMeterWays___PilotToneArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Floats at +0x00 and +0x04, 4-byte Booleans at +0x08, +0x0C and
								// +0x10, and raw bytes at +0x14.
								DetectionWays = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								DetectionImpedanceWays = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
								DetectedRmsWays = AddField(4, MemoryAreaDetailed.Types.Boolean);
								DetectedImpedanceWays = AddField(4, MemoryAreaDetailed.Types.Boolean);
								DetectionRmsIsValidWays = AddField(4, MemoryAreaDetailed.Types.Boolean);
								DetectionImpedanceRmsIsValidWays = AddField(4, MemoryAreaDetailed.Types.Bytes);
							}
						}

						public class SlowMetersOutput___AlarmsArea : MemoryAreaDetailed
						{
							public MemoryAreaDetailed OutputAlarmsFlags { get; private set; }
							public SlowMetersOutput___AlarmsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// A raw 4-byte word. Its bits are not split into fields here.
								OutputAlarmsFlags = AddField(4, MemoryAreaDetailed.Types.Bytes);
							}
						}
					}
				}
			}

        /// <summary>
        /// Audio-over-IP area: readings in 0x510000..0x520000, settings from 0x520000, and routing
        /// at 0x530000.
        /// </summary>
        public class AES67Area : MemoryAreaDetailed
        {
            public AES67ReadingsArea AES67Readings { get; private set; }
            public AES67SettingsArea AES67Settings { get; private set; }
            public AES67RoutingArea AES67Routing { get; private set; }
				public AES67Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Readings reserve a full 0x10000 bytes. Their parts end at 0x510800, and no
					// AddSpace follows inside AES67ReadingsArea.
					AES67Readings = AddField(new AES67ReadingsArea(this, CalculateChildAddress(0x00510000), CalculateChildAddress(0x00520000)));
					// Settings end at 0x520801, an odd address, because the last PTP priority byte
					// is a single byte at 0x520800.
					AES67Settings = AddField(new AES67SettingsArea(this, CalculateChildAddress(0x00520000), CalculateChildAddress(0x00520801)));
					// 0x520801 + 63487 = 0x530000.
					AddSpace(63487); // 00520801-0052FFFF
					// Four 0x100-byte routing slots, 0x530000..0x530400, ending where AES67Area
					// ends.
					AES67Routing = AddField(new AES67RoutingArea(this, CalculateChildAddress(0x00530000), CalculateChildAddress(0x00530400)));
				}

				/// <summary>
				/// Read-back state. Each part is padded to its own 0x100 boundary, and the RX
				/// channel table starts at +0x400.
				/// </summary>
				public class AES67ReadingsArea : MemoryAreaDetailed
				{
					public GeneralInfoArea GeneralInfo { get; private set; }
					public NetworkBasicArea NetworkBasic { get; private set; }
					public DevicePTPInfoArea DevicePTPInfo { get; private set; }
					public RoutingRXChannelsSettingsArea RoutingRXChannelsSettings { get; private set; }
					public AES67ReadingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// Bytes 0x510000..0x510064.
						GeneralInfo = AddField(new GeneralInfoArea(this, CalculateChildAddress(0x00510000), CalculateChildAddress(0x00510064)));
						// GeneralInfo ends at 0x510064. 0x510064 + 412 = 0x510200.
						AddSpace(412); // 00510064-005101FF
						// Bytes 0x510200..0x510217.
						NetworkBasic = AddField(new NetworkBasicArea(this, CalculateChildAddress(0x00510200), CalculateChildAddress(0x00510217)));
						// NetworkBasic is 23 bytes, so 0x510217 + 233 = 0x510300.
						AddSpace(233); // 00510217-005102FF
						// Bytes 0x510300..0x510303.
						DevicePTPInfo = AddField(new DevicePTPInfoArea(this, CalculateChildAddress(0x00510300), CalculateChildAddress(0x00510303)));
						// DevicePTPInfo is 3 bytes, so 0x510303 + 253 = 0x510400.
						AddSpace(253); // 00510303-005103FF
						// Bytes 0x510400..0x510800, four 0x100-byte RX slots.
						RoutingRXChannelsSettings = AddField(new RoutingRXChannelsSettingsArea(this, CalculateChildAddress(0x00510400), CalculateChildAddress(0x00510800)));
					}

					/// <summary>
					/// 64 + 20 + 4 × 4 = 100 = 0x64 bytes.
					/// </summary>
					public class GeneralInfoArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed DeviceName { get; private set; }
						public MemoryAreaDetailed FWInfo { get; private set; }
						public MemoryAreaDetailed RxChannels { get; private set; }
						public MemoryAreaDetailed TxChannels { get; private set; }
						public MemoryAreaDetailed SampleRate { get; private set; }
						public MemoryAreaDetailed Latency { get; private set; }
						public GeneralInfoArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// A 64-byte device name at +0, then the 20-byte firmware text at
							// +0x40. Neither has a key, unlike InfoArea's firmware field.
							DeviceName = AddField(64, MemoryAreaDetailed.Types.Text);
							FWInfo = AddField(20, MemoryAreaDetailed.Types.Text);
							// Four raw 4-byte values at +0x54, +0x58, +0x5C and +0x60, ending at
							// 0x64.
							RxChannels = AddField(4, MemoryAreaDetailed.Types.Bytes);
							TxChannels = AddField(4, MemoryAreaDetailed.Types.Bytes);
							SampleRate = AddField(4, MemoryAreaDetailed.Types.Bytes);
							Latency = AddField(4, MemoryAreaDetailed.Types.Bytes);
						}
					}

					/// <summary>
					/// Five 1-byte values, three 4-byte addresses and a 6-byte MAC: 5 + 12 + 6 = 23
					/// = 0x17. The MAC uses the same 6-byte String type as the device MAC in
					/// InfoArea.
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
						public NetworkBasicArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Five 1-byte values at +0..+4.
							NumberOfInterfaces = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							Mode = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							SupportedVLANModes = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							VLANConfig = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							Speed = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							// Address, mask and gateway as Byte4 at +5, +9 and +13.
							IPAddress = AddField(4, MemoryAreaDetailed.Types.Byte4);
							NetMask = AddField(4, MemoryAreaDetailed.Types.Byte4);
							Gateway = AddField(4, MemoryAreaDetailed.Types.Byte4);
							// The MAC at +17, ending at +23 = 0x17.
							MACAddress = AddField(6, MemoryAreaDetailed.Types.MACAddress);
						}
					}

					/// <summary>
					/// Three single bytes, domain first, then the two priorities.
					/// </summary>
					public class DevicePTPInfoArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed Domain { get; private set; }
						public MemoryAreaDetailed Priority1 { get; private set; }
						public MemoryAreaDetailed Priority2 { get; private set; }
						public DevicePTPInfoArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Domain at 0x510300, with the priorities at 0x510301 and 0x510302.
							Domain = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							Priority1 = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							Priority2 = AddField(1, MemoryAreaDetailed.Types.WideBytes);
						}
					}

					/// <summary>
					/// Four RX channel records, each in a 0x100-byte slot, indexed 0..3.
					/// </summary>
					public class RoutingRXChannelsSettingsArea : MemoryAreaDetailed
					{
						public RXChannel_SettingsArea RXChannel1Settings { get; private set; }
						public RXChannel_SettingsArea RXChannel2Settings { get; private set; }
						public RXChannel_SettingsArea RXChannel3Settings { get; private set; }
						public RXChannel_SettingsArea RXChannel4Settings { get; private set; }
						public RoutingRXChannelsSettingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Slots are 0x100 apart with no AddSpace between them.
							// RXChannel_SettingsArea builds no keys, so the index 0..3 only tells
							// the slots apart.
							RXChannel1Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510400), CalculateChildAddress(0x00510500), 0));
							RXChannel2Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510500), CalculateChildAddress(0x00510600), 1));
							RXChannel3Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510600), CalculateChildAddress(0x00510700), 2));
							RXChannel4Settings = AddField(new RXChannel_SettingsArea(this, CalculateChildAddress(0x00510700), CalculateChildAddress(0x00510800), 3));
						}

						/// <summary>
						/// Packed record of 32 + 64 + 1 + 4 + 2 + 4 + 4 + 1 + 1 = 113 bytes.
						/// Because of the 1-byte RawLink, the IP address starts at offset 97 and
						/// the port at 101.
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
							public RXChannel_SettingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The 32-byte subscribed-channel text at +0.
								SubscribedChannel = AddField(32, MemoryAreaDetailed.Types.Text);
								// The 64-byte device text at +32.
								SubscribeDevice = AddField(64, MemoryAreaDetailed.Types.Text);
								// RawLink at +96, one byte.
								RawLink = AddField(1, MemoryAreaDetailed.Types.WideBytes);
								// The address at +97, as Byte4.
								IPAddress = AddField(4, MemoryAreaDetailed.Types.Byte4);
								// The port at +101, a 2-byte Integer.
								Port = AddField(2, MemoryAreaDetailed.Types.Integer);
								// Sample rate at +103, media clock offset at +107.
								SampleRate = AddField(4, MemoryAreaDetailed.Types.Bytes);
								MediaClockOffset = AddField(4, MemoryAreaDetailed.Types.Bytes);
								// Two 1-byte values at +111 and +112, ending the record at 113
								// bytes. The other 143 bytes of the 0x100 slot stay unmapped.
								TxFlowChannelNumber = AddField(1, MemoryAreaDetailed.Types.WideBytes);
								Encoding = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							}
						}
					}
				}

				/// <summary>
				/// Writable settings. Each item starts on its own 0x100 boundary, and the padding
				/// sizes are 0x100 minus the item's size (for example 244 = 0x100 - 12 after
				/// Network).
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
					public AES67SettingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// Address, mask and gateway, each 4 bytes = 12 = 0x0C.
						Network = AddField(new NetworkArea(this, CalculateChildAddress(0x00520000), CalculateChildAddress(0x0052000C)));
						AddSpace(244); // 0052000C-005200FF
						// The 64-byte device-name area at 0x520100..0x520140.
						DeviceName = AddField(new DeviceNameArea(this, CalculateChildAddress(0x00520100), CalculateChildAddress(0x00520140)));
						// 0x520140 + 192 = 0x520200.
						AddSpace(192); // 00520140-005201FF
						// Tapping is 1 + 32 + 64 = 97 = 0x61 bytes, so the padding that follows is
						// 0x100 - 0x61 = 159.
						Tapping = AddField(new TappingArea(this, CalculateChildAddress(0x00520200), CalculateChildAddress(0x00520261)));
						AddSpace(159); // 00520261-005202FF
						// One byte at 0x520300. 0x520301 + 255 = 0x520400.
						Reboot = AddField(new RebootArea(this, CalculateChildAddress(0x00520300), CalculateChildAddress(0x00520301)));
						AddSpace(255); // 00520301-005203FF
						// Four bytes at 0x520400. 0x520404 + 252 = 0x520500.
						Latency = AddField(new LatencyArea(this, CalculateChildAddress(0x00520400), CalculateChildAddress(0x00520404)));
						AddSpace(252); // 00520404-005204FF
						// RawTapping is 82 = 0x52 bytes, so the padding is 0x100 - 0x52 = 174.
						RawTapping = AddField(new RawTappingArea(this, CalculateChildAddress(0x00520500), CalculateChildAddress(0x00520552)));
						AddSpace(174); // 00520552-005205FF
						// One byte at 0x520600, followed by 255 bytes of padding.
						PtpDomain = AddField(new PtpDomainArea(this, CalculateChildAddress(0x00520600), CalculateChildAddress(0x00520601)));
						AddSpace(255); // 00520601-005206FF
						// One byte at 0x520700.
						PtpPriority1 = AddField(new PtpPriority1Area(this, CalculateChildAddress(0x00520700), CalculateChildAddress(0x00520701)));
						AddSpace(255); // 00520701-005207FF
						// One byte at 0x520800, the last setting. Its end, 0x520801, is the end
						// AES67Area passes for the settings.
						PtpPriority2 = AddField(new PtpPriority2Area(this, CalculateChildAddress(0x00520800), CalculateChildAddress(0x00520801)));
					}

					/// <summary>
					/// Twelve bytes: address, mask and default gateway, each stored as Byte4.
					/// </summary>
					public class NetworkArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed IPAddress { get; private set; }
						public MemoryAreaDetailed NetMask { get; private set; }
						public MemoryAreaDetailed DefaultGW { get; private set; }
						public NetworkArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Address at +0, mask at +4, gateway at +8.
							IPAddress = AddField(4, MemoryAreaDetailed.Types.Byte4);
							NetMask = AddField(4, MemoryAreaDetailed.Types.Byte4);
							DefaultGW = AddField(4, MemoryAreaDetailed.Types.Byte4);
						}
					}

					/// <summary>
					/// One 64-byte text with no key.
					/// </summary>
					public class DeviceNameArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed AES67DeviceName { get; private set; }
						public DeviceNameArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							AES67DeviceName = AddField(64, MemoryAreaDetailed.Types.Text);
						}
					}

					/// <summary>
					/// 1 + 32 + 64 = 97 bytes: the RX channel number byte, then two texts.
					/// </summary>
					public class TappingArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed RxChannelNumber { get; private set; }
						public MemoryAreaDetailed TxChannelNameString { get; private set; }
						public MemoryAreaDetailed TxDeviceNameString { get; private set; }
						public TappingArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Channel number at +0, channel-name text at +1, device-name text at
							// +33.
							RxChannelNumber = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							TxChannelNameString = AddField(32, MemoryAreaDetailed.Types.Text);
							TxDeviceNameString = AddField(64, MemoryAreaDetailed.Types.Text);
						}
					}

					/// <summary>
					/// One-byte reboot register.
					/// </summary>
					public class RebootArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed Reboot { get; private set; }
						public RebootArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							Reboot = AddField(1, MemoryAreaDetailed.Types.WideBytes);
						}
					}

					/// <summary>
					/// Four raw bytes.
					/// </summary>
					public class LatencyArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed Latency { get; private set; }
						public LatencyArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							Latency = AddField(4, MemoryAreaDetailed.Types.Bytes);
						}
					}

					/// <summary>
					/// Packed record: 1 + 1 + 64 + 4 + 2 + 4 + 4 + 1 + 1 = 82 bytes. It mirrors the
					/// RX channel read-back layout, except that it starts with two index bytes
					/// instead of the two name texts.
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
						public RawTappingArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// RX channel number at +0, TX flow channel index at +1.
							RxChannelNumber = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							TxFlowChannelIndex = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							// The 64-byte name from +2 to +66.
							TxFlowNameString = AddField(64, MemoryAreaDetailed.Types.Text);
							// Address at +66, port at +70 as a 2-byte Integer.
							IPAddress = AddField(4, MemoryAreaDetailed.Types.Byte4);
							IPPort = AddField(2, MemoryAreaDetailed.Types.Integer);
							// Sample rate at +72 and clock offset at +76. Two single bytes follow
							// at +80 and +81.
							SampleRate = AddField(4, MemoryAreaDetailed.Types.Bytes);
							MediaClockOffset = AddField(4, MemoryAreaDetailed.Types.Bytes);
							TxFlowChannelsNumber = AddField(1, MemoryAreaDetailed.Types.WideBytes);
							Encoding = AddField(1, MemoryAreaDetailed.Types.WideBytes);
						}
					}

					/// <summary>
					/// One byte.
					/// </summary>
					public class PtpDomainArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed PtpDomain { get; private set; }
						public PtpDomainArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							PtpDomain = AddField(1, MemoryAreaDetailed.Types.WideBytes);
						}
					}

					/// <summary>
					/// One byte.
					/// </summary>
					public class PtpPriority1Area : MemoryAreaDetailed
					{
						public MemoryAreaDetailed Priority1 { get; private set; }
						public PtpPriority1Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							Priority1 = AddField(1, MemoryAreaDetailed.Types.WideBytes);
						}
					}

					/// <summary>
					/// One byte.
					/// </summary>
					public class PtpPriority2Area : MemoryAreaDetailed
					{
						public MemoryAreaDetailed Priority2 { get; private set; }
						public PtpPriority2Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							Priority2 = AddField(1, MemoryAreaDetailed.Types.WideBytes);
						}
					}
				}

				/// <summary>
				/// Four routing slots of 0x100 bytes each. Only the first 6 bytes of each slot are
				/// mapped.
				/// </summary>
				public class AES67RoutingArea : MemoryAreaDetailed
				{
					public AES67Channel_Area AES67Channel1 { get; private set; }
					public AES67Channel_Area AES67Channel2 { get; private set; }
					public AES67Channel_Area AES67Channel3 { get; private set; }
					public AES67Channel_Area AES67Channel4 { get; private set; }
					public AES67RoutingArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// The slots follow every 0x100 bytes with no AddSpace, and each one maps 6
						// bytes at its start.
						AES67Channel1 = AddField(new AES67Channel_Area(this, CalculateChildAddress(0x00530000), CalculateChildAddress(0x00530100), 0));
						AES67Channel2 = AddField(new AES67Channel_Area(this, CalculateChildAddress(0x00530100), CalculateChildAddress(0x00530200), 1));
						AES67Channel3 = AddField(new AES67Channel_Area(this, CalculateChildAddress(0x00530200), CalculateChildAddress(0x00530300), 2));
						AES67Channel4 = AddField(new AES67Channel_Area(this, CalculateChildAddress(0x00530300), CalculateChildAddress(0x00530400), 3));
					}

					/// <summary>
					/// A 4-byte float gain followed by two single bytes. The slot index 0..3
					/// becomes the number in the danterouting keys.
					/// </summary>
					public class AES67Channel_Area : MemoryAreaDetailed
					{
						public MemoryAreaDetailed OutAES67RouteGain { get; private set; }
						public MemoryAreaDetailed OutAES67RouteDspTapType { get; private set; }
						public MemoryAreaDetailed OutAES67RouteChannel { get; private set; }
						public AES67Channel_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// For slot 2 this key is flexa.inputsource.danterouting.2.gain. The
							// key reads this area's own BlockIndex with no Parent hop.
							OutAES67RouteGain = AddField(4, MemoryAreaDetailed.Types.FloatingPoint, $"flexa.inputsource.danterouting.{BlockIndex}.gain");
							// The tap-type byte sits at +4, straight after the 4-byte gain.
							OutAES67RouteDspTapType = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.danterouting.{BlockIndex}.dsptap");
							// The channel byte at +5 is the last of the 6 mapped bytes.
							OutAES67RouteChannel = AddField(1, MemoryAreaDetailed.Types.WideBytes, $"flexa.inputsource.danterouting.{BlockIndex}.channel");
						}
					}
				}
			}

        /// <summary>
        /// 128 bytes of project text, filling the whole 0x600000..0x600080 span.
        /// </summary>
        public class ProjectInfoAreaArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed ProjectInfo { get; private set; }
				public ProjectInfoAreaArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// One 128-byte text with no key. It fills the whole area.
					ProjectInfo = AddField(128, MemoryAreaDetailed.Types.Text);
				}
			}

        /// <summary>
        /// The first 20 bytes are left unmapped. Client spare data starts at 0x610014, and a hidden
        /// 4-byte word takes the last bytes, up to 0x61029C.
        /// </summary>
        public class ClientAreaArea : MemoryAreaDetailed
        {
            public ClientSpareArea ClientSpare { get; private set; }
            public HiddenClientSpareArea HiddenClientSpare { get; private set; }
				public ClientAreaArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// These 20 bytes, 0x610000..0x610013, come before any field, so ClientSpare
					// starts at 0x610014.
					AddSpace(20); // 00610000-00610013
					// Bytes 0x610014..0x610298, 644 bytes: 448 for locking plus 196 for the
					// description.
					ClientSpare = AddField(new ClientSpareArea(this, CalculateChildAddress(0x00610014), CalculateChildAddress(0x00610298)));
					// The last 4 bytes, ending at 0x61029C, the ClientArea end given by the root.
					HiddenClientSpare = AddField(new HiddenClientSpareArea(this, CalculateChildAddress(0x00610298), CalculateChildAddress(0x0061029C)));
				}

				/// <summary>
				/// Locking records take 0x610014..0x6101D4 and a 196-byte description takes the
				/// rest, up to 0x610298.
				/// </summary>
				public class ClientSpareArea : MemoryAreaDetailed
				{
					/// <summary>
					/// Bytes 0x610014..0x6101D4.
					/// </summary>
					public LockingArea Locking { get; private set; }
					/// <summary>
					/// Bytes 0x6101D4..0x610298.
					/// </summary>
					public EmptyClientSpareArea EmptyClientSpare { get; private set; }
					public ClientSpareArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// All fourteen locking records share the single CRC key crc.flexa.locking,
						// unlike the per-block CRC keys used elsewhere.
						Locking = AddField(new LockingArea(this, CalculateChildAddress(0x00610014), CalculateChildAddress(0x006101D4)), "crc.flexa.locking");
						// The description starts where the last locking record ends, with no
						// padding between them.
						EmptyClientSpare = AddField(new EmptyClientSpareArea(this, CalculateChildAddress(0x006101D4), CalculateChildAddress(0x00610298)));
					}

					/// <summary>
					/// Fourteen 32-byte records, each a 4-byte mode followed by 28 bytes of
					/// password text. 14 × 32 = 448 = 0x1C0, and 0x610014 + 0x1C0 = 0x6101D4.
					/// </summary>
					public class LockingArea : MemoryAreaDetailed
					{
						public Way_EqArea Way1Eq { get; private set; }
						public Way_EqArea Way2Eq { get; private set; }
						public Speaker_EqArea Speaker1Eq { get; private set; }
						public Speaker_EqArea Speaker2Eq { get; private set; }
						public Way_DampingArea Way1Damping { get; private set; }
						public Way_DampingArea Way2Damping { get; private set; }
						public Way_RMSLimiterArea Way1RMSLimiter { get; private set; }
						public Way_RMSLimiterArea Way2RMSLimiter { get; private set; }
						public Way_PeakLimiterArea Way1PeakLimiter { get; private set; }
						public Way_PeakLimiterArea Way2PeakLimiter { get; private set; }
						public Way_ClipLimiterArea Way1ClipLimiter { get; private set; }
						public Way_ClipLimiterArea Way2ClipLimiter { get; private set; }
						public Way_DynamicEQArea Way1DynamicEQ { get; private set; }
						public Way_DynamicEQArea Way2DynamicEQ { get; private set; }
						public LockingArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Records come in pairs per protected feature. The index 0 or 1 passed
							// here becomes the way or line number in each record's LockingId.
							Way1Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x00610014), CalculateChildAddress(0x00610034), 0));
							Way2Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x00610034), CalculateChildAddress(0x00610054), 1));
							// The speaker EQ records also pass 0 and 1, which their LockingId uses
							// as a line number.
							Speaker1Eq = AddField(new Speaker_EqArea(this, CalculateChildAddress(0x00610054), CalculateChildAddress(0x00610074), 0));
							Speaker2Eq = AddField(new Speaker_EqArea(this, CalculateChildAddress(0x00610074), CalculateChildAddress(0x00610094), 1));
							Way1Damping = AddField(new Way_DampingArea(this, CalculateChildAddress(0x00610094), CalculateChildAddress(0x006100B4), 0));
							Way2Damping = AddField(new Way_DampingArea(this, CalculateChildAddress(0x006100B4), CalculateChildAddress(0x006100D4), 1));
							Way1RMSLimiter = AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006100D4), CalculateChildAddress(0x006100F4), 0));
							Way2RMSLimiter = AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(0x006100F4), CalculateChildAddress(0x00610114), 1));
							Way1PeakLimiter = AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610114), CalculateChildAddress(0x00610134), 0));
							Way2PeakLimiter = AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(0x00610134), CalculateChildAddress(0x00610154), 1));
							Way1ClipLimiter = AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610154), CalculateChildAddress(0x00610174), 0));
							Way2ClipLimiter = AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(0x00610174), CalculateChildAddress(0x00610194), 1));
							Way1DynamicEQ = AddField(new Way_DynamicEQArea(this, CalculateChildAddress(0x00610194), CalculateChildAddress(0x006101B4), 0));
							// The last record ends at 0x6101D4, the end ClientSpareArea passes for
							// the locking block.
							Way2DynamicEQ = AddField(new Way_DynamicEQArea(this, CalculateChildAddress(0x006101B4), CalculateChildAddress(0x006101D4), 1));
						}

						/// <summary>
						/// Shared 32-byte layout for every locked feature. Subclasses add nothing
						/// to memory; they differ only in the LockingId they report.
						/// </summary>
						public abstract class BaseLockingArea : MemoryAreaDetailed
						{
							/// <summary>
							/// The mode, 4 raw bytes at +0.
							/// </summary>
							public MemoryAreaDetailed Mode { get; private set; }
							/// <summary>
							/// The password text, 28 bytes at +4.
							/// </summary>
							public MemoryAreaDetailed Password { get; private set; }
							/// <summary>
							/// The class is abstract, so records are built through the concrete
							/// subclasses below, each of which supplies its own LockingId.
							/// </summary>
							protected BaseLockingArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// The mode carries no key string.
								Mode = AddField(4, MemoryAreaDetailed.Types.Bytes);
								// 28 bytes so that the mode and password together fill 32 bytes.
								// Changing this length moves every following locking record.
								Password = AddField(28, MemoryAreaDetailed.Types.Text);
							}

							/// <summary>
							/// Identifies which processing feature this record protects, built from
							/// the record's BlockIndex.
							/// </summary>
							public abstract string LockingId { get; }
						}

						/// <summary>
						/// Way EQ lock. For index 1 its LockingId reads flexa.ways.1.eq.
						/// </summary>
						public class Way_EqArea : BaseLockingArea
						{
							/// <summary>
							/// Adds nothing to the 32-byte base layout.
							/// </summary>
							public Way_EqArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// The string is built from BlockIndex on every read. No value
									// is stored.
									return $"flexa.ways.{BlockIndex}.eq";
								}
							}
						}

						/// <summary>
						/// Speaker EQ lock. For index 0 its LockingId reads
						/// flexa.preoutputprocess.lines.0.eq.
						/// </summary>
						public class Speaker_EqArea : BaseLockingArea
						{
							public Speaker_EqArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// The only id under preoutputprocess.lines rather than ways.
									return $"flexa.preoutputprocess.lines.{BlockIndex}.eq";
								}
							}
						}

						/// <summary>
						/// Damping-control lock. For index 0 its LockingId reads
						/// flexa.ways.0.dampingcontrol.
						/// </summary>
						public class Way_DampingArea : BaseLockingArea
						{
							public Way_DampingArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// Built from BlockIndex on every read.
									return $"flexa.ways.{BlockIndex}.dampingcontrol";
								}
							}
						}

						/// <summary>
						/// RMS limiter lock. For index 1 its LockingId reads
						/// flexa.ways.1.voltagelimiter.
						/// </summary>
						public class Way_RMSLimiterArea : BaseLockingArea
						{
							public Way_RMSLimiterArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// Uses the voltagelimiter segment, the same one the RMS
									// limiter fields are keyed with.
									return $"flexa.ways.{BlockIndex}.voltagelimiter";
								}
							}
						}

						/// <summary>
						/// Peak limiter lock. It uses the peaklimiter segment, the same one the
						/// peak limiter fields in Ways are keyed with.
						/// </summary>
						public class Way_PeakLimiterArea : BaseLockingArea
						{
							public Way_PeakLimiterArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// For index 0 this returns flexa.ways.0.peaklimiter.
									return $"flexa.ways.{BlockIndex}.peaklimiter";
								}
							}
						}

						/// <summary>
						/// Clip limiter lock. It uses the cliplimiter segment, the same one the
						/// clip limiter fields are keyed with.
						/// </summary>
						public class Way_ClipLimiterArea : BaseLockingArea
						{
							public Way_ClipLimiterArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// For index 1 this returns flexa.ways.1.cliplimiter.
									return $"flexa.ways.{BlockIndex}.cliplimiter";
								}
							}
						}

						/// <summary>
						/// Dynamic-EQ lock. Its segment is dynamiceq, the prefix under which the
						/// dynamic-EQ band keys sit.
						/// </summary>
						public class Way_DynamicEQArea : BaseLockingArea
						{
							public Way_DynamicEQArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
							 : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}

							public override string LockingId
							{
								get
								{
									// For index 0 this returns flexa.ways.0.dynamiceq.
									return $"flexa.ways.{BlockIndex}.dynamiceq";
								}
							}
						}
					}

					/// <summary>
					/// 196 bytes = 0xC4, exactly the space from 0x6101D4 to 0x610298. Despite the
					/// name, it is keyed as the general description.
					/// </summary>
					public class EmptyClientSpareArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed EmptyClientSpare { get; private set; }
						public EmptyClientSpareArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// One 196-byte text keyed flexa.general.description.
							EmptyClientSpare = AddField(196, MemoryAreaDetailed.Types.Text, "flexa.general.description");
						}
					}
				}

				/// <summary>
				/// A 4-byte raw word with no key, at 0x610298..0x61029C.
				/// </summary>
				public class HiddenClientSpareArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed HiddenClientSpare { get; private set; }
					public HiddenClientSpareArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// A raw 4-byte value, the last bytes of the client area.
						HiddenClientSpare = AddField(4, MemoryAreaDetailed.Types.Bytes);
					}
				}
			}

        /// <summary>
        /// A single 4-byte raw alarm word. Individual bits are not mapped here.
        /// </summary>
        public class MachineAlarmsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed MachineAlarmsFlags { get; private set; }
				public MachineAlarmsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// A raw 4-byte word filling the whole 0x1000000..0x1000004 area.
					MachineAlarmsFlags = AddField(4, MemoryAreaDetailed.Types.Bytes);
				}
			}

        /// <summary>
        /// A 1-byte button status followed by eleven 4-byte floats: 1 + 44 = 45 = 0x2D bytes.
        /// Because of the leading byte, every float starts at an odd offset.
        /// </summary>
        public class ReadingsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed PushButtonStatus { get; private set; }
            public MemoryAreaDetailed Mic1Peak { get; private set; }
            public MemoryAreaDetailed Mic1Rms { get; private set; }
            public MemoryAreaDetailed Mic2Peak { get; private set; }
            public MemoryAreaDetailed Mic2Rms { get; private set; }
            public MemoryAreaDetailed PVDD { get; private set; }
            public MemoryAreaDetailed Vbatt { get; private set; }
            public MemoryAreaDetailed NTCTemp { get; private set; }
            public MemoryAreaDetailed TASTemp { get; private set; }
            public MemoryAreaDetailed CPUTemp { get; private set; }
            public MemoryAreaDetailed CombinedTemp { get; private set; }
            public MemoryAreaDetailed TempPercent { get; private set; }
				public ReadingsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Button status at +0, one WideBytes byte.
					PushButtonStatus = AddField(1, MemoryAreaDetailed.Types.WideBytes);
					// Microphone readings: Mic1 peak at +1, Mic1 RMS at +5, Mic2 peak at +9, Mic2
					// RMS at +13.
					Mic1Peak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					Mic1Rms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					Mic2Peak = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					Mic2Rms = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					// Supply readings at +17 and +21.
					PVDD = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					Vbatt = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					// Temperature floats at +25, +29 and +33, with the combined value at +37.
					NTCTemp = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					TASTemp = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					CPUTemp = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					CombinedTemp = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
					// TempPercent at +41, ending at +45, the 0x2D size the root allows.
					TempPercent = AddField(4, MemoryAreaDetailed.Types.FloatingPoint);
				}
			}

        /// <summary>
        /// Command registers: reboot (4 bytes) and default (1 byte), 3 padding bytes, the LED byte
        /// at +8, 3 padding bytes, then a 4-byte microphone word at +0x0C and a blink byte at
        /// +0x10, 0x11 bytes in total.
        /// </summary>
        public class CommandsArea : MemoryAreaDetailed
        {
            public MemoryAreaDetailed SystemReboot { get; private set; }
            public MemoryAreaDetailed SystemDefault { get; private set; }
            public LEDsArea LEDs { get; private set; }
            public MemoryAreaDetailed MicrophoneActivation { get; private set; }
            public MemoryAreaDetailed Blink { get; private set; }
				public CommandsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// Reboot, 4 raw bytes at 0x4000000.
					SystemReboot = AddField(4, MemoryAreaDetailed.Types.Bytes);
					// Default, one byte at 0x4000004.
					SystemDefault = AddField(1, MemoryAreaDetailed.Types.WideBytes);
					// 4 + 1 = 5 bytes used, so 3 bytes of padding bring the LED area to 0x4000008.
					AddSpace(3); // 04000005-04000007
					// The one-byte LED area at 0x4000008.
					LEDs = AddField(new LEDsArea(this, CalculateChildAddress(0x04000008), CalculateChildAddress(0x04000009)));
					// The LED byte ends at 0x4000009, and 3 bytes of padding reach 0x400000C for
					// MicrophoneActivation.
					AddSpace(3); // 04000009-0400000B
					// Four raw bytes at 0x400000C.
					MicrophoneActivation = AddField(4, MemoryAreaDetailed.Types.Bytes);
					// Blink, one byte at 0x4000010, ending at 0x4000011, the CommandsArea end.
					Blink = AddField(1, MemoryAreaDetailed.Types.WideBytes);
				}

				/// <summary>
				/// One status byte, filling the 1-byte span 0x4000008..0x4000009.
				/// </summary>
				public class LEDsArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed StatusLED { get; private set; }
					public LEDsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// One WideBytes byte, the whole LED area.
						StatusLED = AddField(1, MemoryAreaDetailed.Types.WideBytes);
					}
				}
			}
		}
	}
