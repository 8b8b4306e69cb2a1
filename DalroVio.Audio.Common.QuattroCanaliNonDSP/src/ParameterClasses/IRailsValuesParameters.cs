namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Minimum and maximum of the positive and negative supply rails of one power module, and of their difference.
    /// </summary>
    public interface IRailsValuesParameters
    {
        double RailPMin { get; }
        double RailPMax { get; }
        double RailNMin { get; }
        double RailNMax { get; }
        double DiffMin { get; }
        double DiffMax { get; }
    }
}
