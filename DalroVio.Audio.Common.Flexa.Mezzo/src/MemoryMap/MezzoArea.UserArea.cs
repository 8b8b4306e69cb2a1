/*
 * Describes the user settings block of the Mezzo memory map as a tree of nested areas. UserArea
 * holds a common settings block and an EQ block; the common block splits into per-line gain,
 * delay, polarity, mute and shading groups of four entries each, and the EQ block holds four
 * channels of four biquad filters with six entries apiece. Every constructor creates its children
 * with this as their parent and with bounds from CalculateChildAddress, then registers them
 * through AddField, so each child is fully built before its parent adds the next one. Leaf entries
 * carry dotted keys under flexa.inputprocess.lines, indexed 0 to 3 by line.
 */
using System;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{ 
    public partial class MezzoArea
    {
        #region Area Class: UserArea

        
        /// <summary>
        /// Describes the User Area Properties
        /// </summary>
        public class UserArea : MemoryAreaDetailed
        { 
            public UserCommonSettingsArea UserCommonSettings { get; private set; } 
            public UserEQArea UserEQ { get; private set; } 
            public UserArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
            {
                // The common block covers 0x4000 to 0x4038, which is 56 units and exactly the sum
                // of its five child groups, and it is registered with the extra key
                // crc.flexa.usercommon alongside the area itself.
                UserCommonSettings = AddField(new UserCommonSettingsArea(this, CalculateChildAddress(0x4000), CalculateChildAddress(0x4038)), "crc.flexa.usercommon");
                // 0x4100 − 0x4038 = 0xC8 = 200, so this reserved space fills the gap between the
                // end of the common block and the start of the EQ block, and a change to either
                // bound must change this number too.
                AddSpace(200); 
                // The EQ block spans 0x4100 to 0x4280, which is 0x180 = 384 units or four channels
                // of 0x60 = 96 units, and it is registered with its own crc.flexa.usereq key.
                UserEQ = AddField(new UserEQArea(this, CalculateChildAddress(0x4100), CalculateChildAddress(0x4280)), "crc.flexa.usereq");
            }

            #region Area Class: UserCommonSettingsArea

            /// <summary>
            /// Groups the per-line settings into five child areas that are contiguous, each
            /// starting where the previous one ends.
            /// </summary>
            public class UserCommonSettingsArea : MemoryAreaDetailed
            { 
                public UserGainArea UserGain { get; private set; } 
                public UserDelayArea UserDelay { get; private set; } 
                public UserPolarityArea UserPolarity { get; private set; } 
                public UserMuteArea UserMute { get; private set; } 
                public UserShadingArea UserShading { get; private set; } 
                public UserCommonSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                {
                    // Child bounds are given on the same scale as the parent's own bounds, so the
                    // first child starts at 0x4000 just like the parent. Gain and delay each take
                    // 0x10 = 16 units, which holds four width-4 floats.
                    UserGain = AddField(new UserGainArea(this, CalculateChildAddress(0x4000), CalculateChildAddress(0x4010)));
                    UserDelay = AddField(new UserDelayArea(this, CalculateChildAddress(0x4010), CalculateChildAddress(0x4020)));
                    // Polarity and mute each take only 4 units because their four entries have
                    // width 1, and shading then takes 16 units, ending at 0x4038.
                    UserPolarity = AddField(new UserPolarityArea(this, CalculateChildAddress(0x4020), CalculateChildAddress(0x4024)));
                    UserMute = AddField(new UserMuteArea(this, CalculateChildAddress(0x4024), CalculateChildAddress(0x4028)));
                    UserShading = AddField(new UserShadingArea(this, CalculateChildAddress(0x4028), CalculateChildAddress(0x4038))); 
                }
                #region Field Class: UserGainArea

                /// <summary>
                /// Four width-4 FloatingType gains, one per line, where UserGainN uses key index
                /// N−1; for example, UserGain2 is flexa.inputprocess.lines.1.gain.gain.
                /// </summary>
                public class UserGainArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed UserGain1 { get; private set; }  
                    public MemoryAreaDetailed UserGain2 { get; private set; }  
                    public MemoryAreaDetailed UserGain3 { get; private set; }  
                    public MemoryAreaDetailed UserGain4 { get; private set; }  
                    public UserGainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    {
                        UserGain1 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.0.gain.gain");
                        UserGain2 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.1.gain.gain");
                        UserGain3 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.2.gain.gain");
                        UserGain4 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.3.gain.gain");
                    }
                }
                #endregion
                #region Field Class: UserDelayArea

                /// <summary>
                /// Same layout as the gain group: four width-4 FloatingType values keyed lines.0 to
                /// lines.3 with the .delay.delay suffix.
                /// </summary>
                public class UserDelayArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed UserDelay1 { get; private set; }  
                    public MemoryAreaDetailed UserDelay2 { get; private set; }  
                    public MemoryAreaDetailed UserDelay3 { get; private set; }  
                    public MemoryAreaDetailed UserDelay4 { get; private set; }  
                    public UserDelayArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    {
                        UserDelay1 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.0.delay.delay");
                        UserDelay2 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.1.delay.delay");
                        UserDelay3 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.2.delay.delay");
                        UserDelay4 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.3.delay.delay");
                    }
                }
                #endregion
                #region Field Class: UserPolarityArea

                /// <summary>
                /// Four width-1 UIntType polarity entries, one per line, which fill the 4-unit
                /// slice from 0x4020 to 0x4024.
                /// </summary>
                public class UserPolarityArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed UserPolarity1 { get; private set; }  
                    public MemoryAreaDetailed UserPolarity2 { get; private set; }  
                    public MemoryAreaDetailed UserPolarity3 { get; private set; }  
                    public MemoryAreaDetailed UserPolarity4 { get; private set; }  
                    public UserPolarityArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    {
                        UserPolarity1 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.0.polarity.polarity");
                        UserPolarity2 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.1.polarity.polarity");
                        UserPolarity3 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.2.polarity.polarity");
                        UserPolarity4 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.3.polarity.polarity");
                    }
                }
                #endregion
                #region Field Class: UserMuteArea

                /// <summary>
                /// Mute entries mirror polarity: width 1, UIntType and keys lines.0 to lines.3 with
                /// .mute.mute, in the slice from 0x4024 to 0x4028.
                /// </summary>
                public class UserMuteArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed UserMute1 { get; private set; }  
                    public MemoryAreaDetailed UserMute2 { get; private set; }  
                    public MemoryAreaDetailed UserMute3 { get; private set; }  
                    public MemoryAreaDetailed UserMute4 { get; private set; }  
                    public UserMuteArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    {
                        UserMute1 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.0.mute.mute");
                        UserMute2 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.1.mute.mute");
                        UserMute3 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.2.mute.mute");
                        UserMute4 = AddField(1, Types.UIntType, "flexa.inputprocess.lines.3.mute.mute");
                    }
                }
                #endregion
                #region Field Class: UserShadingArea

                /// <summary>
                /// The last common group holds four width-4 FloatingType shading values and ends
                /// the block at 0x4038.
                /// </summary>
                public class UserShadingArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed UserShading1 { get; private set; }  
                    public MemoryAreaDetailed UserShading2 { get; private set; }  
                    public MemoryAreaDetailed UserShading3 { get; private set; }  
                    public MemoryAreaDetailed UserShading4 { get; private set; }  
                    public UserShadingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    {
                        UserShading1 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.0.shading.shading");
                        UserShading2 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.1.shading.shading");
                        UserShading3 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.2.shading.shading");
                        UserShading4 = AddField(4, Types.FloatingType, "flexa.inputprocess.lines.3.shading.shading");
                    }
                }
                #endregion
            }
            #endregion
            #region Area Class: UserEQArea

            /// <summary>
            /// Holds one channel area per line, and each constructor call passes the channel's
            /// position 0 to 3 as the index argument, with the first call relying on the default of
            /// 0.
            /// </summary>
            public class UserEQArea : MemoryAreaDetailed
            { 
                /// <summary>
                /// All four channel properties share the UserEQChannel_Area type and differ only in
                /// their bounds and index.
                /// </summary>
                public UserEQChannel_Area UserEQChannel1 { get; private set; } 
                public UserEQChannel_Area UserEQChannel2 { get; private set; } 
                public UserEQChannel_Area UserEQChannel3 { get; private set; } 
                public UserEQChannel_Area UserEQChannel4 { get; private set; } 
                public UserEQArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                {
                    // Channel bounds step by 0x60 through 0x4100, 0x4160, 0x41C0 and 0x4220, and
                    // the last channel ends at 0x4280, the end of the EQ block.
                    UserEQChannel1 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(0x4100), CalculateChildAddress(0x4160))); 
                    UserEQChannel2 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(0x4160), CalculateChildAddress(0x41C0), 1)); 
                    UserEQChannel3 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(0x41C0), CalculateChildAddress(0x4220), 2)); 
                    UserEQChannel4 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(0x4220), CalculateChildAddress(0x4280), 3)); 
                }
                #region Field Class: UserEQChannel_Area

                /// <summary>
                /// One line's EQ, made of four biquad settings areas of 0x18 = 24 units each, for
                /// 96 units in total.
                /// </summary>
                public class UserEQChannel_Area : MemoryAreaDetailed
                {
                    public UserEqChannel__BiQuad_SettingsArea UserEqChannelBiQuad1Settings { get; private set; } 
                    public UserEqChannel__BiQuad_SettingsArea UserEqChannelBiQuad2Settings { get; private set; } 
                    public UserEqChannel__BiQuad_SettingsArea UserEqChannelBiQuad3Settings { get; private set; } 
                    public UserEqChannel__BiQuad_SettingsArea UserEqChannelBiQuad4Settings { get; private set; } 
                    public UserEQChannel_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                    {
                        // Biquad bounds step by 0x18 through 0x4100, 0x4118, 0x4130 and 0x4148,
                        // ending at 0x4160, and the index argument again counts 0 to 3 with the
                        // first call left at its default.
                        UserEqChannelBiQuad1Settings = AddField(new UserEqChannel__BiQuad_SettingsArea(this, CalculateChildAddress(0x4100), CalculateChildAddress(0x4118))); 
                        UserEqChannelBiQuad2Settings = AddField(new UserEqChannel__BiQuad_SettingsArea(this, CalculateChildAddress(0x4118), CalculateChildAddress(0x4130), 1)); 
                        UserEqChannelBiQuad3Settings = AddField(new UserEqChannel__BiQuad_SettingsArea(this, CalculateChildAddress(0x4130), CalculateChildAddress(0x4148), 2)); 
                        UserEqChannelBiQuad4Settings = AddField(new UserEqChannel__BiQuad_SettingsArea(this, CalculateChildAddress(0x4148), CalculateChildAddress(0x4160), 3)); 
                    }
                    #region Field Class: UserEqChannel__BiQuad_SettingsArea

                    /// <summary>
                    /// One biquad filter's settings: six width-4 entries totalling 24 units, which
                    /// matches the 0x18 step used by the channel area.
                    /// </summary>
                    public class UserEqChannel__BiQuad_SettingsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enabled { get; private set; }  
                        public MemoryAreaDetailed Type { get; private set; }  
                        public MemoryAreaDetailed Q { get; private set; }  
                        public MemoryAreaDetailed Slope { get; private set; }  
                        public MemoryAreaDetailed Frequency { get; private set; }  
                        public MemoryAreaDetailed Gain { get; private set; }  
                        public UserEqChannel__BiQuad_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
                        {
                            // Keys are built at run time from Parent.BlockIndex as the line number
                            // and this.BlockIndex as the filter number, and this body runs after
                            // the base constructor has received parent and blockIndex. If
                            // Parent.BlockIndex were 1 and BlockIndex were 2, this key would be
                            // flexa.inputprocess.lines.1.usereq.layers.0.filters.2.enable. The
                            // layer index is fixed at 0.
                            Enabled = AddField(4, MemoryAreaDetailed.Types.UIntType, "flexa.inputprocess.lines." + Parent.BlockIndex.ToString() + ".usereq.layers.0.filters." + this.BlockIndex.ToString() +  ".enable");
                            // Type and Frequency use LongType, Q, Slope and Gain use FloatingType,
                            // and Enabled uses UIntType, while all six entries have width 4.
                            Type = AddField(4, MemoryAreaDetailed.Types.LongType, "flexa.inputprocess.lines." + Parent.BlockIndex.ToString() + ".usereq.layers.0.filters." + this.BlockIndex.ToString() + ".type");
                            Q = AddField(4, MemoryAreaDetailed.Types.FloatingType, "flexa.inputprocess.lines." + Parent.BlockIndex.ToString() + ".usereq.layers.0.filters." + this.BlockIndex.ToString() + ".q");
                            Slope = AddField(4, MemoryAreaDetailed.Types.FloatingType, "flexa.inputprocess.lines." + Parent.BlockIndex.ToString() + ".usereq.layers.0.filters." + this.BlockIndex.ToString() + ".slope");
                            Frequency = AddField(4, MemoryAreaDetailed.Types.LongType, "flexa.inputprocess.lines." + Parent.BlockIndex.ToString() + ".usereq.layers.0.filters." + this.BlockIndex.ToString() + ".frequency");
                            Gain = AddField(4, MemoryAreaDetailed.Types.FloatingType, "flexa.inputprocess.lines." + Parent.BlockIndex.ToString() + ".usereq.layers.0.filters." + this.BlockIndex.ToString() + ".gain");

                        }
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
