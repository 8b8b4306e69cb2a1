namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A layer that mirrors another layer.
    /// </summary>
    public interface IReadOnlyLayer : ILayer
    {
        ILayer ReferenceLayer { get; }
    }
}
