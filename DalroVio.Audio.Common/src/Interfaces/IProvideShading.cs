/*
 * Exposes an editable shading value as a double component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideShading
    {
        IEditableComponent<double> ProvideShading { get; }
    }
}
