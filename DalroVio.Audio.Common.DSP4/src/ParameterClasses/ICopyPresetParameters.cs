namespace DalroVio.Audio.Common.DSP4.ParameterClasses
{
    /// <summary>
    /// Marks the parameters of a preset copy (source and destination slot).
    /// </summary>
    public interface ICopyPresetParameters
    {
    }
}
