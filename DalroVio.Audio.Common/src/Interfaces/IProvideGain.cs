/*
 * Exposes an editable gain value as a double component.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideGain
    {
        IEditableComponent<double> ProvideGain { get; }
    }
}
