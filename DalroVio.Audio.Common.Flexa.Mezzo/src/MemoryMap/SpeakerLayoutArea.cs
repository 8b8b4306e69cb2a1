/*
 * Describes a fixed block of per-speaker text and setting fields in a device memory map, covering
 * the child addresses 20484 to 25332. The SpeakerSettingsArea constructor creates nine child areas
 * in back-to-back address ranges. Each child then registers four fields, one per speaker, and
 * gives each field a width, a value type and a dotted key string. The key's speaker index counts
 * from 0 while the property names count from 1, so Speaker1 matches the key segment speaker.0. The
 * whole object graph is built in constructors, and the private-setter properties shown here are
 * assigned only there.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea
    {
        public partial class SpeakerLayoutArea : MemoryAreaDetailed
        {
            public partial class SpeakerSettingsArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Passes every placement argument unchanged to the base constructor, then creates
                /// the nine children in ascending address order. Each child ends exactly where the
                /// next begins, so together they cover 20484 to 25332 with no gap: 1600 + 4 × 400 +
                /// 1600 + 3 × 16 = 4848, which equals 25332 − 20484. Moving one boundary means
                /// changing both the end given on one line and the start given on the following
                /// line.
                /// </summary>
                public SpeakerSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // This span is 1600 wide (22084 − 20484), matching the four 400-wide
                    // description strings that SpeakerDescriptionArea registers.
                    SpeakerDescription = AddField(new SpeakerDescriptionArea(this, CalculateChildAddress(20484), CalculateChildAddress(22084)));
                    // The brand, family, model and application names each take a 400-wide span,
                    // enough for four 100-wide strings; for example 22484 − 22084 = 400 = 4 × 100.
                    BrandName          = AddField(new BrandNameArea(this, CalculateChildAddress(22084), CalculateChildAddress(22484)));
                    FamilyName         = AddField(new FamilyNameArea(this, CalculateChildAddress(22484), CalculateChildAddress(22884)));
                    ModelName          = AddField(new ModelNameArea(this, CalculateChildAddress(22884), CalculateChildAddress(23284)));
                    ApplicationName    = AddField(new ApplicationNameArea(this, CalculateChildAddress(23284), CalculateChildAddress(23684)));
                    // This is the second 1600-wide span, like the description block: four 400-wide
                    // note strings, since 25284 − 23684 = 1600.
                    SpeakerNote        = AddField(new SpeakerNoteArea(this, CalculateChildAddress(23684), CalculateChildAddress(25284)));
                    // The last three spans are each 16 wide and hold four 4-wide values.
                    // SpeakerType and PresetType use Types.Hex32 and IsHiZActive uses
                    // Types.Boolean.
                    SpeakerType        = AddField(new SpeakerTypeArea(this, CalculateChildAddress(25284), CalculateChildAddress(25300)));
                    PresetType         = AddField(new PresetTypeArea(this, CalculateChildAddress(25300), CalculateChildAddress(25316)));
                    // The end address 25332 is the highest address set up in this constructor; no
                    // further child follows it.
                    IsHiZActive        = AddField(new IsHiZActiveArea(this, CalculateChildAddress(25316), CalculateChildAddress(25332)));
                }

                /// <summary>
                /// Each of these child areas is assigned once in the constructor and keeps that
                /// reference afterwards, because the setters are private.
                /// </summary>
                public ModelNameArea ModelName           { get; private set; }
                public ApplicationNameArea ApplicationName   { get; private set; }
                public SpeakerNoteArea SpeakerNote         { get; private set; }
                public SpeakerTypeArea SpeakerType         { get; private set; }
                public PresetTypeArea PresetType          { get; private set; }
                public IsHiZActiveArea IsHiZActive         { get; private set; }

                /// <summary>
                /// Groups the four speakers' free-text descriptions, which use the widest string
                /// fields in this block.
                /// </summary>
                public class SpeakerDescriptionArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// The field widths add up to the span the parent gives this area: 4 × 400 =
                    /// 1600, from 20484 to 22084.
                    /// </summary>
                    public SpeakerDescriptionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The keys follow the pattern
                        // flexa.internalrouting.speaker.N.speakerdescription, with N rising from 0
                        // to 3 over the four calls.
                        SpeakerDescriptionSpeaker1 = AddField(400, Types.String, "flexa.internalrouting.speaker.0.speakerdescription");
                        SpeakerDescriptionSpeaker2 = AddField(400, Types.String, "flexa.internalrouting.speaker.1.speakerdescription");
                        SpeakerDescriptionSpeaker3 = AddField(400, Types.String, "flexa.internalrouting.speaker.2.speakerdescription");
                        SpeakerDescriptionSpeaker4 = AddField(400, Types.String, "flexa.internalrouting.speaker.3.speakerdescription");
                    }

                    /// <summary>
                    /// Each property holds the field object returned by the matching AddField call
                    /// in the constructor.
                    /// </summary>
                    public MemoryAreaDetailed SpeakerDescriptionSpeaker1 { get; private set; }
                    public MemoryAreaDetailed SpeakerDescriptionSpeaker2 { get; private set; }
                    public MemoryAreaDetailed SpeakerDescriptionSpeaker3 { get; private set; }
                    public MemoryAreaDetailed SpeakerDescriptionSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Holds the four speakers' brand-name strings, each 100 wide, 400 in total.
                /// </summary>
                public class BrandNameArea : MemoryAreaDetailed
                {
                    public BrandNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Uses the same key scheme as the description area, with brandname as the
                        // final segment.
                        BrandNameSpeaker1 = AddField(100, Types.String, "flexa.internalrouting.speaker.0.brandname");
                        BrandNameSpeaker2 = AddField(100, Types.String, "flexa.internalrouting.speaker.1.brandname");
                        BrandNameSpeaker3 = AddField(100, Types.String, "flexa.internalrouting.speaker.2.brandname");
                        BrandNameSpeaker4 = AddField(100, Types.String, "flexa.internalrouting.speaker.3.brandname");
                    }

                    /// <summary>
                    /// These are set from the four AddField calls above, Speaker1 from the first.
                    /// </summary>
                    public MemoryAreaDetailed BrandNameSpeaker1 { get; private set; }
                    public MemoryAreaDetailed BrandNameSpeaker2 { get; private set; }
                    public MemoryAreaDetailed BrandNameSpeaker3 { get; private set; }
                    public MemoryAreaDetailed BrandNameSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Family-name strings, laid out like BrandNameArea: four 100-wide strings filling
                /// the 400-wide span from 22484 to 22884.
                /// </summary>
                public class FamilyNameArea : MemoryAreaDetailed
                {
                    public FamilyNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // These keys differ from the brand-name keys only in the final segment,
                        // familyname.
                        FamilyNameSpeaker1 = AddField(100, Types.String, "flexa.internalrouting.speaker.0.familyname");
                        FamilyNameSpeaker2 = AddField(100, Types.String, "flexa.internalrouting.speaker.1.familyname");
                        FamilyNameSpeaker3 = AddField(100, Types.String, "flexa.internalrouting.speaker.2.familyname");
                        FamilyNameSpeaker4 = AddField(100, Types.String, "flexa.internalrouting.speaker.3.familyname");
                    }

                    public MemoryAreaDetailed FamilyNameSpeaker1 { get; private set; }
                    public MemoryAreaDetailed FamilyNameSpeaker2 { get; private set; }
                    public MemoryAreaDetailed FamilyNameSpeaker3 { get; private set; }
                    public MemoryAreaDetailed FamilyNameSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Model-name strings: four fields of width 100 covering 22884 to 23284.
                /// </summary>
                public class ModelNameArea : MemoryAreaDetailed
                {
                    public ModelNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Key suffix modelname; the speaker index runs from 0 to 3 in call order.
                        ModelNameSpeaker1 = AddField(100, Types.String, "flexa.internalrouting.speaker.0.modelname");
                        ModelNameSpeaker2 = AddField(100, Types.String, "flexa.internalrouting.speaker.1.modelname");
                        ModelNameSpeaker3 = AddField(100, Types.String, "flexa.internalrouting.speaker.2.modelname");
                        ModelNameSpeaker4 = AddField(100, Types.String, "flexa.internalrouting.speaker.3.modelname");
                    }

                    public MemoryAreaDetailed ModelNameSpeaker1 { get; private set; }
                    public MemoryAreaDetailed ModelNameSpeaker2 { get; private set; }
                    public MemoryAreaDetailed ModelNameSpeaker3 { get; private set; }
                    public MemoryAreaDetailed ModelNameSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Application-name strings, with the same 4 × 100 = 400 layout, over 23284 to
                /// 23684.
                /// </summary>
                public class ApplicationNameArea : MemoryAreaDetailed
                {
                    public ApplicationNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Key suffix applicationname, with the same zero-based speaker index as
                        // the other name areas.
                        ApplicationNameSpeaker1 = AddField(100, Types.String, "flexa.internalrouting.speaker.0.applicationname");
                        ApplicationNameSpeaker2 = AddField(100, Types.String, "flexa.internalrouting.speaker.1.applicationname");
                        ApplicationNameSpeaker3 = AddField(100, Types.String, "flexa.internalrouting.speaker.2.applicationname");
                        ApplicationNameSpeaker4 = AddField(100, Types.String, "flexa.internalrouting.speaker.3.applicationname");
                    }

                    public MemoryAreaDetailed ApplicationNameSpeaker1 { get; private set; }
                    public MemoryAreaDetailed ApplicationNameSpeaker2 { get; private set; }
                    public MemoryAreaDetailed ApplicationNameSpeaker3 { get; private set; }
                    public MemoryAreaDetailed ApplicationNameSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Speaker notes use the larger 400 width, like the descriptions, giving 4 × 400 =
                /// 1600 over 23684 to 25284.
                /// </summary>
                public class SpeakerNoteArea : MemoryAreaDetailed
                {
                    public SpeakerNoteArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Key suffix speakernote; the four calls cover speakers 0 to 3 in order.
                        SpeakerNoteSpeaker1 = AddField(400, Types.String, "flexa.internalrouting.speaker.0.speakernote");
                        SpeakerNoteSpeaker2 = AddField(400, Types.String, "flexa.internalrouting.speaker.1.speakernote");
                        SpeakerNoteSpeaker3 = AddField(400, Types.String, "flexa.internalrouting.speaker.2.speakernote");
                        SpeakerNoteSpeaker4 = AddField(400, Types.String, "flexa.internalrouting.speaker.3.speakernote");
                    }

                    public MemoryAreaDetailed SpeakerNoteSpeaker1 { get; private set; }
                    public MemoryAreaDetailed SpeakerNoteSpeaker2 { get; private set; }
                    public MemoryAreaDetailed SpeakerNoteSpeaker3 { get; private set; }
                    public MemoryAreaDetailed SpeakerNoteSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Per-speaker type codes, stored as 4-wide Types.Hex32 values; 4 × 4 = 16 fills
                /// 25284 to 25300.
                /// </summary>
                public class SpeakerTypeArea : MemoryAreaDetailed
                {
                    public SpeakerTypeArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Key suffix speakertype; these and the preset keys are the only Hex32
                        // entries in this block.
                        SpeakerTypeSpeaker1 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.0.speakertype");
                        SpeakerTypeSpeaker2 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.1.speakertype");
                        SpeakerTypeSpeaker3 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.2.speakertype");
                        SpeakerTypeSpeaker4 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.3.speakertype");
                    }

                    public MemoryAreaDetailed SpeakerTypeSpeaker1 { get; private set; }
                    public MemoryAreaDetailed SpeakerTypeSpeaker2 { get; private set; }
                    public MemoryAreaDetailed SpeakerTypeSpeaker3 { get; private set; }
                    public MemoryAreaDetailed SpeakerTypeSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Preset type codes, in the same 16-wide Hex32 layout as SpeakerTypeArea, over
                /// 25300 to 25316.
                /// </summary>
                public class PresetTypeArea : MemoryAreaDetailed
                {
                    public PresetTypeArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Key suffix presettype, indexed 0 to 3 like the rest.
                        PresetTypeSpeaker1 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.0.presettype");
                        PresetTypeSpeaker2 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.1.presettype");
                        PresetTypeSpeaker3 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.2.presettype");
                        PresetTypeSpeaker4 = AddField(4, Types.Hex32, "flexa.internalrouting.speaker.3.presettype");
                    }

                    public MemoryAreaDetailed PresetTypeSpeaker1 { get; private set; }
                    public MemoryAreaDetailed PresetTypeSpeaker2 { get; private set; }
                    public MemoryAreaDetailed PresetTypeSpeaker3 { get; private set; }
                    public MemoryAreaDetailed PresetTypeSpeaker4 { get; private set; }
                }

                /// <summary>
                /// Per-speaker flags of Types.Boolean, each still 4 wide, so the area spans 16,
                /// from 25316 to 25332.
                /// </summary>
                public class IsHiZActiveArea : MemoryAreaDetailed
                {
                    public IsHiZActiveArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Each Boolean here takes width 4 rather than 1, which keeps it in step
                        // with the other 4-wide entries at the end of this block.
                        IsHiZActiveSpeaker1 = AddField(4, Types.Boolean, "flexa.internalrouting.speaker.0.ishizactive");
                        IsHiZActiveSpeaker2 = AddField(4, Types.Boolean, "flexa.internalrouting.speaker.1.ishizactive");
                        IsHiZActiveSpeaker3 = AddField(4, Types.Boolean, "flexa.internalrouting.speaker.2.ishizactive");
                        IsHiZActiveSpeaker4 = AddField(4, Types.Boolean, "flexa.internalrouting.speaker.3.ishizactive");
                    }

                    public MemoryAreaDetailed IsHiZActiveSpeaker1 { get; private set; }
                    public MemoryAreaDetailed IsHiZActiveSpeaker2 { get; private set; }
                    public MemoryAreaDetailed IsHiZActiveSpeaker3 { get; private set; }
                    public MemoryAreaDetailed IsHiZActiveSpeaker4 { get; private set; }
                }
            }
        }
    }
}
