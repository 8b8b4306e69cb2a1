namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The DSP tap of a Dante input of the Nota preset (enum field whose named values this
    /// contract does not list; the number read from the device is kept as it is and written back
    /// unchanged).
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum DanteRoutingType
    {
    }
}
