/*
 * Generic view model contract: a settable value with read-only bounds and small and large step
 * sizes.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.ViewModels
{
    public interface IComponentViewModel<T>
    {
        T Value { get; set; }

        T Maximum { get; }

        T Minimum { get; }

        T SmallChange { get; }

        T LargeChange { get; }
    }
}
