using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Entity model that holds the state details of the components of its entities, keyed by state
    /// descriptor.
    /// </summary>
    public interface IComponentAwareEntityModel : IEntityModel
    {
        /// <summary>
        /// Throws when no details of type T are registered for the descriptor.
        /// </summary>
        T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails;

        bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails;
    }
}
