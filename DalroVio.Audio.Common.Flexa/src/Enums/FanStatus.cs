namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Fan state of the power supply.
    /// </summary>
    public enum FanStatus
    {
        FanOk,
        FanShort,
        FanStuck,
        FanBroken,
        Ok,
        Fault,
        Faulty,
        Stopped,
        OverTemp,
    }
}
