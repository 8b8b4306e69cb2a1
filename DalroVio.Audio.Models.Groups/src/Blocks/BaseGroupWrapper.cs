using DalroVio.Audio.Common;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Groups.Blocks;

/// <summary>
/// Block holding a group's components (BaseGroupEntity.Wrapper). The group entity is its parent,
/// so component paths start at the group and state details come from the group's model.
/// </summary>
public abstract class BaseGroupWrapper : BlockBase
{
    protected BaseGroupWrapper(string blockId, IComponentContainer group)
        : base(blockId, group)
    {
    }
}
