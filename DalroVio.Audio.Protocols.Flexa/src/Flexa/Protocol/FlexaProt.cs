#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol
{

    [global::ProtoBuf.ProtoContract()]
    public class Envelope : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net stores fields it cannot map to a member here while decoding and appends
        /// them again when encoding, so a message passed through this class keeps data from newer
        /// senders.
        /// </summary>
        private global::ProtoBuf.IExtension __pbn__extensionData;
        /// <summary>
        /// Implemented explicitly so it stays off the public surface. With createIfMissing false,
        /// protobuf-net can check for extension data without allocating a store.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private string _version;
        /// <summary>
        /// IsRequired makes protobuf-net always write this member rather than skipping it when it
        /// holds a default. Field numbers 100, 200 and 400 are fixed on the wire and must not be
        /// renumbered.
        /// </summary>
        [global::ProtoBuf.ProtoMember(100, IsRequired = true)]
        public string version
        {
            get { return _version; }
            set { _version = value; }
        }

        private string _clientId;
        [global::ProtoBuf.ProtoMember(200, IsRequired = true)]
        public string clientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }

        private Payload _payload;
        [global::ProtoBuf.ProtoMember(400, IsRequired = true)]
        public Payload payload
        {
            get { return _payload; }
            set { _payload = value; }
        }

        /// <summary>
        /// Nullable backing field: null means tag was never set, so the getter returns 0 but
        /// nothing is written. Setting tag = 0 makes ShouldSerializetag true, and a 0 is then sent.
        /// </summary>
        private uint? __pbn__tag;
        [global::ProtoBuf.ProtoMember(500)]
        public uint tag
        {
            get { return __pbn__tag.GetValueOrDefault(); }
            set { __pbn__tag = value; }
        }
        /// <summary>
        /// Found by name: protobuf-net looks for a ShouldSerialize method followed by the member
        /// name, so renaming the property without renaming this method would change what gets
        /// written.
        /// </summary>
        public bool ShouldSerializetag() => __pbn__tag != null;
        /// <summary>
        /// Clears the presence flag, so the next encode omits field 500 entirely instead of sending
        /// 0.
        /// </summary>
        public void Resettag() => __pbn__tag = null;

        private uint? __pbn__updateId;
        [global::ProtoBuf.ProtoMember(600)]
        public uint updateId
        {
            get { return __pbn__updateId.GetValueOrDefault(); }
            set { __pbn__updateId = value; }
        }
        public bool ShouldSerializeupdateId() => __pbn__updateId != null;
        public void ResetupdateId() => __pbn__updateId = null;

        private uint? __pbn__cookie;
        [global::ProtoBuf.ProtoMember(700)]
        public uint cookie
        {
            get { return __pbn__cookie.GetValueOrDefault(); }
            set { __pbn__cookie = value; }
        }
        public bool ShouldSerializecookie() => __pbn__cookie != null;
        public void Resetcookie() => __pbn__cookie = null;
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class Payload : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// An enum field defaults to 0, which is not a member of Payload.Type. Because field 1 is
        /// required and always written, the constructor gives it a named value, Action = 100, from
        /// the start.
        /// </summary>
        public Payload() => type = Payload.Type.Action;
        private Payload.Type _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public Payload.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        private Action _action;
        /// <summary>
        /// Each body's field number equals the Payload.Type value that selects it. For example,
        /// Specialaction = 200 goes with specialAction in field 200, and Alarm = 400 with alarm in
        /// field 400. Nothing here stops more than one body from being set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(100)]
        public Action action
        {
            get { return _action; }
            set { _action = value; }
        }

        private SpecialAction _specialAction;
        [global::ProtoBuf.ProtoMember(200)]
        public SpecialAction specialAction
        {
            get { return _specialAction; }
            set { _specialAction = value; }
        }

        private Readings _readings;
        [global::ProtoBuf.ProtoMember(300)]
        public Readings readings
        {
            get { return _readings; }
            set { _readings = value; }
        }

        private Alarm _alarm;
        [global::ProtoBuf.ProtoMember(400)]
        public Alarm alarm
        {
            get { return _alarm; }
            set { _alarm = value; }
        }

        [global::ProtoBuf.ProtoContract()]
        public enum Type
        {

            [global::ProtoBuf.ProtoEnum(Name = @"ACTION")]
            Action = 100,

            [global::ProtoBuf.ProtoEnum(Name = @"SPECIALACTION")]
            Specialaction = 200,

            [global::ProtoBuf.ProtoEnum(Name = @"READINGS")]
            Readings = 300,

            [global::ProtoBuf.ProtoEnum(Name = @"ALARM")]
            Alarm = 400,

            // Kinds of the newer contract, numbered after ALARM in the order the handler first
            // meets them (no source gives their wire values). The set, get and clone actions carry
            // their body in action (field 100); metering carries it in the fields 401 and 402.
            [global::ProtoBuf.ProtoEnum(Name = @"SETACTION")]
            Setaction,
            /// <summary>
            /// C# numbering continues implicitly from Alarm = 400, so Setaction is 401, Cloneaction
            /// 402, Getaction 403 and Metering 404. Inserting or reordering members here would
            /// shift those wire values.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"CLONEACTION")]
            Cloneaction,
            [global::ProtoBuf.ProtoEnum(Name = @"GETACTION")]
            Getaction,
            [global::ProtoBuf.ProtoEnum(Name = @"METERING")]
            Metering,
        }

    }

    /// <summary>
    /// A tagged value: type names which of the content fields is meant, and each Type number
    /// matches its field number, such as Float = 20 and floatValue in field 20. The class does not
    /// enforce that the set field agrees with type.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class Value : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Nullable so that String, the default, can be left unsent. The getter reports String
        /// whenever the field is absent, so reading type alone does not show whether it was
        /// transmitted.
        /// </summary>
        private Value.Type? __pbn__type;
        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue(Value.Type.String)]
        public Value.Type type
        {
            get { return __pbn__type ?? Value.Type.String; }
            set { __pbn__type = value; }
        }
        public bool ShouldSerializetype() => __pbn__type != null;
        public void Resettype() => __pbn__type = null;

        private string __pbn__stringValue;
        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        public string stringValue
        {
            // Returns "" when unset, but ShouldSerializestringValue stays false. A value reading
            // "" therefore may never have been sent, and only the ShouldSerialize check shows
            // presence.
            get { return __pbn__stringValue ?? ""; }
            set { __pbn__stringValue = value; }
        }
        public bool ShouldSerializestringValue() => __pbn__stringValue != null;
        public void ResetstringValue() => __pbn__stringValue = null;

        private float? __pbn__floatValue;
        [global::ProtoBuf.ProtoMember(20)]
        public float floatValue
        {
            get { return __pbn__floatValue.GetValueOrDefault(); }
            set { __pbn__floatValue = value; }
        }
        public bool ShouldSerializefloatValue() => __pbn__floatValue != null;
        public void ResetfloatValue() => __pbn__floatValue = null;

        private int? __pbn__intValue;
        [global::ProtoBuf.ProtoMember(30)]
        public int intValue
        {
            get { return __pbn__intValue.GetValueOrDefault(); }
            set { __pbn__intValue = value; }
        }
        public bool ShouldSerializeintValue() => __pbn__intValue != null;
        public void ResetintValue() => __pbn__intValue = null;

        private bool? __pbn__boolValue;
        [global::ProtoBuf.ProtoMember(40)]
        public bool boolValue
        {
            get { return __pbn__boolValue.GetValueOrDefault(); }
            set { __pbn__boolValue = value; }
        }
        public bool ShouldSerializeboolValue() => __pbn__boolValue != null;
        public void ResetboolValue() => __pbn__boolValue = null;

        /// <summary>
        /// A repeated field with no presence tracking. It stays null until assigned or decoded, and
        /// protobuf-net writes nothing for a null array.
        /// </summary>
        [global::ProtoBuf.ProtoMember(50)]
        public float[] floatArrayValue { get; set; }

        private uint? __pbn__uintValue;
        [global::ProtoBuf.ProtoMember(60)]
        public uint uintValue
        {
            get { return __pbn__uintValue.GetValueOrDefault(); }
            set { __pbn__uintValue = value; }
        }
        public bool ShouldSerializeuintValue() => __pbn__uintValue != null;
        public void ResetuintValue() => __pbn__uintValue = null;

        [global::ProtoBuf.ProtoContract()]
        public enum Type
        {

            [global::ProtoBuf.ProtoEnum(Name = @"STRING")]
            String = 10,

            [global::ProtoBuf.ProtoEnum(Name = @"FLOAT")]
            Float = 20,

            [global::ProtoBuf.ProtoEnum(Name = @"INT")]
            Int = 30,

            [global::ProtoBuf.ProtoEnum(Name = @"BOOL")]
            Bool = 40,

            [global::ProtoBuf.ProtoEnum(Name = @"FLOATARRAY")]
            Floatarray = 50,

            [global::ProtoBuf.ProtoEnum(Name = @"UINT")]
            Uint = 60,
        }

    }

    [global::ProtoBuf.ProtoContract()]
    public class KeyValuePair : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        private string _id;
        /// <summary>
        /// id is the only required member of an item. The other members are optional and may be
        /// absent in either direction.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        private bool? __pbn__include_null_reading;
        /// <summary>
        /// Declared before field 15, but protobuf-net orders members by field number, so single is
        /// still written ahead of include_null_reading.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16)]
        public bool include_null_reading
        {
            get { return __pbn__include_null_reading.GetValueOrDefault(); }
            set { __pbn__include_null_reading = value; }
        }
        public bool ShouldSerializeinclude_null_reading() => __pbn__include_null_reading != null;
        public void Resetinclude_null_reading() => __pbn__include_null_reading = null;

        private bool? __pbn__single;
        [global::ProtoBuf.ProtoMember(15)]
        public bool single
        {
            get { return __pbn__single.GetValueOrDefault(); }
            set { __pbn__single = value; }
        }
        public bool ShouldSerializesingle() => __pbn__single != null;
        public void Resetsingle() => __pbn__single = null;

        private Value _data;
        [global::ProtoBuf.ProtoMember(20)]
        public Value data
        {
            get { return _data; }
            set { _data = value; }
        }

        private global::Flexa.Protocol.Result? __pbn__result;
        [global::ProtoBuf.ProtoMember(30)]
        [global::System.ComponentModel.DefaultValue(global::Flexa.Protocol.Result.Failed)]
        public global::Flexa.Protocol.Result result
        {
            // An absent result reads back as Failed, so a missing field and an explicit Failed
            // look the same unless ShouldSerializeresult is checked.
            get { return __pbn__result ?? global::Flexa.Protocol.Result.Failed; }
            set { __pbn__result = value; }
        }
        public bool ShouldSerializeresult() => __pbn__result != null;
        public void Resetresult() => __pbn__result = null;

        private global::Flexa.Protocol.Warning? __pbn__warning;
        [global::ProtoBuf.ProtoMember(40)]
        [global::System.ComponentModel.DefaultValue(global::Flexa.Protocol.Warning.DiscardKeyMissing)]
        public global::Flexa.Protocol.Warning warning
        {
            // Likewise, an absent warning reads as DiscardKeyMissing. Use ShouldSerializewarning
            // to tell a sent warning from the default.
            get { return __pbn__warning ?? global::Flexa.Protocol.Warning.DiscardKeyMissing; }
            set { __pbn__warning = value; }
        }
        public bool ShouldSerializewarning() => __pbn__warning != null;
        public void Resetwarning() => __pbn__warning = null;
    }

    [global::ProtoBuf.ProtoContract()]
    public partial class Action : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public Action()
        {
            // Set for the same reason as in Payload: the required field 1 needs a named value.
            // Read = 10 is the starting type, so an Action that is never given a type is sent as a
            // read.
            type = Action.Type.Read;
            // The list is created here so callers can add to it at once; protobuf-net appends decoded
            // items to this existing list. A caller may also hand over a list of its own.
            values = new global::System.Collections.Generic.List<KeyValuePair>();
        }

        private Action.Type _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public Action.Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        [global::ProtoBuf.ProtoMember(20)]
        public global::System.Collections.Generic.List<KeyValuePair> values { get; set; }

        [global::ProtoBuf.ProtoContract()]
        public enum Type
        {

            [global::ProtoBuf.ProtoEnum(Name = @"READ")]
            Read = 10,

            /// <summary>
            /// The values 10, 15, 20 and 25 are the wire numbers. Each temporary variant sits five
            /// above its plain counterpart.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"READ_TMP")]
            ReadTmp = 15,

            [global::ProtoBuf.ProtoEnum(Name = @"WRITE")]
            Write = 20,

            [global::ProtoBuf.ProtoEnum(Name = @"WRITE_TMP")]
            WriteTmp = 25,
        }

    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
