#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Project4221.Proto.MezzoPreset
{
    [global::ProtoBuf.ProtoContract()]
    public partial class Flags : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds the raw bytes of any fields read from the wire whose numbers this type does not
        /// declare. protobuf-net appends them again on write, so replacing or clearing this field
        /// would drop that data from the next serialization.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// protobuf-net reaches the extension store through this hook. With createIfMissing false
        /// it returns the current store, which is null if nothing unknown has been read. With true
        /// it allocates the store on first use.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public Flags()
        { }

        /// <summary>
        /// False is the zero value, so protobuf-net omits it on write. A reader then cannot tell an
        /// explicit false from an absent field, since both read back as false.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public bool applyValues { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AutoSetupInputParameters : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AutoSetupInputParameters()
        { }

        /// <summary>
        /// The flags property stays null until it is assigned or until field 1 appears in the
        /// input. A null reference is skipped on write, so code reading flags.applyValues has to
        /// check for null first.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public Flags flags { get; set; }
        /// <summary>
        /// The voltage is unsigned and written as a varint, so a negative value cannot be stored,
        /// and values below 128 take one byte after the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public uint speakerVoltage { get; set; }
        /// <summary>
        /// Floats go out as fixed 4-byte values, so a nonzero sensitivity costs 5 bytes: a 1-byte
        /// tag (3 × 8 + 5 = 29) plus 4 bytes of data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public float sensitivity { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ComplexNumber : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ComplexNumber()
        { }

        /// <summary>
        /// Packed means all floats share one length-delimited field of 4 bytes each; for example,
        /// three values take 12 payload bytes. The type does not fix the array length. A null and
        /// an empty array both write nothing and read back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public float[]? value { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class ImpedanceMeasResult : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public ImpedanceMeasResult()
        {
            // Z is created here and has a private setter, so it is never null after construction.
            // protobuf-net fills it by adding each decoded ComplexNumber in the order it appears.
            Z = new global::System.Collections.Generic.List<ComplexNumber>();
        }

        /// <summary>
        /// A signed int is written as a plain varint, not zigzag, so a negative channel takes ten
        /// bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int channel { get; set; }

        /// <summary>
        /// The class keeps no link between numFreq, freq.Length and Z.Count. Code that pairs
        /// freq[i] with Z[i] has to check the counts itself.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public int numFreq { get; set; }

        /// <summary>
        /// Packed floats take 4 bytes per frequency; for example, 100 frequencies take 400 payload
        /// bytes plus the tag and length prefix.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[]? freq { get; set; }

        /// <summary>
        /// Messages cannot be packed, so each ComplexNumber is written as its own length-delimited
        /// entry under field 4, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<ComplexNumber> Z { get; private set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AutoSetupResults : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AutoSetupResults()
        { }

        /// <summary>
        /// impMeasChannelDone and stateResult are bare uints. This type gives them no range or
        /// fixed set of values, and a zero is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint impMeasChannelDone { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public uint stateResult { get; set; }
        [global::ProtoBuf.ProtoMember(3)]
        public float gain { get; set; }
        /// <summary>
        /// hiPassFc is a float, while hiPassSlope and hiPassType are uints written as varints, so
        /// slope and type cannot carry fractions.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public float hiPassFc { get; set; }
        [global::ProtoBuf.ProtoMember(5)]
        public uint hiPassSlope { get; set; }
        [global::ProtoBuf.ProtoMember(6)]
        public uint hiPassType { get; set; }
        [global::ProtoBuf.ProtoMember(7)]
        public float zNom { get; set; }
        /// <summary>
        /// The six limiter members hold thresholds and attack and release times as independent
        /// floats. Nothing here ties attack to release or peak to RMS, and each one is written only
        /// when it is nonzero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        public float peakLimiterThr { get; set; }
        [global::ProtoBuf.ProtoMember(9)]
        public float peakLimiterAttackTime { get; set; }
        [global::ProtoBuf.ProtoMember(10)]
        public float peakLimiterReleaseTime { get; set; }
        [global::ProtoBuf.ProtoMember(11)]
        public float rmsLimiterThr { get; set; }
        [global::ProtoBuf.ProtoMember(12)]
        public float rmsLimiterAttackTime { get; set; }
        [global::ProtoBuf.ProtoMember(13)]
        public float rmsLimiterReleaseTime { get; set; }
        /// <summary>
        /// This property stays null unless it is assigned or field 14 is read. When set, it nests a
        /// full ImpedanceMeasResult with its own frequency array and Z list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14)]
        public ImpedanceMeasResult impedanceResult { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class PowerEstimation : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public PowerEstimation()
        { }

        /// <summary>
        /// Both members are plain scalars, so a PowerEstimation with maxPower 0 and
        /// powerEstimResult 0 writes no bytes and reads back the same as a fresh instance.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public float maxPower { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public int powerEstimResult { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AutoSetupMisc : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AutoSetupMisc()
        { }

        /// <summary>
        /// stateLedVolt and powerMeasureDone are uints with no range fixed by this type, and both
        /// are omitted when zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint stateLedVolt { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public uint powerMeasureDone { get; set; }
        /// <summary>
        /// This property stays null until it is set or read from field 3; callers must check it
        /// before reading maxPower.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public PowerEstimation powerEstimation { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AutoSetup : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AutoSetup()
        {
            // Both lists start empty, so entries can be added at once, and deserialization appends
            // to them. Nothing pairs inputParameters[i] with results[i] by index or checks that
            // the counts match.
            inputParameters = new global::System.Collections.Generic.List<AutoSetupInputParameters>();
            results = new global::System.Collections.Generic.List<AutoSetupResults>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<AutoSetupInputParameters> inputParameters { get; private set; }

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<AutoSetupResults> results { get; private set; }

        /// <summary>
        /// Unlike the two lists, autoSetupMisc is not created here and stays null when field 3 is
        /// absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public AutoSetupMisc autoSetupMisc { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class AmplifierInputReferences : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public AmplifierInputReferences()
        { }

        /// <summary>
        /// The four reference and delay values are separate floats, each written only when nonzero,
        /// so 0 and absent cannot be told apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public float analogRef { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public float analogDelay { get; set; }
        [global::ProtoBuf.ProtoMember(3)]
        public float digitalRef { get; set; }
        [global::ProtoBuf.ProtoMember(4)]
        public float digitalDelay { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class SourceDetails : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SourceDetails()
        { }

        /// <summary>
        /// All fourteen arrays are packed and independent. The type does not require equal lengths,
        /// so an index valid in one array may be out of range in another, and any array may be
        /// null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public int[]? sourceID { get; set; }
        /// <summary>
        /// sourceID and manualPhySourceSelection are signed, so a negative entry costs ten bytes in
        /// the packed run. The uint arrays cannot hold negatives.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[]? prioritySourceIndex { get; set; }
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[]? defaultPriorityIndex { get; set; }
        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public int[]? manualPhySourceSelection { get; set; }
        /// <summary>
        /// The enable and mode arrays are uint, so any value is accepted, not just 0 and 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public uint[]? backupStrategyEnable { get; set; }
        [global::ProtoBuf.ProtoMember(6, IsPacked = true)]
        public uint[]? backupThresholdMode { get; set; }
        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public float[]? backupThreshold { get; set; }
        [global::ProtoBuf.ProtoMember(8, IsPacked = true)]
        public uint[]? pilotToneEnable { get; set; }
        /// <summary>
        /// Pilot-tone frequency and the two thresholds are packed floats of 4 bytes per entry; the
        /// type does not check that the low threshold is below the high one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsPacked = true)]
        public float[]? pilotToneFreq { get; set; }
        [global::ProtoBuf.ProtoMember(10, IsPacked = true)]
        public float[]? pilotToneHighThreshold { get; set; }
        [global::ProtoBuf.ProtoMember(11, IsPacked = true)]
        public float[]? pilotToneLowThreshold { get; set; }
        [global::ProtoBuf.ProtoMember(12, IsPacked = true)]
        public uint[]? pilotToneGPOEnable { get; set; }
        [global::ProtoBuf.ProtoMember(13, IsPacked = true)]
        public uint[]? externalInput { get; set; }
        [global::ProtoBuf.ProtoMember(14, IsPacked = true)]
        public int[]? secondaryManualPhySrcToMonomix { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class NoiseGateConfig : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public NoiseGateConfig()
        { }

        /// <summary>
        /// The six noise-gate arrays are parallel by intent only. Their lengths are not checked
        /// against each other, and an empty array reads back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[]? enable { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public float[]? threshold { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[]? attackTime { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public float[]? holdTime { get; set; }

        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public float[]? releaseTime { get; set; }

        [global::ProtoBuf.ProtoMember(6, IsPacked = true)]
        public float[]? reductionGain { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class SourceSelection : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SourceSelection()
        { }
        /// <summary>
        /// All three parts stay null until assigned or read. A SourceSelection with none set
        /// serializes to zero bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public AmplifierInputReferences amplifierInputReferences { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public SourceDetails sourceDetails { get; set; }
        [global::ProtoBuf.ProtoMember(3)]
        public NoiseGateConfig noiseGateConfig { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class Matrix : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public Matrix()
        { }
        /// <summary>
        /// type is a single uint, while the four arrays below it can be of any length, and none of
        /// their lengths is checked against another.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint type { get; set; }
        /// <summary>
        /// Mute flags are stored as uint, so values other than 0 and 1 pass through unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[]? preMute { get; set; }
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[]? preGain { get; set; }
        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public float[]? sourceGain { get; set; }
        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public uint[]? sourceMute { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class UserCommonSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public UserCommonSettings()
        { }
        /// <summary>
        /// The five arrays are packed. Gain, delay and shading are floats at 4 bytes each, while
        /// polarity and mute are uints written as varints.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public float[]? gain { get; set; }
        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public float[]? delay { get; set; }
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[]? polarity { get; set; }
        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public uint[]? mute { get; set; }
        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public float[]? shading { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class BiQuad : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public BiQuad()
        { }
        /// <summary>
        /// enable and type are signed ints, so a negative value costs ten bytes. fc is a uint, so a
        /// fractional corner frequency cannot be stored, while q, slope and gain are floats.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int enable { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public int type { get; set; }
        [global::ProtoBuf.ProtoMember(3)]
        public float q { get; set; }
        [global::ProtoBuf.ProtoMember(4)]
        public float slope { get; set; }
        [global::ProtoBuf.ProtoMember(5)]
        public uint fc { get; set; }
        [global::ProtoBuf.ProtoMember(6)]
        public float gain { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class UserEq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public UserEq()
        {
            // The biquad list is created here, so it is never null. Filters keep the order in
            // which they were added or read, and nothing limits how many there are.
            biquad = new global::System.Collections.Generic.List<BiQuad>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<BiQuad> biquad { get; private set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class UserBlock : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public UserBlock()
        { }
        /// <summary>
        /// Both nested blocks stay null until set, so userCommonSettings and userEq need null
        /// checks.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public UserCommonSettings userCommonSettings { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public UserEq userEq { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class SpeakerSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SpeakerSettings()
        {
            // The six string lists are created here and cannot be replaced from outside. Strings
            // are not packable, so each element is written as its own entry under its field
            // number, in list order.
            speakerDescription = new global::System.Collections.Generic.List<string>();
            brandName = new global::System.Collections.Generic.List<string>();
            familyName = new global::System.Collections.Generic.List<string>();
            modelName = new global::System.Collections.Generic.List<string>();
            applicationName = new global::System.Collections.Generic.List<string>();
            speakerNote = new global::System.Collections.Generic.List<string>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<string> speakerDescription { get; private set; }

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<string> brandName { get; private set; }

        [global::ProtoBuf.ProtoMember(3)]
        public global::System.Collections.Generic.List<string> familyName { get; private set; }

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<string> modelName { get; private set; }

        [global::ProtoBuf.ProtoMember(5)]
        public global::System.Collections.Generic.List<string> applicationName { get; private set; }

        [global::ProtoBuf.ProtoMember(6)]
        public global::System.Collections.Generic.List<string> speakerNote { get; private set; }

        /// <summary>
        /// speakerType, presetType and isHiZActive are packed. The first two are signed, so a
        /// negative entry takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public int[]? speakerType { get; set; }

        [global::ProtoBuf.ProtoMember(8, IsPacked = true)]
        public int[]? presetType { get; set; }

        [global::ProtoBuf.ProtoMember(9, IsPacked = true)]
        public uint[]? isHiZActive { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class SpeakerLayout : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public SpeakerLayout()
        { }

        /// <summary>
        /// routing is a packed uint array that stays null when absent. It is independent of
        /// speakerSettings, which may be null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[]? routing { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public SpeakerSettings speakerSettings { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class WaysCommonSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public WaysCommonSettings()
        {
            // Only name is created here; the other six members are arrays that stay null until
            // assigned or read.
            name = new global::System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// autoSetupable, polarity, mute and state are uint arrays, so any value passes, not just 0
        /// and 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[]? autoSetupable { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public float[]? gain { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[]? delay { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public uint[]? polarity { get; set; }

        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public uint[]? mute { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public global::System.Collections.Generic.List<string> name { get; private set; }

        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public uint[]? state { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class XOver : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public XOver()
        { }
        /// <summary>
        /// enable is signed while type, slope and fc are unsigned; all four are varints and are
        /// omitted when zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int enable { get; set; }
        [global::ProtoBuf.ProtoMember(2)]
        public uint type { get; set; }
        [global::ProtoBuf.ProtoMember(3)]
        public uint slope { get; set; }
        [global::ProtoBuf.ProtoMember(4)]
        public uint fc { get; set; }
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
