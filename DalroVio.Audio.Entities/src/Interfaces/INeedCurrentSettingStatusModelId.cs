/*
 * Adds a readable and writable string model id for the current setting to an IComponentContainer.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface INeedCurrentSettingStatusModelId : IComponentContainer
  {
    string CurrentSettingModelId { get; set; }
  }
}
