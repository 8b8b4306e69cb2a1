/*
 * Describes a generic entity model whose identity strings are all fixed constants. It reports its
 * entities as not detailed, belongs to the shared not-remotable device family, and creates
 * NotRemoteableEntity instances.
 */
using System;

using DalroVio.Entities;

namespace DalroVio.Audio.Windows;

public class NotRemoteableModel : BaseEntityModel
{
    public const String UNIQUE_ID = "NOT_REMOTEABLE";

    public override String Manufacturer
    {
        get { return "Components"; }
    }

    public override String Category
    {
        get { return "Generic"; }
    }

    public override String Name
    {
        get { return "Not remoteable Entity Model"; }
    }

    /// <summary>
    /// ShortName, UniqueId and CompatibilityId all resolve to UNIQUE_ID, so changing that constant
    /// changes all three together.
    /// </summary>
    public override String ShortName
    {
        get { return UniqueId; }
    }

    public override String UniqueId
    {
        get { return UNIQUE_ID; }
    }

    public override String Description
    {
        get { return "A not remoteable entity model."; }
    }

    public override Boolean AreEntitiesDetailed
    {
        get { return false; }
    }

    public override String CompatibilityId
    {
        get { return UNIQUE_ID; }
    }


    public override IDeviceFamily DeviceFamily
    {
        get { return NotRemotableModelFamily.Istance; }
    }

    /// <summary>
    /// Passes this model and the optional id to the entity unchanged.
    /// </summary>
    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new NotRemoteableEntity(this, id);
    }

    /// <summary>
    /// Must name the same type that InternalCreateEntity builds.
    /// </summary>
    public override Type GetCreateEntityType()
    {
        return typeof(NotRemoteableEntity);
    }
}
