
/*
 * Describes part of the Mezzo memory map as nested areas: client spare and line-output blocks,
 * per-way and per-speaker lock slots, network configuration and status, and source selection. Each
 * area's constructor passes its address range to the base, then splits it into typed fields or
 * child areas with AddField, with AddSpace for gaps. Child ranges come from CalculateChildAddress
 * offsets. Sizes and gaps are in the same units as those offsets, and in this file they add up so
 * each child starts where the previous child plus any gap ends. The order of AddField and AddSpace
 * calls follows address order, so reordering them changes which bytes each member maps to.
 */
#nullable enable

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
	public partial class MezzoArea : MemoryAreaMain
	{
		public partial class InfoArea : MemoryAreaDetailed
		{
			public partial class ReadWriteClientAreaArea : MemoryAreaDetailed
			{
				public partial class ClientSpareArea : MemoryAreaDetailed
				{
					/// <summary>
					/// Covers its whole range with one 196-wide SingleByte field tagged with the
					/// general description key.
					/// </summary>
					public class EmptyClientSpareArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed EmptyClientSpare { get; private set; }

						public EmptyClientSpareArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
							: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							this.EmptyClientSpare = this.AddField(size: 196, type: MemoryAreaDetailed.Types.SingleByte, description: "flexa.general.description");
						}
					}
					/// <summary>
					/// Holds two 2-wide SignedByte settings, 4 units in all: the line-out mode
					/// first, then the connected amplifier gain.
					/// </summary>
					public class LineOutputConfigArea : MemoryAreaDetailed
					{
						public MemoryAreaDetailed LineOutMode { get; private set; }
						public MemoryAreaDetailed ConnectedAmplifierGain { get; private set; }

						public LineOutputConfigArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
							: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// These calls run in layout order, so swapping them would swap which
							// two units each property reads.
							this.LineOutMode = this.AddField(size: 2, type: MemoryAreaDetailed.Types.SignedByte, description: "flexa.general.lineoutmode");
							this.ConnectedAmplifierGain = this.AddField(size: 2, type: MemoryAreaDetailed.Types.SignedByte, description: "flexa.general.connectedamplifiergain");
						}
					}
					public partial class LockingArea : MemoryAreaDetailed
					{
						/// <summary>
						/// Gives every lock slot the same 32-unit layout: a 4-wide HexValue mode
						/// followed by a 28-wide password. That total matches the 32-wide range
						/// each slot gets in LockingArea. Subclasses only add the LockingId key.
						/// </summary>
						public abstract class BaseLockingArea : MemoryAreaDetailed
						{
							/// <summary>
							/// Names the parameter group this slot locks. Each subclass builds it
							/// from BlockIndex.
							/// </summary>
							public abstract string LockingId { get; }
							public MemoryAreaDetailed Mode { get; private set; }
							public MemoryAreaDetailed Password { get; private set; }

							protected BaseLockingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
								// Unlike most fields in this file, neither field gets a
								// description key.
								this.Mode = this.AddField(size: 4, type: MemoryAreaDetailed.Types.HexValue);
								this.Password = this.AddField(size: 28, type: MemoryAreaDetailed.Types.SingleByte);
							}
						}
						public class Way_EqArea : BaseLockingArea
						{
							/// <summary>
							/// For example, a BlockIndex of 2 gives "flexa.ways.2.eq".
							/// </summary>
							public override string LockingId => $"flexa.ways.{this.BlockIndex}.eq";

							public Way_EqArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}
						}
						public class Speaker_EqArea : BaseLockingArea
						{
							/// <summary>
							/// Speaker slots point into the preoutputprocess.lines branch rather
							/// than ways, so their keys differ from Way_EqArea's even at the same
							/// BlockIndex.
							/// </summary>
							public override string LockingId => $"flexa.preoutputprocess.lines.{this.BlockIndex}.eq";

							public Speaker_EqArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}
						}
						public class Way_DampingArea : BaseLockingArea
						{
							/// <summary>
							/// Damping, RMS, peak and clip slots all share the
							/// flexa.ways.{BlockIndex} prefix and differ only in the final segment.
							/// </summary>
							public override string LockingId => $"flexa.ways.{this.BlockIndex}.dampingcontrol";

							public Way_DampingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}
						}
						public class Way_RMSLimiterArea : BaseLockingArea
						{
							public override string LockingId => $"flexa.ways.{this.BlockIndex}.voltagelimiter";

							public Way_RMSLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}
						}
						public class Way_PeakLimiterArea : BaseLockingArea
						{
							public override string LockingId => $"flexa.ways.{this.BlockIndex}.peaklimiter";

							public Way_PeakLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}
						}
						public class Way_ClipLimiterArea : BaseLockingArea
						{
							public override string LockingId => $"flexa.ways.{this.BlockIndex}.cliplimiter";

							public Way_ClipLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
								: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
							{
							}
						}

						/// <summary>
						/// Lays out 24 lock slots of 32 units each, six kinds with four slots per
						/// kind, back to back from 324 to 1092 (24 × 32 = 768). The fourth
						/// constructor argument is the index 0 to 3 within each kind. The kinds
						/// follow in this order: way EQ, speaker EQ, damping, RMS limiter, peak
						/// limiter, clip limiter.
						/// </summary>
						public LockingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
							: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
						{
							// Each slot ends where the next begins: Way1Eq covers 324 to 356 and
							// Way2Eq covers 356 to 388. Inserting a slot means shifting every
							// later pair of offsets by 32.
							this.Way1Eq = this.AddField(new Way_EqArea(this, CalculateChildAddress(324), CalculateChildAddress(356), 0));
							this.Way2Eq = this.AddField(new Way_EqArea(this, CalculateChildAddress(356), CalculateChildAddress(388), 1));
							this.Way3Eq = this.AddField(new Way_EqArea(this, CalculateChildAddress(388), CalculateChildAddress(420), 2));
							this.Way4Eq = this.AddField(new Way_EqArea(this, CalculateChildAddress(420), CalculateChildAddress(452), 3));
							// Speaker EQ starts at 452 = 324 + 4 × 32, right after the four way EQ
							// slots.
							this.Speaker1Eq = this.AddField(new Speaker_EqArea(this, CalculateChildAddress(452), CalculateChildAddress(484), 0));
							this.Speaker2Eq = this.AddField(new Speaker_EqArea(this, CalculateChildAddress(484), CalculateChildAddress(516), 1));
							this.Speaker3Eq = this.AddField(new Speaker_EqArea(this, CalculateChildAddress(516), CalculateChildAddress(548), 2));
							this.Speaker4Eq = this.AddField(new Speaker_EqArea(this, CalculateChildAddress(548), CalculateChildAddress(580), 3));
							// Damping starts at 580 = 324 + 8 × 32, after all eight EQ slots.
							this.Way1Damping = this.AddField(new Way_DampingArea(this, CalculateChildAddress(580), CalculateChildAddress(612), 0));
							this.Way2Damping = this.AddField(new Way_DampingArea(this, CalculateChildAddress(612), CalculateChildAddress(644), 1));
							this.Way3Damping = this.AddField(new Way_DampingArea(this, CalculateChildAddress(644), CalculateChildAddress(676), 2));
							this.Way4Damping = this.AddField(new Way_DampingArea(this, CalculateChildAddress(676), CalculateChildAddress(708), 3));
							// RMS limiter slots begin at 708 = 324 + 12 × 32.
							this.Way1RMSLimiter = this.AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(708), CalculateChildAddress(740), 0));
							this.Way2RMSLimiter = this.AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(740), CalculateChildAddress(772), 1));
							this.Way3RMSLimiter = this.AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(772), CalculateChildAddress(804), 2));
							this.Way4RMSLimiter = this.AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(804), CalculateChildAddress(836), 3));
							this.Way1PeakLimiter = this.AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(836), CalculateChildAddress(868), 0));
							this.Way2PeakLimiter = this.AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(868), CalculateChildAddress(900), 1));
							this.Way3PeakLimiter = this.AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(900), CalculateChildAddress(932), 2));
							this.Way4PeakLimiter = this.AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(932), CalculateChildAddress(964), 3));
							// The last clip slot ends at 1092, the end of the whole locking block.
							this.Way1ClipLimiter = this.AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(964), CalculateChildAddress(996), 0));
							this.Way2ClipLimiter = this.AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(996), CalculateChildAddress(1028), 1));
							this.Way3ClipLimiter = this.AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(1028), CalculateChildAddress(1060), 2));
							this.Way4ClipLimiter = this.AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(1060), CalculateChildAddress(1092), 3));
						}
					}
				}
				/// <summary>
				/// Declared directly under ReadWriteClientAreaArea rather than inside
				/// ClientSpareArea. It holds one 4-wide HexValue field with no description key.
				/// </summary>
				public class HiddenClientSpareArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed HiddenClientSpare { get; private set; }

					public HiddenClientSpareArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
						: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						this.HiddenClientSpare = this.AddField(size: 4, type: MemoryAreaDetailed.Types.HexValue);
					}
				}
			}
		}
		/// <summary>
		/// Splits its range into a configuration block, a gap, and a block of current addressing
		/// values that repeats the configuration's IP fields.
		/// </summary>
		public class NetworkArea : MemoryAreaDetailed
		{
			public class NetworkSettingsArea : MemoryAreaDetailed
			{
				public class NetworkConfigurationDataStructArea : MemoryAreaDetailed
				{
					public MemoryAreaDetailed AddressMode { get; private set; }
					public MemoryAreaDetailed IPAddress { get; private set; }
					public MemoryAreaDetailed NetMask { get; private set; }
					public MemoryAreaDetailed DefaultGW { get; private set; }

					public NetworkConfigurationDataStructArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
						: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
					{
						// The 1-wide Bool flag carries the DHCP-enable key. Three 4-wide IPValue
						// fields follow, so the struct totals 1 + 3 × 4 = 13 units, matching 4096
						// to 4109.
						this.AddressMode = this.AddField(size: 1, type: MemoryAreaDetailed.Types.Bool, description: "flexa.networking.ethernet.dhcp.enable");
						this.IPAddress = this.AddField(size: 4, type: MemoryAreaDetailed.Types.IPValue, description: "flexa.networking.ethernet.ip");
						this.NetMask = this.AddField(size: 4, type: MemoryAreaDetailed.Types.IPValue, description: "flexa.networking.ethernet.netmask");
						this.DefaultGW = this.AddField(size: 4, type: MemoryAreaDetailed.Types.IPValue, description: "flexa.networking.ethernet.gateway");
					}
				}

				public NetworkConfigurationDataStructArea NetworkConfigurationDataStruct { get; private set; }

				public NetworkSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
					: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// The struct spans the same 4096 to 4109 range as this parent, so it fills it
					// entirely. It is the only child here given a crc-prefixed key as AddField's
					// second argument.
					this.NetworkConfigurationDataStruct = this.AddField(new NetworkConfigurationDataStructArea(this, CalculateChildAddress(4096), CalculateChildAddress(4109)), "crc.flexa.networkconfig");
				}
			}
			/// <summary>
			/// Holds the same three IPValue fields as the configuration struct, but with no
			/// address-mode flag and no description keys. That makes 12 units, matching 4864 to
			/// 4876.
			/// </summary>
			public class NetworkInformationsArea : MemoryAreaDetailed
			{
				public MemoryAreaDetailed IPAddress { get; private set; }
				public MemoryAreaDetailed NetMask { get; private set; }
				public MemoryAreaDetailed DefaultGW { get; private set; }

				public NetworkInformationsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
					: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					this.IPAddress = this.AddField(size: 4, type: MemoryAreaDetailed.Types.IPValue);
					this.NetMask = this.AddField(size: 4, type: MemoryAreaDetailed.Types.IPValue);
					this.DefaultGW = this.AddField(size: 4, type: MemoryAreaDetailed.Types.IPValue);
				}
			}

			public NetworkSettingsArea NetworkSettings { get; private set; }
			public NetworkInformationsArea NetworkInformations { get; private set; }

			public NetworkArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
				: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
			{
				// The settings child gets the same 4096 to 4109 range that it in turn hands to its
				// configuration struct.
				this.NetworkSettings = this.AddField(new NetworkSettingsArea(this, CalculateChildAddress(4096), CalculateChildAddress(4109)));
				// Adding 755 to the settings end gives 4109 + 755 = 4864, exactly where
				// NetworkInformations starts. A change to either range or to this gap has to keep
				// that sum.
				this.AddSpace(755);
				this.NetworkInformations = this.AddField(new NetworkInformationsArea(this, CalculateChildAddress(4864), CalculateChildAddress(4876)));
			}
		}
		public partial class SourceSelectionArea : MemoryAreaDetailed
		{
			/// <summary>
			/// Holds four 4-wide FixedPoint values: gain and delay for the analog source, then for
			/// the first digital source, as the description keys show. That makes 16 units,
			/// matching 8192 to 8208.
			/// </summary>
			public class AmplifierInputReferencesArea : MemoryAreaDetailed
			{
				public MemoryAreaDetailed AnalogRef { get; private set; }
				public MemoryAreaDetailed AnalogDelay { get; private set; }
				public MemoryAreaDetailed DigitalRef { get; private set; }
				public MemoryAreaDetailed DigitalDelay { get; private set; }

				public AmplifierInputReferencesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
					: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
				{
					// The Ref fields carry gain description keys, so they hold gain values despite
					// their names.
					this.AnalogRef = this.AddField(size: 4, type: MemoryAreaDetailed.Types.FixedPoint, description: "flexa.inputsource.analogsignalsource.gain.gain");
					this.AnalogDelay = this.AddField(size: 4, type: MemoryAreaDetailed.Types.FixedPoint, description: "flexa.inputsource.analogsignalsource.delay.delay");
					this.DigitalRef = this.AddField(size: 4, type: MemoryAreaDetailed.Types.FixedPoint, description: "flexa.inputsource.digitalsignalsource1.gain.gain");
					this.DigitalDelay = this.AddField(size: 4, type: MemoryAreaDetailed.Types.FixedPoint, description: "flexa.inputsource.digitalsignalsource1.delay.delay");
				}
			}
			public partial class SourcesArea : MemoryAreaDetailed
			{
				/// <summary>
				/// Holds one source-id area per channel, for channels 1 to 4.
				/// </summary>
				public SourceIdCH_Area SourceIdCH1 { get; private set; }
				public SourceIdCH_Area SourceIdCH2 { get; private set; }
				public SourceIdCH_Area SourceIdCH3 { get; private set; }
				public SourceIdCH_Area SourceIdCH4 { get; private set; }

				/// <summary>
				/// Holds one priority-index area per channel, matching the four source ids above.
				/// </summary>
				public PrioritySourceIndexCH_Area PrioritySourceIndexCH1 { get; private set; }
				public PrioritySourceIndexCH_Area PrioritySourceIndexCH2 { get; private set; }
				public PrioritySourceIndexCH_Area PrioritySourceIndexCH3 { get; private set; }
				public PrioritySourceIndexCH_Area PrioritySourceIndexCH4 { get; private set; }

				/// <summary>
				/// Settings shared across channels: default priority, manual selection, backup
				/// strategy and threshold, pilot tone detection with its GPO output, and the
				/// external input.
				/// </summary>
				public DefaultPriorityIndexArea DefaultPriorityIndex { get; private set; }
				public ManualPhysicalSourceSelectionArea ManualPhysicalSourceSelection { get; private set; }
				public BackupStrategyEnableArea BackupStrategyEnable { get; private set; }
				public BackupThresholdModeArea BackupThresholdMode { get; private set; }
				public BackupThresholdArea BackupThreshold { get; private set; }
				public PilotToneEnableArea PilotToneEnable { get; private set; }
				public PilotToneFreqArea PilotToneFreq { get; private set; }
				public PilotToneHighThresholdArea PilotToneHighThreshold { get; private set; }
				public PilotToneLowThresholdArea PilotToneLowThreshold { get; private set; }
				public PilotToneGPOEnableArea PilotToneGPOEnable { get; private set; }
				public ExternalInputArea ExternalInput { get; private set; }

				/// <summary>
				/// Listed apart from the shared settings above, this member maps the secondary
				/// manual source to the mono mix.
				/// </summary>
				public SecondaryManualSourceToMonomixArea SecondaryManualSourceToMonomix { get; private set; }
			}

			public AmplifierInputReferencesArea AmplifierInputReferences { get; private set; }
			public SourcesArea Sources { get; private set; }
			public MinijackAntiPopConfigurationArea MinijackAntiPopConfiguration { get; private set; }

			public SourceSelectionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default, string? minFwVersion = default)
				: base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
			{
				// The input references are registered with the crc.flexa.amplifierinputref key and
				// fill 8192 to 8208.
				this.AmplifierInputReferences = this.AddField(new AmplifierInputReferencesArea(this, CalculateChildAddress(8192), CalculateChildAddress(8208)), "crc.flexa.amplifierinputref");
				// The three gaps total 240 + 168 + 88 = 496, and 8208 + 496 = 8704, where Sources
				// begins. Splitting or merging these calls is harmless as long as the total stays
				// 496.
				this.AddSpace(240);
				this.AddSpace(168);
				this.AddSpace(88);
				// Sources spans 200 units, from 8704 to 8904, and is registered with the
				// crc.flexa.sources key.
				this.Sources = this.AddField(new SourcesArea(this, CalculateChildAddress(8704), CalculateChildAddress(8904)), "crc.flexa.sources");
				// Adding 568 to the Sources end gives 8904 + 568 = 9472, the start of the anti-pop
				// block.
				this.AddSpace(568);
				// This block spans 84 units, up to 9556, and unlike the other two children it gets
				// no crc key.
				this.MinijackAntiPopConfiguration = this.AddField(new MinijackAntiPopConfigurationArea(this, CalculateChildAddress(9472), CalculateChildAddress(9556)));
			}
		}
	}
}
