/*
 * Builds the diagnostic part of the way memory map as a tree of address ranges. DiagnosticArea's
 * constructor creates four child areas over back-to-back ranges from 0x7890 to 0x7940. The
 * pilot-tone generator child then splits its own 0x7890–0x78B4 range into enable, frequency and
 * amplitude sub-areas. Each child is registered through AddField and the returned object is kept
 * in a property with a private setter, so outside code can read the tree but cannot swap its
 * children. Children are built inside their parent's constructor, and every child here is given
 * index 0.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public partial class DiagnosticArea : MemoryAreaDetailed
            {
                public DiagnosticPilotToneGeneratorArea DiagnosticPilotToneGenerator { get; private set; }
                public DiagnosticPilotToneArea DiagnosticPilotTone { get; private set; }
                public DiagnosticLoadMonitorArea DiagnosticLoadMonitor { get; private set; }
                public DiagnosticLoadDetectArea DiagnosticLoadDetect { get; private set; }

                public DiagnosticArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Each range ends where the next begins, so the four children cover
                    // 0x7890–0x7940 with no gaps: 0x24 bytes for the generator, 0x34 for the pilot
                    // tone, 0x34 for the load monitor and 0x24 for load detect.
                    DiagnosticPilotToneGenerator = AddField(new DiagnosticPilotToneGeneratorArea(this, CalculateChildAddress(0x7890), CalculateChildAddress(0x78B4), 0));
                    DiagnosticPilotTone = AddField(new DiagnosticPilotToneArea(this, CalculateChildAddress(0x78B4), CalculateChildAddress(0x78E8), 0));
                    DiagnosticLoadMonitor = AddField(new DiagnosticLoadMonitorArea(this, CalculateChildAddress(0x78E8), CalculateChildAddress(0x791C), 0));
                    DiagnosticLoadDetect = AddField(new DiagnosticLoadDetectArea(this, CalculateChildAddress(0x791C), CalculateChildAddress(0x7940), 0));
                }
                public partial class DiagnosticPilotToneGeneratorArea : MemoryAreaDetailed
                {
                    public WayPilotToneGeneratorEnableArea WayPilotToneGeneratorEnable { get; private set; }
                    public WayPilotToneGeneratorFrequencyArea WayPilotToneGeneratorFrequency { get; private set; }
                    public WayPilotToneGeneratorAmplitudeArea WayPilotToneGeneratorAmplitude { get; private set; }

                    public DiagnosticPilotToneGeneratorArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The sub-ranges reuse the numbers of this area's own bounds, 0x7890 to
                        // 0x78B4. Enable takes 4 bytes, then frequency and amplitude take 0x10
                        // each, which adds up to the 0x24 the parent assigned.
                        WayPilotToneGeneratorEnable = AddField(new WayPilotToneGeneratorEnableArea(this, CalculateChildAddress(0x7890), CalculateChildAddress(0x7894), 0));
                        WayPilotToneGeneratorFrequency = AddField(new WayPilotToneGeneratorFrequencyArea(this, CalculateChildAddress(0x7894), CalculateChildAddress(0x78A4), 0));
                        WayPilotToneGeneratorAmplitude = AddField(new WayPilotToneGeneratorAmplitudeArea(this, CalculateChildAddress(0x78A4), CalculateChildAddress(0x78B4), 0));
                    }
                    public partial class WayPilotToneGeneratorEnableArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Way1PilotToneGeneratorEnable { get; private set; }
                        public MemoryAreaDetailed Way2PilotToneGeneratorEnable { get; private set; }
                        public MemoryAreaDetailed Way3PilotToneGeneratorEnable { get; private set; }
                        public MemoryAreaDetailed Way4PilotToneGeneratorEnable { get; private set; }
                    }
                }
            }
        }
    }
}
