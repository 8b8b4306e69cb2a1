using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    /// <summary>
    /// A layer in which filters of different kinds can be added and removed freely.
    /// </summary>
    public interface IDynamicLayer : ILayer
    {
    }
}
