/*
 * Describes a device memory map as a tree of areas, rooted at an area that spans addresses 0x0 to
 * 0x900104. Constructing the root builds every top-level area, and each area's constructor builds
 * its own children, so one MezzoArea instance holds the whole tree. Each child gets its parent, a
 * start and end from CalculateChildAddress, an index and an optional block index, and is
 * registered through AddField. The value AddField returns is kept in a property, and some
 * registrations also pass a string key such as "flexa.serialnumber". Leaf fields are declared by
 * byte size and type. The repeated locking slots share a base class that lays out a mode and a
 * password and builds a per-slot identifier from the slot's block index.
 */
using System;
using DalroVio.Audio.Protocols.Flexa.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
	public partial class MezzoArea : MainBaseArea
	{
		/// <summary>
		/// Each area property has a private setter, and in this code each one is assigned once, in
		/// the constructor, so callers can read the tree but not swap out its branches.
		/// </summary>
		public InfoArea Info {
			get;
			private set;
		}

		public NetworkArea Network {
			get;
			private set;
		}

		public SourceSelectionArea SourceSelection {
			get;
			private set;
		}

		public MatrixArea Matrix {
			get;
			private set;
		}

		public UserArea User {
			get;
			private set;
		}

		public SpeakerLayoutArea SpeakerLayout {
			get;
			private set;
		}

		public WaysArea Ways {
			get;
			private set;
		}

		public DanteRoutingArea DanteRouting {
			get;
			private set;
		}

		public GPIConfigurationArea GPIConfiguration {
			get;
			private set;
		}

		public GPOConfigurationArea GPOConfiguration {
            get;
            private set;
		}

		public PowerConfigArea PowerConfig {
			get;
			private set;
		}

		public ReadingsArea Readings {
			get;
			private set;
		}

		public AutoSetupArea AutoSetup {
			get;
			private set;
		}

		public ZoneBlockArea ZoneBlock {
			get;
			private set;
		}

		public DanteSettingsArea DanteSettings {
			get;
			private set;
		}

		public BlinkArea Blink {
			get;
			private set;
		}

		public SystemRebootArea SystemReboot {
			get;
			private set;
		}

		public LoadDefaultParametersArea LoadDefaultParameters {
			get;
			private set;
		}

		public WriteEfuseDSPArea WriteEfuseDSP {
			get;
			private set;
		}

		public WriteEfuseSOAArea WriteEfuseSOA {
			get;
			private set;
		}

		public UniqueIdDSPArea UniqueIdDSP {
			get;
			private set;
		}

		public UniqueIdSOAArea UniqueIdSOA {
			get;
			private set;
		}

		public FirmwareAreaArea FirmwareArea {
			get;
			private set;
		}

		public FirmwareStartArea FirmwareStart {
			get;
			private set;
		}

		public FirmwareFlashEraseArea FirmwareFlashErase {
			get;
			private set;
		}

        public UnlockWriteInfoParamsArea UnlockWriteInfoParams {
            get;
            private set;
        }

		/// <summary>
		/// The root has a null parent and spans 0x0 to 0x900104. That end is the same value as the
		/// end given to UnlockWriteInfoParams, the highest child, so the root range just covers all
		/// of its children.
		/// </summary>
		public MezzoArea() : base(null, 0x0, 0x900104, 0, null)
		{
			// Info spans 0x0 to 0x510 and Network starts at 0x1000, so nothing is mapped between
			// 0x510 and 0x1000. The same kind of gap follows most areas laid on 0x1000 steps up to
			// 0x10000.
			Info = AddField(new InfoArea(this, CalculateChildAddress(0x0), CalculateChildAddress(0x510), 0, null));
			Network = AddField(new NetworkArea(this, CalculateChildAddress(0x1000), CalculateChildAddress(0x130c), 0, null));
			SourceSelection = AddField(new SourceSelectionArea(this, CalculateChildAddress(0x2000), CalculateChildAddress(0x2554), 0, null));
			// Matrix is registered with a second string key, as are SpeakerLayout and
			// DanteRouting. The other top-level areas are added without one.
			Matrix = AddField(new MatrixArea(this, CalculateChildAddress(0x3000), CalculateChildAddress(0x3068), 0, null), "crc.flexa.matrix");
			User = AddField(new UserArea(this, CalculateChildAddress(0x4000), CalculateChildAddress(0x4280), 0, null));
			SpeakerLayout = AddField(new SpeakerLayoutArea(this, CalculateChildAddress(0x5000), CalculateChildAddress(0x62f4), 0, null), "crc.flexa.speakerlayout");
			Ways = AddField(new WaysArea(this, CalculateChildAddress(0x7000), CalculateChildAddress(0x7950), 0, null));
			// DanteRouting starts at 0x8500 rather than on a 0x1000 step, and its range is only
			// 0x18 (24) bytes.
			DanteRouting = AddField(new DanteRoutingArea(this, CalculateChildAddress(0x8500), CalculateChildAddress(0x8518), 0, null), "crc.flexa.danterouting");
			// GPIConfiguration covers 4 bytes. GPOConfiguration starts at 0x9e00 rather than
			// 0x9000 + 0x1000 steps, and covers 0xc (12) bytes.
			GPIConfiguration = AddField(new GPIConfigurationArea(this, CalculateChildAddress(0x9000), CalculateChildAddress(0x9004), 0, null));
			GPOConfiguration = AddField(new GPOConfigurationArea(this, CalculateChildAddress(0x9e00), CalculateChildAddress(0x9e0c), 0, null));
			PowerConfig = AddField(new PowerConfigArea(this, CalculateChildAddress(0xa000), CalculateChildAddress(0xa00c), 0, null));
			Readings = AddField(new ReadingsArea(this, CalculateChildAddress(0xb000), CalculateChildAddress(0xbbd0), 0, null));
			AutoSetup = AddField(new AutoSetupArea(this, CalculateChildAddress(0xc000), CalculateChildAddress(0xef04), 0, null));
			ZoneBlock = AddField(new ZoneBlockArea(this, CalculateChildAddress(0xf000), CalculateChildAddress(0xf340), 0, null));
			// DanteSettings runs from 0x10000 to 0x120b1, a span of 0x20b1 bytes that ends on an
			// odd address.
			DanteSettings = AddField(new DanteSettingsArea(this, CalculateChildAddress(0x10000), CalculateChildAddress(0x120b1), 0, null));
			// Blink, SystemReboot and LoadDefaultParameters are one byte each and sit back to
			// back. Each end equals the next start (0x100001, then 0x100002), so the three do not
			// overlap.
			Blink = AddField(new BlinkArea(this, CalculateChildAddress(0x100000), CalculateChildAddress(0x100001), 0, null));
			SystemReboot = AddField(new SystemRebootArea(this, CalculateChildAddress(0x100001), CalculateChildAddress(0x100002), 0, null));
			LoadDefaultParameters = AddField(new LoadDefaultParametersArea(this, CalculateChildAddress(0x100002), CalculateChildAddress(0x100003), 0, null));
			// The two efuse areas are 0x10 bytes each, placed 0x100 apart at 0x200000 and
			// 0x200100. The two unique-id areas below follow the same spacing with 8 bytes each.
			WriteEfuseDSP = AddField(new WriteEfuseDSPArea(this, CalculateChildAddress(0x200000), CalculateChildAddress(0x200010), 0, null));
			WriteEfuseSOA = AddField(new WriteEfuseSOAArea(this, CalculateChildAddress(0x200100), CalculateChildAddress(0x200110), 0, null));
			UniqueIdDSP = AddField(new UniqueIdDSPArea(this, CalculateChildAddress(0x300000), CalculateChildAddress(0x300008), 0, null));
			UniqueIdSOA = AddField(new UniqueIdSOAArea(this, CalculateChildAddress(0x300100), CalculateChildAddress(0x300108), 0, null));
			// FirmwareArea spans 0x700000 to 0x800000, which is 0x100000 bytes, by far the largest
			// range in the map.
			FirmwareArea = AddField(new FirmwareAreaArea(this, CalculateChildAddress(0x700000), CalculateChildAddress(0x800000), 0, null));
			// FirmwareStart covers 6 bytes at 0x900000 and FirmwareFlashErase 1 byte at 0x900010.
			// UnlockWriteInfoParams then takes 4 bytes at 0x900100.
			FirmwareStart = AddField(new FirmwareStartArea(this, CalculateChildAddress(0x900000), CalculateChildAddress(0x900006), 0, null));
			FirmwareFlashErase = AddField(new FirmwareFlashEraseArea(this, CalculateChildAddress(0x900010), CalculateChildAddress(0x900011), 0, null));
            UnlockWriteInfoParams = AddField(new UnlockWriteInfoParamsArea(this, CalculateChildAddress(0x900100), CalculateChildAddress(0x900104), 0, null));
		}

		public partial class InfoArea : MainBaseArea
		{
			public ReadOnlyAreaDataStructArea ReadOnlyAreaDataStruct {
				get;
				private set;
			}

			public ReadWriteClientAreaArea ReadWriteClientArea {
				get;
				private set;
			}

			/// <summary>
			/// Passes its arguments to the base unchanged, then builds two children. Their offsets
			/// reuse the numbers of Info's own range on the root (0x0 and 0x510), so both children
			/// lie inside 0x0 to 0x510.
			/// </summary>
			public InfoArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
			{
				ReadOnlyAreaDataStruct = AddField(new ReadOnlyAreaDataStructArea(this, CalculateChildAddress(0x0), CalculateChildAddress(0x7a), 0, null));
				// ReadOnlyAreaDataStruct ends at 0x7a and this child starts at 0xf4, so bytes 0x7a
				// to 0xf4 have no child here.
				ReadWriteClientArea = AddField(new ReadWriteClientAreaArea(this, CalculateChildAddress(0xf4), CalculateChildAddress(0x510), 0, null));
			}

			/// <summary>
			/// Holds only leaf fields, each declared by byte size and value type, with no nested
			/// areas.
			/// </summary>
			public class ReadOnlyAreaDataStructArea : MainBaseArea
			{
				public MainBaseArea Model {
					get;
					private set;
				}

				public MainBaseArea SerialNumber {
					get;
					private set;
				}

				public MainBaseArea ManufacturerID {
					get;
					private set;
				}

				public MainBaseArea ManufacturerModel {
					get;
					private set;
				}

				public MainBaseArea ManufacturerSerialNumber {
					get;
					private set;
				}

				public MainBaseArea FWInfo {
					get;
					private set;
				}

				public MainBaseArea MACAddress {
					get;
					private set;
				}

				public ReadOnlyAreaDataStructArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
				{
					// The seven sizes add up to 0x14 + 0x10 + 4 × 0x14 + 0x6 = 122 = 0x7a, exactly
					// the end InfoArea gives this area. Any size change here must be matched by
					// that end.
					Model = AddField(0x14, Types.String);
					// Only SerialNumber, FWInfo and MACAddress are registered with a string key.
					// The remaining strings are added without one.
					SerialNumber = AddField(0x10, Types.String, "flexa.serialnumber");
					ManufacturerID = AddField(0x14, Types.String);
					ManufacturerModel = AddField(0x14, Types.String);
					ManufacturerSerialNumber = AddField(0x14, Types.String);
					FWInfo = AddField(0x14, Types.String, "flexa.firmware");
					// The 6-byte field is typed as a physical address rather than a string, unlike
					// the other six fields.
					MACAddress = AddField(0x6, Types.PhysicalAddress, "flexa.macaddress");
				}
			}

			public partial class ReadWriteClientAreaArea : MainBaseArea
			{
				public NickNameArea NickName {
					get;
					private set;
				}

				public ClientSpareArea ClientSpare {
					get;
					private set;
				}

				public ReadWriteClientAreaArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
				{
					// NickName runs from 0xf4 to 0x144, which is 0x50 bytes, exactly the size of
					// the single string field NickNameArea declares. These offsets repeat this
					// area's own start 0xf4, in the same way InfoArea's children reuse 0x0.
					NickName = AddField(new NickNameArea(this, CalculateChildAddress(0xf4), CalculateChildAddress(0x144), 0, null));
					ClientSpare = AddField(new ClientSpareArea(this, CalculateChildAddress(0x144), CalculateChildAddress(0x510), 0, null));
				}

				public class NickNameArea : MainBaseArea
				{
					public MainBaseArea NickName {
						get;
						private set;
					}

					public NickNameArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
					{
						// This one 0x50-byte string fills the whole 0xf4 to 0x144 range it is
						// given.
						NickName = AddField(0x50, Types.String, "flexa.name");
					}
				}

				public partial class ClientSpareArea : MainBaseArea
				{
					public LockingArea Locking {
						get;
						private set;
					}

					public LineOutputConfigArea LineOutputConfig {
						get;
						private set;
					}

					public EmptyClientSpareArea EmptyClientSpare {
						get;
						private set;
					}

					public ClientSpareArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
					{
						// Locking spans 0x144 to 0x444, which is 0x300 or 768 bytes, room for the
						// 24 slots of 0x20 that LockingArea builds. LineOutputConfig takes the
						// next 4 bytes.
						Locking = AddField(new LockingArea(this, CalculateChildAddress(0x144), CalculateChildAddress(0x444), 0, null), "crc.flexa.locking");
						LineOutputConfig = AddField(new LineOutputConfigArea(this, CalculateChildAddress(0x444), CalculateChildAddress(0x448), 0, null), "crc.flexa.lineoutconfig");
						// EmptyClientSpare covers what is left up to ClientSpare's end: 0x510 −
						// 0x448 = 0xc8, or 200 bytes.
						EmptyClientSpare = AddField(new EmptyClientSpareArea(this, CalculateChildAddress(0x448), CalculateChildAddress(0x510), 0, null));
					}

					public partial class LockingArea : MainBaseArea
					{
						public Way_EqArea Way1Eq {
							get;
							private set;
						}

						public Way_EqArea Way2Eq {
							get;
							private set;
						}

						public Way_EqArea Way3Eq {
							get;
							private set;
						}

						public Way_EqArea Way4Eq {
							get;
							private set;
						}

						public Speaker_EqArea Speaker1Eq {
							get;
							private set;
						}

						public Speaker_EqArea Speaker2Eq {
							get;
							private set;
						}

						public Speaker_EqArea Speaker3Eq {
							get;
							private set;
						}

						public Speaker_EqArea Speaker4Eq {
							get;
							private set;
						}

						public Way_DampingArea Way1Damping {
							get;
							private set;
						}

						public Way_DampingArea Way2Damping {
							get;
							private set;
						}

						public Way_DampingArea Way3Damping {
							get;
							private set;
						}

						public Way_DampingArea Way4Damping {
							get;
							private set;
						}

						public Way_RMSLimiterArea Way1RMSLimiter {
							get;
							private set;
						}

						public Way_RMSLimiterArea Way2RMSLimiter {
							get;
							private set;
						}

						public Way_RMSLimiterArea Way3RMSLimiter {
							get;
							private set;
						}

						public Way_RMSLimiterArea Way4RMSLimiter {
							get;
							private set;
						}

						public Way_PeakLimiterArea Way1PeakLimiter {
							get;
							private set;
						}

						public Way_PeakLimiterArea Way2PeakLimiter {
							get;
							private set;
						}

						public Way_PeakLimiterArea Way3PeakLimiter {
							get;
							private set;
						}

						public Way_PeakLimiterArea Way4PeakLimiter {
							get;
							private set;
						}

						public Way_ClipLimiterArea Way1ClipLimiter {
							get;
							private set;
						}

						public Way_ClipLimiterArea Way2ClipLimiter {
							get;
							private set;
						}

						public Way_ClipLimiterArea Way3ClipLimiter {
							get;
							private set;
						}

						public Way_ClipLimiterArea Way4ClipLimiter {
							get;
							private set;
						}

						/// <summary>
						/// Builds six groups of four 0x20-byte slots in a fixed order: way EQ,
						/// speaker EQ, damping, RMS limiter, peak limiter, clip limiter. Slot n
						/// starts at 0x144 + n × 0x20; for example Way1Damping is slot 8, at 0x144
						/// + 0x100 = 0x244. Index and block index are both 0 to 3, one less than
						/// the number in the property name.
						/// </summary>
						public LockingArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
						{
							Way1Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x144), CalculateChildAddress(0x164), 0, 0));
							Way2Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x164), CalculateChildAddress(0x184), 1, 1));
							Way3Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x184), CalculateChildAddress(0x1a4), 2, 2));
							Way4Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x1a4), CalculateChildAddress(0x1c4), 3, 3));
							Speaker1Eq = AddField(new Speaker_EqArea(this, CalculateChildAddress(0x1c4), CalculateChildAddress(0x1e4), 0, 0));
							Speaker2Eq = AddField(new Speaker_EqArea(this, CalculateChildAddress(0x1e4), CalculateChildAddress(0x204), 1, 1));
							Speaker3Eq = AddField(new Speaker_EqArea(this, CalculateChildAddress(0x204), CalculateChildAddress(0x224), 2, 2));
							Speaker4Eq = AddField(new Speaker_EqArea(this, CalculateChildAddress(0x224), CalculateChildAddress(0x244), 3, 3));
							Way1Damping = AddField(new Way_DampingArea(this, CalculateChildAddress(0x244), CalculateChildAddress(0x264), 0, 0));
							Way2Damping = AddField(new Way_DampingArea(this, CalculateChildAddress(0x264), CalculateChildAddress(0x284), 1, 1));
							Way3Damping = AddField(new Way_DampingArea(this, CalculateChildAddress(0x284), CalculateChildAddress(0x2a4), 2, 2));
							Way4Damping = AddField(new Way_DampingArea(this, CalculateChildAddress(0x2a4), CalculateChildAddress(0x2c4), 3, 3));
							Way1RMSLimiter = AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(0x2c4), CalculateChildAddress(0x2e4), 0, 0));
							Way2RMSLimiter = AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(0x2e4), CalculateChildAddress(0x304), 1, 1));
							Way3RMSLimiter = AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(0x304), CalculateChildAddress(0x324), 2, 2));
							Way4RMSLimiter = AddField(new Way_RMSLimiterArea(this, CalculateChildAddress(0x324), CalculateChildAddress(0x344), 3, 3));
							Way1PeakLimiter = AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(0x344), CalculateChildAddress(0x364), 0, 0));
							Way2PeakLimiter = AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(0x364), CalculateChildAddress(0x384), 1, 1));
							Way3PeakLimiter = AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(0x384), CalculateChildAddress(0x3a4), 2, 2));
							Way4PeakLimiter = AddField(new Way_PeakLimiterArea(this, CalculateChildAddress(0x3a4), CalculateChildAddress(0x3c4), 3, 3));
							Way1ClipLimiter = AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(0x3c4), CalculateChildAddress(0x3e4), 0, 0));
							Way2ClipLimiter = AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(0x3e4), CalculateChildAddress(0x404), 1, 1));
							Way3ClipLimiter = AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(0x404), CalculateChildAddress(0x424), 2, 2));
							Way4ClipLimiter = AddField(new Way_ClipLimiterArea(this, CalculateChildAddress(0x424), CalculateChildAddress(0x444), 3, 3));
						}

                        /// <summary>
                        /// Gives every locking slot the same layout. The slot holds a 4-byte UInt32
                        /// Mode, then a 0x1c-byte Password string, for 4 + 28 = 32 = 0x20 bytes,
                        /// the slot size LockingArea uses. Subclasses only supply LockingId.
                        /// </summary>
                        public abstract class BaseLockingArea : MainBaseArea
                        {
                            public MainBaseArea Mode
                            {
                                get;
                                private set;
                            }
                            public MainBaseArea Password
                            {
                                get;
                                private set;
                            }

                            /// <summary>
                            /// Each subclass builds this from BlockIndex, so the four slots in one
                            /// group get identifiers that differ only in that number.
                            /// </summary>
                            public abstract string LockingId { get; }

                            protected BaseLockingArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Mode comes before Password, and their sizes together must stay
                                // at 0x20 to fit the slot ranges set in LockingArea.
                                Mode = AddField(4, Types.UInt32);
                                Password = AddField(0x1c, Types.String);
                            }
                        }

						/// <summary>
						/// Adds no fields of its own, and its constructor only forwards to
						/// BaseLockingArea.
						/// </summary>
						public class Way_EqArea : BaseLockingArea
						{
							/// <summary>
							/// Way3Eq is built with block index 2, so its identifier is
							/// "flexa.ways.2.eq".
							/// </summary>
							public override string LockingId
							{
								get
								{
									// The identifier is built as "flexa.ways.", then BlockIndex,
									// then ".eq".
									return "flexa.ways." + this.BlockIndex + ".eq";
								}
							}

							public Way_EqArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
							{
							}
						}

						public class Speaker_EqArea : BaseLockingArea
						{
							public override string LockingId
							{
								get
								{
									// The number is the zero-based block index, not the number in
									// the property name: Speaker2Eq, built with block index 1,
									// yields "flexa.preoutputprocess.lines.1.eq".
									return "flexa.preoutputprocess.lines." + this.BlockIndex + ".eq";
								}
							}

							public Speaker_EqArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
							{
							}
						}

                        public partial class Way_DampingArea : BaseLockingArea
                        {
                            public override string LockingId
                            {
                                get
                                {
                                    // Way4Damping, built with block index 3, yields
                                    // "flexa.ways.3.dampingcontrol". The text after the index is
                                    // "dampingcontrol", unlike the ".eq" ending of the two EQ slot
                                    // types.
                                    return "flexa.ways." + this.BlockIndex + ".dampingcontrol";
                                }
                            }
                        }
					}
				}
			}
		}
	}
}
