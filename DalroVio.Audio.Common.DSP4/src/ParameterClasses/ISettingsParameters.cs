namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Device settings block.
    /// </summary>
    public interface ISettingsParameters
    {
        bool PowerLedOn { get; set; }
    }
}
