/*
 * Model for array groups. It supplies a fixed name, the Array group type, a description and the
 * ARRAY_GROUP unique id, and creates ArrayGroup entities.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups.Models;

public class ArrayGroupModel : AdvancedGroupModel
{
    public const string UNIQUE_ID = "ARRAY_GROUP";

    public override string Name => "Array Group";
    public override GroupModelType GroupType => GroupModelType.Array;

    public override string Description => "A group used to control output attenuation, mute and input processing parameters";

    public override string UniqueId => UNIQUE_ID;

    protected override IEntity InternalCreateEntity(Guid? id)
    {
        // Passes itself as the entity's model, together with the optional id.
        return new ArrayGroup(this, id);
    }

    public override Type GetCreateEntityType()
    {
        return typeof(ArrayGroup);
    }
}
