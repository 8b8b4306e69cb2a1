namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// State of the power supply.
    /// </summary>
    public enum PowerSupplyStatus
    {
        PsOk,
        PsOverTemperature,
        OverTemperature,
        Fault,
        Disabled,
    }
}
