namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a model whose source overview shows no amplifier settings.
    /// </summary>
    public interface IDoNotSupportAmplifierSettings
    {
    }
}
