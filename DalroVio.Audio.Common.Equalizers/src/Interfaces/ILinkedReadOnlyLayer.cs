using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A read-only layer that mirrors another layer: the layer its filters come from and the layer
    /// it stands for.
    /// </summary>
    public interface ILinkedReadOnlyLayer : ILayer
    {
        #region Properties

        ILayer LinkSourceLayer { get; }

        ILayer LinkTargetLayer { get; }

        #endregion Properties
    }
}
