namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Mains supply state reported in the generic status block (a 16-bit value).
    /// </summary>
    public enum MainsStatus
    {
        Ok,
        Warning,
        UnderVoltage,
        OverVoltage,
        FuseBlown,
        Mains120V
    }
}
