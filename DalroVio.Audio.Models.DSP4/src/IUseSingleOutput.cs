namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// Marks a DSP4 model that drives a single output: only the channel with global index 0 of
    /// its board is active (DSP4Channel.IsItemActive).
    /// </summary>
    public interface IUseSingleOutput
    {
    }
}
