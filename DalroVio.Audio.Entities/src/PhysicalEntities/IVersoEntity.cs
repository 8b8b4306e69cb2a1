using DalroVio.Audio.Common.InstallSys;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
  /// <summary>
  /// A Verso: a rackable install-sys server that takes part in views-host redundancy, with its physical control id.
  /// </summary>
  public interface IVersoEntity : IRemoteableEntity, IRackableEntity, IViewsHost, IProvidePhysicalEntityId
  {
  }
}
