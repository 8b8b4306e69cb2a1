/*
 * Groups a state's descriptor, default value and value coercer, all read-only.
 */
using DalroVio.Generic;

namespace DalroVio.Entities.Components;

public interface IStateDetails
{
    StateDescriptor Descriptor { get; }

    object Default { get; }

    IValueCoercer Coercer { get; }
}
