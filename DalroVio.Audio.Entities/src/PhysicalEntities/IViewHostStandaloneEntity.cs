/*
 * A standalone views host identified by a uint ViewsHostId, combined with ViewsHostStatus
 * awareness and the workspace-side and preferred contracts.
 */
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  public interface IViewHostStandaloneEntity : IInstSysStatusAware<ViewsHostStatus>, ISupportBothWorkspaceSides, IViewsHost, ICanBePreferred
  {
    uint ViewsHostId { get; }
  }
}
