namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks a model whose presets are stored as snapshots.
    /// </summary>
    public interface IMyPresetsAreSnapshots
    {
    }
}
