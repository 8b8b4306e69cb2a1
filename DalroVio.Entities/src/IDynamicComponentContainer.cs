/*
 * A component container that also reports status, offers a view model and raises events when its
 * components or children change.
 */
using System;

namespace DalroVio.Entities
{
  public interface IDynamicComponentContainer : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
  {
    event EventHandler<ComponentsCollectionChangedEventArgs> ComponentsChanged;
    event EventHandler<ChildrenCollectionChangedEventArgs> ChildrenChanged;
  }
}
