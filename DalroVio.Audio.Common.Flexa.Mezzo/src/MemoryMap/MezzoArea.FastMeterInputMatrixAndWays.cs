/*
 * Lays out two groups of fast meter readings in device memory as a tree of nested memory areas: an
 * input matrix block and a per-way block. Each parent constructor creates its child areas from
 * absolute start and end addresses passed through CalculateChildAddress, registers each with
 * AddField, and keeps the result in a typed property whose setter is private. Leaf areas then add
 * four 4-byte FLOAT fields, one per channel, which exactly fill their 16-byte range. Child ranges
 * follow each other without overlap: one child's end address is the next child's start address.
 * Resizing any child therefore means moving every address after it.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public new partial class ReadingsArea : MemoryAreaDetailed
        {
            public new partial class FastMetersArea : MemoryAreaDetailed
            {
                public partial class FastMeterInputMatrixArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Builds the two 16-byte children back to back: peak from 47680 to 47696, then
                    /// RMS from 47696 to 47712, 32 bytes in all. The optional index, blockIndex and
                    /// minFwVersion are forwarded to the base unchanged. The children are built
                    /// with only three arguments, so they get the defaults 0, null and null.
                    /// </summary>
                    public FastMeterInputMatrixArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The start and end are written as absolute addresses and passed through
                        // CalculateChildAddress, not given as offsets from this area's start. When
                        // moving the block, change both numbers of each pair together.
                        FastMeterPeakInputMatrix = AddField(new FastMeterPeakInputMatrixArea(this, CalculateChildAddress(47680), CalculateChildAddress(47696)));
                        // Starts at 47696, exactly where the peak child ends, so the two children
                        // are adjacent. An end of 47712 keeps the width at 16 bytes, the size of
                        // the four FLOAT fields this child adds.
                        FastMeterRmsInputMatrix = AddField(new FastMeterRmsInputMatrixArea(this, CalculateChildAddress(47696), CalculateChildAddress(47712)));
                    }

                    /// <summary>
                    /// Leaf area holding four per-channel peak values for the input matrix. Its
                    /// parent hands it a 16-byte range, and the four 4-byte fields fill that range
                    /// with nothing left over.
                    /// </summary>
                    public class FastMeterPeakInputMatrixArea : MemoryAreaDetailed
                    {
                        /// <summary>
                        /// Each of the four properties is assigned once, in the constructor, from
                        /// AddField. The private setter means no code outside this class can
                        /// replace the field object.
                        /// </summary>
                        public MemoryAreaDetailed PeakInputMatrix1 { get; private set; }
                        public MemoryAreaDetailed PeakInputMatrix2 { get; private set; }
                        public MemoryAreaDetailed PeakInputMatrix3 { get; private set; }
                        public MemoryAreaDetailed PeakInputMatrix4 { get; private set; }

                        /// <summary>
                        /// AddField is given only a size and a type, no address. Whatever position
                        /// each field gets can only come from the area itself and the order of
                        /// these calls. Swapping two lines would swap which channel name points at
                        /// which 4 bytes.
                        /// </summary>
                        public FastMeterPeakInputMatrixArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Worked layout, assuming the fields are laid out in call order from
                            // the area start: at 47680, channel 1 would cover 47680 to 47684,
                            // channel 2 47684 to 47688, channel 3 47688 to 47692 and channel 4
                            // 47692 to 47696. Channel 4 ends exactly at the end address the parent
                            // passed.
                            PeakInputMatrix1 = AddField(4, Types.FLOAT);
                            PeakInputMatrix2 = AddField(4, Types.FLOAT);
                            PeakInputMatrix3 = AddField(4, Types.FLOAT);
                            PeakInputMatrix4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Same shape as the peak area: four 4-byte FLOAT fields, one per input matrix
                    /// channel. Here the parent places them in the 16 bytes from 47696 to 47712.
                    /// </summary>
                    public class FastMeterRmsInputMatrixArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed RmsInputMatrix1 { get; private set; }
                        public MemoryAreaDetailed RmsInputMatrix2 { get; private set; }
                        public MemoryAreaDetailed RmsInputMatrix3 { get; private set; }
                        public MemoryAreaDetailed RmsInputMatrix4 { get; private set; }

                        /// <summary>
                        /// The constructor signature matches every other area in this file, so the
                        /// parent can build it with just parent, start and end. Firmware-version
                        /// gating through minFwVersion is left at null by the only construction
                        /// shown here.
                        /// </summary>
                        public FastMeterRmsInputMatrixArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The four RMS fields are added in channel order. Adding a fifth
                            // channel would make 20 bytes, which no longer fits the 16-byte range
                            // the parent gives. The parent's end address and every later address
                            // would then need to move.
                            RmsInputMatrix1 = AddField(4, Types.FLOAT);
                            RmsInputMatrix2 = AddField(4, Types.FLOAT);
                            RmsInputMatrix3 = AddField(4, Types.FLOAT);
                            RmsInputMatrix4 = AddField(4, Types.FLOAT);
                        }
                    }
                }

                public partial class FastMeterWaysArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Typed handles to each per-way child, assigned once by the constructor.
                    /// Callers go through these properties to reach the per-channel fields. The
                    /// property order here follows the address order set up in the constructor.
                    /// </summary>
                    public FastMeterWaysVPeakArea FastMeterWaysVPeak { get; private set; }
                    public FastMeterWaysVRmsArea FastMeterWaysVRms { get; private set; }
                    public FastMeterWaysIPeakArea FastMeterWaysIPeak { get; private set; }
                    public FastMeterWaysIRmsArea FastMeterWaysIRms { get; private set; }
                    /// <summary>
                    /// The five gain reduction properties starting with Soa sit in one unbroken run
                    /// of 16-byte children, from 47888 to 47968.
                    /// </summary>
                    public FastMeterWaysSoaGainReductionThermalLimiterArea FastMeterWaysSoaGainReductionThermalLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionVoltageHfLimiterArea FastMeterWaysSoaGainReductionVoltageHfLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionCurrentLongLimiterArea FastMeterWaysSoaGainReductionCurrentLongLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionCurrentShortLimiterArea FastMeterWaysSoaGainReductionCurrentShortLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionPowerLimiterArea FastMeterWaysSoaGainReductionPowerLimiter { get; private set; }
                    /// <summary>
                    /// The user gain reduction children continue that run directly after the Soa
                    /// ones, from 47968 up to 48032.
                    /// </summary>
                    public FastMeterWaysUserGainReductionVoltageLimiterPeakArea FastMeterWaysUserGainReductionVoltageLimiterPeak { get; private set; }
                    public FastMeterWaysUserGainReductionVoltageLimiterRmsArea FastMeterWaysUserGainReductionVoltageLimiterRms { get; private set; }
                    public FastMeterWaysUserGainReductionClipLimiterArea FastMeterWaysUserGainReductionClipLimiter { get; private set; }
                    public FastMeterWaysUserGainReductionTotalArea FastMeterWaysUserGainReductionTotal { get; private set; }
                    /// <summary>
                    /// Signal presence and signal clipping take only 4 bytes each in the
                    /// constructor, unlike the 16-byte children around them. Their area types are
                    /// built the same way as the other per-way children, from parent, start and
                    /// end.
                    /// </summary>
                    public FastMeterWaysSignalPresenceArea FastMeterWaysSignalPresence { get; private set; }
                    public FastMeterWaysSignalClippingArea FastMeterWaysSignalClipping { get; private set; }
                    public FastMeterWaysHeadroomArea FastMeterWaysHeadroom { get; private set; }

                    /// <summary>
                    /// Lays out the way meters from 47808 to 48056, which is 248 bytes. The sum
                    /// checks: four 16-byte voltage and current children make 64, the spacer adds
                    /// 16, nine gain reduction children add 144, presence and clipping add 4 each,
                    /// and headroom adds 16, so 64 + 16 + 144 + 8 + 16 = 248.
                    /// </summary>
                    public FastMeterWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // First child at 47808. Each later child starts where the previous one
                        // ends, so the four voltage and current children cover 47808 to 47872 in
                        // 16-byte steps.
                        FastMeterWaysVPeak = AddField(new FastMeterWaysVPeakArea(this, CalculateChildAddress(47808), CalculateChildAddress(47824)));
                        FastMeterWaysVRms = AddField(new FastMeterWaysVRmsArea(this, CalculateChildAddress(47824), CalculateChildAddress(47840)));
                        FastMeterWaysIPeak = AddField(new FastMeterWaysIPeakArea(this, CalculateChildAddress(47840), CalculateChildAddress(47856)));
                        FastMeterWaysIRms = AddField(new FastMeterWaysIRmsArea(this, CalculateChildAddress(47856), CalculateChildAddress(47872)));
                        // Sits exactly where the explicit addresses leave a hole: IRms ends at
                        // 47872 and the thermal limiter starts at 47888, a 16-byte gap that
                        // matches the size given here. If either the gap or this call changes,
                        // keep the two in step.
                        AddSpace(16);
                        // Resumes the contiguous run after the 16-byte spacer. 47888 + 16 = 47904,
                        // which is where the next child starts.
                        FastMeterWaysSoaGainReductionThermalLimiter = AddField(new FastMeterWaysSoaGainReductionThermalLimiterArea(this, CalculateChildAddress(47888), CalculateChildAddress(47904)));
                        FastMeterWaysSoaGainReductionVoltageHfLimiter = AddField(new FastMeterWaysSoaGainReductionVoltageHfLimiterArea(this, CalculateChildAddress(47904), CalculateChildAddress(47920)));
                        FastMeterWaysSoaGainReductionCurrentLongLimiter = AddField(new FastMeterWaysSoaGainReductionCurrentLongLimiterArea(this, CalculateChildAddress(47920), CalculateChildAddress(47936)));
                        FastMeterWaysSoaGainReductionCurrentShortLimiter = AddField(new FastMeterWaysSoaGainReductionCurrentShortLimiterArea(this, CalculateChildAddress(47936), CalculateChildAddress(47952)));
                        FastMeterWaysSoaGainReductionPowerLimiter = AddField(new FastMeterWaysSoaGainReductionPowerLimiterArea(this, CalculateChildAddress(47952), CalculateChildAddress(47968)));
                        // The user voltage limiter peak child starts at 47968, where the power
                        // limiter ends. With the two children after it, it takes the run to 48016.
                        FastMeterWaysUserGainReductionVoltageLimiterPeak = AddField(new FastMeterWaysUserGainReductionVoltageLimiterPeakArea(this, CalculateChildAddress(47968), CalculateChildAddress(47984)));
                        FastMeterWaysUserGainReductionVoltageLimiterRms = AddField(new FastMeterWaysUserGainReductionVoltageLimiterRmsArea(this, CalculateChildAddress(47984), CalculateChildAddress(48000)));
                        FastMeterWaysUserGainReductionClipLimiter = AddField(new FastMeterWaysUserGainReductionClipLimiterArea(this, CalculateChildAddress(48000), CalculateChildAddress(48016)));
                        // Last of the 16-byte gain reduction children, covering 48016 to 48032.
                        // Its area type's four channel properties are declared further down in
                        // this file.
                        FastMeterWaysUserGainReductionTotal = AddField(new FastMeterWaysUserGainReductionTotalArea(this, CalculateChildAddress(48016), CalculateChildAddress(48032)));
                        // Only 4 bytes wide, from 48032 to 48036. The next child starts right at
                        // 48036, so this range cannot grow without moving clipping and headroom.
                        FastMeterWaysSignalPresence = AddField(new FastMeterWaysSignalPresenceArea(this, CalculateChildAddress(48032), CalculateChildAddress(48036)));
                        FastMeterWaysSignalClipping = AddField(new FastMeterWaysSignalClippingArea(this, CalculateChildAddress(48036), CalculateChildAddress(48040)));
                        // Headroom begins at 48040, right after the two 4-byte children, and ends
                        // at 48056. 48056 is the overall end of the way meter layout, so nothing
                        // in this area lies past it.
                        FastMeterWaysHeadroom = AddField(new FastMeterWaysHeadroomArea(this, CalculateChildAddress(48040), CalculateChildAddress(48056)));
                    }


                    /// <summary>
                    /// Four per-channel peak voltage fields, each a 4-byte FLOAT. Together they
                    /// fill the 16-byte range from 47808 to 47824 that the parent assigns.
                    /// </summary>
                    public class FastMeterWaysVPeakArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed VPeakCH1 { get; private set; }
                        public MemoryAreaDetailed VPeakCH2 { get; private set; }
                        public MemoryAreaDetailed VPeakCH3 { get; private set; }
                        public MemoryAreaDetailed VPeakCH4 { get; private set; }

                        /// <summary>
                        /// The call order sets which channel name goes with which position. Channel
                        /// 1 is added first and channel 4 last, matching the CH1 to CH4 naming used
                        /// by every per-way area in this file.
                        /// </summary>
                        public FastMeterWaysVPeakArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            VPeakCH1 = AddField(4, Types.FLOAT);
                            VPeakCH2 = AddField(4, Types.FLOAT);
                            VPeakCH3 = AddField(4, Types.FLOAT);
                            VPeakCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// RMS voltage area in the 16 bytes from 47824 to 47840: four FLOAT fields, one
                    /// per channel, added in channel order.
                    /// </summary>
                    public class FastMeterWaysVRmsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed VRmsCH1 { get; private set; }
                        public MemoryAreaDetailed VRmsCH2 { get; private set; }
                        public MemoryAreaDetailed VRmsCH3 { get; private set; }
                        public MemoryAreaDetailed VRmsCH4 { get; private set; }

                        public FastMeterWaysVRmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            VRmsCH1 = AddField(4, Types.FLOAT);
                            VRmsCH2 = AddField(4, Types.FLOAT);
                            VRmsCH3 = AddField(4, Types.FLOAT);
                            VRmsCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Peak current area in the 16 bytes from 47840 to 47856. Like the voltage
                    /// areas, its four 4-byte FLOAT fields exactly fill the range.
                    /// </summary>
                    public class FastMeterWaysIPeakArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed IPeakCH1 { get; private set; }
                        public MemoryAreaDetailed IPeakCH2 { get; private set; }
                        public MemoryAreaDetailed IPeakCH3 { get; private set; }
                        public MemoryAreaDetailed IPeakCH4 { get; private set; }

                        public FastMeterWaysIPeakArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            IPeakCH1 = AddField(4, Types.FLOAT);
                            IPeakCH2 = AddField(4, Types.FLOAT);
                            IPeakCH3 = AddField(4, Types.FLOAT);
                            IPeakCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// RMS current area in the 16 bytes from 47856 to 47872. It is the last child
                    /// before the 16-byte spacer the parent adds.
                    /// </summary>
                    public class FastMeterWaysIRmsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed IRmsCH1 { get; private set; }
                        public MemoryAreaDetailed IRmsCH2 { get; private set; }
                        public MemoryAreaDetailed IRmsCH3 { get; private set; }
                        public MemoryAreaDetailed IRmsCH4 { get; private set; }

                        public FastMeterWaysIRmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            IRmsCH1 = AddField(4, Types.FLOAT);
                            IRmsCH2 = AddField(4, Types.FLOAT);
                            IRmsCH3 = AddField(4, Types.FLOAT);
                            IRmsCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Thermal limiter gain reduction, one FLOAT per channel, placed by the parent
                    /// at 47888 to 47904, right after the spacer.
                    /// </summary>
                    public class FastMeterWaysSoaGainReductionThermalLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SoaGainReductionThermalLimiterCH1 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionThermalLimiterCH2 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionThermalLimiterCH3 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionThermalLimiterCH4 { get; private set; }

                        public FastMeterWaysSoaGainReductionThermalLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            SoaGainReductionThermalLimiterCH1 = AddField(4, Types.FLOAT);
                            SoaGainReductionThermalLimiterCH2 = AddField(4, Types.FLOAT);
                            SoaGainReductionThermalLimiterCH3 = AddField(4, Types.FLOAT);
                            SoaGainReductionThermalLimiterCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Gain reduction from the voltage HF limiter, one FLOAT per channel, placed at
                    /// 47904 to 47920. The CH1 to CH4 fields sum to the 16-byte range.
                    /// </summary>
                    public class FastMeterWaysSoaGainReductionVoltageHfLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SoaGainReductionVoltageHfLimiterCH1 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionVoltageHfLimiterCH2 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionVoltageHfLimiterCH3 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionVoltageHfLimiterCH4 { get; private set; }

                        public FastMeterWaysSoaGainReductionVoltageHfLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            SoaGainReductionVoltageHfLimiterCH1 = AddField(4, Types.FLOAT);
                            SoaGainReductionVoltageHfLimiterCH2 = AddField(4, Types.FLOAT);
                            SoaGainReductionVoltageHfLimiterCH3 = AddField(4, Types.FLOAT);
                            SoaGainReductionVoltageHfLimiterCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Gain reduction from the long-term current limiter, one FLOAT per channel,
                    /// placed at 47920 to 47936.
                    /// </summary>
                    public class FastMeterWaysSoaGainReductionCurrentLongLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SoaGainReductionCurrentLongLimiterCH1 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionCurrentLongLimiterCH2 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionCurrentLongLimiterCH3 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionCurrentLongLimiterCH4 { get; private set; }

                        public FastMeterWaysSoaGainReductionCurrentLongLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            SoaGainReductionCurrentLongLimiterCH1 = AddField(4, Types.FLOAT);
                            SoaGainReductionCurrentLongLimiterCH2 = AddField(4, Types.FLOAT);
                            SoaGainReductionCurrentLongLimiterCH3 = AddField(4, Types.FLOAT);
                            SoaGainReductionCurrentLongLimiterCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Gain reduction from the short-term current limiter, one FLOAT per channel,
                    /// placed at 47936 to 47952. It has the same four-field, 16-byte shape as the
                    /// long-term one before it.
                    /// </summary>
                    public class FastMeterWaysSoaGainReductionCurrentShortLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SoaGainReductionCurrentShortLimiterCH1 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionCurrentShortLimiterCH2 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionCurrentShortLimiterCH3 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionCurrentShortLimiterCH4 { get; private set; }

                        public FastMeterWaysSoaGainReductionCurrentShortLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            SoaGainReductionCurrentShortLimiterCH1 = AddField(4, Types.FLOAT);
                            SoaGainReductionCurrentShortLimiterCH2 = AddField(4, Types.FLOAT);
                            SoaGainReductionCurrentShortLimiterCH3 = AddField(4, Types.FLOAT);
                            SoaGainReductionCurrentShortLimiterCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Gain reduction from the power limiter, one FLOAT per channel, placed at
                    /// 47952 to 47968. It ends the Soa-named run, and the user-named gain reduction
                    /// areas start right after it.
                    /// </summary>
                    public class FastMeterWaysSoaGainReductionPowerLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SoaGainReductionPowerLimiterCH1 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionPowerLimiterCH2 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionPowerLimiterCH3 { get; private set; }
                        public MemoryAreaDetailed SoaGainReductionPowerLimiterCH4 { get; private set; }

                        public FastMeterWaysSoaGainReductionPowerLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            SoaGainReductionPowerLimiterCH1 = AddField(4, Types.FLOAT);
                            SoaGainReductionPowerLimiterCH2 = AddField(4, Types.FLOAT);
                            SoaGainReductionPowerLimiterCH3 = AddField(4, Types.FLOAT);
                            SoaGainReductionPowerLimiterCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// User voltage limiter peak gain reduction, one FLOAT per channel, in the 16
                    /// bytes from 47968 to 47984.
                    /// </summary>
                    public class FastMeterWaysUserGainReductionVoltageLimiterPeakArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterPeakCH1 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterPeakCH2 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterPeakCH3 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterPeakCH4 { get; private set; }

                        public FastMeterWaysUserGainReductionVoltageLimiterPeakArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            UserGainReductionVoltageLimiterPeakCH1 = AddField(4, Types.FLOAT);
                            UserGainReductionVoltageLimiterPeakCH2 = AddField(4, Types.FLOAT);
                            UserGainReductionVoltageLimiterPeakCH3 = AddField(4, Types.FLOAT);
                            UserGainReductionVoltageLimiterPeakCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// User voltage limiter RMS gain reduction, one FLOAT per channel, in the 16
                    /// bytes from 47984 to 48000.
                    /// </summary>
                    public class FastMeterWaysUserGainReductionVoltageLimiterRmsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterRmsCH1 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterRmsCH2 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterRmsCH3 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionVoltageLimiterRmsCH4 { get; private set; }

                        public FastMeterWaysUserGainReductionVoltageLimiterRmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            UserGainReductionVoltageLimiterRmsCH1 = AddField(4, Types.FLOAT);
                            UserGainReductionVoltageLimiterRmsCH2 = AddField(4, Types.FLOAT);
                            UserGainReductionVoltageLimiterRmsCH3 = AddField(4, Types.FLOAT);
                            UserGainReductionVoltageLimiterRmsCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    /// <summary>
                    /// Clip limiter gain reduction, one FLOAT per channel, in the 16 bytes from
                    /// 48000 to 48016.
                    /// </summary>
                    public class FastMeterWaysUserGainReductionClipLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed UserGainReductionClipLimiterCH1 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionClipLimiterCH2 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionClipLimiterCH3 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionClipLimiterCH4 { get; private set; }

                        public FastMeterWaysUserGainReductionClipLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            UserGainReductionClipLimiterCH1 = AddField(4, Types.FLOAT);
                            UserGainReductionClipLimiterCH2 = AddField(4, Types.FLOAT);
                            UserGainReductionClipLimiterCH3 = AddField(4, Types.FLOAT);
                            UserGainReductionClipLimiterCH4 = AddField(4, Types.FLOAT);
                        }
                    }

                    public partial class FastMeterWaysUserGainReductionTotalArea : MemoryAreaDetailed
                    {
                        /// <summary>
                        /// Declared partial, like its containing classes. The four per-channel
                        /// properties here have private setters, so only code inside this class can
                        /// assign them. The parent gives this area 16 bytes, from 48016 to 48032,
                        /// enough for four 4-byte values.
                        /// </summary>
                        public MemoryAreaDetailed UserGainReductionTotalCH1 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionTotalCH2 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionTotalCH3 { get; private set; }
                        public MemoryAreaDetailed UserGainReductionTotalCH4 { get; private set; }
                    }
                }
            }
        }
    }
}
