/*
 * Adds an editable boolean input polarity to the general polarity contract.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities
{
    public interface IProvideInputPolarity : IProvidePolarity
    {
        IEditableComponent<bool> InPolarity { get; }
    }
}
