using DalroVio.Entities.Components.Generic;
namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Interface of entities that can be also views host
    /// </summary>
    public interface ICanBeViewsHost : IEntity
    {
        /// <summary>
        /// Editable flags the entity exposes while acting as a views host.
        /// </summary>
        IEditableComponent<bool> Preferred { get; }
        IEditableComponent<bool> Excluded { get; }
    }
}
