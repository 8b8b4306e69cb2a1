using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Gives the state details (ranges, defaults, coercers) of components by state descriptor; entity
    /// models and blocks provide them to the components they create.
    /// </summary>
    public interface IProvideStateDetails
    {
        /// <summary>
        /// The details of <paramref name="descriptor"/>; throws when there are none of type <typeparamref name="T"/>.
        /// </summary>
        T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails;

        /// <summary>
        /// The details of <paramref name="descriptor"/> when there are some of type <typeparamref name="T"/>.
        /// </summary>
        bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails;
    }
}
