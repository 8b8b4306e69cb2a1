/*
 * Describes a device's per-way diagnostic settings as a tree of nested memory areas: pilot tone
 * generator, pilot tone, load monitor and load detect blocks, an auto-setup gain block and a Vrms
 * load monitor sensibility block. A parent constructor hands each child area a start and end
 * address built with CalculateChildAddress. The child's constructor then registers its values with
 * AddField and keeps the returned handles in properties that outside code can read but not
 * replace. In the ranges built here, the sizes of a block's four per-way values add up exactly to
 * its span; for example, four 4-byte values fill 0x78b8 to 0x78c8. The ranges run back to back
 * from 0x78b4 to 0x7950, so moving one boundary means moving its neighbour too.
 */
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public partial class DiagnosticArea : MemoryAreaDetailed
            {
 
                public partial class DiagnosticPilotToneGeneratorArea : MemoryAreaDetailed
                {   
                    public partial class WayPilotToneGeneratorEnableArea : MemoryAreaDetailed
                    {
                        /// <summary>
                        /// Registers one single-byte UI1 enable value for each way, way 1 through
                        /// way 4, so the four values take four bytes in total. The parent, the two
                        /// addresses and the optional index, blockIndex and minFwVersion arguments
                        /// are passed to the base class unchanged.
                        /// </summary>
                        public WayPilotToneGeneratorEnableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Property numbers are one-based while the key strings are zero-based:
                            // Way1 goes with "flexa.ways.0...." and Way4 with "flexa.ways.3....".
                            // When a way is added or a line is moved, the property, the key and
                            // the position in the call order all have to change together.
                            Way1PilotToneGeneratorEnable = AddField(1, Types.UI1, "flexa.ways.0.pilottonegenerator.enable");
                            Way2PilotToneGeneratorEnable = AddField(1, Types.UI1, "flexa.ways.1.pilottonegenerator.enable");
                            Way3PilotToneGeneratorEnable = AddField(1, Types.UI1, "flexa.ways.2.pilottonegenerator.enable");
                            Way4PilotToneGeneratorEnable = AddField(1, Types.UI1, "flexa.ways.3.pilottonegenerator.enable");
                        }
                    }
                    
                    /// <summary>
                    /// Groups the four per-way pilot tone generator frequency values, each a
                    /// four-byte UI4, sixteen bytes in all.
                    /// </summary>
                    public class WayPilotToneGeneratorFrequencyArea : MemoryAreaDetailed
                    {
                        /// <summary>
                        /// Holds the handle that AddField returned for way 1's frequency value. The
                        /// setter is private, so callers read the handle but cannot swap it for
                        /// another area.
                        /// </summary>
                        public MemoryAreaDetailed Way1PilotToneGeneratorFrequency { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneGeneratorFrequency { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneGeneratorFrequency { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneGeneratorFrequency { get; private set; }

                        /// <summary>
                        /// Registers the four frequency values in way order, 1 to 4. The calls run
                        /// in the same order as the keys' way index, 0 to 3, so the registration
                        /// order matches the numbering of the keys.
                        /// </summary>
                        public WayPilotToneGeneratorFrequencyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            Way1PilotToneGeneratorFrequency = AddField(4, Types.UI4, "flexa.ways.0.pilottonegenerator.frequency");
                            Way2PilotToneGeneratorFrequency = AddField(4, Types.UI4, "flexa.ways.1.pilottonegenerator.frequency");
                            Way3PilotToneGeneratorFrequency = AddField(4, Types.UI4, "flexa.ways.2.pilottonegenerator.frequency");
                            Way4PilotToneGeneratorFrequency = AddField(4, Types.UI4, "flexa.ways.3.pilottonegenerator.frequency");
                        }
                    }

                    /// <summary>
                    /// Groups the four per-way pilot tone generator amplitude values. It has the
                    /// same layout as the frequency area: four UI4 values of four bytes, sixteen
                    /// bytes in all.
                    /// </summary>
                    public class WayPilotToneGeneratorAmplitudeArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Way1PilotToneGeneratorAmplitude { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneGeneratorAmplitude { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneGeneratorAmplitude { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneGeneratorAmplitude { get; private set; }

                        /// <summary>
                        /// Registers the amplitude values for ways 1 to 4, in that order, under
                        /// keys indexed 0 to 3. The arguments go straight to the base class, as in
                        /// the frequency area.
                        /// </summary>
                        public WayPilotToneGeneratorAmplitudeArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            Way1PilotToneGeneratorAmplitude = AddField(4, Types.UI4, "flexa.ways.0.pilottonegenerator.amplitude");
                            Way2PilotToneGeneratorAmplitude = AddField(4, Types.UI4, "flexa.ways.1.pilottonegenerator.amplitude");
                            Way3PilotToneGeneratorAmplitude = AddField(4, Types.UI4, "flexa.ways.2.pilottonegenerator.amplitude");
                            Way4PilotToneGeneratorAmplitude = AddField(4, Types.UI4, "flexa.ways.3.pilottonegenerator.amplitude");
                        }
                    }
                }

                /// <summary>
                /// Parent of four per-way pilot tone sub-blocks: enable, frequency, Lowth and
                /// Highth. Its constructor places them back to back from 0x78b4 to 0x78e8, which is
                /// 0x34, or 52 bytes: 4 + 16 + 16 + 16.
                /// </summary>
                public class DiagnosticPilotToneArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Typed handles to the four sub-blocks. They give callers direct access to
                    /// nested values, for example WayPilotToneFrequency.Way2PilotToneFrequency.
                    /// </summary>
                    public WayPilotToneEnableArea WayPilotToneEnable { get; private set; }
                    public WayPilotToneFrequencyArea WayPilotToneFrequency { get; private set; }
                    public WayPilotToneLowthArea WayPilotToneLowth { get; private set; }
                    public WayPilotToneHighthArea WayPilotToneHighth { get; private set; }

                    /// <summary>
                    /// Builds the children in rising address order, and each child's end offset is
                    /// the next child's start offset. The offsets are fixed constants handed to
                    /// CalculateChildAddress; this constructor reads its own startAddress and
                    /// endAddress only to pass them to the base.
                    /// </summary>
                    public DiagnosticPilotToneArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The enable block runs from 0x78b4 to 0x78b8, which is 4 bytes: one byte
                        // for each of the four UI1 enable values.
                        WayPilotToneEnable = AddField(new WayPilotToneEnableArea(this, CalculateChildAddress(0x78b4), CalculateChildAddress(0x78b8)));
                        // The frequency block runs from 0x78b8 to 0x78c8, which is 16 bytes: four
                        // UI4 values of 4 bytes each.
                        WayPilotToneFrequency = AddField(new WayPilotToneFrequencyArea(this, CalculateChildAddress(0x78b8), CalculateChildAddress(0x78c8)));
                        // The Lowth block takes the next 16 bytes, 0x78c8 to 0x78d8, for four UI4
                        // values.
                        WayPilotToneLowth = AddField(new WayPilotToneLowthArea(this, CalculateChildAddress(0x78c8), CalculateChildAddress(0x78d8)));
                        // The Highth block ends at 0x78e8, the same offset where the load monitor
                        // block begins. Making this block larger would make the two ranges
                        // overlap.
                        WayPilotToneHighth = AddField(new WayPilotToneHighthArea(this, CalculateChildAddress(0x78d8), CalculateChildAddress(0x78e8)));
                    }
                    /// <summary>
                    /// Four one-byte UI1 enable values for pilot tone, one per way. They fill the
                    /// 4-byte range 0x78b4 to 0x78b8.
                    /// </summary>
                    public class WayPilotToneEnableArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Way1PilotToneEnable { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneEnable { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneEnable { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneEnable { get; private set; }

                        /// <summary>
                        /// Registers the enable values for ways 1 to 4 in order, each with a key
                        /// whose way index is one lower than the property number.
                        /// </summary>
                        public WayPilotToneEnableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            Way1PilotToneEnable = AddField(1, Types.UI1, "flexa.ways.0.pilottone.enable");
                            Way2PilotToneEnable = AddField(1, Types.UI1, "flexa.ways.1.pilottone.enable");
                            Way3PilotToneEnable = AddField(1, Types.UI1, "flexa.ways.2.pilottone.enable");
                            Way4PilotToneEnable = AddField(1, Types.UI1, "flexa.ways.3.pilottone.enable");
                        }
                    }

                    /// <summary>
                    /// Four UI4 pilot tone frequency values, one per way, in the 16 bytes from
                    /// 0x78b8 to 0x78c8.
                    /// </summary>
                    public class WayPilotToneFrequencyArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Way1PilotToneFrequency { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneFrequency { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneFrequency { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneFrequency { get; private set; }

                        /// <summary>
                        /// Registers the frequency values for ways 1 to 4 in order, with 4 bytes
                        /// each, under keys "flexa.ways.0" through "flexa.ways.3".
                        /// </summary>
                        public WayPilotToneFrequencyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                Way1PilotToneFrequency = AddField(4, Types.UI4, "flexa.ways.0.pilottone.frequency");
                                Way2PilotToneFrequency = AddField(4, Types.UI4, "flexa.ways.1.pilottone.frequency");
                                Way3PilotToneFrequency = AddField(4, Types.UI4, "flexa.ways.2.pilottone.frequency");
                                Way4PilotToneFrequency = AddField(4, Types.UI4, "flexa.ways.3.pilottone.frequency");
                            }
                    }

                    /// <summary>
                    /// Four UI4 pilot tone Lowth values, one per way, in the 16 bytes from 0x78c8
                    /// to 0x78d8.
                    /// </summary>
                    public class WayPilotToneLowthArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Way1PilotToneLowth { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneLowth { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneLowth { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneLowth { get; private set; }

                        /// <summary>
                        /// Registers the Lowth values for ways 1 to 4 in order. Each uses 4 bytes,
                        /// so together they fill the 16-byte range.
                        /// </summary>
                        public WayPilotToneLowthArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                Way1PilotToneLowth = AddField(4, Types.UI4, "flexa.ways.0.pilottone.lowth");
                                Way2PilotToneLowth = AddField(4, Types.UI4, "flexa.ways.1.pilottone.lowth");
                                Way3PilotToneLowth = AddField(4, Types.UI4, "flexa.ways.2.pilottone.lowth");
                                Way4PilotToneLowth = AddField(4, Types.UI4, "flexa.ways.3.pilottone.lowth");
                            }
                    }

                    /// <summary>
                    /// Four UI4 pilot tone Highth values, one per way, in the 16 bytes from 0x78d8
                    /// to 0x78e8.
                    /// </summary>
                    public class WayPilotToneHighthArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Way1PilotToneHighth { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneHighth { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneHighth { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneHighth { get; private set; }

                        /// <summary>
                        /// Registers the Highth values for ways 1 to 4 in order. The keys follow
                        /// the same zero-based way index as the other pilot tone blocks.
                        /// </summary>
                        public WayPilotToneHighthArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                Way1PilotToneHighth = AddField(4, Types.UI4, "flexa.ways.0.pilottone.highth");
                                Way2PilotToneHighth = AddField(4, Types.UI4, "flexa.ways.1.pilottone.highth");
                                Way3PilotToneHighth = AddField(4, Types.UI4, "flexa.ways.2.pilottone.highth");
                                Way4PilotToneHighth = AddField(4, Types.UI4, "flexa.ways.3.pilottone.highth");
                            }
                    }
                }

                /// <summary>
                /// Has the same shape as the pilot tone block and sits directly after it. Its
                /// enable, frequency, Lowth and Highth sub-blocks run from 0x78e8 to 0x791c, 0x34
                /// or 52 bytes.
                /// </summary>
                public class DiagnosticLoadMonitorArea : MemoryAreaDetailed
                {
                    public WayLoadMonitorEnableArea WayLoadMonitorEnable { get; private set; }
                    public WayLoadMonitorFrequencyArea WayLoadMonitorFrequency { get; private set; }
                    public WayLoadMonitorLowthArea WayLoadMonitorLowth { get; private set; }
                    public WayLoadMonitorHighthArea WayLoadMonitorHighth { get; private set; }

                    /// <summary>
                    /// Builds the four children in rising address order, with each end offset
                    /// reused as the next start offset, just as DiagnosticPilotToneArea does.
                    /// </summary>
                    public DiagnosticLoadMonitorArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The enable block runs from 0x78e8 to 0x78ec, four bytes for four UI1
                        // values. The frequency block then takes 0x78ec to 0x78fc.
                        WayLoadMonitorEnable = AddField(new WayLoadMonitorEnableArea(this, CalculateChildAddress(0x78e8), CalculateChildAddress(0x78ec)));
                        WayLoadMonitorFrequency = AddField(new WayLoadMonitorFrequencyArea(this, CalculateChildAddress(0x78ec), CalculateChildAddress(0x78fc)));
                        WayLoadMonitorLowth = AddField(new WayLoadMonitorLowthArea(this, CalculateChildAddress(0x78fc), CalculateChildAddress(0x790c)));
                        // The Highth block runs from 0x790c to 0x791c. Its end is the start of the
                        // load detect block, so these two ranges must stay aligned.
                        WayLoadMonitorHighth = AddField(new WayLoadMonitorHighthArea(this, CalculateChildAddress(0x790c), CalculateChildAddress(0x791c)));
                    }

                    /// <summary>
                    /// Four one-byte load monitor enable values, one per way. The property names
                    /// here put the way number last (WayLoadMonitorEnableWay1), while the pilot
                    /// tone blocks put it first; the keys keep the same pattern in both.
                    /// </summary>
                    public class WayLoadMonitorEnableArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadMonitorEnableWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorEnableWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorEnableWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorEnableWay4 { get; private set; }

                        /// <summary>
                        /// Registers the enable values for ways 1 to 4 in order, one UI1 byte each,
                        /// for 4 bytes in total.
                        /// </summary>
                        public WayLoadMonitorEnableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            WayLoadMonitorEnableWay1 = AddField(1, Types.UI1, "flexa.ways.0.loadmonitor.enable");
                            WayLoadMonitorEnableWay2 = AddField(1, Types.UI1, "flexa.ways.1.loadmonitor.enable");
                            WayLoadMonitorEnableWay3 = AddField(1, Types.UI1, "flexa.ways.2.loadmonitor.enable");
                            WayLoadMonitorEnableWay4 = AddField(1, Types.UI1, "flexa.ways.3.loadmonitor.enable");
                        }
                    }

                    /// <summary>
                    /// Four UI4 load monitor frequency values, one per way, in the 16 bytes from
                    /// 0x78ec to 0x78fc.
                    /// </summary>
                    public class WayLoadMonitorFrequencyArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadMonitorFrequencyWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorFrequencyWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorFrequencyWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorFrequencyWay4 { get; private set; }

                        /// <summary>
                        /// Registers the frequency values for ways 1 to 4 in order, under keys
                        /// indexed 0 to 3.
                        /// </summary>
                        public WayLoadMonitorFrequencyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            WayLoadMonitorFrequencyWay1 = AddField(4, Types.UI4, "flexa.ways.0.loadmonitor.frequency");
                            WayLoadMonitorFrequencyWay2 = AddField(4, Types.UI4, "flexa.ways.1.loadmonitor.frequency");
                            WayLoadMonitorFrequencyWay3 = AddField(4, Types.UI4, "flexa.ways.2.loadmonitor.frequency");
                            WayLoadMonitorFrequencyWay4 = AddField(4, Types.UI4, "flexa.ways.3.loadmonitor.frequency");
                        }
                    }

                    /// <summary>
                    /// Four UI4 load monitor Lowth values, one per way, in the 16 bytes from 0x78fc
                    /// to 0x790c.
                    /// </summary>
                    public class WayLoadMonitorLowthArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadMonitorLowthWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorLowthWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorLowthWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorLowthWay4 { get; private set; }

                        /// <summary>
                        /// Registers the Lowth values for ways 1 to 4 in order, using 4 bytes each.
                        /// </summary>
                        public WayLoadMonitorLowthArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            WayLoadMonitorLowthWay1 = AddField(4, Types.UI4, "flexa.ways.0.loadmonitor.lowth");
                            WayLoadMonitorLowthWay2 = AddField(4, Types.UI4, "flexa.ways.1.loadmonitor.lowth");
                            WayLoadMonitorLowthWay3 = AddField(4, Types.UI4, "flexa.ways.2.loadmonitor.lowth");
                            WayLoadMonitorLowthWay4 = AddField(4, Types.UI4, "flexa.ways.3.loadmonitor.lowth");
                        }
                    }

                    /// <summary>
                    /// Four UI4 load monitor Highth values, one per way, in the 16 bytes from
                    /// 0x790c to 0x791c.
                    /// </summary>
                    public class WayLoadMonitorHighthArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadMonitorHighthWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorHighthWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorHighthWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadMonitorHighthWay4 { get; private set; }

                        /// <summary>
                        /// Registers the Highth values for ways 1 to 4 in order, using 4 bytes
                        /// each.
                        /// </summary>
                        public WayLoadMonitorHighthArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            WayLoadMonitorHighthWay1 = AddField(4, Types.UI4, "flexa.ways.0.loadmonitor.highth");
                            WayLoadMonitorHighthWay2 = AddField(4, Types.UI4, "flexa.ways.1.loadmonitor.highth");
                            WayLoadMonitorHighthWay3 = AddField(4, Types.UI4, "flexa.ways.2.loadmonitor.highth");
                            WayLoadMonitorHighthWay4 = AddField(4, Types.UI4, "flexa.ways.3.loadmonitor.highth");
                        }
                    }
                }

                /// <summary>
                /// Has three per-way sub-blocks and no frequency block: enable, Lowth and Highth.
                /// They run from 0x791c to 0x7940, which is 0x24 or 36 bytes: 4 + 16 + 16.
                /// </summary>
                public class DiagnosticLoadDetectArea : MemoryAreaDetailed
                {
                    public WayLoadDetectEnableArea WayLoadDetectEnable { get; private set; }
                    public WayLoadDetectLowthArea WayLoadDetectLowth { get; private set; }
                    public WayLoadDetectHighthArea WayLoadDetectHighth { get; private set; }

                    /// <summary>
                    /// Builds the three children in rising address order, and each end offset is
                    /// reused as the next start offset.
                    /// </summary>
                    public DiagnosticLoadDetectArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The enable block runs from 0x791c to 0x7920, four bytes for four UI1
                        // values. It starts where the load monitor Highth block ends.
                        WayLoadDetectEnable = AddField(new WayLoadDetectEnableArea(this, CalculateChildAddress(0x791c), CalculateChildAddress(0x7920)));
                        WayLoadDetectLowth = AddField(new WayLoadDetectLowthArea(this, CalculateChildAddress(0x7920), CalculateChildAddress(0x7930)));
                        // The Highth block ends at 0x7940, the offset where the auto-setup gain
                        // block begins.
                        WayLoadDetectHighth = AddField(new WayLoadDetectHighthArea(this, CalculateChildAddress(0x7930), CalculateChildAddress(0x7940)));
                    }

                    /// <summary>
                    /// Four one-byte load detect enable values, one per way, in the 4-byte range
                    /// from 0x791c to 0x7920.
                    /// </summary>
                    public class WayLoadDetectEnableArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadDetectEnableWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectEnableWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectEnableWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectEnableWay4 { get; private set; }

                        public WayLoadDetectEnableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Way numbers in the property names start at 1, while the way index in
                            // the keys starts at 0.
                            WayLoadDetectEnableWay1 = AddField(1, Types.UI1, "flexa.ways.0.loaddetect.enable");
                            WayLoadDetectEnableWay2 = AddField(1, Types.UI1, "flexa.ways.1.loaddetect.enable");
                            WayLoadDetectEnableWay3 = AddField(1, Types.UI1, "flexa.ways.2.loaddetect.enable");
                            WayLoadDetectEnableWay4 = AddField(1, Types.UI1, "flexa.ways.3.loaddetect.enable");
                        }
                    }

                    /// <summary>
                    /// Four UI4 load detect Lowth values, one per way, in the 16 bytes from 0x7920
                    /// to 0x7930.
                    /// </summary>
                    public class WayLoadDetectLowthArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadDetectLowthWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectLowthWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectLowthWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectLowthWay4 { get; private set; }

                        public WayLoadDetectLowthArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Registers the Lowth values for ways 1 to 4 in order, using 4 bytes
                            // each.
                            WayLoadDetectLowthWay1 = AddField(4, Types.UI4, "flexa.ways.0.loaddetect.lowth");
                            WayLoadDetectLowthWay2 = AddField(4, Types.UI4, "flexa.ways.1.loaddetect.lowth");
                            WayLoadDetectLowthWay3 = AddField(4, Types.UI4, "flexa.ways.2.loaddetect.lowth");
                            WayLoadDetectLowthWay4 = AddField(4, Types.UI4, "flexa.ways.3.loaddetect.lowth");
                        }
                    }

                    /// <summary>
                    /// Four UI4 load detect Highth values, one per way, in the 16 bytes from 0x7930
                    /// to 0x7940.
                    /// </summary>
                    public class WayLoadDetectHighthArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed WayLoadDetectHighthWay1 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectHighthWay2 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectHighthWay3 { get; private set; }
                        public MemoryAreaDetailed WayLoadDetectHighthWay4 { get; private set; }

                        public WayLoadDetectHighthArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Registers the Highth values for ways 1 to 4 in order. This is the
                            // last keyed block in the run that begins at 0x78b4.
                            WayLoadDetectHighthWay1 = AddField(4, Types.UI4, "flexa.ways.0.loaddetect.highth");
                            WayLoadDetectHighthWay2 = AddField(4, Types.UI4, "flexa.ways.1.loaddetect.highth");
                            WayLoadDetectHighthWay3 = AddField(4, Types.UI4, "flexa.ways.2.loaddetect.highth");
                            WayLoadDetectHighthWay4 = AddField(4, Types.UI4, "flexa.ways.3.loaddetect.highth");
                        }
                    }
                }
            }

            /// <summary>
            /// Holds a single gain sub-block, placed right after the load detect block at 0x7940.
            /// </summary>
            public class AutoSetupApplyArea : MemoryAreaDetailed
            {
                public GainArea Gain { get; private set; }

                /// <summary>
                /// Passes its arguments to the base class and then builds its only child at fixed
                /// offsets.
                /// </summary>
                public AutoSetupApplyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // The gain block runs from 0x7940 to 0x7950, which is 16 bytes: one 4-byte UI4
                    // value for each of the four ways.
                    Gain = AddField(new GainArea(this, CalculateChildAddress(0x7940), CalculateChildAddress(0x7950)));
                }

                /// <summary>
                /// Four UI4 auto-setup gain values, one per way. They are reachable only through
                /// the properties below.
                /// </summary>
                public class GainArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed AutoSetupGainWay1 { get; private set; }
                    public MemoryAreaDetailed AutoSetupGainWay2 { get; private set; }
                    public MemoryAreaDetailed AutoSetupGainWay3 { get; private set; }
                    public MemoryAreaDetailed AutoSetupGainWay4 { get; private set; }

                    /// <summary>
                    /// Registers the gain values for ways 1 to 4 in order, using 4 bytes each,
                    /// which fills the 16-byte range given by the parent.
                    /// </summary>
                    public GainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // No key string is passed here, unlike every other AddField call in this
                        // file. Code that works with these values refers to them through these
                        // properties.
                        AutoSetupGainWay1 = AddField(4, Types.UI4);
                        AutoSetupGainWay2 = AddField(4, Types.UI4);
                        AutoSetupGainWay3 = AddField(4, Types.UI4);
                        AutoSetupGainWay4 = AddField(4, Types.UI4);
                    }
                }
            }

            public partial class WayLoadMonitorSensibilitySettingsArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Handle to the single sub-block that holds the per-way Vrms load monitor
                /// sensibility values.
                /// </summary>
                public VrmsLoadMonitorSensibilityArea VrmsLoadMonitorSensibility { get; private set; }

                /// <summary>
                /// Passes its arguments to the base class and then builds its only child at fixed
                /// offsets.
                /// </summary>
                public WayLoadMonitorSensibilitySettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // The child runs from 0x79c0 to 0x79d0, which is 16 bytes. It is not adjacent
                    // to the gain block, which ends at 0x7950, and nothing in this file is mapped
                    // between those two offsets.
                    VrmsLoadMonitorSensibility = AddField(new VrmsLoadMonitorSensibilityArea(this, CalculateChildAddress(0x79c0), CalculateChildAddress(0x79d0)));
                }

                public partial class VrmsLoadMonitorSensibilityArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Four per-way handles, for ways 1 to 4, inside the 16-byte range set by the
                    /// parent.
                    /// </summary>
                    public MemoryAreaDetailed VrmsLoadMonitorSensibilityWay1 { get; private set; }
                    public MemoryAreaDetailed VrmsLoadMonitorSensibilityWay2 { get; private set; }
                    public MemoryAreaDetailed VrmsLoadMonitorSensibilityWay3 { get; private set; }
                    public MemoryAreaDetailed VrmsLoadMonitorSensibilityWay4 { get; private set; }
                }
            }
        }
    }
}
