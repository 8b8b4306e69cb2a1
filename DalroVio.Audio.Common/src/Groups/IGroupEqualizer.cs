/*
 * Equalizer bound to a group: it exposes that group and editable gain, delay and polarity
 * alongside the equalizer and composite point generator members.
 */
using DalroVio.Audio.Common.Equalizers;
using IProvideCompositePointGenerator = DalroVio.Audio.Common.Equalizers.Interfaces.IProvideCompositePointGenerator;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Common.Groups {
    public interface IGroupEqualizer : IEqualizer, IProvideCompositePointGenerator, IViewModelable {
        IGroup Group { get; }
       
        IEditableComponent<double> Gain { get; }
        IEditableComponent<double> Delay { get; }
        IEditableComponent<bool> Polarity { get; }
    }
}
