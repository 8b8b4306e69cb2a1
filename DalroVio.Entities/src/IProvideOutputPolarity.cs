/*
 * Adds an editable boolean output polarity to the general polarity contract.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    public interface IProvideOutputPolarity : IProvidePolarity
    {
        IEditableComponent<bool> OutPolarity { get; }
    }
}
