/*
 * Describes the byte layout of a device memory region as a tree of MemoryAreaDetailed nodes. Each
 * constructor appends its fields in address order with AddField and fills the gaps with AddSpace.
 * The top-level constructor puts one command block in each 256-byte slot from relative 0xA00000 to
 * 0xA00900, then places two large regions at 0xA10000 and 0xA30000. Several blocks start with the
 * 5-byte header from BaseSpkMateDirectCommandArea, and split blocks place a start sub-area, then
 * padding, then a results sub-area at a fixed offset. Sub-area bounds are given as explicit
 * addresses while fields are appended one after another, so the declared sizes, padding and
 * addresses must add up exactly.
 */
using System;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class SpeakerMateArea : MemoryAreaDetailed
        {
            /// <summary>
            /// For each block, its span (end minus start) plus the AddSpace that follows it equals
            /// the distance to the next block's start. That keeps the appended sequence in step
            /// with the literal addresses, so changing any block size means recomputing the padding
            /// after it.
            /// </summary>
            public SpeakerMateArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
            {
                // Spans 0x285 = 645 bytes: a 1-byte start field, 4 status bytes and four 160-byte
                // channel responses (1 + 4 + 640).
                Discovery = AddField(new DiscoveryArea(this,CalculateChildAddress(0xA00000),CalculateChildAddress(0xA00285), 0));
                // 645 + 0x7B (123) = 768 = 0x300, which puts the next field exactly at
                // LedCommand's start address.
                this.AddSpace(0x007B);

                // 6 bytes: the 5-byte header plus one status byte. 6 + 0xFA (250) = 256, reaching
                // 0xA00400.
                LedCommand = AddField(new LedCommandArea(this,CalculateChildAddress(0xA00300),CalculateChildAddress(0xA00306), 0));
                this.AddSpace(0x00FA);

                // 16 bytes, made of an 8-byte start block and an 8-byte result block. 16 + 0xF0
                // (240) = 256.
                MeasCommandNOTIMPLEMENTED = AddField(new MeasCommandNOTIMPLEMENTEDArea(this,CalculateChildAddress(0xA00400),CalculateChildAddress(0xA00410), 0));
                this.AddSpace(0x00F0);

                // The end 0x520 + 12 gives a 44-byte span: a 6-byte start block, 10 padding bytes
                // and 28 result bytes. 44 + 0xD4 (212) = 256.
                GetInfoCommand = AddField(new GetInfoCommandArea(this,CalculateChildAddress(0xA00500),CalculateChildAddress(0xA00520 + 12), 0));
                this.AddSpace(0x00D4);

                // 0x17 = 23 bytes: the 5-byte header, two single bytes and four floats. 23 + 0xE9
                // (233) = 256.
                BufferAcquisitionCommand = AddField(new BufferAcquisitionCommandArea(this,CalculateChildAddress(0xA00600),CalculateChildAddress(0xA00617), 0));
                this.AddSpace(0x00E9);

                // 0x40 + 20 = 84 bytes: a 64-byte start slot plus 20 result bytes. 84 + 0xAC (172)
                // = 256.
                DFTMeasCommand = AddField(new DFTMeasCommandArea(this,CalculateChildAddress(0xA00700),CalculateChildAddress(0xA00740 + 20), 0));
                this.AddSpace(0x00AC);

                // 0x40 + 24 = 88 bytes: a 64-byte start slot plus 24 result bytes. 88 + 0xA8 (168)
                // = 256.
                AccelerometerCommand = AddField(new AccelerometerCommandArea(this,CalculateChildAddress(0xA00800),CalculateChildAddress(0xA00840 + 24) , 0));
                this.AddSpace(0x00A8);

                // 128 + 11 = 139 bytes: an 11-byte header followed by a 128-byte payload.
                FWUploadBroadcast = AddField(new FWUploadBroadcastArea(this,CalculateChildAddress(0xA00900),CalculateChildAddress(0xA00900 + 128 + 11) , 0));
                // 0x900 + 139 + 0xF675 (63093) = 0x10000, so the next region starts at 0xA10000
                // rather than in the next 256-byte slot.
                this.AddSpace(0xF675);

                // Span 256 + 65541 = 65797 bytes. Adding the 0xFEFB (65275) padding gives 0x20000,
                // which reaches 0xA30000.
                SpeakerMateFWUpdate = AddField(new SpeakerMateFWUpdateArea(this,CalculateChildAddress(0xA10000),CalculateChildAddress(0xA10000 + 256 + 65541) , 0));
                this.AddSpace(0xFEFB);

                // 65541 bytes, the same length as the region placed at offset 256 inside
                // SpeakerMateFWUpdate. Nothing is appended after it.
                SpareArea = AddField(new SpareAreaArea(this,CalculateChildAddress(0xA30000),CalculateChildAddress(0xA30000 + 65541), 0));
            }

            /// <summary>
            /// Shared 5-byte header: an amplifier channel byte at offset 0, then a 32-bit ID at
            /// offset 1. It serves as a base class for several start blocks, and
            /// AccelerometerCommandArea also uses it directly as a start block with no extra
            /// fields.
            /// </summary>
            public class BaseSpkMateDirectCommandArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed AmplifierChannel { get; private set; }

                public MemoryAreaDetailed SpeakerMateID { get; private set; }


                public BaseSpkMateDirectCommandArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {

                    // The base constructor runs before any derived one. After these two calls
                    // UsedSize covers 1 + 4 = 5 bytes, the value the derived constructors pad
                    // against.
                    AmplifierChannel = AddField( 1, Types.Byte);
                    SpeakerMateID = AddField( 4, Types.UInt32);
                }
            }

            #region DISCOVERY
            /// <summary>
            /// Fixed layout: a start byte at offset 0, four status bytes at offsets 1 to 4, then
            /// channel n's response at 5 + n*160 for n from 0 to 3.
            /// </summary>
            public class DiscoveryArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed DiscoveryCommandStart { get; private set; }

                public DiscoveryCommandStatusArea DiscoveryCommandStatus { get; private set; }

                public DiscoveryResponseCH_Area DiscoveryResponseCH1 { get; private set; }
                public DiscoveryResponseCH_Area DiscoveryResponseCH2 { get; private set; }
                public DiscoveryResponseCH_Area DiscoveryResponseCH3 { get; private set; }
                public DiscoveryResponseCH_Area DiscoveryResponseCH4 { get; private set; }

                public DiscoveryArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    DiscoveryCommandStart = AddField( 1, Types.Byte);
                    // Covers offsets 1 to 5, one status byte per channel, and it directly follows
                    // the single start byte.
                    DiscoveryCommandStatus = AddField( new DiscoveryCommandStatusArea(this, CalculateChildAddress(startAddress + 1), CalculateChildAddress(startAddress + 1 + 4)));

                    // For n = 0 the span is offsets 5 to 165. The same formula with n = 3 gives
                    // 485 to 645, the end of the whole Discovery block. The last argument (0 to 3)
                    // is passed as the index.
                    DiscoveryResponseCH1 = AddField( new DiscoveryResponseCH_Area(this, CalculateChildAddress(startAddress + 1 + 4 + 0*160), CalculateChildAddress(startAddress + 1 + 4 + 0*160 + 160), 0));
                    DiscoveryResponseCH2 = AddField( new DiscoveryResponseCH_Area(this, CalculateChildAddress(startAddress + 1 + 4 + 1*160), CalculateChildAddress(startAddress + 1 + 4 + 1*160 + 160), 1));
                    DiscoveryResponseCH3 = AddField( new DiscoveryResponseCH_Area(this, CalculateChildAddress(startAddress + 1 + 4 + 2*160), CalculateChildAddress(startAddress + 1 + 4 + 2*160 + 160), 2));
                    DiscoveryResponseCH4 = AddField( new DiscoveryResponseCH_Area(this, CalculateChildAddress(startAddress + 1 + 4 + 3*160), CalculateChildAddress(startAddress + 1 + 4 + 3*160 + 160), 3));
                
                }
                /// <summary>
                /// Four consecutive one-byte fields in channel order, matching the exact 4-byte
                /// span the parent assigns.
                /// </summary>
                public class DiscoveryCommandStatusArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed DiscoveryStatusCH1 { get; private set; }
                    public MemoryAreaDetailed DiscoveryStatusCH2 { get; private set; }
                    public MemoryAreaDetailed DiscoveryStatusCH3 { get; private set; }
                    public MemoryAreaDetailed DiscoveryStatusCH4 { get; private set; }


                    public DiscoveryCommandStatusArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        DiscoveryStatusCH1 = AddField(1, Types.Byte);
                        DiscoveryStatusCH2 = AddField(1, Types.Byte);
                        DiscoveryStatusCH3 = AddField(1, Types.Byte);
                        DiscoveryStatusCH4 = AddField(1, Types.Byte);
                    }
                }

                /// <summary>
                /// One 160-byte block per channel: twenty 4-byte IDs fill the first 80 bytes, and
                /// an 80-byte spare field fills the rest.
                /// </summary>
                public class DiscoveryResponseCH_Area : MemoryAreaDetailed
                {
                
                    public MemoryAreaDetailed DiscoveredID1 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID2 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID3 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID4 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID5 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID6 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID7 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID8 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID9 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID10 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID11 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID12 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID13 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID14 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID15 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID16 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID17 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID18 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID19 { get; private set; }
                    public MemoryAreaDetailed DiscoveredID20 { get; private set; }
                    public MemoryAreaDetailed SpareAreaCH { get; private set; }
                    
                    
                    public DiscoveryResponseCH_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The IDs are appended in numeric order, so DiscoveredIDk sits at offset
                        // 4*(k-1). For example, DiscoveredID20 is at offset 76 and ends at 80.
                        DiscoveredID1 = AddField(4, Types.UInt32);
                        DiscoveredID2 = AddField(4, Types.UInt32);
                        DiscoveredID3 = AddField(4, Types.UInt32);
                        DiscoveredID4 = AddField(4, Types.UInt32);
                        DiscoveredID5 = AddField(4, Types.UInt32);
                        DiscoveredID6 = AddField(4, Types.UInt32);
                        DiscoveredID7 = AddField(4, Types.UInt32);
                        DiscoveredID8 = AddField(4, Types.UInt32);
                        DiscoveredID9 = AddField(4, Types.UInt32);
                        DiscoveredID10 = AddField(4, Types.UInt32);
                        DiscoveredID11 = AddField(4, Types.UInt32);
                        DiscoveredID12 = AddField(4, Types.UInt32);
                        DiscoveredID13 = AddField(4, Types.UInt32);
                        DiscoveredID14 = AddField(4, Types.UInt32);
                        DiscoveredID15 = AddField(4, Types.UInt32);
                        DiscoveredID16 = AddField(4, Types.UInt32);
                        DiscoveredID17 = AddField(4, Types.UInt32);
                        DiscoveredID18 = AddField(4, Types.UInt32);
                        DiscoveredID19 = AddField(4, Types.UInt32);
                        DiscoveredID20 = AddField(4, Types.UInt32);
                        // Brings the total to 80 + 80 = 160, matching the span the parent gives
                        // each channel.
                        SpareAreaCH = AddField(80, Types.UInt32);
                    }
                }
                #endregion
            }

            #region LED COMMAND
            /// <summary>
            /// Adds one byte after the shared header, for 6 bytes in total, which is what the
            /// parent reserves (0x306 - 0x300).
            /// </summary>
            public class LedCommandArea : BaseSpkMateDirectCommandArea
            {
                public MemoryAreaDetailed LedStatus { get; private set; }
                public LedCommandArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    // With the base header at 5 bytes this padding is zero. It pins the next field
                    // at offset 5 relative to the header.
                    this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                    // LED STATUS
                    LedStatus = AddField( 1, Types.Bitmask);
                }
            }
            #endregion

            #region MEAS COMMAND
            /// <summary>
            /// Two 8-byte sub-areas placed back to back with no gap, filling the 16 bytes the
            /// parent assigns.
            /// </summary>
            public class MeasCommandNOTIMPLEMENTEDArea : MemoryAreaDetailed
            {

                public MeasCommandStartArea MeasCommandStart { get; private set; }
                public MeasCommandResultsArea MeasCommandResults { get; private set; }

                public MeasCommandNOTIMPLEMENTEDArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    MeasCommandStart = AddField( new MeasCommandStartArea(this, CalculateChildAddress(startAddress), CalculateChildAddress(startAddress + 8)));
                    MeasCommandResults = AddField( new MeasCommandResultsArea(this, CalculateChildAddress(startAddress + 8), CalculateChildAddress(startAddress + 8 + 8)));
                }

                /// <summary>
                /// 5-byte header + 2-byte sample count at offset 5 + 1-byte channel at offset 7 = 8
                /// bytes, matching the start + 8 bound the parent gives.
                /// </summary>
                public class MeasCommandStartArea : BaseSpkMateDirectCommandArea
                {
                    public MemoryAreaDetailed NumSamples { get; private set; }
                    public MemoryAreaDetailed ADCChannel { get; private set; }
                    public MeasCommandStartArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                        NumSamples = AddField( 2, Types.UInt16);
                        ADCChannel = AddField( 1, Types.Byte);
                    }
                }

                /// <summary>
                /// Two 4-byte floats (peak at offset 0, RMS at offset 4) fill the 8-byte result
                /// span.
                /// </summary>
                public class MeasCommandResultsArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed AdcChannelPeak { get; private set; }
                    public MemoryAreaDetailed AdcChannelRMS { get; private set; }
                    public MeasCommandResultsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        AdcChannelPeak = AddField( 4, Types.Float);
                        AdcChannelRMS = AddField( 4, Types.Float);
                    }
                }

            }

            #endregion

            #region GET INFO COMMAND
            /// <summary>
            /// Start block at offsets 0 to 6, padding up to offset 16, and results from offset 16
            /// to 44.
            /// </summary>
            public class GetInfoCommandArea : MemoryAreaDetailed
            {
                public GetInfoCommandStartArea GetInfoCommandStart { get; private set; }
                public GetInfoCommandResultsArea GetInfoCommandResults { get; private set; }
                public GetInfoCommandArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    GetInfoCommandStart = AddField( new GetInfoCommandStartArea(this, CalculateChildAddress(startAddress), CalculateChildAddress(startAddress + 6)));
                    // 6 + 10 = 16, so the next appended field lands where the results sub-area's
                    // explicit start address says it is.
                    this.AddSpace(10);
                    GetInfoCommandResults = AddField( new GetInfoCommandResultsArea(this, CalculateChildAddress(startAddress + 16), CalculateChildAddress(startAddress + 16 + 28)));
                }

                /// <summary>
                /// The 5-byte header plus one request byte at offset 5 makes the 6 bytes the parent
                /// reserves.
                /// </summary>
                public class GetInfoCommandStartArea : BaseSpkMateDirectCommandArea
                {
                    public MemoryAreaDetailed RequestedInfo { get; private set; }
                    public GetInfoCommandStartArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                        RequestedInfo = AddField( 1, Types.Byte);
                    }
                }
                
                /// <summary>
                /// 4 + 16 + 4 + 4 = 28 bytes, matching the start + 16 + 28 bound.
                /// </summary>
                public class GetInfoCommandResultsArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed SpeakerMateID { get; private set; }
                    public MemoryAreaDetailed FWVersion { get; private set; }
                    public MemoryAreaDetailed VoltageByDFT { get; private set; }
                    public MemoryAreaDetailed Temperature { get; private set; }
                    public GetInfoCommandResultsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        SpeakerMateID = AddField( 4, Types.UInt32);
                        // A 16-byte ASCII field (4 * 4) at offset 4, so the two floats that follow
                        // sit at offsets 20 and 24.
                        FWVersion = AddField( 4 * 4, Types.AsciiString);
                        VoltageByDFT = AddField( 4, Types.Float);
                        Temperature = AddField( 4, Types.Float);
                    }

                }


            }
            #endregion

            #region BUFFER INFO COMMAND
            /// <summary>
            /// A single block with no separate results part. After the header, AdcCh is at offset 5
            /// and SignalType at 6, then Gain1, Freq1, Gain2 and Freq2 sit at offsets 7, 11, 15 and
            /// 19, ending at 23.
            /// </summary>
            public class BufferAcquisitionCommandArea : BaseSpkMateDirectCommandArea
            {
                public MemoryAreaDetailed AdcCh { get; private set; }
                public MemoryAreaDetailed SignalType { get; private set; }
                public MemoryAreaDetailed Gain1 { get; private set; }
                public MemoryAreaDetailed Freq1 { get; private set; }
                public MemoryAreaDetailed Gain2 { get; private set; }
                public MemoryAreaDetailed Freq2 { get; private set; }
                
                public BufferAcquisitionCommandArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                    AdcCh = AddField( 1, Types.Byte);
                    SignalType = AddField( 1, Types.Byte);
                    Gain1 = AddField( 4, Types.Float);
                    Freq1 = AddField( 4, Types.Float);
                    Gain2 = AddField( 4, Types.Float);
                    Freq2 = AddField( 4, Types.Float);
                }
            }
            #endregion

            #region DFT MEAS COMMAND
            /// <summary>
            /// The start block takes offsets 0 to 9, padding fills up to 64, and the results occupy
            /// offsets 64 to 84.
            /// </summary>
            public class DFTMeasCommandArea : MemoryAreaDetailed
            {
                public DFTMeasCommandStartArea DFTMeasCommandStart { get; private set; }
                public DFTMeasCommandResultsArea DFTMeasCommandResults { get; private set; }
                public DFTMeasCommandArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    DFTMeasCommandStart = AddField( new DFTMeasCommandStartArea(this, CalculateChildAddress(startAddress), CalculateChildAddress(startAddress + 9)));
                    // 9 + 55 = 64, keeping the appended order aligned with the results' explicit
                    // address at startAddress + 64.
                    this.AddSpace(55);
                    DFTMeasCommandResults = AddField( new DFTMeasCommandResultsArea(this, CalculateChildAddress(startAddress + 64), CalculateChildAddress(startAddress + 64 + 20)));
                }

                /// <summary>
                /// The 5-byte header plus a 4-byte float at offset 5 makes the 9 bytes the parent
                /// reserves.
                /// </summary>
                public class DFTMeasCommandStartArea : BaseSpkMateDirectCommandArea
                {
                    public MemoryAreaDetailed DFTFrequency { get; private set; }
                    public DFTMeasCommandStartArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                        DFTFrequency = AddField( 4, Types.Float);
                    }
                }

                /// <summary>
                /// A 32-bit ID followed by four floats, 20 bytes in all, matching the + 20 bound.
                /// </summary>
                public class DFTMeasCommandResultsArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed SpeakerMateID { get; private set; }
                    public MemoryAreaDetailed SelectedADCChannelMagnitude { get; private set; }
                    public MemoryAreaDetailed SelectedADCChannelPhase { get; private set; }
                    public MemoryAreaDetailed VoltageMagnitude { get; private set; }
                    public MemoryAreaDetailed VoltagePhase { get; private set; }
                    public DFTMeasCommandResultsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                       
                        SpeakerMateID = AddField( 4, Types.UInt32);
                        SelectedADCChannelMagnitude = AddField( 4, Types.Float);
                        SelectedADCChannelPhase = AddField( 4, Types.Float);
                        VoltageMagnitude = AddField( 4, Types.Float);
                        VoltagePhase = AddField( 4, Types.Float);
                    }
                }
            }
            #endregion

            #region ACCELEROMETER COMMAND
            /// <summary>
            /// Same split shape as the DFT block: a start block, padding up to offset 64, then
            /// results.
            /// </summary>
            public class AccelerometerCommandArea : MemoryAreaDetailed
            {
                public BaseSpkMateDirectCommandArea AccelerometerCommandStart { get; private set; }
                public AccelerometerCommandResultsArea AccelerometerCommandResults { get; private set; }
                public AccelerometerCommandArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    // Uses the header class itself as the start block, so it spans exactly 5 bytes
                    // with no extra fields.
                    AccelerometerCommandStart = AddField( new BaseSpkMateDirectCommandArea(this, CalculateChildAddress(startAddress), CalculateChildAddress(startAddress + 5)));
                    // 5 + 59 = 64, the offset the results sub-area is given.
                    this.AddSpace(59);
                    AccelerometerCommandResults = AddField( new AccelerometerCommandResultsArea(this, CalculateChildAddress(startAddress + 64), CalculateChildAddress(startAddress + 64 + 24)));
                }

                /// <summary>
                /// A 32-bit ID followed by five floats, 6 * 4 = 24 bytes, matching the + 24 bound.
                /// </summary>
                public class AccelerometerCommandResultsArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed SpeakerMateID { get; private set; }
                    public MemoryAreaDetailed Ax { get; private set; }
                    public MemoryAreaDetailed Ay { get; private set; }
                    public MemoryAreaDetailed Az { get; private set; }
                    public MemoryAreaDetailed Mag { get; private set; }
                    public MemoryAreaDetailed TiltAngle { get; private set; }
                    public AccelerometerCommandResultsArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        SpeakerMateID = AddField( 4, Types.UInt32);
                        Ax = AddField( 4, Types.Float);
                        Ay = AddField( 4, Types.Float);
                        Az = AddField( 4, Types.Float);
                        Mag = AddField( 4, Types.Float);
                        TiltAngle = AddField( 4, Types.Float);
                    }
                }
            }
            #endregion

            #region UPLOAD BROADCAST COMMAND
            /// <summary>
            /// Unlike the direct command blocks, this has no 5-byte header. The channel byte,
            /// offset, CRC and length take 1 + 4 + 4 + 2 = 11 bytes, and then a 128-byte payload
            /// runs from offset 11 to 139.
            /// </summary>
            public class FWUploadBroadcastArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed Channel { get; private set; }
                public MemoryAreaDetailed OffsetAddress { get; private set; }
                public MemoryAreaDetailed CrcFW { get; private set; }
                public MemoryAreaDetailed PacketLength { get; private set; }
                public MemoryAreaDetailed Data { get; private set; }
                public FWUploadBroadcastArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Channel = AddField( 1, Types.Byte);
                    OffsetAddress = AddField( 4, Types.UInt32);
                    CrcFW = AddField( 4, Types.UInt32);
                    PacketLength = AddField( 2, Types.UInt16);
                    // A fixed 128-byte field, whatever value PacketLength holds. Its size together
                    // with the 11 header bytes gives the 139-byte span used in the parent's end
                    // address.
                    Data = AddField( 128, Types.ByteArray);
                }
            }
            #endregion

            #region UPDATE
            public partial class SpeakerMateFWUpdateArea : MemoryAreaDetailed
            {
                public SpeakerMateFWStartArea SpeakerMateFWStart { get; private set; }
                public SpeakerMateFWAreaArea SpeakerMateFWArea { get; private set; }
                /// <summary>
                /// The start block takes offsets 0 to 13, padding runs up to 256, and a 65541-byte
                /// region follows from offset 256.
                /// </summary>
                public SpeakerMateFWUpdateArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                {
                    // The bound 0x0005 + 4 + 4 = 13 is the header plus two 32-bit fields.
                    SpeakerMateFWStart = AddField( new SpeakerMateFWStartArea(this, CalculateChildAddress(startAddress), CalculateChildAddress(startAddress + 0x0005 + 4 + 4)));
                    // 13 + 0xF3 (243) = 256, which matches the explicit start + 256 of the next
                    // sub-area.
                    this.AddSpace(0x00F3);
                    SpeakerMateFWArea = AddField( new SpeakerMateFWAreaArea(this, CalculateChildAddress(startAddress + 256), CalculateChildAddress(startAddress + 256 + 65541)));
                }

                /// <summary>
                /// The 5-byte header, then a 32-bit size at offset 5 and a 32-bit CRC at offset 9,
                /// ending at 13.
                /// </summary>
                public class SpeakerMateFWStartArea : BaseSpkMateDirectCommandArea
                {

                    public MemoryAreaDetailed SpeakerMateSpareFWSize { get; private set; }
                    public MemoryAreaDetailed SpeakerMateSpareFWCRC { get; private set; }
                    public SpeakerMateFWStartArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null , string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion) 
                    {
                        this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                        SpeakerMateSpareFWSize = AddField( 4, Types.UInt32);
                        SpeakerMateSpareFWCRC = AddField( 4, Types.UInt32);
                    }
                }
            }
            #endregion
        }
    }
}
