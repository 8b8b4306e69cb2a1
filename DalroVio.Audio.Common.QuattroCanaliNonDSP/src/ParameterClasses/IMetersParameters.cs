namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Output meters, one value per channel in each array.
    /// </summary>
    public interface IMetersParameters
    {
        int Channels { get; }
        double[] VOut { get; }
        double[] VOutRMS { get; }
        double[] IOut { get; }
        double[] IOutRMS { get; }
        double[] POut { get; }
        double[] POutMean { get; }
        double[] GainReduction { get; }
    }
}
