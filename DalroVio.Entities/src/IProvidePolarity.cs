/*
 * Exposes polarity as a read-only reference to an editable boolean component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    public interface IProvidePolarity
    {
        IEditableComponent<bool> Polarity { get; }
    }
}
