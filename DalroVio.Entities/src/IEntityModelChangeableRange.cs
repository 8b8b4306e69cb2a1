/*
 * Exposes a two-level dictionary keyed by enum values, mapping each pair of enums to an
 * IStateDetails.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    public interface IEntityModelChangeableRange
    {
        Dictionary<Enum, Dictionary<Enum, IStateDetails>> ChangeableRange { get; }
    }
}
