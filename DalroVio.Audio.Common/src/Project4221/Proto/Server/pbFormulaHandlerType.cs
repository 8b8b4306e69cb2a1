using ProtoBuf;

namespace Project4221.Proto.Server
{
    /// <summary>
    /// How an event handler turns the trigger value into its action value.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum pbFormulaHandlerType
    {
        Passtrought = 0,
        RescaleGain = 1
    }
}
