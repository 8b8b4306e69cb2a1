using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// A device the user can mark as the preferred one of its kind.
    /// </summary>
    public interface ICanBePreferred
    {
        IEditableComponent<bool> Preferred { get; }
    }
}
