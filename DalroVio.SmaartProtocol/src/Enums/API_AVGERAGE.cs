namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// Averaging of a measurement, numbered as DalroVio.CurvesAnalyzer.Enums.AverageEnum.
    /// </summary>
    public enum API_AVGERAGE
    {
        None = 0,
        FIFO2 = 1,
        FIFO4 = 2,
        FIFO8 = 3,
        FIFO16 = 4,
        Var1 = 5,
        Var2 = 6,
        Var3 = 7,
        Var4 = 8,
        Var5 = 9,
        Var6 = 10,
        Var7 = 11,
        Var8 = 12,
        Var9 = 13,
        Var10 = 14,
        Fast = 15,
        Slow = 16,
        Infinite = 17,
    }
}
