/*
 * Defines protobuf-net message classes for biquad settings, an address wrapper, link and flow
 * parameters, a gain and mute matrix, multicast mode and a hostname. AoipParams is the aggregate:
 * it holds a latency value and lists of LinkInfo, TxFlowInfo and ManualRxFlowData, which wrap
 * smaller messages such as ip_addr, AdditionalFlowParam and ManualRxFlowDataEntry. Tag numbers set
 * the wire layout, zero and empty-string values are left out on write, and unknown tags survive a
 * read and write cycle through IExtensible.
 */
using global::ProtoBuf;
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// fc is an unsigned varint, while q, slope and gain are fixed four-byte floats. enable and
    /// type are signed ints, so a negative value costs ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Biquad : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public int enable { get; set; } = default(int);

        [global::ProtoBuf.ProtoMember(2)]
        public int type { get; set; } = default(int);

        [global::ProtoBuf.ProtoMember(3)]
        public float q { get; set; } = default(float);

        [global::ProtoBuf.ProtoMember(4)]
        public float slope { get; set; } = default(float);

        [global::ProtoBuf.ProtoMember(5)]
        public uint fc { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(6)]
        public float gain { get; set; } = default(float);

    }

    /// <summary>
    /// Wraps one uint in its own message, so an address costs a key, a length and the varint. An
    /// addr of 0 is omitted, which leaves a present but empty sub-message when ipAddr is non-null.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ip_addr : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint addr { get; set; } = default(uint);

    }

    /// <summary>
    /// The tags are 1, 6, 11 and 16, not consecutive, and must not be renumbered. Tag 16 needs a
    /// two-byte key because 16 &lt;&lt; 3 = 128 exceeds the one-byte varint range.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AdditionalFlowParam : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint flowChannelNumber { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(6)]
        public uint mediaClockOffset { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(11)]
        public Encoding encoding { get; set; } = default(Encoding);

        [global::ProtoBuf.ProtoMember(16)]
        public uint sampleRate { get; set; } = default(uint);

    }

    [global::ProtoBuf.ProtoContract()]
    public class LinkInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// Sets name to "" so that it matches its DefaultValue: an empty name is not written, and a
        /// missing one reads back as "" rather than null.
        /// </summary>
        public LinkInfo()
        {
            name = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public LinkStatus status { get; set; } = default(LinkStatus);

        /// <summary>
        /// A sub-message (ip_addr), not a bare uint as in ManualRxFlowDataEntry.ipAddr. It is null
        /// unless assigned or present in the input.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public ip_addr ipAddr { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3)]
        public uint port { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(4)]
        public uint flowCh { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name { get; set; }

        /// <summary>
        /// A false value is the default and is not written, so only true appears on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public bool isRawPatch { get; set; } = default(bool);

        /// <summary>
        /// Tag 10 follows tag 6, and 7 to 9 are not declared. Input that carries those tags is kept
        /// as extension data rather than dropped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10)]
        public AdditionalFlowParam additionalFlowParam { get; set; } = null!;
    }

    /// <summary>
    /// A uint type plus four packed arrays. Nothing checks their lengths against each other or
    /// against type.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Matrix : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint type { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] preMute { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public float[] preGain { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(4, IsPacked = true)]
        public float[] sourceGain { get; set; } = null!;

        [global::ProtoBuf.ProtoMember(5, IsPacked = true)]
        public uint[] sourceMute { get; set; } = null!;

    }

    /// <summary>
    /// Describes one manually configured receive flow. flowName gets the same "" handling as the
    /// other strings here, and ipAddr is a plain uint rather than an ip_addr message.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ManualRxFlowDataEntry : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        public ManualRxFlowDataEntry()
        {
            flowName = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string flowName { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public uint numCh { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(3)]
        public uint mediaClockOffset { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(4)]
        public uint ipAddr { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(5)]
        public uint ipPort { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(6)]
        public uint sampleRate { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(7)]
        public Encoding encoding { get; set; } = default(Encoding);

        /// <summary>
        /// ulong values are varints, so a large session ID can take up to ten bytes. A value of 0
        /// is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        public ulong sessionID { get; set; } = default(ulong);

        [global::ProtoBuf.ProtoMember(9)]
        public ulong sessionVersion { get; set; } = default(ulong);

    }

    /// <summary>
    /// Wraps a single entry under tag 1, so each element of AoipParams.manualRxFlowData holds one
    /// entry.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ManualRxFlowData : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public ManualRxFlowDataEntry manualRxFlowDataEntry { get; set; } = null!;
    }

    /// <summary>
    /// latencyMs is a scalar uint. The three lists are built in the constructor and filled in place
    /// when parsing, because their setters are private.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AoipParams : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        public AoipParams()
        {
            linkInfos = new global::System.Collections.Generic.List<LinkInfo>();
            txFlowInfo = new global::System.Collections.Generic.List<TxFlowInfo>();
            manualRxFlowData = new global::System.Collections.Generic.List<ManualRxFlowData>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint latencyMs { get; set; } = default(uint);

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<LinkInfo> linkInfos { get; private set; } = null!;
        [global::ProtoBuf.ProtoMember(3)]
        public global::System.Collections.Generic.List<TxFlowInfo> txFlowInfo { get; private set; } = null!;
        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<ManualRxFlowData> manualRxFlowData { get; private set; } = null!;
    }

    /// <summary>
    /// Uses the short attribute names, which resolve through using ProtoBuf to the same attributes
    /// as the fully qualified ones elsewhere.
    /// </summary>
    [ProtoContract()]
    public class MulticastMode : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// false is the default for bool, so manual is written only when it is true.
        /// </summary>
        [ProtoMember(1)]
        public bool manual { get; set; } = false;
        /// <summary>
        /// null when no address is set. It is the same ip_addr wrapper that LinkInfo uses.
        /// </summary>
        [ProtoMember(2)]
        public ip_addr manualMulticastAddr { get; set; } = null!;
    }


    /// <summary>
    /// Holds a single hostname string under tag 1.
    /// </summary>
    [ProtoContract()]
    public class HostnameParam : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        /// <summary>
        /// The "" from the constructor matches DefaultValue(""), so an empty hostname is not
        /// written and a missing one reads back as "".
        /// </summary>
        public HostnameParam()
        {
            hostname = "";
        }
        [ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string hostname { get; set; }
    }
}
