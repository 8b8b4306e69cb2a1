namespace Project4221.Proto.Server
{
    // Define the serializable/deserializable data contract class pbUser.
    // This class serves as an abstraction of the user creation data
    [global::ProtoBuf.ProtoContract()]
    public class pbUser : global::ProtoBuf.IExtensible
    {
        //underlying data
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing); }

        /// <summary>
        /// The constructor sets both strings to "" so they match their DefaultValue("").
        /// protobuf-net does not write a member equal to its declared default, so an unset field
        /// reads back as "" rather than null.
        /// </summary>
        public pbUser()
        {
            //set defaults first
            Id = "";
            UserName = "";
        }

        //user id 
        [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue("")]
        public string Id { get; set; }

        //username
        [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
        public string UserName { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public pbUserRole Speakers { get; set; }

    }    
}
