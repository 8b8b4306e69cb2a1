namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// Enum field of the Nota preset whose named values this contract does not list; the number
    /// read from a preset is kept as it is and written back unchanged.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum LinkStatus
    {
    }
}
