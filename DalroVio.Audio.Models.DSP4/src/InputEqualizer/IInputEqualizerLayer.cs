namespace DalroVio.Audio.Models.DSP4.InputEqualizer
{
    /// <summary>
    /// Marks an input equalizer that the board shows as its single input layer
    /// (DSP4InputEqualizer: one input equalizer a board, not one a channel).
    /// </summary>
    public interface IInputEqualizerLayer
    {
    }
}
