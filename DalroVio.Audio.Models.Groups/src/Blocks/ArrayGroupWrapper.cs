using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Models.Groups.Blocks;

/// <summary>
/// Block of an array group: the advanced group's components and the orientation of the array,
/// which the user switches between horizontal and vertical (vertical at first).
/// </summary>
public class ArrayGroupWrapper : AdvancedGroupWrapper
{
    public EditableComponent<Orientation> Orientation { get; }

    public ArrayGroupWrapper(string blockId, ArrayGroup group)
        : base(blockId, group)
    {
        Orientation = new EditableComponent<Orientation>(this, new StateDetails<Orientation>(Graphics.Enums.Orientation.Vertical));
    }
}
