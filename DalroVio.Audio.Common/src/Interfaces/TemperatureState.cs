namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Temperature levels ordered from lowest to alarm.
    /// </summary>
    public enum TemperatureState
    {
        Low,
        Med,
        High,
        Alarm,

        // DalroVio.Audio.Models.DSP4's DSP4 names for the three levels.
        Normal = Low,
        LogicalSafeMode = Med,
        HighTemperature = High,

        // The other version's names for the four levels (DalroVio.Audio.Common.Windows's TempStateToBrushConverter).
        Ok = Low,
        Warning = Med,
        CutOff = High,
        Shutdown = Alarm,

        // DalroVio.Audio.Models.Ipal's IPAL wrapper's names for the two middle levels.
        Cold = Med,
        Hot = High,

        // DalroVio.Audio.Models.PhysicalControls's Verso entity's name for the lowest level.
        Cool = Low,

        // DalroVio.Audio.Extensions.SystemList's system list's names for the lowest and the high level (with Warning for the middle one).
        None = Low,
        Error = High,

        // DalroVio.Audio.Models.QuattroCanaliNonDSP's non-DSP amplifiers' name for the middle (protection) level.
        Medium = Med
    }

}
