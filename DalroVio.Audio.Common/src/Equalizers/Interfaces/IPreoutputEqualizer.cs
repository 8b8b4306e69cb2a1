namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// The equalizer of a pre-output (speaker) line, between the matrix and the ways.
    /// </summary>
    public interface IPreoutputEqualizer : IEqualizer
    {
    }
}
