namespace DalroVio.Audio.Extensions.HealthPlus.Enums
{
    /// <summary>
    /// State of an input on the inputs dashboard; Ignored is set by the user to leave the input
    /// out of the health check.
    /// </summary>
    public enum InputItemStatus
    {
        Active,
        Passive,
        Missing,
        Ignored
    }
}
