using ProtoBuf;

namespace Project4221.Proto.Amplifier
{
    /// <summary>
    /// The configuration an installation-system amplifier reports for itself (GET /config): the id of
    /// the configuration deployed to it and whether it takes its configuration from a server. No file
    /// gives this message: it holds the members its readers use, on the field numbers the server's
    /// pbConfiguration gives them.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class pbConfiguration : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbConfiguration()
        {
            this.Id = "";
        }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Id { get; set; }

        [global::ProtoBuf.ProtoMember(20)]
        public bool DeployWithServer { get; set; }
    }
}
