using ProtoBuf;

namespace Project4221.Proto.Server
{
    /// <summary>
    /// How an event trigger turns the raw input into its value.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum pbFormulaTriggerType
    {
        None = 0,
        LinearScale = 1,
        ToInt = 2,
        ToUint = 3,
        FromdbScale = 4,
        Compare = 5
    }
}
