using System;

using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Audio.Protocols.Flexa.FlexaValue;


namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea : MainBaseArea
    {
        /// <summary>
        /// Class ReadingsArea.
        /// </summary>
        public partial class ReadingsArea : MainBaseArea
        {
            /// <summary>
            /// Class SlowMetersArea.
            /// </summary>
            public partial class SlowMetersArea : MainBaseArea
            {
                /// <summary>
                /// Class SlowMeterWaysArea.
                /// </summary>
                public partial class SlowMeterWaysArea : MainBaseArea
                {
                    #region pilotToneDetectionImpedance
                    /// <summary>
                    /// Class PilotToneDetectionImpedanceWaysArea.
                    /// </summary>
                    public partial class PilotToneDetectionImpedanceWaysArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the pilot tone detection impedance of channel 4.
                        /// </summary>
                        /// <value>The pilot tone detection impedance of channel 4.</value>
                        public MainBaseArea PilotToneDetectionImpedanceWaysCH4 { get; private set; }

                        /// <summary>
                        /// Initializes a new instance of the <see cref="PilotToneDetectionImpedanceWaysArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public PilotToneDetectionImpedanceWaysArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The pilot tone impedance values are floats, one per channel, placed
                            // in the order these calls are made.
                            PilotToneDetectionImpedanceWaysCH1 = AddField(COL*sizeof(float), Types.Float);
                            PilotToneDetectionImpedanceWaysCH2 = AddField(COL * sizeof(float), Types.Float);
                            PilotToneDetectionImpedanceWaysCH3 = AddField(COL * sizeof(float), Types.Float);
                            PilotToneDetectionImpedanceWaysCH4 = AddField(COL * sizeof(float), Types.Float);
                        }
                    }
                    #endregion

                    #region pilotToneDetectedRms
                    /// <summary>
                    /// Class PilotToneDetectedRmsWaysArea.
                    /// </summary>
                    public class PilotToneDetectedRmsWaysArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the pilot tone detected (RMS) flag of channel 1.
                        /// </summary>
                        /// <value>The pilot tone detected (RMS) flag of channel 1.</value>
                        public MainBaseArea PilotToneDetectedRmsWaysCH1 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detected (RMS) flag of channel 2.
                        /// </summary>
                        /// <value>The pilot tone detected (RMS) flag of channel 2.</value>
                        public MainBaseArea PilotToneDetectedRmsWaysCH2 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detected (RMS) flag of channel 3.
                        /// </summary>
                        /// <value>The pilot tone detected (RMS) flag of channel 3.</value>
                        public MainBaseArea PilotToneDetectedRmsWaysCH3 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detected (RMS) flag of channel 4.
                        /// </summary>
                        /// <value>The pilot tone detected (RMS) flag of channel 4.</value>
                        public MainBaseArea PilotToneDetectedRmsWaysCH4 { get; private set; }

                        /// <summary>
                        /// Initializes a new instance of the <see cref="PilotToneDetectedRmsWaysArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public PilotToneDetectedRmsWaysArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Each channel flag is a bool field, placed in call order starting
                            // with channel 1.
                            PilotToneDetectedRmsWaysCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectedRmsWaysCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectedRmsWaysCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectedRmsWaysCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }
                    #endregion

                    #region pilotToneDetectedImpedance
                    /// <summary>
                    /// Class PilotToneDetectedImpedanceWaysArea.
                    /// </summary>
                    public class PilotToneDetectedImpedanceWaysArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the pilot tone detected (impedance) flag of channel 1.
                        /// </summary>
                        /// <value>The pilot tone detected (impedance) flag of channel 1.</value>
                        public MainBaseArea PilotToneDetectedImpedanceWaysCH1 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detected (impedance) flag of channel 2.
                        /// </summary>
                        /// <value>The pilot tone detected (impedance) flag of channel 2.</value>
                        public MainBaseArea PilotToneDetectedImpedanceWaysCH2 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detected (impedance) flag of channel 3.
                        /// </summary>
                        /// <value>The pilot tone detected (impedance) flag of channel 3.</value>
                        public MainBaseArea PilotToneDetectedImpedanceWaysCH3 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detected (impedance) flag of channel 4.
                        /// </summary>
                        /// <value>The pilot tone detected (impedance) flag of channel 4.</value>
                        public MainBaseArea PilotToneDetectedImpedanceWaysCH4 { get; private set; }

                        /// <summary>
                        /// Initializes a new instance of the <see cref="PilotToneDetectedImpedanceWaysArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public PilotToneDetectedImpedanceWaysArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The impedance detection flags are laid out in the same per-channel
                            // order as the RMS flags above.
                            PilotToneDetectedImpedanceWaysCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectedImpedanceWaysCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectedImpedanceWaysCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectedImpedanceWaysCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }
                    #endregion

                    #region pilotToneDetectionRmsIsValid
                    /// <summary>
                    /// Class PilotToneDetectionRmsIsValidWaysArea.
                    /// </summary>
                    public class PilotToneDetectionRmsIsValidWaysArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the pilot tone detection RMS validity flag of channel 1.
                        /// </summary>
                        /// <value>The pilot tone detection RMS validity flag of channel 1.</value>
                        public MainBaseArea PilotToneDetectionRmsIsValidWaysCH1 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detection RMS validity flag of channel 2.
                        /// </summary>
                        /// <value>The pilot tone detection RMS validity flag of channel 2.</value>
                        public MainBaseArea PilotToneDetectionRmsIsValidWaysCH2 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detection RMS validity flag of channel 3.
                        /// </summary>
                        /// <value>The pilot tone detection RMS validity flag of channel 3.</value>
                        public MainBaseArea PilotToneDetectionRmsIsValidWaysCH3 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detection RMS validity flag of channel 4.
                        /// </summary>
                        /// <value>The pilot tone detection RMS validity flag of channel 4.</value>
                        public MainBaseArea PilotToneDetectionRmsIsValidWaysCH4 { get; private set; }

                        /// <summary>
                        /// Initializes a new instance of the <see cref="PilotToneDetectionRmsIsValidWaysArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public PilotToneDetectionRmsIsValidWaysArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The RMS validity flags are likewise placed by call order, one bool
                            // per channel.
                            PilotToneDetectionRmsIsValidWaysCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectionRmsIsValidWaysCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectionRmsIsValidWaysCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            PilotToneDetectionRmsIsValidWaysCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }
                    #endregion

                    #region pilotToneDetectionImpedanceRmsIsValid
                    /// <summary>
                    /// Class PilotToneDetectionImpedanceRmsIsValidWaysArea.
                    /// </summary>
                    public class PilotToneDetectionImpedanceRmsIsValidWaysArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the pilot tone detection impedance RMS validity of channel 1.
                        /// </summary>
                        /// <value>The pilot tone detection impedance RMS validity of channel 1.</value>
                        public MainBaseArea PilotToneDetectionImpedanceRmsIsValidWaysCH1 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detection impedance RMS validity of channel 2.
                        /// </summary>
                        /// <value>The pilot tone detection impedance RMS validity of channel 2.</value>
                        public MainBaseArea PilotToneDetectionImpedanceRmsIsValidWaysCH2 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detection impedance RMS validity of channel 3.
                        /// </summary>
                        /// <value>The pilot tone detection impedance RMS validity of channel 3.</value>
                        public MainBaseArea PilotToneDetectionImpedanceRmsIsValidWaysCH3 { get; private set; }
                        /// <summary>
                        /// Gets the pilot tone detection impedance RMS validity of channel 4.
                        /// </summary>
                        /// <value>The pilot tone detection impedance RMS validity of channel 4.</value>
                        public MainBaseArea PilotToneDetectionImpedanceRmsIsValidWaysCH4 { get; private set; }

                        /// <summary>
                        /// Initializes a new instance of the <see cref="PilotToneDetectionImpedanceRmsIsValidWaysArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public PilotToneDetectionImpedanceRmsIsValidWaysArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The impedance validity values are read as UInt32, so each channel
                            // takes a sizeof(int) width rather than a bool width.
                            PilotToneDetectionImpedanceRmsIsValidWaysCH1 = AddField(COL * sizeof(int), Types.UInt32);
                            PilotToneDetectionImpedanceRmsIsValidWaysCH2 = AddField(COL * sizeof(int), Types.UInt32);
                            PilotToneDetectionImpedanceRmsIsValidWaysCH3 = AddField(COL * sizeof(int), Types.UInt32);
                            PilotToneDetectionImpedanceRmsIsValidWaysCH4 = AddField(COL * sizeof(int), Types.UInt32);
                        }
                    }
                    #endregion
                }

                #region slowMeterPreWays
                /// <summary>
                /// Class SlowMeterPreWaysArea.
                /// </summary>
                public class SlowMeterPreWaysArea : MainBaseArea
                {
                    /// <summary>
                    /// Gets the external gain.
                    /// </summary>
                    /// <value>The external gain.</value>
                    public SlowMeterExternalGainArea SlowMeterExternalGain { get; private set; }
                    /// <summary>
                    /// Gets the GPI scaled value.
                    /// </summary>
                    /// <value>The GPI scaled value.</value>
                    public SlowMeterGPIScaledValueArea SlowMeterGPIScaledValue { get; private set; }


                    /// <summary>
                    /// Initializes a new instance of the <see cref="SlowMeterPreWaysArea" /> class.
                    /// </summary>
                    /// <param name="parent">The parent.</param>
                    /// <param name="startAddress">The start address.</param>
                    /// <param name="endAddress">The end address.</param>
                    /// <param name="index">The index.</param>
                    /// <param name="blockIndex">Index of the block.</param>
                    /// <exception cref="System.ArgumentException">
                    /// </exception>
                    public SlowMeterPreWaysArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // External gain and GPI scaled value are adjacent 16-byte ranges, 0xB5E8
                        // to 0xB5F8 and 0xB5F8 to 0xB608. Sixteen bytes hold four 4-byte floats,
                        // one per channel, matching the four float fields each child adds.
                        SlowMeterExternalGain = AddField<SlowMeterExternalGainArea>(new SlowMeterExternalGainArea(this, CalculateChildAddress(0xB5E8), CalculateChildAddress(0xB5F8), 0));
                        // This range starts exactly where the external gain range ends, so
                        // changing the width of either one means moving the other boundary as
                        // well.
                        SlowMeterGPIScaledValue = AddField<SlowMeterGPIScaledValueArea>(new SlowMeterGPIScaledValueArea(this, CalculateChildAddress(0xB5F8), CalculateChildAddress(0xB608), 0));
                    }

                    #region externalGain
                    /// <summary>
                    /// Class SlowMeterExternalGainArea.
                    /// </summary>
                    public class SlowMeterExternalGainArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the external gain of channel 1.
                        /// </summary>
                        /// <value>The external gain of channel 1.</value>
                        public MainBaseArea SlowMeterPreWaysCH1 { get; private set; }
                        /// <summary>
                        /// Gets the external gain of channel 2.
                        /// </summary>
                        /// <value>The external gain of channel 2.</value>
                        public MainBaseArea SlowMeterPreWaysCH2 { get; private set; }
                        /// <summary>
                        /// Gets the external gain of channel 3.
                        /// </summary>
                        /// <value>The external gain of channel 3.</value>
                        public MainBaseArea SlowMeterPreWaysCH3 { get; private set; }
                        /// <summary>
                        /// Gets the external gain of channel 4.
                        /// </summary>
                        /// <value>The external gain of channel 4.</value>
                        public MainBaseArea SlowMeterPreWaysCH4 { get; private set; }

                        /// <summary>
                        /// Initializes a new instance of the <see cref="SlowMeterExternalGainArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public SlowMeterExternalGainArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The external gain is one float per channel; call order sets the
                            // slot, with channel 1 at the start of the 16-byte range.
                            SlowMeterPreWaysCH1 = AddField(COL * sizeof(float), Types.Float);
                            SlowMeterPreWaysCH2 = AddField(COL * sizeof(float), Types.Float);
                            SlowMeterPreWaysCH3 = AddField(COL * sizeof(float), Types.Float);
                            SlowMeterPreWaysCH4 = AddField(COL * sizeof(float), Types.Float);
                        }
                    }
                    #endregion

                    #region gpiScaledValue
                    /// <summary>
                    /// Class SlowMeterGPIScaledValueArea.
                    /// </summary>
                    public class SlowMeterGPIScaledValueArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the GPI scaled value of channel 1.
                        /// </summary>
                        /// <value>The GPI scaled value of channel 1.</value>
                        public MainBaseArea SlowMeterGPIScaledValueCH1 { get; private set; }
                        public MainBaseArea SlowMeterGPIScaledValueCH2 { get; private set; }
                        public MainBaseArea SlowMeterGPIScaledValueCH3 { get; private set; }
                        public MainBaseArea SlowMeterGPIScaledValueCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="SlowMeterGPIScaledValueArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public SlowMeterGPIScaledValueArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The GPI scaled values are one float per channel, filling 0xB5F8 to
                            // 0xB608 in channel order.
                            SlowMeterGPIScaledValueCH1 = AddField(COL * sizeof(float), Types.Float);
                            SlowMeterGPIScaledValueCH2 = AddField(COL * sizeof(float), Types.Float);
                            SlowMeterGPIScaledValueCH3 = AddField(COL * sizeof(float), Types.Float);
                            SlowMeterGPIScaledValueCH4 = AddField(COL * sizeof(float), Types.Float);
                        }
                    }
                    #endregion

                }
                #endregion

                #region standbyState
                /// <summary>
                /// Class SlowMeterStandbyStateArea.
                /// </summary>
                public class SlowMeterStandbyStateArea : MainBaseArea
                {

                    /// <summary>
                    /// Gets the standby active flag.
                    /// </summary>
                    /// <value>The standby active flag.</value>
                    public MainBaseArea StandbyActive { get; private set; }

                    /// <summary>
                    /// Initializes a new instance of the <see cref="SlowMeterStandbyStateArea" /> class.
                    /// </summary>
                    /// <param name="parent">The parent.</param>
                    /// <param name="startAddress">The start address.</param>
                    /// <param name="endAddress">The end address.</param>
                    /// <param name="index">The index.</param>
                    /// <param name="blockIndex">Index of the block.</param>
                    /// <exception cref="System.ArgumentException">
                    /// </exception>
                    public SlowMeterStandbyStateArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // This area has only the standby field, so it starts at the area's start
                        // address.
                        StandbyActive = AddField(COL * sizeof(int), Types.Bool);
                    }
                }
                #endregion

                #region channelAlarmStatuses
                /// <summary>
                /// Class SlowMeterChannelAlarmStatusesArea.
                /// </summary>
                public class SlowMeterChannelAlarmStatusesArea : MainBaseArea
                {
                    /// <summary>
                    /// Gets the clip alarm statuses.
                    /// </summary>
                    /// <value>The clip alarm statuses.</value>
                    public ClipChannelAlarmStatusesArea ClipChannelAlarmStatuses { get; private set; }
                    /// <summary>
                    /// Gets the SOA thermal alarm statuses.
                    /// </summary>
                    /// <value>The SOA thermal alarm statuses.</value>
                    public SoaThermalChannelAlarmStatusesArea SoaThermalChannelAlarmStatuses { get; private set; }
                    /// <summary>
                    /// Gets the temperature alarm statuses.
                    /// </summary>
                    /// <value>The temperature alarm statuses.</value>
                    public TempChannelAlarmStatusesArea TempChannelAlarmStatuses { get; private set; }
                    /// <summary>
                    /// Gets the rail voltage alarm statuses.
                    /// </summary>
                    /// <value>The rail voltage alarm statuses.</value>
                    public VRailChannelAlarmStatusesArea VRailChannelAlarmStatuses { get; private set; }
                    /// <summary>
                    /// Gets the auxiliary current alarm statuses.
                    /// </summary>
                    /// <value>The auxiliary current alarm statuses.</value>
                    public IAuxChannelAlarmStatusesArea IAuxChannelAlarmStatuses { get; private set; }

                    /// <summary>
                    /// Initializes a new instance of the <see cref="SlowMeterChannelAlarmStatusesArea" /> class.
                    /// </summary>
                    /// <param name="parent">The parent.</param>
                    /// <param name="startAddress">The start address.</param>
                    /// <param name="endAddress">The end address.</param>
                    /// <param name="index">The index.</param>
                    /// <param name="blockIndex">Index of the block.</param>
                    /// <exception cref="System.ArgumentException">
                    /// </exception>
                    public SlowMeterChannelAlarmStatusesArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The five alarm groups each take 4 bytes, from 0xB63C to 0xB650, in the
                        // order clip, SOA thermal, temperature, rail voltage, auxiliary current.
                        // Each boundary is shared with the neighbouring group, so the order and
                        // widths must stay in step with the device map.
                        ClipChannelAlarmStatuses = AddField<ClipChannelAlarmStatusesArea>(new ClipChannelAlarmStatusesArea(this, CalculateChildAddress(0xB63C), CalculateChildAddress(0xB640), 0));
                        SoaThermalChannelAlarmStatuses = AddField<SoaThermalChannelAlarmStatusesArea>(new SoaThermalChannelAlarmStatusesArea(this, CalculateChildAddress(0xB640), CalculateChildAddress(0xB644), 0));
                        TempChannelAlarmStatuses = AddField<TempChannelAlarmStatusesArea>(new TempChannelAlarmStatusesArea(this, CalculateChildAddress(0xB644), CalculateChildAddress(0xB648), 0));
                        VRailChannelAlarmStatuses = AddField<VRailChannelAlarmStatusesArea>(new VRailChannelAlarmStatusesArea(this, CalculateChildAddress(0xB648), CalculateChildAddress(0xB64C), 0));
                        // This is the last group; its end at 0xB650 closes the run of 4-byte
                        // blocks that began at 0xB63C.
                        IAuxChannelAlarmStatuses = AddField<IAuxChannelAlarmStatusesArea>(new IAuxChannelAlarmStatusesArea(this, CalculateChildAddress(0xB64C), CalculateChildAddress(0xB650), 0));
                    }

                    /// <summary>
                    /// Class ClipChannelAlarmStatusesArea.
                    /// </summary>
                    public class ClipChannelAlarmStatusesArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the clip alarm of channel 1.
                        /// </summary>
                        /// <value>The clip alarm of channel 1.</value>
                        public MainBaseArea ClipCH1 { get; private set; }
                        /// <summary>
                        /// Gets the clip alarm of channel 2.
                        /// </summary>
                        /// <value>The clip alarm of channel 2.</value>
                        public MainBaseArea ClipCH2 { get; private set; }
                        /// <summary>
                        /// Gets the clip alarm of channel 3.
                        /// </summary>
                        /// <value>The clip alarm of channel 3.</value>
                        public MainBaseArea ClipCH3 { get; private set; }
                        /// <summary>
                        /// Gets the clip alarm of channel 4.
                        /// </summary>
                        /// <value>The clip alarm of channel 4.</value>
                        public MainBaseArea ClipCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="ClipChannelAlarmStatusesArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public ClipChannelAlarmStatusesArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // No offset is passed to AddField, so field placement follows call
                            // order. Channel 1 must be added before channel 2, and so on, for each
                            // flag to line up with its channel.
                            ClipCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            ClipCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            ClipCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            ClipCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }

                    /// <summary>
                    /// Class SoaThermalChannelAlarmStatusesArea.
                    /// </summary>
                    public class SoaThermalChannelAlarmStatusesArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the SOA thermal alarm of channel 1.
                        /// </summary>
                        /// <value>The SOA thermal alarm of channel 1.</value>
                        public MainBaseArea SoaThermalCH1 { get; private set; }
                        /// <summary>
                        /// Gets the SOA thermal alarm of channel 2.
                        /// </summary>
                        /// <value>The SOA thermal alarm of channel 2.</value>
                        public MainBaseArea SoaThermalCH2 { get; private set; }
                        /// <summary>
                        /// Gets the SOA thermal alarm of channel 3.
                        /// </summary>
                        /// <value>The SOA thermal alarm of channel 3.</value>
                        public MainBaseArea SoaThermalCH3 { get; private set; }
                        /// <summary>
                        /// Gets the SOA thermal alarm of channel 4.
                        /// </summary>
                        /// <value>The SOA thermal alarm of channel 4.</value>
                        public MainBaseArea SoaThermalCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="SoaThermalChannelAlarmStatusesArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public SoaThermalChannelAlarmStatusesArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // These calls follow the same ordering rule as the clip flags: one
                            // bool per channel, added in channel order inside a 4-byte block.
                            SoaThermalCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            SoaThermalCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            SoaThermalCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            SoaThermalCH4 = AddField(COL *sizeof(bool), Types.Bool);
                        }
                    }

                    /// <summary>
                    /// Class TempChannelAlarmStatusesArea.
                    /// </summary>
                    public class TempChannelAlarmStatusesArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the temp ch1.
                        /// </summary>
                        /// <value>The temp ch1.</value>
                        public MainBaseArea TempCH1 { get; private set; }
                        /// <summary>
                        /// Gets the temp ch2.
                        /// </summary>
                        /// <value>The temp ch2.</value>
                        public MainBaseArea TempCH2 { get; private set; }
                        /// <summary>
                        /// Gets the temp ch3.
                        /// </summary>
                        /// <value>The temp ch3.</value>
                        public MainBaseArea TempCH3 { get; private set; }
                        /// <summary>
                        /// Gets the temp ch4.
                        /// </summary>
                        /// <value>The temp ch4.</value>
                        public MainBaseArea TempCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="TempChannelAlarmStatusesArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public TempChannelAlarmStatusesArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // These temperature flags also take their positions from call order,
                            // channel 1 first.
                            TempCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            TempCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            TempCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            TempCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }

                    /// <summary>
                    /// Class VRailChannelAlarmStatusesArea.
                    /// </summary>
                    public class VRailChannelAlarmStatusesArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the v rail ch1.
                        /// </summary>
                        /// <value>The v rail ch1.</value>
                        public MainBaseArea VRailCH1 { get; private set; }
                        /// <summary>
                        /// Gets the v rail ch2.
                        /// </summary>
                        /// <value>The v rail ch2.</value>
                        public MainBaseArea VRailCH2 { get; private set; }
                        /// <summary>
                        /// Gets the v rail ch3.
                        /// </summary>
                        /// <value>The v rail ch3.</value>
                        public MainBaseArea VRailCH3 { get; private set; }
                        /// <summary>
                        /// Gets the v rail ch4.
                        /// </summary>
                        /// <value>The v rail ch4.</value>
                        public MainBaseArea VRailCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="VRailChannelAlarmStatusesArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public VRailChannelAlarmStatusesArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The rail voltage flags likewise depend on the call order for their
                            // positions.
                            VRailCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            VRailCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            VRailCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            VRailCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }

                    /// <summary>
                    /// Class IAuxChannelAlarmStatusesArea.
                    /// </summary>
                    public class IAuxChannelAlarmStatusesArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the i aux ch1.
                        /// </summary>
                        /// <value>The i aux ch1.</value>
                        public MainBaseArea IAuxCH1 { get; private set; }
                        /// <summary>
                        /// Gets the i aux ch2.
                        /// </summary>
                        /// <value>The i aux ch2.</value>
                        public MainBaseArea IAuxCH2 { get; private set; }
                        /// <summary>
                        /// Gets the i aux ch3.
                        /// </summary>
                        /// <value>The i aux ch3.</value>
                        public MainBaseArea IAuxCH3 { get; private set; }
                        /// <summary>
                        /// Gets the i aux ch4.
                        /// </summary>
                        /// <value>The i aux ch4.</value>
                        public MainBaseArea IAuxCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="IAuxChannelAlarmStatusesArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public IAuxChannelAlarmStatusesArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The auxiliary current flags are the last block of the alarm group
                            // and likewise rely on channel order.
                            IAuxCH1 = AddField(COL * sizeof(bool), Types.Bool);
                            IAuxCH2 = AddField(COL * sizeof(bool), Types.Bool);
                            IAuxCH3 = AddField(COL * sizeof(bool), Types.Bool);
                            IAuxCH4 = AddField(COL * sizeof(bool), Types.Bool);
                        }
                    }                    


                }
                #endregion

                #region alarmStatus
                /// <summary>
                /// Class SlowMeterAlarmStatusArea.
                /// </summary>
                public class SlowMeterAlarmStatusArea : MainBaseArea
                {
                    /// <summary>
                    /// Gets the fan.
                    /// </summary>
                    /// <value>The fan.</value>
                    public MainBaseArea Fan { get; private set; }
                    /// <summary>
                    /// Gets the high over temperature alarm.
                    /// </summary>
                    /// <value>The high over temperature alarm.</value>
                    public MainBaseArea HighOverTemperature { get; private set; }
                    /// <summary>
                    /// Gets the moderate over temperature alarm.
                    /// </summary>
                    /// <value>The moderate over temperature alarm.</value>
                    public MainBaseArea ModerateOverTemperature { get; private set; }
                    /// <summary>
                    /// Gets the power supply temperature alarm status.
                    /// </summary>
                    /// <value>The power supply temperature alarm status.</value>
                    public MainBaseArea PsTempAlarmStatus { get; private set; }
                    /// <summary>
                    /// Gets the auxiliary voltage alarm status.
                    /// </summary>
                    /// <value>The auxiliary voltage alarm status.</value>
                    public MainBaseArea VAuxAlarmStatus { get; private set; }
                    public MainBaseArea GenericFault { get; private set; }
                    /// <summary>
                    /// Gets the fault code.
                    /// </summary>
                    /// <value>The fault code.</value>
                    public MainBaseArea FaultCode { get; private set; }
                    /// <summary>
                    /// Gets the GPO relay state.
                    /// </summary>
                    /// <value>The GPO relay state.</value>
                    public MainBaseArea GPORelayState { get; private set; }
                    
                    /// <summary>
                    /// Gets the fault code flags.
                    /// </summary>
                    /// <value>The fault code flags.</value>
                    public MainBaseArea FaultCodeFlags { get; private set; }

                    /// <summary>
                    /// Initializes a new instance of the <see cref="SlowMeterAlarmStatusArea" /> class.
                    /// </summary>
                    /// <param name="parent">The parent.</param>
                    /// <param name="startAddress">The start address.</param>
                    /// <param name="endAddress">The end address.</param>
                    /// <param name="index">The index.</param>
                    /// <param name="blockIndex">Index of the block.</param>
                    /// <exception cref="System.ArgumentException">
                    /// </exception>
                    public SlowMeterAlarmStatusArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The unit alarm fields are added one after another with no explicit
                        // offsets. Their order, including the single byte-wide FaultCode between
                        // the bools and the 4-byte FaultCodeFlags at the end, fixes where each
                        // value is read from.
                        Fan = AddField(COL * sizeof(bool), Types.Bool);
                        HighOverTemperature = AddField(COL * sizeof(bool), Types.Bool);
                        ModerateOverTemperature = AddField(COL * sizeof(bool), Types.Bool);
                        PsTempAlarmStatus = AddField(COL * sizeof(bool), Types.Bool);
                        VAuxAlarmStatus = AddField(COL * sizeof(bool), Types.Bool);
                        GenericFault = AddField(COL * sizeof(bool), Types.Bool);
                        // FaultCode is read as a byte rather than a bool. It sits between
                        // GenericFault and GPORelayState, so changing its width shifts every field
                        // after it.
                        FaultCode = AddField(COL * sizeof(byte), Types.Byte);
                        GPORelayState = AddField(COL * sizeof(bool), Types.Bool);
                        // FaultCodeFlags is added last, with a width based on sizeof(int), so it
                        // follows all the single flags above it.
                        FaultCodeFlags = AddField(COL * sizeof(int), Types.UInt32);
                    }
                }
                #endregion

                /// <summary>
                /// Class SlowMeterMuteCodesArea.
                /// </summary>
                public class SlowMeterMuteCodesArea : MainBaseArea
                {
                    public MuteCodesFlagsArea MuteCodesFlags { get; private set; }

                    /// <summary>
                    /// Initializes a new instance of the <see cref="SlowMeterMuteCodesArea" /> class.
                    /// </summary>
                    /// <param name="parent">The parent.</param>
                    /// <param name="startAddress">The start address.</param>
                    /// <param name="endAddress">The end address.</param>
                    /// <param name="index">The index.</param>
                    /// <param name="blockIndex">Index of the block.</param>
                    /// <exception cref="System.ArgumentException">
                    /// </exception>
                    public SlowMeterMuteCodesArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The mute code flags take 0xB700 to 0xB710, which is 16 bytes: four
                        // 4-byte UInt32 values, one per channel.
                        MuteCodesFlags = AddField<MuteCodesFlagsArea>(new MuteCodesFlagsArea(this, CalculateChildAddress(0xB700), CalculateChildAddress(0xB710), 0));
                    }

                    /// <summary>
                    /// This holds one UInt32 of mute code flags for each of the four channels,
                    /// filling the 16-byte range given by SlowMeterMuteCodesArea.
                    /// </summary>
                    public class MuteCodesFlagsArea : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the mute code flags of channel 1.
                        /// </summary>
                        /// <value>The mute code flags of channel 1.</value>
                        public MainBaseArea MuteCodeFlagsCH1 { get; private set; }
                        /// <summary>
                        /// Gets the mute code flags of channel 2.
                        /// </summary>
                        /// <value>The mute code flags of channel 2.</value>
                        public MainBaseArea MuteCodeFlagsCH2 { get; private set; }
                        /// <summary>
                        /// Gets the mute code flags of channel 3.
                        /// </summary>
                        /// <value>The mute code flags of channel 3.</value>
                        public MainBaseArea MuteCodeFlagsCH3 { get; private set; }
                        /// <summary>
                        /// Gets the mute code flags of channel 4.
                        /// </summary>
                        /// <value>The mute code flags of channel 4.</value>
                        public MainBaseArea MuteCodeFlagsCH4 { get; private set; }
                        /// <summary>
                        /// Initializes a new instance of the <see cref="MuteCodesFlagsArea" /> class.
                        /// </summary>
                        /// <param name="parent">The parent.</param>
                        /// <param name="startAddress">The start address.</param>
                        /// <param name="endAddress">The end address.</param>
                        /// <param name="index">The index.</param>
                        /// <param name="blockIndex">Index of the block.</param>
                        /// <exception cref="System.ArgumentException">
                        /// </exception>
                        public MuteCodesFlagsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // The channel order of these calls sets which 4-byte slot each channel
                            // reads, so CH1 must stay first.
                            MuteCodeFlagsCH1 = AddField(COL * sizeof(int), Types.UInt32);
                            MuteCodeFlagsCH2 = AddField(COL * sizeof(int), Types.UInt32);
                            MuteCodeFlagsCH3 = AddField(COL * sizeof(int), Types.UInt32);
                            MuteCodeFlagsCH4 = AddField(COL * sizeof(int), Types.UInt32);
                        }
                    }
                }
                
            }

            /// <summary>
            /// Class FastMetersArea.
            /// </summary>
            public partial class FastMetersArea : MainBaseArea
            {
                /// <summary>
                /// Gets the source selection meters.
                /// </summary>
                /// <value>The source selection meters.</value>
                public FastMeterSourceSelectionArea FastMeterSourceSelection { get; private set; }
                /// <summary>
                /// Gets the input matrix meters.
                /// </summary>
                /// <value>The input matrix meters.</value>
                public FastMeterInputMatrixArea FastMeterInputMatrix { get; private set; }
                /// <summary>
                /// Gets the ways meters.
                /// </summary>
                /// <value>The ways meters.</value>
                public FastMeterWaysArea FastMeterWays { get; private set; }
                /// <summary>
                /// Gets the power supply meters.
                /// </summary>
                /// <value>The power supply meters.</value>
                public FastMeterPowerSupplyArea FastMeterPowerSupply { get; private set; }
                /// <summary>
                /// Gets the DSP task manager meters.
                /// </summary>
                /// <value>The DSP task manager meters.</value>
                public FastMeterDspTaskManagerArea FastMeterDspTaskManager { get; private set; }

                /// <summary>
                /// Initializes a new instance of the <see cref="FastMetersArea" /> class.
                /// </summary>
                /// <param name="parent">The parent.</param>
                /// <param name="startAddress">The start address.</param>
                /// <param name="endAddress">The end address.</param>
                /// <param name="index">The index.</param>
                /// <param name="blockIndex">Index of the block.</param>
                public FastMetersArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Each child is given its bounds as map addresses passed through
                    // CalculateChildAddress, with the end of one range equal to the start of the
                    // next. Source selection spans 0xB800 to 0xBA10, which is 0x210 bytes: four
                    // 0x80-byte sources plus a 0x10-byte backup block.
                    FastMeterSourceSelection = AddField<FastMeterSourceSelectionArea>(new FastMeterSourceSelectionArea(this, CalculateChildAddress(0xB800), CalculateChildAddress(0xBA10), 0));
                    // The fast meter children do not tile the area. 0x30 bytes from 0xBA10 to
                    // 0xBA40 and 0x60 bytes from 0xBA60 to 0xBAC0 belong to no child declared
                    // here, so a new child must fit one of those gaps rather than shift these
                    // start addresses.
                    FastMeterInputMatrix = AddField<FastMeterInputMatrixArea>(new FastMeterInputMatrixArea(this, CalculateChildAddress(0xBA40), CalculateChildAddress(0xBA60), 0));
                    // The ways meters take 0xBAC0 to 0xBBB8, which is 0xF8 bytes (248). Their end
                    // is the start of the power supply range, so any resize moves both.
                    FastMeterWays = AddField<FastMeterWaysArea>(new FastMeterWaysArea(this, CalculateChildAddress(0xBAC0), CalculateChildAddress(0xBBB8), 0));
                    // The power supply meters take 12 bytes, 0xBBB8 to 0xBBC4, and the DSP task
                    // manager meters take the next 12 bytes, up to 0xBBD0.
                    FastMeterPowerSupply = AddField<FastMeterPowerSupplyArea>(new FastMeterPowerSupplyArea(this, CalculateChildAddress(0xBBB8), CalculateChildAddress(0xBBC4), 0));
                    FastMeterDspTaskManager = AddField<FastMeterDspTaskManagerArea>(new FastMeterDspTaskManagerArea(this, CalculateChildAddress(0xBBC4), CalculateChildAddress(0xBBD0), 0));
                }

                #region FastMeterSourceSelection

                /// <summary>
                /// Class FastMeterSourceSelectionArea.
                /// </summary>
                public partial class FastMeterSourceSelectionArea : MainBaseArea
                {
                    /// <summary>
                    /// Gets the meters of source 1.
                    /// </summary>
                    /// <value>The meters of source 1.</value>
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource1 { get; private set; }
                    /// <summary>
                    /// Gets the meters of source 2.
                    /// </summary>
                    /// <value>The meters of source 2.</value>
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource2 { get; private set; }
                    /// <summary>
                    /// Gets the meters of source 3.
                    /// </summary>
                    /// <value>The meters of source 3.</value>
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource3 { get; private set; }
                    /// <summary>
                    /// Gets the meters of source 4.
                    /// </summary>
                    /// <value>The meters of source 4.</value>
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource4 { get; private set; }
                    /// <summary>
                    /// Gets the backup settings.
                    /// </summary>
                    /// <value>The backup settings.</value>
                    public FastMeterSourceSelectionBackupSettingsArea FastMeterSourceSelectionBackupSettings { get; private set; }

                    /// <summary>
                    /// Initializes a new instance of the <see cref="FastMeterSourceSelectionArea" /> class.
                    /// </summary>
                    /// <param name="parent">The parent.</param>
                    /// <param name="startAddress">The start address.</param>
                    /// <param name="endAddress">The end address.</param>
                    /// <param name="index">The index.</param>
                    /// <param name="blockIndex">Index of the block.</param>
                    public FastMeterSourceSelectionArea(MainBaseArea parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The four sources share one type and are laid out back to back, each 0x80
                        // bytes (128), with index 0 to 3 telling the instances apart. Source 1
                        // covers 0xB800 to 0xB880 and source 4 ends at 0xBA00.
                        FastMeterSourceSelectionSource1 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(0xB800), CalculateChildAddress(0xB880), 0));
                        FastMeterSourceSelectionSource2 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(0xB880), CalculateChildAddress(0xB900), 1));
                        FastMeterSourceSelectionSource3 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(0xB900), CalculateChildAddress(0xB980), 2));
                        FastMeterSourceSelectionSource4 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(0xB980), CalculateChildAddress(0xBA00), 3));
                        // The backup settings take the last 0x10 bytes, 0xBA00 to 0xBA10, so their
                        // end matches the end given to this area by FastMetersArea.
                        FastMeterSourceSelectionBackupSettings = AddField<FastMeterSourceSelectionBackupSettingsArea>(new FastMeterSourceSelectionBackupSettingsArea(this, CalculateChildAddress(0xBA00), CalculateChildAddress(0xBA10), 0));
                    }

                    #region 
                    /// <summary>
                    /// Class FastMeterSourceSelectionSource_Area.
                    /// </summary>
                    public partial class FastMeterSourceSelectionSource_Area : MainBaseArea
                    {
                        /// <summary>
                        /// Gets the source peaks.
                        /// </summary>
                        /// <value>The source peaks.</value>
                        public SourcePeakArea SourcePeak { get; private set; }
                        /// <summary>
                        /// Gets the source RMS values.
                        /// </summary>
                        /// <value>The source RMS values.</value>
                        public SourceRmsArea SourceRms { get; private set; }
                        /// <summary>
                        /// Gets the source presence flags.
                        /// </summary>
                        /// <value>The source presence flags.</value>
                        public SourcePresenceArea SourcePresence { get; private set; }
                        /// <summary>
                        /// Gets the source clip flags.
                        /// </summary>
                        /// <value>The source clip flags.</value>
                        public SourceClipArea SourceClip { get; private set; }
                        /// <summary>
                        /// Gets the first spare block.
                        /// </summary>
                        /// <value>The first spare block.</value>
                        public SourceSpare1Area SourceSpare1 { get; private set; }
                        /// <summary>
                        /// Gets the second spare block.
                        /// </summary>
                        /// <value>The second spare block.</value>
                        public SourceSpare2Area SourceSpare2 { get; private set; }
                        /// <summary>
                        /// Gets the third spare block.
                        /// </summary>
                        /// <value>The third spare block.</value>
                        public SourceSpare3Area SourceSpare3 { get; private set; }
                    }
                    #endregion
                }

                #endregion
            }

        }
    }

}
