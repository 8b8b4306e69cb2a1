/*
 * Exposes an editable delay value as a double component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideDelay
    {
        IEditableComponent<double> ProvideDelay { get; }
    }
}
