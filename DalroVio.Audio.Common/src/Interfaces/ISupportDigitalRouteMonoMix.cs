namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a model whose digital routes can be mixed to mono.
    /// </summary>
    public interface ISupportDigitalRouteMonoMix
    {
    }
}
