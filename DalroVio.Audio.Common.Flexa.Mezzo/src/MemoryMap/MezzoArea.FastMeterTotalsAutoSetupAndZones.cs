/*
 * Describes a region of device memory as a tree of nested MemoryAreaDetailed classes: per-channel
 * fast meter readings, limiter and DSP load meters, the per-way auto-setup parameters, results and
 * start trigger, and the zone settings. Each constructor passes its range to the base class and
 * then calls AddField. It either passes a firmware size and a Types value for a leaf, or a child
 * area whose start and end come from CalculateChildAddress. Leaf fields carry no offset, so their
 * call order decides which property reads which bytes, and their sizes add up to the area's range.
 * Where two consecutive children leave a gap, AddSpace is called with exactly that gap's size
 * before the next child is added.
 */
using System;
using System.Linq;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        //-----------------> Readings <---------------------------------
        public partial class ReadingsArea : MemoryAreaDetailed
        {
			//-----------------> Fast Meters <---------------------------------
            public partial class FastMetersArea : MemoryAreaDetailed
			{
				//-----------------> Fast Meter Ways <---------------------------------
				public partial class FastMeterWaysArea : MemoryAreaDetailed
				{
					//------------> Fast Meter way total Gain Reduction <---------------
					public partial class FastMeterWaysUserGainReductionTotalArea : MemoryAreaDetailed
					{
						//---------------------------------------------------------------

						public FastMeterWaysUserGainReductionTotalArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// The four channel totals are 4-byte floats added in order CH1 to CH4,
							// so this area takes 16 bytes. No offset is passed, so swapping two
							// calls would swap which channel each property reads.
							UserGainReductionTotalCH1 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							UserGainReductionTotalCH2 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							UserGainReductionTotalCH3 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							UserGainReductionTotalCH4 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						}
					}

					//------------> Fast Meter way Signal Presence <-----------
					public class FastMeterWaysSignalPresenceArea : MemoryAreaDetailed
					{
						/// <summary>
						/// Each property holds the leaf returned by AddField in the constructor.
						/// The private setter means only code inside this class can assign it.
						/// </summary>
						public MemoryAreaDetailed SignalPresenceCH1 { get; private set; }
						public MemoryAreaDetailed SignalPresenceCH2 { get; private set; }
						public MemoryAreaDetailed SignalPresenceCH3 { get; private set; }
						public MemoryAreaDetailed SignalPresenceCH4 { get; private set; }
						//----------------------------------------------

						public FastMeterWaysSignalPresenceArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Presence flags take sizeof(bool), one byte each, so the four
							// channels occupy four consecutive bytes read as Types.Bool, with CH1
							// first.
							SignalPresenceCH1 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
							SignalPresenceCH2 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
							SignalPresenceCH3 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
							SignalPresenceCH4 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
						}
					}
					//-----------------------------------------------
      
					//------------> Fast Meter way Signal Clipping <---------------
					public class FastMeterWaysSignalClippingArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed SignalClippingCH1 { get; private set; }
						public MemoryAreaDetailed SignalClippingCH2 { get; private set; }
						public MemoryAreaDetailed SignalClippingCH3 { get; private set; }
						public MemoryAreaDetailed SignalClippingCH4 { get; private set; }
						//-----------------------------------------------

						public FastMeterWaysSignalClippingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Uses the same one-byte-per-channel layout as the presence flags, so
							// the whole clipping area is 4 bytes, in CH1 to CH4 order.
							SignalClippingCH1 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
							SignalClippingCH2 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
							SignalClippingCH3 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
							SignalClippingCH4 = AddField(firmwareTypeSize: sizeof(bool), type: Types.Bool);
						}
					}
     
					//------------> Fast Meter Headroom <---------------
					public class FastMeterWaysHeadroomArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed HeadroomCH1 { get; private set; }
						public MemoryAreaDetailed HeadroomCH2 { get; private set; }
						public MemoryAreaDetailed HeadroomCH3 { get; private set; }
						public MemoryAreaDetailed HeadroomCH4 { get; private set; }
      
						public FastMeterWaysHeadroomArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Headroom is one float per channel, 4 × 4 = 16 bytes, in the same CH1
							// to CH4 order as the other way meters.
							HeadroomCH1 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							HeadroomCH2 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							HeadroomCH3 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							HeadroomCH4 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						}
					}
				}
				//-------------------------------------------------

				//-----------------> Power Supply SOA <---------------------------------
				public class FastMeterPowerSupplyArea : MemoryAreaDetailed
				{
					/// <summary>
					/// Three float gain reduction readings, one per limiter property, take 12 bytes
					/// in the order they are added in the constructor below.
					/// </summary>
					public MemoryAreaDetailed SoaGainReductionPowerLimiter { get; private set; }
					public MemoryAreaDetailed SoaGainReductionTempTrLimiter { get; private set; }
					public MemoryAreaDetailed SoaGainReductionTempHSLimiter { get; private set; }
					public FastMeterPowerSupplyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						//Add Soa Meter fields
						SoaGainReductionPowerLimiter = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						SoaGainReductionTempTrLimiter = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						SoaGainReductionTempHSLimiter = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
					}
				}
                  
				//-----------------> Dsp Task Manager <---------------------------------
				public class FastMeterDspTaskManagerArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed AverageUsage { get; private set; }
					public MemoryAreaDetailed PeakUsage { get; private set; }
					public MemoryAreaDetailed OperatingState { get; private set; }
					
					public FastMeterDspTaskManagerArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// Two float usage readings are followed by a 4-byte word typed
						// Types.Flags, 12 bytes in all. OperatingState is therefore read as a
						// flags value rather than a number.
						AverageUsage = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						PeakUsage = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						OperatingState = AddField(firmwareTypeSize: sizeof(uint), type: Types.Flags);
					}
				}
    
				//-----------------> Gain Reduction Area <---------------------------------
				public class FastMeterGainReductionArea : MemoryAreaDetailed
				{
					/// <summary>
					/// The two child areas sit back to back. The first covers 48080 to 48096 and
					/// the second 48096 to 48112, each 16 bytes.
					/// </summary>
					public FastMeterSoaTotalGainReductionArea FastMeterSoaTotalGainReduction { get; private set; }
					public FastMeterTotalGainReductionArea FastMeterTotalGainReduction { get; private set; }

					public FastMeterGainReductionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// These addresses are written in decimal, unlike the hex used in AutoSetup
						// and zones. 48096 is both the end of the first child and the start of the
						// second, so the ranges touch with no gap and no AddSpace call is needed
						// between them.
						FastMeterSoaTotalGainReduction = AddField(new FastMeterSoaTotalGainReductionArea(parent: this, startAddress: CalculateChildAddress(48080), endAddress: CalculateChildAddress(48096), minFwVersion: null));
						FastMeterTotalGainReduction = AddField(new FastMeterTotalGainReductionArea(parent: this, startAddress: CalculateChildAddress(48096), endAddress: CalculateChildAddress(48112), minFwVersion: null));
					}

					/// <summary>
					/// Holds four float totals, CH1 to CH4, which exactly fill the 16 bytes the
					/// parent assigns this child (48080 to 48096).
					/// </summary>
					public class FastMeterSoaTotalGainReductionArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed SoaTotalGainReductionCH1 { get; private set; }
						public MemoryAreaDetailed SoaTotalGainReductionCH2 { get; private set; }
						public MemoryAreaDetailed SoaTotalGainReductionCH3 { get; private set; }
						public MemoryAreaDetailed SoaTotalGainReductionCH4 { get; private set; }

						//------------------------------------------------

						public FastMeterSoaTotalGainReductionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							SoaTotalGainReductionCH1 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							SoaTotalGainReductionCH2 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							SoaTotalGainReductionCH3 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							SoaTotalGainReductionCH4 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						}
					}

					/// <summary>
					/// Uses the same four-float layout as the SOA totals and fills the next 16
					/// bytes, 48096 to 48112.
					/// </summary>
					public class FastMeterTotalGainReductionArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed TotalGainReductionCH1 { get; private set; }
						public MemoryAreaDetailed TotalGainReductionCH2 { get; private set; }
						public MemoryAreaDetailed TotalGainReductionCH3 { get; private set; }
						public MemoryAreaDetailed TotalGainReductionCH4 { get; private set; }

						//------------------------------------------------

						public FastMeterTotalGainReductionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							TotalGainReductionCH1 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							TotalGainReductionCH2 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							TotalGainReductionCH3 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
							TotalGainReductionCH4 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						}
					}
				}
			}
        }
        //-----------------> AutoSetup <---------------------------------
		public class AutoSetupArea : MemoryAreaDetailed
		{
			/// <summary>
			/// The four parameter ways share one type, and so do the four result ways. They are
			/// told apart only by the address range and index each gets in the constructor. Each
			/// parameter way is also added with its own key string whose suffix, 0 to 3, equals
			/// that index.
			/// </summary>
			public AutoSetupParametersWay_Area AutoSetupParametersWay1 { get; private set; }
			public AutoSetupParametersWay_Area AutoSetupParametersWay2 { get; private set; }
			public AutoSetupParametersWay_Area AutoSetupParametersWay3 { get; private set; }
			public AutoSetupParametersWay_Area AutoSetupParametersWay4 { get; private set; }
   
			/// <summary>
			/// The result ways are added without a key string, unlike the parameter ways.
			/// </summary>
			public AutoSetupResultsWay_Area AutoSetupResultsWay1 { get; private set; }
			public AutoSetupResultsWay_Area AutoSetupResultsWay2 { get; private set; }
			public AutoSetupResultsWay_Area AutoSetupResultsWay3 { get; private set; }
			public AutoSetupResultsWay_Area AutoSetupResultsWay4 { get; private set; }


			/// <summary>
			/// A single 4-byte area at 0xEF00, added after the result ways and a padding gap.
			/// </summary>
			public AutoSetupStartArea AutoSetupStart { get; private set; }


			//----------------------------------------------

			//------------------------------
			public AutoSetupArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress,
				int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
			{
				//AutoSetup parameters way 1
				AutoSetupParametersWay1 = AddField(
					new AutoSetupParametersWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xC000), endAddress: CalculateChildAddress(0xC00C), index: 0),
					"crc.flexa.autosetupparams.way.0");
				//AutoSetup parameters way 2
				AutoSetupParametersWay2 = AddField(
					new AutoSetupParametersWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xC00C), endAddress: CalculateChildAddress((uint)0xC018), index: 1),
					"crc.flexa.autosetupparams.way.1");
				//AutoSetup parameters way 3
				AutoSetupParametersWay3 = AddField(
					new AutoSetupParametersWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xC018), endAddress: CalculateChildAddress(0xC024), index: 2),
					"crc.flexa.autosetupparams.way.2");
				//AutoSetup parameters way 4
				AutoSetupParametersWay4 = AddField(
					new AutoSetupParametersWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xC024), endAddress: CalculateChildAddress((uint)0xC030), index: 3),
					"crc.flexa.autosetupparams.way.3");

				// The parameter ways are 12 bytes apart (0xC000, 0xC00C, 0xC018, 0xC024) and end
				// at 0xC030. Since 0xC030 + 0xD0 = 0xC100, this padding covers exactly the gap up
				// to the first result way. Moving any range above means recomputing this size.
				AddSpace(0xd0);

				//AutoSetup result way 1
				AutoSetupResultsWay1 = AddField(
					new AutoSetupResultsWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xC100), endAddress: CalculateChildAddress((uint)0xC79C), index: 0));
				//AutoSetup result way 2
				AutoSetupResultsWay2 = AddField(
					new AutoSetupResultsWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xC79C), endAddress: CalculateChildAddress((uint)0xCE38), index: 1));
				//AutoSetup result way 3
				AutoSetupResultsWay3 = AddField(
					new AutoSetupResultsWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xCE38), endAddress: CalculateChildAddress((uint)0xD4D4), index: 2));
				//AutoSetup result way 4
				AutoSetupResultsWay4 = AddField(
					new AutoSetupResultsWay_Area(parent: this, startAddress: CalculateChildAddress((uint)0xD4D4), endAddress: CalculateChildAddress((uint)0xDB70), index: 3));

				// Each result way spans 0x69C bytes: 0xC100, 0xC79C, 0xCE38, 0xD4D4, 0xDB70. Since
				// 0xDB70 + 0x1390 = 0xEF00, the start of AutoSetupStart, this padding fills the
				// gap exactly.
				AddSpace(0x1390);

				//AutoSetup start
				AutoSetupStart = AddField(
					new AutoSetupStartArea(parent: this, startAddress: CalculateChildAddress((uint)0xEF00), endAddress: CalculateChildAddress((uint)0xEF04)));
			}
   
			/// <summary>
			/// Holds one way's parameters: two 4-byte flags words and a float, 12 bytes. That
			/// matches the 0xC step between the four parameter way ranges.
			/// </summary>
			public class AutoSetupParametersWay_Area : MemoryAreaDetailed
			{
				public MemoryAreaDetailed AutoSetupFlagParameterWay { get; private set; }
				public MemoryAreaDetailed SpeakerVoltageWay { get; private set; }
				public MemoryAreaDetailed Sensitivity { get; private set; }

				//------------------------------------------------

				public AutoSetupParametersWay_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress,
					int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// The identifier strings are interpolated from BlockIndex in the constructor
					// body, which runs after the base constructor. They therefore use whatever
					// value the base class derived from the arguments, and each string is built
					// once, here.
					AutoSetupFlagParameterWay = AddField(firmwareTypeSize: sizeof(uint), type: Types.Flags, comlynxIdentifier: $"flexa.ways.{BlockIndex}.autosetup.parameters.flag");
					SpeakerVoltageWay = AddField(firmwareTypeSize: sizeof(uint), type: Types.Flags, comlynxIdentifier: $"flexa.ways.{BlockIndex}.autosetup.parameters.voltage");
					Sensitivity = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float, comlynxIdentifier: $"flexa.ways.{BlockIndex}.autosetup.parameters.sensitivity");
				}
			}
  
			/// <summary>
			/// Holds the results for one way: a 52-byte settings block followed by a 1640-byte
			/// impedance block. Together they make 0x69C bytes, the same step used between the four
			/// result ways in AutoSetupArea.
			/// </summary>
			public class AutoSetupResultsWay_Area : MemoryAreaDetailed
			{
				public AutoSetupSettingsResultArea AutoSetupSettingsResult { get; private set; }
				public AutoSetupImpedanceResultArea AutoSetupImpedanceResult { get; private set; }
   
				//------------------------------------------------
				public AutoSetupResultsWay_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress,
					int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// The settings child ends at 0xC134, where the impedance child begins, so the
					// two share a boundary and need no padding.
					AutoSetupSettingsResult = AddField(
						new AutoSetupSettingsResultArea(parent: this, startAddress: CalculateChildAddress((uint)0xC100), endAddress: CalculateChildAddress(0xC134)));
					AutoSetupImpedanceResult = AddField(
						new AutoSetupImpedanceResultArea(parent: this, startAddress: CalculateChildAddress((uint)0xC134), endAddress: CalculateChildAddress(0xC79C)));
				}

				/// <summary>
				/// Thirteen 4-byte values, 13 × 4 = 52 = 0x34 bytes, which is the span from 0xC100
				/// to 0xC134 given by the parent.
				/// </summary>
				public class AutoSetupSettingsResultArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed AutoSetupImpMeasChannelDone { get; private set; }
					public MemoryAreaDetailed AutoSetupStateResult { get; private set; }
					public MemoryAreaDetailed AutoSetupGain { get; private set; }
					public MemoryAreaDetailed AutoSetupHiPassFc { get; private set; }
					public MemoryAreaDetailed AutoSetupHiPassSlope { get; private set; }
					public MemoryAreaDetailed AutoSetupHiPassType { get; private set; }
					public MemoryAreaDetailed AutoSetupZNom { get; private set; }
					public MemoryAreaDetailed AutoSetupPeakLimiterThr { get; private set; }
					public MemoryAreaDetailed AutoSetupPeakLimiterAttackTime { get; private set; }
					public MemoryAreaDetailed AutoSetupPeakLimiterReleaseTime { get; private set; }
					public MemoryAreaDetailed AutoSetupRmsLimiterThr { get; private set; }
					public MemoryAreaDetailed AutoSetupRmsLimiterAttackTime { get; private set; }
					public MemoryAreaDetailed AutoSetupRmsLimiterReleaseTime { get; private set; }

					//------------------------------------------------

					public AutoSetupSettingsResultArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress,
						int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// The order below is the firmware layout: two flags words, the gain and
						// high-pass Fc floats, two more flags words, then AutoSetupZNom and six
						// limiter floats. AutoSetupImpMeasChannelDone uses sizeof(int) while the
						// others use sizeof(uint), but both are 4 bytes.
						AutoSetupImpMeasChannelDone = AddField(firmwareTypeSize: sizeof(int), type: Types.Flags);
						AutoSetupStateResult = AddField(firmwareTypeSize: sizeof(uint), type: Types.Flags);
						AutoSetupGain = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupHiPassFc = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupHiPassSlope = AddField(firmwareTypeSize: sizeof(uint), type: Types.Flags);
						AutoSetupHiPassType = AddField(firmwareTypeSize: sizeof(uint), type: Types.Flags);
						AutoSetupZNom = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupPeakLimiterThr = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupPeakLimiterAttackTime = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupPeakLimiterReleaseTime = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupRmsLimiterThr = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupRmsLimiterAttackTime = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
						AutoSetupRmsLimiterReleaseTime = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float);
					}
				}
    
				/// <summary>
				/// Two 4-byte flags words are followed by two 272-entry arrays: 4 + 4 + 272 × 2 +
				/// 272 × 4 = 1640 bytes. That is 0x668, the span from 0xC134 to 0xC79C.
				/// </summary>
				public class AutoSetupImpedanceResultArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed AutoSetupImpedanceChannel { get; private set; }
					public MemoryAreaDetailed AutoSetupImpedanceNumFreq { get; private set; }
					public MemoryAreaDetailed AutoSetupImpedanceFreq { get; private set; }
					public MemoryAreaDetailed AutoSetupImpedanceZ { get; private set; }

					//------------------------------------------------

					public AutoSetupImpedanceResultArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress,
						int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						AutoSetupImpedanceChannel = AddField(firmwareTypeSize: sizeof(int), type: Types.Flags);
						AutoSetupImpedanceNumFreq = AddField(firmwareTypeSize: sizeof(int), type: Types.Flags);
						// Holds 272 UInt16 entries, 544 bytes, as one field.
						AutoSetupImpedanceFreq = AddField(firmwareTypeSize: 272 * sizeof(UInt16), type: Types.UInt16);
						// The size is counted in 4-byte floats, 1088 bytes, even though the value
						// type is Types.Double. Using sizeof(double) here would make the fields
						// add up to more than the 1640-byte range.
						AutoSetupImpedanceZ = AddField(firmwareTypeSize: 272 * sizeof(Single), type: Types.Double); // convert from float to double
					}
				}
			}
   
			/// <summary>
			/// A single 4-byte flags word that fills 0xEF00 to 0xEF04.
			/// </summary>
			public class AutoSetupStartArea : MemoryAreaDetailed
			{
				public MemoryAreaDetailed AutoSetupStartOnChannel { get; private set; }

				//------------------------------------------------

				public AutoSetupStartArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress,
					int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					AutoSetupStartOnChannel = AddField(firmwareTypeSize: sizeof(int), type: Types.Flags);
				}
			}
		}

        //-----------------> Zone Block <---------------------------------
        public partial class ZoneBlockArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Common settings start at 0xF000 and EQ at 0xF100, with padding between them. Both
            /// are added with their own key strings.
            /// </summary>
            public ZoneCommonSettingsArea ZoneCommonSettings { get; private set; }
			public ZoneEQArea ZoneEQ { get; private set; }

            //----------------------------------------------

            //------------------------------
            public ZoneBlockArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, 
                int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {               
                //ZoneCommonSettings
				ZoneCommonSettings = AddField(
					new ZoneCommonSettingsArea(parent: this, startAddress: CalculateChildAddress((uint)0xF000), endAddress: CalculateChildAddress((uint)0xF048)),
					"crc.flexa.zones.common");
            
				// Common settings end at 0xF048. Since 0xF048 + 0xB8 = 0xF100, the start of
				// ZoneEQ, this padding covers the gap exactly.
				AddSpace(0xB8);

				// ZoneEQ spans 0xF100 to 0xF340, which is 0x240 or 576 bytes.
				ZoneEQ = AddField(
					new ZoneEQArea(parent: this, startAddress: CalculateChildAddress((uint)0xF100), endAddress: CalculateChildAddress((uint)0xF340)),
					"crc.flexa.zones.eq");
            }
          
            public partial class ZoneCommonSettingsArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Six child areas are laid out back to back from 0xF000 to 0xF048, each child's
                /// end being the next child's start.
                /// </summary>
                public EnableArea Enable { get; private set; }
                public MuteArea Mute { get; private set; }
                public GainArea Gain { get; private set; }
				public SourceGUIDArea SourceGUID { get; private set; }
				public ZoneGUIDArea ZoneGUID { get; private set; }
                public SubZoneGainArea SubZoneGain { get; private set; }

                //------------------------------------------------
                
                public ZoneCommonSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, 
                    int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Enable and Mute take 4 bytes each (one byte per line), while Gain,
                    // SourceGUID, ZoneGUID and SubZoneGain take 16 bytes each. That gives 4 + 4 +
                    // 4 × 16 = 72 = 0x48 bytes.
                    Enable = AddField(
                        new EnableArea(parent: this, startAddress: CalculateChildAddress((uint)0xF000), endAddress: CalculateChildAddress((uint)0xF004)));
                    Mute = AddField(
                        new MuteArea(parent: this, startAddress: CalculateChildAddress((uint)0xF004), endAddress: CalculateChildAddress((uint)0xF008)));
					Gain = AddField(
						new GainArea(parent: this, startAddress: CalculateChildAddress((uint)0xF008), endAddress: CalculateChildAddress((uint)0xF018)));
					SourceGUID = AddField(
						new SourceGUIDArea(parent: this, startAddress: CalculateChildAddress((uint)0xF018), endAddress: CalculateChildAddress((uint)0xF028)));
					ZoneGUID = AddField(
						new ZoneGUIDArea(parent: this, startAddress: CalculateChildAddress((uint)0xF028), endAddress: CalculateChildAddress((uint)0xF038)));
					SubZoneGain = AddField(
						new SubZoneGainArea(parent: this, startAddress: CalculateChildAddress((uint)0xF038), endAddress: CalculateChildAddress((uint)0xF048)));
                }

                /// <summary>
                /// Holds four one-byte enable values, one per input line, filling 0xF000 to 0xF004.
                /// </summary>
                public class EnableArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed ZoneEnable1 { get; private set; }
					public MemoryAreaDetailed ZoneEnable2 { get; private set; }
					public MemoryAreaDetailed ZoneEnable3 { get; private set; }
					public MemoryAreaDetailed ZoneEnable4 { get; private set; }

					//------------------------------------------------

					public EnableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, 
                        int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The size comes from sizeof(bool), one byte, but the value type is
                        // Types.UInt8, unlike the Types.Bool used by the signal presence meters.
                        // The line number in each identifier runs 0 to 3, while the property names
                        // run 1 to 4.
                        ZoneEnable1 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.0.zone.enable");
						ZoneEnable2 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.1.zone.enable");
						ZoneEnable3 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.2.zone.enable");
						ZoneEnable4 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.3.zone.enable");
					}
                }
              
				/// <summary>
				/// Uses the same one-byte-per-line layout as EnableArea, filling 0xF004 to 0xF008.
				/// </summary>
				public class MuteArea : MemoryAreaDetailed
                {
					public MemoryAreaDetailed ZoneMute1 { get; private set; }
					public MemoryAreaDetailed ZoneMute2 { get; private set; }
					public MemoryAreaDetailed ZoneMute3 { get; private set; }
					public MemoryAreaDetailed ZoneMute4 { get; private set; }

					//------------------------------------------------

					public MuteArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, 
                        int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
						ZoneMute1 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.0.zone.mute.mute");
						ZoneMute2 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.1.zone.mute.mute");
						ZoneMute3 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.2.zone.mute.mute");
						ZoneMute4 = AddField(firmwareTypeSize: sizeof(bool), type: Types.UInt8, comlynxIdentifier: "flexa.inputprocess.lines.3.zone.mute.mute");
					}
				}

				/// <summary>
				/// Four floats, one per input line, take 16 bytes and fill 0xF008 to 0xF018.
				/// </summary>
				public class GainArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed ZoneGain1 { get; private set; }
					public MemoryAreaDetailed ZoneGain2 { get; private set; }
					public MemoryAreaDetailed ZoneGain3 { get; private set; }
					public MemoryAreaDetailed ZoneGain4 { get; private set; }

					//------------------------------------------------

					public GainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, 
                        int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
						ZoneGain1 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float, comlynxIdentifier: "flexa.inputprocess.lines.0.zone.gain.gain");
						ZoneGain2 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float, comlynxIdentifier: "flexa.inputprocess.lines.1.zone.gain.gain");
						ZoneGain3 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float, comlynxIdentifier: "flexa.inputprocess.lines.2.zone.gain.gain");
						ZoneGain4 = AddField(firmwareTypeSize: sizeof(Single), type: Types.Float, comlynxIdentifier: "flexa.inputprocess.lines.3.zone.gain.gain");
					}
				}

				public partial class SourceGUIDArea : MemoryAreaDetailed
				{
					/// <summary>
					/// Three GUID properties are declared for the 16 bytes the parent assigns this
					/// area, 0xF018 to 0xF028.
					/// </summary>
					public MemoryAreaDetailed SourceGUID1 { get; private set; }
					public MemoryAreaDetailed SourceGUID2 { get; private set; }
					public MemoryAreaDetailed SourceGUID3 { get; private set; }
				}
			}
		}
	}
}
