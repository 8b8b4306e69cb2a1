using System;
using DalroVio.Audio.Common.Adau;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.Base;

public abstract partial class AdauBasedModel
{
    /// <summary>
    /// Creates the plain Adau entity (the type GetCreateEntityType reports) with one module; the module's
    /// architecture is then set by the definition table of the preset it reads. Models whose device has
    /// other modules or another entity type override this together with GetCreateEntityType.
    /// </summary>
    protected override IEntity InternalCreateEntity(Guid? id)
    {
        return new AdauBased(this, id, new AdauBasedConfig[1]);
    }
}
