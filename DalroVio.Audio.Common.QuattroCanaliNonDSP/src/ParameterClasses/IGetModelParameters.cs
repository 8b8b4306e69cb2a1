namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Model string of the device.
    /// </summary>
    public interface IGetModelParameters
    {
        string Model { get; }
    }
}
