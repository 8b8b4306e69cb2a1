namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a model whose sources can be mixed to mono: one zone per input channel.
    /// </summary>
    public interface ISupportSourceMonoMix
    {
    }
}
