/*
 * Lays out part of a device memory map as a tree of MainBaseArea objects. The tree covers four
 * user EQ filter slots per channel, a speaker layout block (a routing word plus texts, types and
 * flags for four speakers), and the common settings of four ways together with the other ways
 * blocks. Each constructor first passes its parent, start and end addresses to the base
 * constructor, then registers children in rising address order with AddField. A child is either a
 * leaf, given a byte size, a MainBaseArea.Types value and usually a dotted key string, or a nested
 * area whose bounds come from CalculateChildAddress applied to hex offsets. Building an outer area
 * therefore builds its whole subtree, and each child receives this as its parent, which the filter
 * keys read back through Parent.BlockIndex.
 */
using System;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea : MainBaseArea
    {
        #region UserArea
        public partial class UserArea : MainBaseArea
        {
            #region UserEQArea
            public partial class UserEQArea : MainBaseArea
            {
                #region UserEQChannel_Area
                public partial class UserEQChannel_Area : MainBaseArea
                {
                    #region UserEqChannelBiQuad_SettingsArea
                    /// <summary>
                    /// One filter slot of a user EQ channel: six 4-byte leaves, 24 bytes in all,
                    /// which matches the 0x18-byte span each slot gets from UserEQChannel_Area.
                    /// </summary>
                    public class UserEqChannelBiQuad_SettingsArea : MainBaseArea
                    {
                        /// <summary>
                        /// Each leaf property is assigned only in the constructor below, from the
                        /// value AddField returns.
                        /// </summary>
                        public MainBaseArea Enabled { get; private set; }
                        public MainBaseArea Type { get; private set; }
                        public MainBaseArea Q { get; private set; }
                        public MainBaseArea Slope { get; private set; }
                        public MainBaseArea Frequency { get; private set; }
                        public MainBaseArea Gain { get; private set; }

                        /// <summary>
                        /// index defaults to 0 and blockIndex to null. UserEQChannel_Area passes 1
                        /// to 3 as the fourth positional argument, which fills index, not
                        /// blockIndex.
                        /// </summary>
                        public UserEqChannelBiQuad_SettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                            : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Keys are built once, at construction, from Parent.BlockIndex and
                            // this area's own BlockIndex. They are read in the body, after the
                            // base constructor has run with parent, index and blockIndex. With
                            // values 2 and 1 the key reads
                            // flexa.inputprocess.lines.2.usereq.layers.0.filters.1.enable, and the
                            // layer segment is fixed at 0 for all six fields. The calls carry
                            // sizes but no offsets, and their 4 bytes each add up to the 24-byte
                            // span, so adding or resizing a field must be matched by the slot
                            // ranges set in UserEQChannel_Area.
                            Enabled = AddField(4, MainBaseArea.Types.Bool, "flexa.inputprocess.lines." + Parent.BlockIndex + ".usereq.layers.0.filters." + BlockIndex + ".enable");
                            // Type and Frequency are declared UInt32, while Q, Slope and Gain are
                            // Float. Enabled is a Bool but still takes a full 4 bytes.
                            Type = AddField(4, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines." + Parent.BlockIndex + ".usereq.layers.0.filters." + BlockIndex + ".type");
                            Q = AddField(4, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".usereq.layers.0.filters." + BlockIndex + ".q");
                            Slope = AddField(4, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".usereq.layers.0.filters." + BlockIndex + ".slope");
                            Frequency = AddField(4, MainBaseArea.Types.UInt32, "flexa.inputprocess.lines." + Parent.BlockIndex + ".usereq.layers.0.filters." + BlockIndex + ".frequency");
                            Gain = AddField(4, MainBaseArea.Types.Float, "flexa.inputprocess.lines." + Parent.BlockIndex + ".usereq.layers.0.filters." + BlockIndex + ".gain");
                        }
                    }
                    #endregion

                    /// <summary>
                    /// Builds the four filter slots of one channel, passing this as parent so each
                    /// slot's keys pick up this channel's BlockIndex.
                    /// </summary>
                    public UserEQChannel_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The slots sit back to back in 0x18-byte steps from offset 0x4100:
                        // 0x4100, 0x4118, 0x4130 and 0x4148, ending at 0x4160, which is 96 bytes
                        // for the four. Each end equals the next start, so moving one boundary
                        // means moving its neighbour as well. This first slot omits the index
                        // argument and so gets the default 0.
                        UserEqChannelBiQuad1Settings = AddField(new UserEqChannelBiQuad_SettingsArea(this, CalculateChildAddress(0x4100), CalculateChildAddress(0x4118)));
                        // Slots two to four pass 1, 2 and 3 as index, continuing the 0-based
                        // numbering the first slot gets by default.
                        UserEqChannelBiQuad2Settings = AddField(new UserEqChannelBiQuad_SettingsArea(this, CalculateChildAddress(0x4118), CalculateChildAddress(0x4130), 1));
                        UserEqChannelBiQuad3Settings = AddField(new UserEqChannelBiQuad_SettingsArea(this, CalculateChildAddress(0x4130), CalculateChildAddress(0x4148), 2));
                        UserEqChannelBiQuad4Settings = AddField(new UserEqChannelBiQuad_SettingsArea(this, CalculateChildAddress(0x4148), CalculateChildAddress(0x4160), 3));
                    }
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region SpeakerLayoutArea
        /// <summary>
        /// Speaker layout block: a 4-byte routing value at offset 0x5000, followed directly by the
        /// per-speaker settings from 0x5004 to 0x62F4.
        /// </summary>
        public class SpeakerLayoutArea : MainBaseArea
        {
            #region RoutingConfigurationArea
            /// <summary>
            /// Wraps the single routing value in its own area so it sits as a separate node beside
            /// the speaker settings.
            /// </summary>
            public class RoutingConfigurationArea : MainBaseArea
            {
                public MainBaseArea Routing { get; private set; }

                public RoutingConfigurationArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Declared with MainBaseArea.Types.SpeakerLayout rather than an integer type,
                    // and its 4 bytes fill the whole 0x5000..0x5004 range given by
                    // SpeakerLayoutArea.
                    Routing = AddField(4, MainBaseArea.Types.SpeakerLayout, "flexa.internalrouting.configuration");
                }
            }
            #endregion
            #region SpeakerSettingsArea
            /// <summary>
            /// Groups nine areas that each hold one property for all four speakers. The layout is
            /// by property, not by speaker, so the data of a single speaker is spread across all
            /// nine areas, and key index n always belongs to the property named Speaker(n+1).
            /// </summary>
            public class SpeakerSettingsArea : MainBaseArea
            {
                #region SpeakerDescriptionArea
                /// <summary>
                /// Four 400-byte strings, keyed speaker.0 to speaker.3.
                /// </summary>
                public class SpeakerDescriptionArea : MainBaseArea
                {
                    public MainBaseArea SpeakerDescriptionSpeaker1 { get; private set; }
                    public MainBaseArea SpeakerDescriptionSpeaker2 { get; private set; }
                    public MainBaseArea SpeakerDescriptionSpeaker3 { get; private set; }
                    public MainBaseArea SpeakerDescriptionSpeaker4 { get; private set; }


                    public SpeakerDescriptionArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 4 × 400 = 1600 bytes, the 0x640 span from 0x5004 to 0x5644 that
                        // SpeakerSettingsArea assigns to this area.
                        SpeakerDescriptionSpeaker1 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.0.speakerdescription");
                        SpeakerDescriptionSpeaker2 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.1.speakerdescription");
                        SpeakerDescriptionSpeaker3 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.2.speakerdescription");
                        SpeakerDescriptionSpeaker4 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.3.speakerdescription");
                    }
                }
                #endregion
                #region BrandNameArea
                /// <summary>
                /// Four 100-byte brand name strings.
                /// </summary>
                public class BrandNameArea : MainBaseArea
                {
                    public MainBaseArea BrandNameSpeaker1 { get; private set; }
                    public MainBaseArea BrandNameSpeaker2 { get; private set; }
                    public MainBaseArea BrandNameSpeaker3 { get; private set; }
                    public MainBaseArea BrandNameSpeaker4 { get; private set; }


                    public BrandNameArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 4 × 100 = 400 bytes, the 0x190 span from 0x5644 to 0x57D4.
                        BrandNameSpeaker1 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.0.brandname");
                        BrandNameSpeaker2 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.1.brandname");
                        BrandNameSpeaker3 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.2.brandname");
                        BrandNameSpeaker4 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.3.brandname");
                    }
                }
                #endregion
                #region FamilyNameArea
                /// <summary>
                /// Four 100-byte family name strings, laid out like BrandNameArea.
                /// </summary>
                public class FamilyNameArea : MainBaseArea
                {
                    public MainBaseArea FamilyNameSpeaker1 { get; private set; }
                    public MainBaseArea FamilyNameSpeaker2 { get; private set; }
                    public MainBaseArea FamilyNameSpeaker3 { get; private set; }
                    public MainBaseArea FamilyNameSpeaker4 { get; private set; }


                    public FamilyNameArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 400 bytes, the 0x190 span from 0x57D4 to 0x5964.
                        FamilyNameSpeaker1 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.0.familyname");
                        FamilyNameSpeaker2 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.1.familyname");
                        FamilyNameSpeaker3 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.2.familyname");
                        FamilyNameSpeaker4 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.3.familyname");
                    }
                }
                #endregion
                #region ModelNameArea
                /// <summary>
                /// Four 100-byte model name strings.
                /// </summary>
                public class ModelNameArea : MainBaseArea
                {
                    public MainBaseArea ModelNameSpeaker1 { get; private set; }
                    public MainBaseArea ModelNameSpeaker2 { get; private set; }
                    public MainBaseArea ModelNameSpeaker3 { get; private set; }
                    public MainBaseArea ModelNameSpeaker4 { get; private set; }


                    public ModelNameArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 400 bytes, the 0x190 span from 0x5964 to 0x5AF4.
                        ModelNameSpeaker1 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.0.modelname");
                        ModelNameSpeaker2 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.1.modelname");
                        ModelNameSpeaker3 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.2.modelname");
                        ModelNameSpeaker4 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.3.modelname");
                    }
                }
                #endregion
                #region ApplicationNameArea
                /// <summary>
                /// Four 100-byte application name strings.
                /// </summary>
                public class ApplicationNameArea : MainBaseArea
                {
                    public MainBaseArea ApplicationNameSpeaker1 { get; private set; }
                    public MainBaseArea ApplicationNameSpeaker2 { get; private set; }
                    public MainBaseArea ApplicationNameSpeaker3 { get; private set; }
                    public MainBaseArea ApplicationNameSpeaker4 { get; private set; }


                    public ApplicationNameArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 400 bytes, the 0x190 span from 0x5AF4 to 0x5C84.
                        ApplicationNameSpeaker1 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.0.applicationname");
                        ApplicationNameSpeaker2 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.1.applicationname");
                        ApplicationNameSpeaker3 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.2.applicationname");
                        ApplicationNameSpeaker4 = AddField(100, MainBaseArea.Types.String, "flexa.internalrouting.speaker.3.applicationname");
                    }
                }
                #endregion
                #region SpeakerNoteArea
                /// <summary>
                /// Four 400-byte note strings, the same width as the descriptions.
                /// </summary>
                public class SpeakerNoteArea : MainBaseArea
                {
                    public MainBaseArea SpeakerNoteSpeaker1 { get; private set; }
                    public MainBaseArea SpeakerNoteSpeaker2 { get; private set; }
                    public MainBaseArea SpeakerNoteSpeaker3 { get; private set; }
                    public MainBaseArea SpeakerNoteSpeaker4 { get; private set; }


                    public SpeakerNoteArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 1600 bytes, the 0x640 span from 0x5C84 to 0x62C4.
                        SpeakerNoteSpeaker1 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.0.speakernote");
                        SpeakerNoteSpeaker2 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.1.speakernote");
                        SpeakerNoteSpeaker3 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.2.speakernote");
                        SpeakerNoteSpeaker4 = AddField(400, MainBaseArea.Types.String, "flexa.internalrouting.speaker.3.speakernote");
                    }
                }
                #endregion
                #region SpeakerTypeArea
                /// <summary>
                /// Four Int32 speaker type values, one per speaker.
                /// </summary>
                public class SpeakerTypeArea : MainBaseArea
                {
                    public MainBaseArea SpeakerTypeSpeaker1 { get; private set; }
                    public MainBaseArea SpeakerTypeSpeaker2 { get; private set; }
                    public MainBaseArea SpeakerTypeSpeaker3 { get; private set; }
                    public MainBaseArea SpeakerTypeSpeaker4 { get; private set; }


                    public SpeakerTypeArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 4 × 4 = 16 bytes, the 0x10 span from 0x62C4 to 0x62D4.
                        SpeakerTypeSpeaker1 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.0.speakertype");
                        SpeakerTypeSpeaker2 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.1.speakertype");
                        SpeakerTypeSpeaker3 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.2.speakertype");
                        SpeakerTypeSpeaker4 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.3.speakertype");
                    }
                }
                #endregion
                #region PresetTypeArea
                /// <summary>
                /// Four Int32 preset type values, one per speaker.
                /// </summary>
                public class PresetTypeArea : MainBaseArea
                {
                    public MainBaseArea PresetTypeSpeaker1 { get; private set; }
                    public MainBaseArea PresetTypeSpeaker2 { get; private set; }
                    public MainBaseArea PresetTypeSpeaker3 { get; private set; }
                    public MainBaseArea PresetTypeSpeaker4 { get; private set; }


                    public PresetTypeArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 16 bytes, the span from 0x62D4 to 0x62E4.
                        PresetTypeSpeaker1 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.0.presettype");
                        PresetTypeSpeaker2 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.1.presettype");
                        PresetTypeSpeaker3 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.2.presettype");
                        PresetTypeSpeaker4 = AddField(4, MainBaseArea.Types.Int32, "flexa.internalrouting.speaker.3.presettype");
                    }
                }
                #endregion
                #region IsHiZActiveArea
                /// <summary>
                /// Four Bool flags, one per speaker, each stored in 4 bytes.
                /// </summary>
                public class IsHiZActiveArea : MainBaseArea
                {
                    public MainBaseArea IsHiZActiveSpeaker1 { get; private set; }
                    public MainBaseArea IsHiZActiveSpeaker2 { get; private set; }
                    public MainBaseArea IsHiZActiveSpeaker3 { get; private set; }
                    public MainBaseArea IsHiZActiveSpeaker4 { get; private set; }


                    public IsHiZActiveArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // 16 bytes, the span from 0x62E4 to 0x62F4, which closes the speaker
                        // settings range.
                        IsHiZActiveSpeaker1 = AddField(4, MainBaseArea.Types.Bool, "flexa.internalrouting.speaker.0.ishizactive");
                        IsHiZActiveSpeaker2 = AddField(4, MainBaseArea.Types.Bool, "flexa.internalrouting.speaker.1.ishizactive");
                        IsHiZActiveSpeaker3 = AddField(4, MainBaseArea.Types.Bool, "flexa.internalrouting.speaker.2.ishizactive");
                        IsHiZActiveSpeaker4 = AddField(4, MainBaseArea.Types.Bool, "flexa.internalrouting.speaker.3.ishizactive");
                    }
                }
                #endregion

                /// <summary>
                /// Set only by the constructor. Callers reach a single value through two levels,
                /// for example SpeakerSettings.BrandName.BrandNameSpeaker2.
                /// </summary>
                public SpeakerDescriptionArea SpeakerDescription { get; private set; }
                public BrandNameArea BrandName { get; private set; }
                public FamilyNameArea FamilyName { get; private set; }
                public ModelNameArea ModelName { get; private set; }
                public ApplicationNameArea ApplicationName { get; private set; }
                public SpeakerNoteArea SpeakerNote { get; private set; }
                public SpeakerTypeArea SpeakerType { get; private set; }
                public PresetTypeArea PresetType { get; private set; }
                public IsHiZActiveArea IsHiZActive { get; private set; }

                /// <summary>
                /// The child ranges chain end to start with no gaps. The whole block runs from
                /// 0x5004 to 0x62F4, which is 0x12F0 or 4848 bytes: 1600 for descriptions, 4 × 400
                /// for the four name areas, 1600 for notes and 3 × 16 for the numeric and flag
                /// areas.
                /// </summary>
                public SpeakerSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Resizing any string width means shifting every later boundary here, and also
                    // the 0x62F4 end that SpeakerLayoutArea passes for this whole area.
                    SpeakerDescription = AddField(new SpeakerDescriptionArea(this, CalculateChildAddress(0x5004), CalculateChildAddress(0x5644)));
                    BrandName = AddField(new BrandNameArea(this, CalculateChildAddress(0x5644), CalculateChildAddress(0x57D4)));
                    FamilyName = AddField(new FamilyNameArea(this, CalculateChildAddress(0x57D4), CalculateChildAddress(0x5964)));
                    ModelName = AddField(new ModelNameArea(this, CalculateChildAddress(0x5964), CalculateChildAddress(0x5AF4)));
                    ApplicationName = AddField(new ApplicationNameArea(this, CalculateChildAddress(0x5AF4), CalculateChildAddress(0x5C84)));
                    SpeakerNote = AddField(new SpeakerNoteArea(this, CalculateChildAddress(0x5C84), CalculateChildAddress(0x62C4)));
                    // From here on each area is 16 bytes, four 4-byte values.
                    SpeakerType = AddField(new SpeakerTypeArea(this, CalculateChildAddress(0x62C4), CalculateChildAddress(0x62D4)));
                    PresetType = AddField(new PresetTypeArea(this, CalculateChildAddress(0x62D4), CalculateChildAddress(0x62E4)));
                    IsHiZActive = AddField(new IsHiZActiveArea(this, CalculateChildAddress(0x62E4), CalculateChildAddress(0x62F4)));
                }
            }
            #endregion

            /// <summary>
            /// Both children are set only in the constructor below, in address order.
            /// </summary>
            public RoutingConfigurationArea RoutingConfiguration { get; private set; }
            public SpeakerSettingsArea SpeakerSettings { get; private set; }

            /// <summary>
            /// The routing value and the speaker settings form one contiguous range from 0x5000 to
            /// 0x62F4.
            /// </summary>
            public SpeakerLayoutArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // RoutingConfiguration ends at 0x5004, exactly where SpeakerSettings begins.
                RoutingConfiguration = AddField(new RoutingConfigurationArea(this, CalculateChildAddress(0x5000), CalculateChildAddress(0x5004)));
                // 0x62F4 must stay equal to the end of IsHiZActive inside SpeakerSettingsArea, or
                // the outer bounds and the children stop agreeing.
                SpeakerSettings = AddField(new SpeakerSettingsArea(this, CalculateChildAddress(0x5004), CalculateChildAddress(0x62F4)));
            }
        }
        #endregion
        #region WaysArea
        public partial class WaysArea : MainBaseArea
        {
            #region WayCommonSettingsArea
            public partial class WayCommonSettingsArea : MainBaseArea
            {
                #region IsAutosetupableArea
                /// <summary>
                /// Four per-way Bool flags, 4 bytes each.
                /// </summary>
                public class IsAutosetupableArea : MainBaseArea
                {
                    public MainBaseArea Way1IsAutosetupable { get; private set; }
                    public MainBaseArea Way2IsAutosetupable { get; private set; }
                    public MainBaseArea Way3IsAutosetupable { get; private set; }
                    public MainBaseArea Way4IsAutosetupable { get; private set; }


                    public IsAutosetupableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Unlike the gain and delay leaves, these four are added without a key
                        // string. 4 × 4 = 16 bytes, the 0x7000..0x7010 span.
                        Way1IsAutosetupable = AddField(4, MainBaseArea.Types.Bool);
                        Way2IsAutosetupable = AddField(4, MainBaseArea.Types.Bool);
                        Way3IsAutosetupable = AddField(4, MainBaseArea.Types.Bool);
                        Way4IsAutosetupable = AddField(4, MainBaseArea.Types.Bool);
                    }
                }
                #endregion
                #region WayGainArea
                /// <summary>
                /// Four per-way Float gains.
                /// </summary>
                public class WayGainArea : MainBaseArea
                {
                    public MainBaseArea Way1Gain { get; private set; }
                    public MainBaseArea Way2Gain { get; private set; }
                    public MainBaseArea Way3Gain { get; private set; }
                    public MainBaseArea Way4Gain { get; private set; }


                    public WayGainArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The key index runs 0 to 3 while the property names run Way1 to Way4.
                        Way1Gain = AddField(4, MainBaseArea.Types.Float, "flexa.ways.0.gain.gain");
                        Way2Gain = AddField(4, MainBaseArea.Types.Float, "flexa.ways.1.gain.gain");
                        Way3Gain = AddField(4, MainBaseArea.Types.Float, "flexa.ways.2.gain.gain");
                        Way4Gain = AddField(4, MainBaseArea.Types.Float, "flexa.ways.3.gain.gain");
                    }
                }
                #endregion
                #region WayDelayArea
                /// <summary>
                /// Four per-way Float delays.
                /// </summary>
                public class WayDelayArea : MainBaseArea
                {
                    public MainBaseArea Way1Delay { get; private set; }
                    public MainBaseArea Way2Delay { get; private set; }
                    public MainBaseArea Way3Delay { get; private set; }
                    public MainBaseArea Way4Delay { get; private set; }


                    public WayDelayArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                        : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Keys follow the same flexa.ways.n pattern as the gains, with n from 0 to
                        // 3. The four values fill the 16-byte span from 0x7020 to 0x7030.
                        Way1Delay = AddField(4, MainBaseArea.Types.Float, "flexa.ways.0.delay.delay");
                        Way2Delay = AddField(4, MainBaseArea.Types.Float, "flexa.ways.1.delay.delay");
                        Way3Delay = AddField(4, MainBaseArea.Types.Float, "flexa.ways.2.delay.delay");
                        Way4Delay = AddField(4, MainBaseArea.Types.Float, "flexa.ways.3.delay.delay");
                    }
                }
                #endregion
                #region WayPolarityArea
                public partial class WayPolarityArea : MainBaseArea
                {
                    /// <summary>
                    /// Four polarity slots with private setters, so only WayPolarityArea itself can
                    /// assign them. The parent gives the area the 16-byte range 0x7030..0x7040.
                    /// </summary>
                    public MainBaseArea Way1Polarity { get; private set; }
                    public MainBaseArea Way2Polarity { get; private set; }
                    public MainBaseArea Way3Polarity { get; private set; }
                    public MainBaseArea Way4Polarity { get; private set; }
                }
                #endregion

                /// <summary>
                /// The seven children of the common way settings, assigned in address order by the
                /// constructor below.
                /// </summary>
                public IsAutosetupableArea IsAutosetupable { get; private set; }
                public WayGainArea WayGain { get; private set; }
                public WayDelayArea WayDelay { get; private set; }
                public WayPolarityArea WayPolarity { get; private set; }
                public WayMuteArea WayMute { get; private set; }
                public WayNameArea WayName { get; private set; }
                public WayStateArea WayState { get; private set; }

                /// <summary>
                /// The children chain end to start from 0x7000 to 0x70A0: six 16-byte areas plus
                /// one 64-byte area, 6 × 16 + 64 = 160 bytes, or 0xA0.
                /// </summary>
                public WayCommonSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                    : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The first three children add four 4-byte leaves each, which fills their
                    // 16-byte ranges exactly.
                    IsAutosetupable = AddField(new IsAutosetupableArea(this, CalculateChildAddress(0x7000), CalculateChildAddress(0x7010)));
                    WayGain = AddField(new WayGainArea(this, CalculateChildAddress(0x7010), CalculateChildAddress(0x7020)));
                    WayDelay = AddField(new WayDelayArea(this, CalculateChildAddress(0x7020), CalculateChildAddress(0x7030)));
                    // Polarity, mute and state each get 16 bytes, the same as gain and delay.
                    WayPolarity = AddField(new WayPolarityArea(this, CalculateChildAddress(0x7030), CalculateChildAddress(0x7040)));
                    WayMute = AddField(new WayMuteArea(this, CalculateChildAddress(0x7040), CalculateChildAddress(0x7050)));
                    // WayName spans 0x7050..0x7090, 0x40 or 64 bytes, the only child here wider
                    // than 16 bytes. Moving it shifts the 0x7090 start of WayState.
                    WayName = AddField(new WayNameArea(this, CalculateChildAddress(0x7050), CalculateChildAddress(0x7090)));
                    WayState = AddField(new WayStateArea(this, CalculateChildAddress(0x7090), CalculateChildAddress(0x70A0)));
                }
            }
            #endregion

            /// <summary>
            /// Set only by the constructor, each bound to a fixed offset range in the ways block.
            /// </summary>
            public WayCommonSettingsArea WayCommonSettings { get; private set; }
            public WayEqArea WayEq { get; private set; }
            public WayLimitersArea WayLimiters { get; private set; }
            public WayDampingControlArea WayDampingControl { get; private set; }
            public DiagnosticArea Diagnostic { get; private set; }
            public AutoSetupApplyArea AutoSetupApply { get; private set; }

            /// <summary>
            /// Unlike the other nested areas in this map, each child here is registered with a
            /// second string, one crc.flexa name per block.
            /// </summary>
            public WaysArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = default(int), int? blockIndex = null)
                : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // The outer end 0x70A0 must match the end of WayState inside
                // WayCommonSettingsArea.
                WayCommonSettings = AddField(new WayCommonSettingsArea(this, CalculateChildAddress(0x7000), CalculateChildAddress(0x70A0)), "crc.flexa.waycommon");
                // The ways blocks are not contiguous. WayCommonSettings ends at 0x70A0 and WayEq
                // starts at 0x7200. WayEq spans 0x260 or 608 bytes and ends at 0x7460, while
                // WayLimiters starts at 0x7700.
                WayEq = AddField(new WayEqArea(this, CalculateChildAddress(0x7200), CalculateChildAddress(0x7460)), "crc.flexa.wayeq");
                // WayLimiters spans 0xC0 or 192 bytes and ends at 0x77C0, while WayDampingControl
                // starts at 0x7850.
                WayLimiters = AddField(new WayLimitersArea(this, CalculateChildAddress(0x7700), CalculateChildAddress(0x77C0)), "crc.flexa.waylimiters");
                // WayDampingControl spans 0x40 or 64 bytes. From its end at 0x7890, Diagnostic and
                // AutoSetupApply follow with no gaps.
                WayDampingControl = AddField(new WayDampingControlArea(this, CalculateChildAddress(0x7850), CalculateChildAddress(0x7890)), "crc.flexa.waydamping");
                // Diagnostic spans 0xB0 or 176 bytes, ending at 0x7940, where AutoSetupApply
                // begins.
                Diagnostic = AddField(new DiagnosticArea(this, CalculateChildAddress(0x7890), CalculateChildAddress(0x7940)), "crc.flexa.waydiagnostic");
                // AutoSetupApply is the last block, 0x10 or 16 bytes, ending at 0x7950.
                AutoSetupApply = AddField(new AutoSetupApplyArea(this, CalculateChildAddress(0x7940), CalculateChildAddress(0x7950)), "crc.flexa.wayautosetupapply");
            }
        }
        #endregion
    }
}
