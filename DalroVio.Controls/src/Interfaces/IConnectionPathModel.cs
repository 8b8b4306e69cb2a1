using DalroVio.Entities;

namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// Interface to represent the entity model that creates <see cref="IConnectionPathEntity"/> instances.
    /// </summary>
    public interface IConnectionPathModel : IEntityModel
    {
    }
}
