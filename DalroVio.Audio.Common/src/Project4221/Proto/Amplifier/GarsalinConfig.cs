/*
 * Declares the protobuf-net message contracts for an amplifier configuration. Event triggers are
 * built from hardware-input parameters and formulas, and event handlers run actions that carry
 * static and event parameters. Sources have channels, speakers have behaviours, and per-scene
 * source and speaker settings include EQ filters; a current-config record ties a config id and
 * version to a scene. Every class keeps unknown wire fields in a private extension slot so they
 * survive a read and rewrite, and every list is created in a constructor and exposed with a
 * private setter, so callers and the deserializer add to the existing list rather than replacing
 * it. Optional scalars use nullable backing fields with ShouldSerialize and Reset methods, so that
 * "never set" stays distinct from "set to the default value".
 */
using Project4221.Proto.Server;
namespace Project4221.Proto.Amplifier
{
	[global::ProtoBuf.ProtoContract()]
	public class pbEventParam : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds fields read from the wire that match no member here; it stays null until
		/// protobuf-net stores an unknown field or GetExtensionObject is called with
		/// createIfMissing true.
		/// </summary>
		private global::ProtoBuf.IExtension __pbn__extensionData;
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through IExtensible;
		/// protobuf-net uses it to read and write the extension data.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbEventParam()
		{
			// Creating the list here means FormulaParams is never null, and deserialized tag-4
			// entries are appended to this instance.
			FormulaParams = new global::System.Collections.Generic.List<pbFormulaParam>();
		}

		[global::ProtoBuf.ProtoMember(1)]
		public uint Param { get; set; }

		[global::ProtoBuf.ProtoMember(2)]
		public pbFormulaHandlerType Formula { get; set; }

		/// <summary>
		/// No member uses tag 3 in this class, so a tag-3 field arriving on the wire is kept in the
		/// extension data rather than dropped.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4)]
		public global::System.Collections.Generic.List<pbFormulaParam> FormulaParams { get; private set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbAction : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbAction()
		{
			StaticParams = new global::System.Collections.Generic.List<string>();
			EventParameters = new global::System.Collections.Generic.List<pbEventParam>();
		}

		[global::ProtoBuf.ProtoMember(1)]
		public pbActionType ActionType { get; set; }

		/// <summary>
		/// Name only sets the schema name ("StaticParam"); the binary encoding is keyed by tag 2
		/// alone, so renaming the property does not change the wire format.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name = @"StaticParam")]
		public global::System.Collections.Generic.List<string> StaticParams { get; private set; }

		[global::ProtoBuf.ProtoMember(3, Name = @"EventParameter")]
		public global::System.Collections.Generic.List<pbEventParam> EventParameters { get; private set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbEventsHandler : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbEventsHandler()
		{
			// Matching the DefaultValue("") attribute means a fresh handler equals its default, so
			// an untouched Event is left off the wire.
			this.Event = "";
			Actions = new global::System.Collections.Generic.List<pbAction>();
		}

		/// <summary>
		/// Tags 10 and 20 are what peers must agree on; the gaps between them carry no meaning for
		/// protobuf-net.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Event { get; set; }

		[global::ProtoBuf.ProtoMember(20)]
		public global::System.Collections.Generic.List<pbAction> Actions { get; private set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbParam : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbParam()
		{
			FormulaParams = new global::System.Collections.Generic.List<pbFormulaParam>();
		}

		/// <summary>
		/// Packed encoding writes all ids as one length-delimited block. The array has a public
		/// setter and no constructor initialisation, so it is null until assigned or deserialized.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsPacked = true, Name = @"HwInputId")]
		public uint[] HwInputIds { get; set; }

		[global::ProtoBuf.ProtoMember(2)]
		public pbFormulaTriggerType Formula { get; set; }

		[global::ProtoBuf.ProtoMember(3)]
		public float ResendThreshold { get; set; }

		[global::ProtoBuf.ProtoMember(4)]
		public global::System.Collections.Generic.List<pbFormulaParam> FormulaParams { get; private set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbEventsTrigger : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbEventsTrigger()
		{
			this.Event = "";
			Params = new global::System.Collections.Generic.List<pbParam>();
		}

		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Event { get; set; }

		[global::ProtoBuf.ProtoMember(2)]
		public global::System.Collections.Generic.List<pbParam> Params { get; private set; }

		[global::ProtoBuf.ProtoMember(3)]
		public uint ResendTime { get; set; }

		[global::ProtoBuf.ProtoMember(4)]
		public uint FilterTime { get; set; }

		[global::ProtoBuf.ProtoMember(5)]
		public uint MinTime { get; set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbFilters : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		/// <summary>
		/// There is no constructor and no tag 5 here; an incoming tag-5 field ends up in the
		/// extension data.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1)]
		public pbEQType Type { get; set; }

		[global::ProtoBuf.ProtoMember(2)]
		public float Frequency { get; set; }

		[global::ProtoBuf.ProtoMember(3)]
		public float Q { get; set; }

		[global::ProtoBuf.ProtoMember(4)]
		public float Gain { get; set; }

		[global::ProtoBuf.ProtoMember(6)]
		public float Slope { get; set; }

		[global::ProtoBuf.ProtoMember(7)]
		public bool Enable { get; set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbSceneSource : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbSceneSource() => Filters = new global::System.Collections.Generic.List<pbFilters>();

		/// <summary>
		/// IsRequired forces Id onto the wire even when it is 0, unlike the optional members below.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public uint Id { get; set; }

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"gain")]
		[global::System.ComponentModel.DefaultValue(1)]
		public float Gain
		{
			// When Gain has never been set it reads as 1, not 0; e.g. a new pbSceneSource reports
			// Gain == 1 but writes nothing for tag 2.
			get => __pbn__Gain ?? 1f;
			set => __pbn__Gain = value;
		}
		/// <summary>
		/// Presence, not value, decides serialization: assigning Gain = 1 makes this true and tag 2
		/// is written with 1, even though the getter would have returned 1 anyway.
		/// </summary>
		public bool ShouldSerializeGain() => __pbn__Gain != null;
		/// <summary>
		/// Returns Gain to the unset state, so the getter falls back to 1 and the field is omitted
		/// again.
		/// </summary>
		public void ResetGain() => __pbn__Gain = null;
		private float? __pbn__Gain;

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"mute")]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Mute
		{
			// An unset Mute reads as false and is omitted; explicitly assigning false still writes
			// tag 3.
			get => __pbn__Mute ?? default;
			set => __pbn__Mute = value;
		}
		public bool ShouldSerializeMute() => __pbn__Mute != null;
		public void ResetMute() => __pbn__Mute = null;
		private bool? __pbn__Mute;

		/// <summary>
		/// Tags 4 and 5 are unused here; Filters sits on tag 6 and is never null thanks to the
		/// constructor.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6)]
		public global::System.Collections.Generic.List<pbFilters> Filters { get; private set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbSceneSpeaker : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		[global::ProtoBuf.ProtoMember(1, IsRequired = true)]
		public uint Id { get; set; }

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"gain")]
		[global::System.ComponentModel.DefaultValue(1)]
		public float Gain
		{
			// Same pattern as the scene source: an unset Gain reads 1 and is not written.
			get => __pbn__Gain ?? 1f;
			set => __pbn__Gain = value;
		}
		public bool ShouldSerializeGain() => __pbn__Gain != null;
		public void ResetGain() => __pbn__Gain = null;
		private float? __pbn__Gain;

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"mute")]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Mute
		{
			get => __pbn__Mute ?? default;
			set => __pbn__Mute = value;
		}
		public bool ShouldSerializeMute() => __pbn__Mute != null;
		public void ResetMute() => __pbn__Mute = null;
		private bool? __pbn__Mute;

		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"delay")]
		[global::System.ComponentModel.DefaultValue(0)]
		public float Delay
		{
			// An unset Delay reads 0 and is omitted; setting it to 0 still puts tag 4 on the wire.
			get => __pbn__Delay ?? default;
			set => __pbn__Delay = value;
		}
		public bool ShouldSerializeDelay() => __pbn__Delay != null;
		public void ResetDelay() => __pbn__Delay = null;
		private float? __pbn__Delay;

		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"polarity")]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool Polarity
		{
			// Polarity follows the same presence rule: false from the getter can mean either unset
			// or explicitly false, and only ShouldSerializePolarity tells them apart.
			get => __pbn__Polarity ?? default;
			set => __pbn__Polarity = value;
		}
		public bool ShouldSerializePolarity() => __pbn__Polarity != null;
		public void ResetPolarity() => __pbn__Polarity = null;
		private bool? __pbn__Polarity;
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbSourceChannel : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbSourceChannel()
		{
			this.Source = "";
		}

		/// <summary>
		/// The lowercase names here affect only the schema; tags 1 and 2 drive the binary form.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name = @"id")]
		public uint Id { get; set; }

		[global::ProtoBuf.ProtoMember(2, Name = @"source")]
		[global::System.ComponentModel.DefaultValue("")]
		public string Source { get; set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbSource : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public pbSource()
		{
			this.Transmitter = "";
			Channels = new global::System.Collections.Generic.List<pbSourceChannel>();
		}

		[global::ProtoBuf.ProtoMember(1)]
		public uint Id { get; set; }

		/// <summary>
		/// Tag 2 is skipped in this message, so Type starts at tag 3.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3)]
		public pbSourceType Type { get; set; }

		[global::ProtoBuf.ProtoMember(4)]
		public pbSourceKind Kind { get; set; }

		[global::ProtoBuf.ProtoMember(5)]
		[global::System.ComponentModel.DefaultValue("")]
		public string Transmitter { get; set; }

		[global::ProtoBuf.ProtoMember(6)]
		public global::System.Collections.Generic.List<pbSourceChannel> Channels { get; private set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbSpeaker : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		[global::ProtoBuf.ProtoMember(1)]
		public uint Id { get; set; }

		/// <summary>
		/// Declaration order does not assign tags; Index is bound to tag 5 although it is declared
		/// second.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, Name = @"index")]
		public uint Index { get; set; }

		[global::ProtoBuf.ProtoMember(2)]
		public SourcesBehaviorMonoEnum sourcesBehaviorMono { get; set; }

		[global::ProtoBuf.ProtoMember(3)]
		public SourcesBehaviorStereoEnum sourcesBehaviorStereo { get; set; }

		/// <summary>
		/// Unlike the mono and stereo behaviours, the multichannel behaviour is carried as a plain
		/// uint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4)]
		public uint sourcesBehaviorMultichannels { get; set; }
	}

	/// <summary>
	/// The contract name "pbcurrent" differs in case from the class name; it matters for schema
	/// naming, not for binary tags.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = @"pbcurrent")]
	public class Pbcurrent : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		public Pbcurrent()
		{
			this.IdConfig = "";
		}

		[global::ProtoBuf.ProtoMember(1)]
		[global::System.ComponentModel.DefaultValue("")]
		public string IdConfig { get; set; }

		[global::ProtoBuf.ProtoMember(2)]
		public ulong Version { get; set; }

		/// <summary>
		/// Scene has no constructor initialisation, so it is null until assigned or read; a null
		/// Scene writes nothing for tag 3.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name = @"scene")]
		public pbScene Scene { get; set; }
	}

	[global::ProtoBuf.ProtoContract()]
	public class pbFormulaParam : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension __pbn__extensionData;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

		[global::ProtoBuf.ProtoMember(1, Name = @"u")]
		public uint U
		{
			get => __pbn__value.Is(1) ? __pbn__value.UInt32 : default(uint);
			// Assigning replaces whatever variant was stored; e.g. after F = 2.5f then U = 7, F
			// reads 0 and only tag 1 is written.
			set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion32(1, value);
		}
		/// <summary>
		/// True whenever tag 1 is active, even for U = 0, so a zero set explicitly is still sent.
		/// </summary>
		public bool ShouldSerializeU() => __pbn__value.Is(1);
		public void ResetU() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__value, 1);

		[global::ProtoBuf.ProtoMember(2, Name = @"i")]
		public int I
		{
			get => __pbn__value.Is(2) ? __pbn__value.Int32 : default(int);
			set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion32(2, value);
		}
		public bool ShouldSerializeI() => __pbn__value.Is(2);
		public void ResetI() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__value, 2);

		[global::ProtoBuf.ProtoMember(3, Name = @"f")]
		public float F
		{
			get => __pbn__value.Is(3) ? __pbn__value.Single : default(float);
			set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion32(3, value);
		}
		public bool ShouldSerializeF() => __pbn__value.Is(3);
		public void ResetF() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__value, 3);

		/// <summary>
		/// Holds at most one 32-bit value plus its tag; in its default state no tag is active, so
		/// all three getters return 0 and none is written.
		/// </summary>
		private global::ProtoBuf.DiscriminatedUnion32 __pbn__value;
	}
}
