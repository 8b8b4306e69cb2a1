namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Power state of the device: true when on.
    /// </summary>
    public interface IGetOnOffParameter
    {
        bool OnOff { get; }
    }
}
