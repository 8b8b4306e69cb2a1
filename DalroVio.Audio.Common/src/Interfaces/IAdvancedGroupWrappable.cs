/*
 * Adds editable input gain and delay to the basic group-wrappable members.
 */
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IAdvancedGroupWrappable : IBasicGroupWrappable
    {
        IEditableComponent<double> InputGain { get; }
        IEditableComponent<double> Delay { get; }
    }
}
