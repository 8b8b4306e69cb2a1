namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// One transmitted audio-over-IP flow. Its fields are not listed in this contract: every field
    /// read from a preset is kept in the extension data and written back unchanged.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class TxFlowInfo : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
