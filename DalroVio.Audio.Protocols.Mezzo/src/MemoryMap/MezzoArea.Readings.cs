/*
 * Defines the layout of fast meter readings as areas nested under ReadingsArea.FastMetersArea.
 * Each area is a MainBaseArea whose constructor registers its fields with AddField in call order
 * and sets no addresses of its own, relying on the start and end addresses its parent passes. Most
 * per-way areas hold one value for each of CH1 to CH4: four 4-byte floats (16 bytes) for the
 * gain-reduction and headroom readings, and four 1-byte bools (4 bytes) for signal presence and
 * clipping. FastMeterPowerSupplyArea and FastMeterDspTaskManagerArea each hold three 4-byte values
 * (12 bytes). The span a parent assigns should equal these summed sizes.
 */
using System;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
	public partial class MezzoArea
	{
		public partial class ReadingsArea : MainBaseArea
		{
			#region FastMeterArea
			public partial class FastMetersArea : MainBaseArea
			{
				#region FastMeterWaysArea
				public partial class FastMeterWaysArea : MainBaseArea
				{
					public partial class FastMeterWaysSoaGainReductionVoltageHfLimiterArea : MainBaseArea
					{
						/// <summary>
						/// Channel properties are set once in the constructor; the private setter
						/// keeps callers from swapping the field node afterwards.
						/// </summary>
						public MainBaseArea SoaGainReductionVoltageHfLimiterCH2
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionVoltageHfLimiterCH3
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionVoltageHfLimiterCH4
						{
							get; private set;
						}

						/// <summary>
						/// Registers CH1 to CH4 in that order at 4 bytes each, so CH1 sits at the
						/// area start and CH4 at offset 12. The area needs a 16-byte span.
						/// </summary>
						public FastMeterWaysSoaGainReductionVoltageHfLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							SoaGainReductionVoltageHfLimiterCH1 = AddField(4, Types.Float);
							SoaGainReductionVoltageHfLimiterCH2 = AddField(4, Types.Float);
							SoaGainReductionVoltageHfLimiterCH3 = AddField(4, Types.Float);
							SoaGainReductionVoltageHfLimiterCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Same four-float, 16-byte shape as the HF voltage limiter area, with one
					/// float per channel.
					/// </summary>
					public class FastMeterWaysSoaGainReductionCurrentLongLimiterArea : MainBaseArea
					{
						public MainBaseArea SoaGainReductionCurrentLongLimiterCH1
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionCurrentLongLimiterCH2
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionCurrentLongLimiterCH3
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionCurrentLongLimiterCH4
						{
							get; private set;
						}

						/// <summary>
						/// Offsets follow call order: CH1 at 0, CH2 at 4, CH3 at 8, CH4 at 12.
						/// Reordering these calls swaps which channel reads which bytes.
						/// </summary>
						public FastMeterWaysSoaGainReductionCurrentLongLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							SoaGainReductionCurrentLongLimiterCH1 = AddField(4, Types.Float);
							SoaGainReductionCurrentLongLimiterCH2 = AddField(4, Types.Float);
							SoaGainReductionCurrentLongLimiterCH3 = AddField(4, Types.Float);
							SoaGainReductionCurrentLongLimiterCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Another four-float area, laid out exactly like the long current limiter area
					/// beside it.
					/// </summary>
					public class FastMeterWaysSoaGainReductionCurrentShortLimiterArea : MainBaseArea
					{
						public MainBaseArea SoaGainReductionCurrentShortLimiterCH1
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionCurrentShortLimiterCH2
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionCurrentShortLimiterCH3
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionCurrentShortLimiterCH4
						{
							get; private set;
						}

						/// <summary>
						/// 4 × 4 = 16 bytes, with channels in ascending order from the area start.
						/// </summary>
						public FastMeterWaysSoaGainReductionCurrentShortLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							SoaGainReductionCurrentShortLimiterCH1 = AddField(4, Types.Float);
							SoaGainReductionCurrentShortLimiterCH2 = AddField(4, Types.Float);
							SoaGainReductionCurrentShortLimiterCH3 = AddField(4, Types.Float);
							SoaGainReductionCurrentShortLimiterCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// One float per channel for the power limiter reading, 16 bytes in total.
					/// </summary>
					public class FastMeterWaysSoaGainReductionPowerLimiterArea : MainBaseArea
					{
						public MainBaseArea SoaGainReductionPowerLimiterCH1
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionPowerLimiterCH2
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionPowerLimiterCH3
						{
							get; private set;
						}
						public MainBaseArea SoaGainReductionPowerLimiterCH4
						{
							get; private set;
						}

						/// <summary>
						/// CH1 to CH4 at offsets 0, 4, 8 and 12; a span shorter than 16 bytes would
						/// not hold CH4.
						/// </summary>
						public FastMeterWaysSoaGainReductionPowerLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							SoaGainReductionPowerLimiterCH1 = AddField(4, Types.Float);
							SoaGainReductionPowerLimiterCH2 = AddField(4, Types.Float);
							SoaGainReductionPowerLimiterCH3 = AddField(4, Types.Float);
							SoaGainReductionPowerLimiterCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Four per-channel floats for the peak voltage limiter, following the same
					/// 16-byte pattern as the areas above.
					/// </summary>
					public class FastMeterWaysUserGainReductionVoltageLimiterPeakArea : MainBaseArea
					{
						public MainBaseArea UserGainReductionVoltageLimiterPeakCH1
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionVoltageLimiterPeakCH2
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionVoltageLimiterPeakCH3
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionVoltageLimiterPeakCH4
						{
							get; private set;
						}

						/// <summary>
						/// Registration order fixes the byte offsets, CH1 first, so the calls must
						/// stay in channel order.
						/// </summary>
						public FastMeterWaysUserGainReductionVoltageLimiterPeakArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							UserGainReductionVoltageLimiterPeakCH1 = AddField(4, Types.Float);
							UserGainReductionVoltageLimiterPeakCH2 = AddField(4, Types.Float);
							UserGainReductionVoltageLimiterPeakCH3 = AddField(4, Types.Float);
							UserGainReductionVoltageLimiterPeakCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Four per-channel floats for the RMS voltage limiter, 16 bytes.
					/// </summary>
					public class FastMeterWaysUserGainReductionVoltageLimiterRmsArea : MainBaseArea
					{
						public MainBaseArea UserGainReductionVoltageLimiterRmsCH1
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionVoltageLimiterRmsCH2
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionVoltageLimiterRmsCH3
						{
							get; private set;
						}

						/// <summary>
						/// CH4 is laid out at offset 12 because it is registered last in the
						/// constructor.
						/// </summary>
						public MainBaseArea UserGainReductionVoltageLimiterRmsCH4
						{
							get; private set;
						}

						/// <summary>
						/// 4 + 4 + 4 + 4 = 16 bytes, matching the other per-channel float areas.
						/// </summary>
						public FastMeterWaysUserGainReductionVoltageLimiterRmsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							UserGainReductionVoltageLimiterRmsCH1 = AddField(4, Types.Float);
							UserGainReductionVoltageLimiterRmsCH2 = AddField(4, Types.Float);
							UserGainReductionVoltageLimiterRmsCH3 = AddField(4, Types.Float);
							UserGainReductionVoltageLimiterRmsCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Per-channel floats for the clip limiter, again 16 bytes.
					/// </summary>
					public class FastMeterWaysUserGainReductionClipLimiterArea : MainBaseArea
					{
						public MainBaseArea UserGainReductionClipLimiterCH1
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionClipLimiterCH2
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionClipLimiterCH3
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionClipLimiterCH4
						{
							get; private set;
						}

						/// <summary>
						/// CH1 to CH4 at offsets 0 to 12 in steps of 4.
						/// </summary>
						public FastMeterWaysUserGainReductionClipLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							UserGainReductionClipLimiterCH1 = AddField(4, Types.Float);
							UserGainReductionClipLimiterCH2 = AddField(4, Types.Float);
							UserGainReductionClipLimiterCH3 = AddField(4, Types.Float);
							UserGainReductionClipLimiterCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Per-channel totals, one float each, 16 bytes.
					/// </summary>
					public class FastMeterWaysUserGainReductionTotalArea : MainBaseArea
					{
						public MainBaseArea UserGainReductionTotalCH1
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionTotalCH2
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionTotalCH3
						{
							get; private set;
						}
						public MainBaseArea UserGainReductionTotalCH4
						{
							get; private set;
						}

						/// <summary>
						/// Same offsets as the individual limiter areas (0, 4, 8, 12), so CHn lines
						/// up at the same offset across all these areas.
						/// </summary>
						public FastMeterWaysUserGainReductionTotalArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							UserGainReductionTotalCH1 = AddField(4, Types.Float);
							UserGainReductionTotalCH2 = AddField(4, Types.Float);
							UserGainReductionTotalCH3 = AddField(4, Types.Float);
							UserGainReductionTotalCH4 = AddField(4, Types.Float);
						}
					}

					/// <summary>
					/// Unlike the float areas, each channel here is a 1-byte Bool, so the whole
					/// area is only 4 bytes.
					/// </summary>
					public class FastMeterWaysSignalPresenceArea : MainBaseArea
					{
						public MainBaseArea SignalPresenceCH1
						{
							get; private set;
						}
						public MainBaseArea SignalPresenceCH2
						{
							get; private set;
						}
						public MainBaseArea SignalPresenceCH3
						{
							get; private set;
						}
						public MainBaseArea SignalPresenceCH4
						{
							get; private set;
						}

						/// <summary>
						/// CH1 to CH4 at offsets 0, 1, 2 and 3; a parent must give this area a
						/// 4-byte span, not 16.
						/// </summary>
						public FastMeterWaysSignalPresenceArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							SignalPresenceCH1 = AddField(1, Types.Bool);
							SignalPresenceCH2 = AddField(1, Types.Bool);
							SignalPresenceCH3 = AddField(1, Types.Bool);
							SignalPresenceCH4 = AddField(1, Types.Bool);
						}
					}
					
					/// <summary>
					/// Same 1-byte-per-channel Bool layout as signal presence, 4 bytes in total.
					/// </summary>
					public class FastMeterWaysSignalClippingArea : MainBaseArea
					{
						public MainBaseArea SignalClippingCH1
						{
							get; private set;
						}
						public MainBaseArea SignalClippingCH2
						{
							get; private set;
						}
						public MainBaseArea SignalClippingCH3
						{
							get; private set;
						}
						public MainBaseArea SignalClippingCH4
						{
							get; private set;
						}

						/// <summary>
						/// Offsets 0 to 3 in channel order; changing a field to a wider type would
						/// shift every later channel.
						/// </summary>
						public FastMeterWaysSignalClippingArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							SignalClippingCH1 = AddField(1, Types.Bool);
							SignalClippingCH2 = AddField(1, Types.Bool);
							SignalClippingCH3 = AddField(1, Types.Bool);
							SignalClippingCH4 = AddField(1, Types.Bool);
						}
					}
					
					/// <summary>
					/// Headroom uses one 4-byte float per channel, 16 bytes, like the
					/// gain-reduction areas rather than the Bool areas.
					/// </summary>
					public class FastMeterWaysHeadroomArea : MainBaseArea
					{
						public MainBaseArea HeadroomCH1
						{
							get; private set;
						}
						public MainBaseArea HeadroomCH2
						{
							get; private set;
						}
						public MainBaseArea HeadroomCH3
						{
							get; private set;
						}
						public MainBaseArea HeadroomCH4
						{
							get; private set;
						}

						/// <summary>
						/// CH1 at offset 0 through CH4 at offset 12.
						/// </summary>
						public FastMeterWaysHeadroomArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							HeadroomCH1 = AddField(4, Types.Float);
							HeadroomCH2 = AddField(4, Types.Float);
							HeadroomCH3 = AddField(4, Types.Float);
							HeadroomCH4 = AddField(4, Types.Float);
						}
					}
				}
				#endregion

				#region FastMeterPowerSupplyArea
				/// <summary>
				/// Holds three floats, not per-channel values: 3 × 4 = 12 bytes.
				/// </summary>
				public class FastMeterPowerSupplyArea : MainBaseArea
				{
					public MainBaseArea SoaGainReductionPowerLimiter { get; private set; }
					public MainBaseArea SoaGainReductionTempTrLimiter { get; private set; }
					public MainBaseArea SoaGainReductionTempHSLimiter { get; private set; }

					/// <summary>
					/// The power limiter comes first at offset 0, TempTr at 4 and TempHS at 8, in
					/// call order.
					/// </summary>
					public FastMeterPowerSupplyArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
					{
						SoaGainReductionPowerLimiter = AddField(4, Types.Float);
						SoaGainReductionTempTrLimiter = AddField(4, Types.Float);
						SoaGainReductionTempHSLimiter = AddField(4, Types.Float);
					}
				}
				#endregion

				#region FastMeterDspTaskManagerArea
				/// <summary>
				/// Two floats followed by a UInt32, 12 bytes.
				/// </summary>
				public class FastMeterDspTaskManagerArea : MainBaseArea
				{
					public MainBaseArea AverageUsage { get; private set; }
					public MainBaseArea PeakUsage { get; private set; }
					public MainBaseArea OperatingState { get; private set; }

					/// <summary>
					/// AverageUsage at offset 0 and PeakUsage at 4 are floats; OperatingState at
					/// offset 8 is read as an unsigned integer, not a float.
					/// </summary>
					public FastMeterDspTaskManagerArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
					{
						AverageUsage = AddField(4, Types.Float);
						PeakUsage = AddField(4, Types.Float);
						OperatingState = AddField(4, Types.UInt32);
					}
				}
				#endregion
			}
			#endregion
		}
	}
}
