/*
 * Returns a sequence of extra link components through a method rather than a property.
 */
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Entities;

public interface IProvideExtraLinkComponents
{
    IEnumerable<IComponent> ExtraLinkComponents();
}
