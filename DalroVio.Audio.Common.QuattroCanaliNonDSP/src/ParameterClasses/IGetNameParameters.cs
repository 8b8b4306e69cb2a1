namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Name given to the device.
    /// </summary>
    public interface IGetNameParameters
    {
        string Name { get; }
    }
}
