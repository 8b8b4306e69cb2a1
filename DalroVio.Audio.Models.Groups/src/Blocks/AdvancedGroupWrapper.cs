using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Groups.Blocks;

/// <summary>
/// Block of an advanced group: beside the basic group's mute and gain, the group's input equalizer
/// (whose delay is the group delay) and the group polarity. The equalizer is initialized with the
/// group as its parent, so its state details come from the group's model.
/// </summary>
public class AdvancedGroupWrapper : BasicGroupWrapper
{
    public GroupInputEqualizer Equalizer { get; }

    public IEditableComponent<double> Delay => Equalizer.Delay;

    public IEditableComponent<bool> Polarity { get; }

    public AdvancedGroupWrapper(string blockId, AdvancedGroup group)
        : base(blockId, group)
    {
        Polarity = new EditableComponent<bool>(this, ((BaseEntityModel.ComponentAware)group.Model).GetStateDetails<IStateDetails<bool>>(StateDetailsEnum.Polarity));

        Equalizer = new GroupInputEqualizer();
        Equalizer.Initialize(group);
    }
}
