using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Editable polarity control, read and written through <see cref="IProvidePolarity.Polarity"/>.
    /// </summary>
    public interface IProvideRbPolarity : IProvidePolarity
    {
    }
}
