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

        // 094's DSP4 names for the three levels.
        Normal = Low,
        LogicalSafeMode = Med,
        HighTemperature = High,

        // The other version's names for the four levels (076's TempStateToBrushConverter).
        Ok = Low,
        Warning = Med,
        CutOff = High,
        Shutdown = Alarm,

        // 015's IPAL wrapper's names for the two middle levels.
        Cold = Med,
        Hot = High,

        // 050's Verso entity's name for the lowest level.
        Cool = Low,

        // 105's system list's names for the lowest and the high level (with Warning for the middle one).
        None = Low,
        Error = High,

        // 016's non-DSP amplifiers' name for the middle (protection) level.
        Medium = Med
    }

}
