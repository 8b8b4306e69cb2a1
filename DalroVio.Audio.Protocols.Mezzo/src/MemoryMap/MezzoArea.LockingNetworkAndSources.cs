/*
 * Describes part of a device memory map as a tree of nested area classes. Each area is built from
 * a parent, a start address, an end address and an optional index and block index. Each
 * constructor registers its children through AddField. A child is either a nested area whose
 * bounds come from CalculateChildAddress, or a typed field given only a size, a type and usually a
 * string key. Children are created inside the parent's constructor after its base constructor has
 * run, and each receives this as its parent. Several keys include the block index or index, so one
 * class can serve every channel or way.
 */
using System;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea : MainBaseArea
    {
        

        
        public partial class InfoArea : MainBaseArea
        {
            
            public partial class ReadWriteClientAreaArea : MainBaseArea
            {
                
                public partial class ClientSpareArea : MainBaseArea
                {
                    
                    public partial class LockingArea : MainBaseArea
                    {
                        public partial class Way_DampingArea : BaseLockingArea
                        {
                            /// <summary>
                            /// Forwards every constructor argument unchanged to BaseLockingArea and
                            /// declares no LockingId override, so its id comes from whatever
                            /// BaseLockingArea supplies.
                            /// </summary>
                            public Way_DampingArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {}
                        }
                        
                        /// <summary>
                        /// Locking area for one way's RMS limiter. Its id uses the BlockIndex
                        /// inherited from the base class, not a value stored in this class.
                        /// </summary>
                        public class Way_RMSLimiterArea : BaseLockingArea
                        {
                            /// <summary>
                            /// The id is rebuilt by concatenation on every read, so BlockIndex 2
                            /// gives "flexa.ways.2.voltagelimiter". The last segment is
                            /// voltagelimiter rather than a form of the class name, so anything
                            /// matching on this id must use that segment.
                            /// </summary>
                            public override string LockingId => "flexa.ways." + BlockIndex + ".voltagelimiter";
                            public Way_RMSLimiterArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {}
                        }
                        
                        /// <summary>
                        /// Locking area for one way's peak limiter. It has the same shape as the
                        /// RMS limiter and differs only in the id's last segment.
                        /// </summary>
                        public class Way_PeakLimiterArea : BaseLockingArea
                        {
                            /// <summary>
                            /// BlockIndex 0 yields "flexa.ways.0.peaklimiter". Two instances with
                            /// equal BlockIndex therefore report the same id.
                            /// </summary>
                            public override string LockingId => "flexa.ways." + BlockIndex + ".peaklimiter";
                            public Way_PeakLimiterArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {}
                        }
                        
                        /// <summary>
                        /// Locking area for one way's clip limiter, following the same pattern as
                        /// the peak and RMS limiter areas.
                        /// </summary>
                        public class Way_ClipLimiterArea : BaseLockingArea
                        {
                            /// <summary>
                            /// BlockIndex 3 yields "flexa.ways.3.cliplimiter". Only BlockIndex
                            /// varies between instances, so the way number is the whole difference
                            /// between their ids.
                            /// </summary>
                            public override string LockingId => "flexa.ways." + BlockIndex + ".cliplimiter";
                            public Way_ClipLimiterArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {}
                        }

                    }
                    
                    /// <summary>
                    /// Two 16-bit general settings, 4 bytes in all. The fields are given sizes but
                    /// no addresses, so the order of the AddField calls sets their order within the
                    /// area.
                    /// </summary>
                    public class LineOutputConfigArea : MainBaseArea
                    {
                        public MainBaseArea LineOutMode {get; private set;}
                        public MainBaseArea ConnectedAmplifierGain {get; private set;}
                        
                    	public LineOutputConfigArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    	{
	            			// LineOutMode is registered first, so it comes before
	            			// ConnectedAmplifierGain in the area. Swapping the two calls would
	            			// swap which two bytes each property stands for.
	            			LineOutMode = AddField (sizeof(Int16), Types.Int16, "flexa.general.lineoutmode");
	            			ConnectedAmplifierGain = AddField (sizeof(Int16), Types.Int16, "flexa.general.connectedamplifiergain");
                    	}
                    }
                    
                    /// <summary>
                    /// A 200-byte block: a 196-byte string followed by a 4-byte unsigned value.
                    /// </summary>
                    public class EmptyClientSpareArea : MainBaseArea
                    {
                        public MainBaseArea EmptyClientSpare {get; private set;}
                        public MainBaseArea HiddenClientSpare {get; private set;}
                        
                    	public EmptyClientSpareArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    	{
	            			// Although the property is named EmptyClientSpare, its 196 bytes are
	            			// typed as a string and bound to the general description key.
	            			EmptyClientSpare = AddField (196, Types.String, "flexa.general.description");
	            			// Registered without a key, so these 4 bytes take their place in the
	            			// layout after the string but are not tied to any parameter path.
	            			HiddenClientSpare = AddField (sizeof(UInt32), Types.UInt32);
                    	}
                    }
                }
            }
        }
        

        
        /// <summary>
        /// Network region holding two child areas at fixed offsets: the settings at 0x1000 and the
        /// network information at 0x1300.
        /// </summary>
        public class NetworkArea : MainBaseArea
        {
		    public NetworkSettingsArea NetworkSettings { get; private set; }
		    public NetworkInformationsArea NetworkInformations { get; private set; }
		    
            
		    public NetworkArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
	            : base(parent, startAddress, endAddress, index, blockIndex)
		    {
		        // The end offset is 0x1000 + 1 + 4 * 3 = 0x100D, 13 bytes. That is one byte for
		        // the address mode plus three 4-byte addresses, which matches the configuration
		        // struct registered inside this area.
		        NetworkSettings = AddField (new NetworkSettingsArea(this, CalculateChildAddress(0x1000), CalculateChildAddress(0x1000 + 1 + 4 * 0x3)));
		        
		        // The end offset is 0x1300 + 4 * 3 = 0x130C, 12 bytes. That is room for three
		        // 4-byte addresses with no mode byte, matching the three fields of
		        // NetworkInformationsArea. Unlike the settings, it is registered without a key.
		        NetworkInformations = AddField (new NetworkInformationsArea(this, CalculateChildAddress(0x1300), CalculateChildAddress(0x1300 + 4 * 0x3)));
		    }
		    
            
            /// <summary>
            /// Wraps the network configuration struct, which is its only child.
            /// </summary>
            public class NetworkSettingsArea : MainBaseArea
            {
                public NetworkConfigurationDataStructArea NetworkConfigurationDataStruct { get; private set; }
                
                
                public NetworkSettingsArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The struct gets the same 0x1000 to 0x100D offsets as this area, so it spans
                    // the whole settings region. It is registered with the
                    // "crc.flexa.networkconfig" key.
                    NetworkConfigurationDataStruct = AddField (new NetworkConfigurationDataStructArea(this, CalculateChildAddress(0x1000), CalculateChildAddress(0x1000 + 1 + 4 * 0x3)), "crc.flexa.networkconfig");
                }
                
                
                /// <summary>
                /// A 13-byte record: an address mode byte first, then IP address, net mask and
                /// gateway as 4-byte values, in that call order.
                /// </summary>
                public class NetworkConfigurationDataStructArea : MainBaseArea
                {
                    public MainBaseArea AddressMode {get; private set;}
                    public MainBaseArea IPAddress {get; private set;}
                    public MainBaseArea NetMask {get; private set;}
                    public MainBaseArea DefaultGW {get; private set;}
                    
                    
                    public NetworkConfigurationDataStructArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // A single byte keyed to the DHCP enable path. The address mode is
                        // therefore stored as this flag byte ahead of the three addresses.
                        AddressMode = AddField (sizeof(Byte), Types.Byte, "flexa.networking.ethernet.dhcp.enable");
                        // Each address takes sizeof(Int32), 4 bytes, but is typed Types.IPAddress
                        // rather than Int32. Its keys sit under the same ethernet path as the mode
                        // byte.
                        IPAddress = AddField (sizeof(Int32), Types.IPAddress, "flexa.networking.ethernet.ip");
                        NetMask = AddField (sizeof(Int32), Types.IPAddress, "flexa.networking.ethernet.netmask");
                        DefaultGW = AddField (sizeof(Int32), Types.IPAddress, "flexa.networking.ethernet.gateway");
                    }
                }
            }
            
            
            /// <summary>
            /// Holds the same three address fields as the configuration struct, but without the
            /// mode byte and without any keys.
            /// </summary>
            public class NetworkInformationsArea : MainBaseArea
            {
                public MainBaseArea IPAddress {get; private set;}
                public MainBaseArea NetMask {get; private set;}
                public MainBaseArea DefaultGW {get; private set;}
                
                
                public NetworkInformationsArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // No key is passed for any of these three addresses, so they occupy 12 bytes
                    // of the layout without being bound to a parameter path.
                    IPAddress = AddField (sizeof(Int32), Types.IPAddress);
                    NetMask = AddField (sizeof(Int32), Types.IPAddress);
                    DefaultGW = AddField (sizeof(Int32), Types.IPAddress);
                }
            }
        }
        

        
        public partial class SourceSelectionArea : MainBaseArea
        {
		    public AmplifierInputReferencesArea AmplifierInputReferences { get; private set; }
		    public SourcesArea Sources { get; private set; }
		    public MinijackAntiPopConfigurationArea MinijackAntiPopConfiguration { get; private set; }
		    
            
		    /// <summary>
		    /// Lays out three source-related regions at fixed offsets: 0x2000 for input references,
		    /// 0x2200 for source selection and 0x2500 for the minijack configuration.
		    /// </summary>
		    public SourceSelectionArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
	            : base(parent, startAddress, endAddress, index, blockIndex)
		    {
		        // 0x2000 + 4 * 4 = 0x2010, which gives 16 bytes for the four floats of
		        // AmplifierInputReferencesArea.
		        AmplifierInputReferences = AddField (new AmplifierInputReferencesArea(this, CalculateChildAddress(0x2000), CalculateChildAddress(0x2000 + 4 * 0x4)), "crc.flexa.amplifierinputref");
		        // 0x2200 + 4 * 0x31 = 0x22C4, 196 bytes. The children built in SourcesArea run
		        // from 0x2200 to 0x22B4 + 0x10 = 0x22C4 with no gaps, so resizing any child means
		        // moving every later offset and this end as well.
		        Sources = AddField (new SourcesArea(this, CalculateChildAddress(0x2200), CalculateChildAddress(0x2200 + 4 * 0x31)), "crc.flexa.sources");
		        
		        // 0x2500 + 4 * 0x15 = 0x2554, 84 bytes. It is registered without the key that the
		        // two areas above receive.
		        MinijackAntiPopConfiguration = AddField (new MinijackAntiPopConfigurationArea(this, CalculateChildAddress(0x2500), CalculateChildAddress(0x2500 + 4 * 0x15)));
		    }
		    
            
            /// <summary>
            /// Four 4-byte floats: gain and delay for the analog source, then gain and delay for
            /// the first digital source.
            /// </summary>
            public class AmplifierInputReferencesArea : MainBaseArea
            {
                public MainBaseArea AnalogRef {get; private set;}
                public MainBaseArea AnalogDelay {get; private set;}
                public MainBaseArea DigitalRef {get; private set;}
                public MainBaseArea DigitalDelay {get; private set;}
                
                
                public AmplifierInputReferencesArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The Ref properties carry the gain keys, and the Delay properties carry the
                    // delay keys.
                    AnalogRef = AddField (sizeof(float), Types.Float, "flexa.inputsource.analogsignalsource.gain.gain");
                    AnalogDelay = AddField (sizeof(float), Types.Float, "flexa.inputsource.analogsignalsource.delay.delay");
                    DigitalRef = AddField (sizeof(float), Types.Float, "flexa.inputsource.digitalsignalsource1.gain.gain");
                    DigitalDelay = AddField (sizeof(float), Types.Float, "flexa.inputsource.digitalsignalsource1.delay.delay");
                }
            }
            
            
            public partial class SourcesArea : MainBaseArea
            {
                public SourceIdCH_Area SourceIdCH1 { get; private set; }
                public SourceIdCH_Area SourceIdCH2 { get; private set; }
                public SourceIdCH_Area SourceIdCH3 { get; private set; }
                public SourceIdCH_Area SourceIdCH4 { get; private set; }
                public PrioritySourceIndexCH_Area PrioritySourceIndexCH1 { get; private set; }
                public PrioritySourceIndexCH_Area PrioritySourceIndexCH2 { get; private set; }
                public PrioritySourceIndexCH_Area PrioritySourceIndexCH3 { get; private set; }
                public PrioritySourceIndexCH_Area PrioritySourceIndexCH4 { get; private set; }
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
                
                
                public SourcesArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Each channel block is 4 bytes at consecutive offsets. The trailing argument
                    // 1 to 3 is the index the child uses to build its keys, and the first channel
                    // relies on the default index 0.
                    SourceIdCH1 = AddField (new SourceIdCH_Area(this, CalculateChildAddress(0x2200), CalculateChildAddress(0x2200 + 4 * 0x1)));
                    SourceIdCH2 = AddField (new SourceIdCH_Area(this, CalculateChildAddress(0x2204), CalculateChildAddress(0x2204 + 4 * 0x1), 1));
                    SourceIdCH3 = AddField (new SourceIdCH_Area(this, CalculateChildAddress(0x2208), CalculateChildAddress(0x2208 + 4 * 0x1), 2));
                    SourceIdCH4 = AddField (new SourceIdCH_Area(this, CalculateChildAddress(0x220C), CalculateChildAddress(0x220C + 4 * 0x1), 3));
                    // The priority blocks follow directly after the four source id blocks,
                    // covering 0x2210 to 0x2220, and again take index 0 to 3.
                    PrioritySourceIndexCH1 = AddField (new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x2210), CalculateChildAddress(0x2210 + 4 * 0x1)));
                    PrioritySourceIndexCH2 = AddField (new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x2214), CalculateChildAddress(0x2214 + 4 * 0x1), 1));
                    PrioritySourceIndexCH3 = AddField (new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x2218), CalculateChildAddress(0x2218 + 4 * 0x1), 2));
                    PrioritySourceIndexCH4 = AddField (new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x221C), CalculateChildAddress(0x221C + 4 * 0x1), 3));
                    // This block and the next three each hold all four channels in one 4-byte
                    // area, one byte per channel. For that reason they are built without an index.
                    DefaultPriorityIndex = AddField (new DefaultPriorityIndexArea(this, CalculateChildAddress(0x2220), CalculateChildAddress(0x2220 + 4 * 0x1)));
                    ManualPhysicalSourceSelection = AddField (new ManualPhysicalSourceSelectionArea(this, CalculateChildAddress(0x2224), CalculateChildAddress(0x2224 + 4 * 0x1)));
                    BackupStrategyEnable = AddField (new BackupStrategyEnableArea(this, CalculateChildAddress(0x2228), CalculateChildAddress(0x2228 + 4 * 0x1)));
                    BackupThresholdMode = AddField (new BackupThresholdModeArea(this, CalculateChildAddress(0x222C), CalculateChildAddress(0x222C + 4 * 0x1)));
                    // 0x2230 + 4 * 0x10 = 0x2270, 64 bytes, split by BackupThresholdArea into four
                    // 16-byte per-channel blocks.
                    BackupThreshold = AddField (new BackupThresholdArea(this, CalculateChildAddress(0x2230), CalculateChildAddress(0x2230 + 4 * 0x10)));
                    // PilotToneEnable is a single 4-byte block at 0x2270, directly after the
                    // thresholds.
                    PilotToneEnable = AddField (new PilotToneEnableArea(this, CalculateChildAddress(0x2270), CalculateChildAddress(0x2270 + 4 * 0x1)));
                    // The pilot tone frequency, both thresholds, GPO enable and ExternalInput each
                    // take 16 bytes. Together they run from 0x2274 up to the 0x22C4 end of
                    // SourcesArea.
                    PilotToneFreq = AddField (new PilotToneFreqArea(this, CalculateChildAddress(0x2274), CalculateChildAddress(0x2274 + 4 * 0x4)));
                    PilotToneHighThreshold = AddField (new PilotToneHighThresholdArea(this, CalculateChildAddress(0x2284), CalculateChildAddress(0x2284 + 4 * 0x4)));
                    PilotToneLowThreshold = AddField (new PilotToneLowThresholdArea(this, CalculateChildAddress(0x2294), CalculateChildAddress(0x2294 + 4 * 0x4)));
                    PilotToneGPOEnable = AddField (new PilotToneGPOEnableArea(this, CalculateChildAddress(0x22A4), CalculateChildAddress(0x22A4 + 4 * 0x4)));
                    ExternalInput = AddField (new ExternalInputArea(this, CalculateChildAddress(0x22B4), CalculateChildAddress(0x22B4 + 4 * 0x4)));
                }
                
                
                /// <summary>
                /// One channel's list of four candidate sources, each a signed byte, 4 bytes in
                /// all.
                /// </summary>
                public class SourceIdCH_Area : MainBaseArea
                {
                    public MainBaseArea Source1IdCH {get; private set;}
                    public MainBaseArea Source2IdCH {get; private set;}
                    public MainBaseArea Source3IdCH {get; private set;}
                    public MainBaseArea Source4IdCH {get; private set;}
                    
                    
                    public SourceIdCH_Area (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The channel part of each key comes from blockIndex, or from the index
                        // argument the parent passes when blockIndex is not given. The source slot
                        // is fixed at 0 to 3 in the key.
                        Source1IdCH = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.sources.0.source");
                        Source2IdCH = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.sources.1.source");
                        Source3IdCH = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.sources.2.source");
                        Source4IdCH = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.sources.3.source");
                    }
                }
                
                
                /// <summary>
                /// One channel's four priority slots, each an unsigned byte that holds a source
                /// index, 4 bytes in all.
                /// </summary>
                public class PrioritySourceIndexCH_Area : MainBaseArea
                {
                    public MainBaseArea Priority1SourceIndexCH {get; private set;}
                    public MainBaseArea Priority2SourceIndexCH {get; private set;}
                    public MainBaseArea Priority3SourceIndexCH {get; private set;}
                    public MainBaseArea Priority4SourceIndexCH {get; private set;}
                    
                    
                    public PrioritySourceIndexCH_Area (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // For the third channel the parent passes index 2 and no block index. The
                        // first key is then
                        // "flexa.inputsource.2.sourceselector.priorities.0.sourceindex".
                        Priority1SourceIndexCH = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.priorities.0.sourceindex");
                        Priority2SourceIndexCH = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.priorities.1.sourceindex");
                        Priority3SourceIndexCH = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.priorities.2.sourceindex");
                        Priority4SourceIndexCH = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource." + (blockIndex ?? index) + ".sourceselector.priorities.3.sourceindex");
                    }
                }
                
                
                /// <summary>
                /// Unlike the per-channel classes, these keys have channel numbers 0 to 3 written
                /// into them. One instance covers all four channels, and index or blockIndex do not
                /// change its keys.
                /// </summary>
                public class DefaultPriorityIndexArea : MainBaseArea
                {
                    public MainBaseArea DefaultPriorityIndexCH1 {get; private set;}
                    public MainBaseArea DefaultPriorityIndexCH2 {get; private set;}
                    public MainBaseArea DefaultPriorityIndexCH3 {get; private set;}
                    public MainBaseArea DefaultPriorityIndexCH4 {get; private set;}
                    
                    
                    public DefaultPriorityIndexArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Each channel's default priority is one unsigned byte, in channel order
                        // from the block start.
                        DefaultPriorityIndexCH1 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.0.sourceselector.defaultpriority");
                        DefaultPriorityIndexCH2 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.1.sourceselector.defaultpriority");
                        DefaultPriorityIndexCH3 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.2.sourceselector.defaultpriority");
                        DefaultPriorityIndexCH4 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.3.sourceselector.defaultpriority");
                    }
                }
                
                
                /// <summary>
                /// The manual source for each of the four channels, stored as signed bytes, the
                /// same type used for the source ids.
                /// </summary>
                public class ManualPhysicalSourceSelectionArea : MainBaseArea
                {
                    public MainBaseArea ManualSourceSelectionCH1 {get; private set;}
                    public MainBaseArea ManualSourceSelectionCH2 {get; private set;}
                    public MainBaseArea ManualSourceSelectionCH3 {get; private set;}
                    public MainBaseArea ManualSourceSelectionCH4 {get; private set;}
                    
                    
                    public ManualPhysicalSourceSelectionArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Channel numbers are fixed in the keys here too, so the four bytes map to
                        // channels 0 to 3 in call order.
                        ManualSourceSelectionCH1 = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource.0.sourceselector.manualsource");
                        ManualSourceSelectionCH2 = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource.1.sourceselector.manualsource");
                        ManualSourceSelectionCH3 = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource.2.sourceselector.manualsource");
                        ManualSourceSelectionCH4 = AddField (sizeof(SByte), Types.SByte, "flexa.inputsource.3.sourceselector.manualsource");
                    }
                }
                
                
                /// <summary>
                /// Four per-channel enable flags in one 4-byte block.
                /// </summary>
                public class BackupStrategyEnableArea : MainBaseArea
                {
                    public MainBaseArea BackupStrategyEnableCH1 {get; private set;}
                    public MainBaseArea BackupStrategyEnableCH2 {get; private set;}
                    public MainBaseArea BackupStrategyEnableCH3 {get; private set;}
                    public MainBaseArea BackupStrategyEnableCH4 {get; private set;}
                    
                    
                    public BackupStrategyEnableArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // sizeof(bool) is 1 in C#, so the four flags exactly fill the 4 bytes the
                        // parent assigns to this block.
                        BackupStrategyEnableCH1 = AddField (sizeof(bool), Types.Bool, "flexa.inputsource.0.sourceselector.backupstrategyenable");
                        BackupStrategyEnableCH2 = AddField (sizeof(bool), Types.Bool, "flexa.inputsource.1.sourceselector.backupstrategyenable");
                        BackupStrategyEnableCH3 = AddField (sizeof(bool), Types.Bool, "flexa.inputsource.2.sourceselector.backupstrategyenable");
                        BackupStrategyEnableCH4 = AddField (sizeof(bool), Types.Bool, "flexa.inputsource.3.sourceselector.backupstrategyenable");
                    }
                }
                
                
                /// <summary>
                /// Four per-channel mode bytes in one 4-byte block.
                /// </summary>
                public class BackupThresholdModeArea : MainBaseArea
                {
                    public MainBaseArea BackupThresholdModeCH1 {get; private set;}
                    public MainBaseArea BackupThresholdModeCH2 {get; private set;}
                    public MainBaseArea BackupThresholdModeCH3 {get; private set;}
                    public MainBaseArea BackupThresholdModeCH4 {get; private set;}
                    
                    
                    public BackupThresholdModeArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Typed as a byte rather than a bool, and keyed to the custom threshold
                        // signal detect enable path for each channel.
                        BackupThresholdModeCH1 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.0.sourceselector.customthresholdsignaldetectenable");
                        BackupThresholdModeCH2 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.1.sourceselector.customthresholdsignaldetectenable");
                        BackupThresholdModeCH3 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.2.sourceselector.customthresholdsignaldetectenable");
                        BackupThresholdModeCH4 = AddField (sizeof(Byte), Types.Byte, "flexa.inputsource.3.sourceselector.customthresholdsignaldetectenable");
                    }
                }
                
                
                public partial class BackupThresholdArea : MainBaseArea
                {
                    /// <summary>
                    /// Four per-channel threshold blocks of 16 bytes each, in channel order.
                    /// </summary>
                    public ThresholdsCH_Area ThresholdsCH1 { get; private set; }
                    public ThresholdsCH_Area ThresholdsCH2 { get; private set; }
                    public ThresholdsCH_Area ThresholdsCH3 { get; private set; }
                    public ThresholdsCH_Area ThresholdsCH4 { get; private set; }
                    
                    
                    public BackupThresholdArea (MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // These offsets repeat the parent's own range, 0x2230 to 0x2270, passed
                        // again through CalculateChildAddress. Each 16-byte block receives index 0
                        // to 3 so it can tell which channel it belongs to.
                        ThresholdsCH1 = AddField (new ThresholdsCH_Area(this, CalculateChildAddress(0x2230), CalculateChildAddress(0x2230 + 4 * 0x4)));
                        ThresholdsCH2 = AddField (new ThresholdsCH_Area(this, CalculateChildAddress(0x2240), CalculateChildAddress(0x2240 + 4 * 0x4), 1));
                        ThresholdsCH3 = AddField (new ThresholdsCH_Area(this, CalculateChildAddress(0x2250), CalculateChildAddress(0x2250 + 4 * 0x4), 2));
                        ThresholdsCH4 = AddField (new ThresholdsCH_Area(this, CalculateChildAddress(0x2260), CalculateChildAddress(0x2260 + 4 * 0x4), 3));
                    }
                    
                    
                    public partial class ThresholdsCH_Area : MainBaseArea
                    {
                        /// <summary>
                        /// Public to read, set only from inside the class: one value per source
                        /// selection of this channel, within the 16 bytes each instance is given.
                        /// </summary>
                        public MainBaseArea ThresholdCHSourceSelection1 { get; private set; }
                        public MainBaseArea ThresholdCHSourceSelection2 { get; private set; }
                        public MainBaseArea ThresholdCHSourceSelection3 { get; private set; }
                        public MainBaseArea ThresholdCHSourceSelection4 { get; private set; }
                    }
                }
            }
        }
        
	}
}
