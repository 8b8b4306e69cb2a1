/*
 * Defines the protobuf-net message tree for a preset. Preset holds a PresetHeader and a
 * PresetData, and PresetData holds info, network, DSP and auto-setup sections; DspStruct in turn
 * holds the ways, zone, routing, power, GPI, GPO and misc blocks. protobuf-net writes and parses
 * these classes from the ProtoMember tag numbers, so the tags, not the property names or their
 * order, set the wire format, and they must stay fixed for stored presets to keep reading. Every
 * class implements IExtensible, so fields whose tags it does not know are kept and written back
 * out. Repeated messages are Lists built in constructors; repeated scalars are packed arrays that
 * stay null until they are set or read.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace Project4221.Proto.MezzoPreset
{
    /// <summary>
    /// Pairs a crossover list with a biquad list. Because the setters are private, parsing adds
    /// elements to the lists the constructor created rather than replacing them.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Eq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Store for fields whose tags this class does not declare. It stays null until the member
        /// below is asked to create it.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Explicit IExtensible member that protobuf-net calls to reach the unknown-field store.
        /// With createIfMissing false it does not allocate, so an instance that never met an
        /// unknown tag carries no extra object.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// The property initializers (= null!) run before this constructor body, so these
        /// assignments are what leave both lists non-null, possibly empty.
        /// </summary>
        public Eq()
        {
            xover = new global::System.Collections.Generic.List<XOver>();
            biquad = new global::System.Collections.Generic.List<BiQuad>();
        }

        /// <summary>
        /// Each XOver is written as its own length-delimited record with key byte 0x0A, which is (1
        /// &lt;&lt; 3) | 2, so an empty list writes nothing at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public global::System.Collections.Generic.List<XOver> xover { get; private set; } = null!;

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<BiQuad> biquad { get; private set; } = null!;
    }

    /// <summary>
    /// protobuf-net omits a property whose value is zero when writing, so an explicit 0 and an
    /// absent field both read back as 0 and cannot be told apart.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Limiter : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// enable is a signed int. A negative value is written as a ten-byte varint, while 0 is
        /// skipped and 1 takes a single byte after the key.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public int enable { get; set; } = default(int);

        /// <summary>
        /// Floats are written as fixed 32-bit values. For tag 2 the key byte is 0x15, which is (2
        /// &lt;&lt; 3) | 5, and four bytes follow.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public float threshold { get; set; } = default(float);

        [global::ProtoBuf.ProtoMember(3)]
        public float attack_time { get; set; } = default(float);

        [global::ProtoBuf.ProtoMember(4)]
        public float release_time { get; set; } = default(float);

    }

    /// <summary>
    /// Here enable is a uint, unlike Limiter.enable, which is an int. Both are varints, so
    /// non-negative values have the same encoding.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class WayDampingControl : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint enable { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(2)]
        public float value { get; set; } = default(float);

        /// <summary>
        /// Packed repeated field: all values go into one length-delimited record. For example, {1,
        /// 2, 3} is written as key 0x1A, length 3, then one byte per value, because each value is
        /// below 128. A null or empty array writes nothing, so after parsing the property is null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[] spare { get; set; } = null!;

    }

    /// <summary>
    /// Fourteen parallel packed arrays for pilot-tone generation and detection, load monitoring and
    /// load detection. Nothing ties their lengths together, so code that reads them through a
    /// shared index must check each array for null and for its own length.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class WaysDiagnostic : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[] pilotToneGenEnable { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] pilotToneGenFrequency { get; set; } = null!;

        /// <summary>
        /// Packed floats take four bytes each. Three amplitudes become key 0x1A, length 12, then 12
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[] pilotToneGenAmplitude { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public uint[] pilotToneEnable { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public uint[] pilotToneFrequency { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(6, IsPacked = true)]
        public float[] pilotToneLowTh { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public float[] pilotToneHighTh { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(8, IsPacked = true)]
        public uint[] loadMonitorEnable { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(9, IsPacked = true)]
        public uint[] loadMonitorFrequency { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(10, IsPacked = true)]
        public float[] loadMonitorLowTh { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(11, IsPacked = true)]
        public float[] loadMonitorHighTh { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(12, IsPacked = true)]
        public uint[] loadDetectEnable { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(13, IsPacked = true)]
        public float[] loadDetectLowTh { get; set; } = null!;

        /// <summary>
        /// Tag 14 still fits in a one-byte key, since (14 &lt;&lt; 3) | 2 = 114. Tags from 16 up
        /// need two-byte keys.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsPacked = true)]
        public float[] loadDetectHighTh { get; set; } = null!;

    }

    /// <summary>
    /// Eight packed float arrays, each null until set or read. No relation between their lengths is
    /// enforced.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AutoSetupApply : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public float[] gain { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public float[] hiPassFc { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[] peakLimiterThr { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public float[] peakLimiterAttackTime { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public float[] peakLimiterReleaseTime { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(6, IsPacked = true)]
        public float[] rmsLimiterThr { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public float[] rmsLimiterAttackTime { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(8, IsPacked = true)]
        public float[] rmsLimiterReleaseTime { get; set; } = null!;

    }

  
    /// <summary>
    /// Groups a common-settings message, three lists built in the constructor, and two single
    /// sub-messages. The single sub-messages stay null unless they are assigned or present in the
    /// input.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class WaysBlock : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        public WaysBlock()
        {
            eq = new global::System.Collections.Generic.List<Eq>();
            limiter = new global::System.Collections.Generic.List<Limiter>();
            wayDampingControl = new global::System.Collections.Generic.List<WayDampingControl>();
        }

        /// <summary>
        /// A single message field absent from the input leaves this property null, so callers must
        /// check it before they dereference it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public WaysCommonSettings waysCommonSettings { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<Eq> eq { get; private set; } = null!;

        [global::ProtoBuf.ProtoMember(3)]
        public global::System.Collections.Generic.List<Limiter> limiter { get; private set; } = null!;

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<WayDampingControl> wayDampingControl { get; private set; } = null!;

        [global::ProtoBuf.ProtoMember(5)]
        public WaysDiagnostic waysDiagnostic { get; set; } = null!;

        /// <summary>
        /// Unrelated to the AutoSetup section under PresetData.autoSetup: this is a different type
        /// under a different tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public AutoSetupApply autoSetupApply { get; set; } = null!;

    }
    /// <summary>
    /// Four packed arrays whose lengths are not checked against each other. gain packs four-byte
    /// floats; the other three pack varints.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class DanteRouting : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public float[] gain { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] dspType { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[] channel { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public uint[] monomixSecondSource { get; set; } = null!;
    }

    /// <summary>
    /// One packed array, null when nothing is stored under tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class GPIConfiguration : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[] gpiMode { get; set; } = null!;
    }

    /// <summary>
    /// Plain uint fields with no initializers. They still default to 0, and a 0 value is left out
    /// of the output.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class GPOConfiguration : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint relayMode { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public uint relayFaultMask { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public uint setManualRelayState { get; set; }
    }

    /// <summary>
    /// Three uint flags. As with other scalars here, a value of 0 is not written, so a stored 0 and
    /// a missing field read back the same.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class PowerConfig : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint standbyEnable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public uint autoPowerOnEnable { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public uint autoPowerDownEnable { get; set; }
    }

    /// <summary>
    /// Six parallel packed arrays mixing uint and float values. Their lengths are independent, and
    /// each is null until set or read.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ZoneCommonSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[] enable { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] mute { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[] gain { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public uint[] srcGUID { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public uint[] zoneGUID { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(6, IsPacked = true)]
        public float[] subZoneGain { get; set; } = null!;
    }
    /// <summary>
    /// Two biquad lists under tags 1 and 2. Both are created in the constructor, so they are
    /// non-null after construction or parsing.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ZoneEq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        public ZoneEq()
        {
            srcBiquad = new global::System.Collections.Generic.List<BiQuad>();
            zoneBiquad = new global::System.Collections.Generic.List<BiQuad>();
        }
        /// <summary>
        /// The blank line between this attribute and the property has no effect: the attribute
        /// still applies to srcBiquad.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]

        public global::System.Collections.Generic.List<BiQuad> srcBiquad { get; private set; } = null!;
        [global::ProtoBuf.ProtoMember(2)]

        public global::System.Collections.Generic.List<BiQuad> zoneBiquad { get; private set; } = null!;
    }

    /// <summary>
    /// Holds the zone settings and zone EQ as separate sub-messages. Either one may be null after
    /// reading.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ZoneBlock : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public ZoneCommonSettings zoneCommonSettings { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2)]
        public ZoneEq zoneEq { get; set; } = null!;
    }
    /// <summary>
    /// A single string field, kept in its own message under DspStruct tag 8.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class MiscDsp : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Setting softwareModel to "" here matches the DefaultValue attribute, so an empty model
        /// is not written, and a missing one reads back as "" instead of null.
        /// </summary>
        public MiscDsp()
        {
            softwareModel = "";
        }
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string softwareModel { get; set; }
    }

    /// <summary>
    /// Holds eleven sub-messages under tags 1 to 11. Any of them may be null after reading, and
    /// protobuf-net writes them in ascending tag order.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class DspStruct : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public SourceSelection sourceSelection { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2)]
        public Matrix matrix { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3)]
        public UserBlock userBlock { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4)]
        public SpeakerLayout speakerLayout { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(5)]
        public WaysBlock waysBlock { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(6)]
        public DanteRouting danteRouting { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(7)]
        public PowerConfig powerConfig { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(8)]
        public MiscDsp misc { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(9)]
        public GPOConfiguration gpoConfiguration { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(10)]
        public ZoneBlock zoneBlock { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(11)]
        public GPIConfiguration gpiConfiguration { get; set; } = null!;

    }
    /// <summary>
    /// A nickname string plus two packed uint arrays. The string defaults to "" and the arrays to
    /// null.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ClientArea : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Same pattern as MiscDsp: "" from the constructor agrees with DefaultValue(""), so an
        /// unset nickName neither writes a field nor reads back as null.
        /// </summary>
        public ClientArea()
        {
            nickName = "";
        }
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string nickName { get; set; }


        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] clientSpare { get; set; } = null!;


        /// <summary>
        /// Serialized exactly like clientSpare, under tag 3. The name has no effect on encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[] hiddenClientSpare { get; set; } = null!;
    }

    /// <summary>
    /// Wraps ClientArea as a single sub-message under tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Info : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public ClientArea clientArea { get; set; } = null!;
    }


    /// <summary>
    /// addressMode is a scalar uint. The three addresses are packed uint arrays whose element count
    /// and layout these classes do not fix.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class NetworkSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Omitted from the output when 0, like every scalar in these contracts.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint addressMode { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] IPAddress { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[] netMask { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public uint[] defaultGW { get; set; } = null!;
    }

    [global::ProtoBuf.ProtoContract()]
    public class Network : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public NetworkSettings networkSettings { get; set; } = null!;
    }

    /// <summary>
    /// The preset payload. Its four sections are independent sub-messages, and any of them may be
    /// null after reading.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class PresetData : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public Info info { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2)]
        public Network network { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3)]
        public DspStruct dspStruct { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4)]
        public AutoSetup autoSetup { get; set; } = null!;
    }

    /// <summary>
    /// version and crc16 are stored as plain varint uints. These classes neither compute nor verify
    /// crc16; it is whatever value the code building the preset assigns.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class PresetHeader : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint version { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public uint crc16 { get; set; }
    }
    /// <summary>
    /// Top-level message: the header under tag 1 and the data under tag 2, each written as its own
    /// length-delimited record.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Preset : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public PresetHeader header { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(2)]
        public PresetData data { get; set; } = null!;
    }
}
