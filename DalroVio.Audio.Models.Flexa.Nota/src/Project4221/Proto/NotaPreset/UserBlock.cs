using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The user block of a Nota preset: per output, its common settings and its equalizer.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class UserBlock : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public List<UserCommonSettings> userCommonSettings { get; } = new List<UserCommonSettings>();

        [global::ProtoBuf.ProtoMember(2)]
        public List<UserEq> userEq { get; } = new List<UserEq>();
    }
}
