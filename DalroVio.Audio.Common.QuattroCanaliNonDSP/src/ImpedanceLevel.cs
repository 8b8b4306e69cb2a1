namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Output impedance setting of a channel, reported by the device as one flag. Level one is the
    /// setting whose voltage clip level applies (Level4Ohm in the models); level two is the low
    /// impedance setting (Level8Ohm in the models, LowImpedance/LoZ/Two_Ohms in the views).
    /// </summary>
    public enum ImpedanceLevel
    {
        ImpedanceLevelOne,
        ImpedanceLevelTwo,
        Level4Ohm = ImpedanceLevelOne,
        Level8Ohm = ImpedanceLevelTwo,
        LowImpedance = ImpedanceLevelTwo,
        LoZ = ImpedanceLevelTwo,
        Two_Ohms = ImpedanceLevelTwo
    }
}
