/*
 * Equalizer contract tied to one group, exposing editable gain, delay and polarity values
 * alongside the inherited equalizer members.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Common.Windows.Groups
{
    public interface IGroupEqualizer : IEqualizer
    {
        IGroup Group { get; }

        IEditableComponent<double> Gain { get; }
        IEditableComponent<double> Delay { get; }
        IEditableComponent<bool> Polarity { get; }
    }
}
