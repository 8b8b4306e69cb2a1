/*
 * Builds an auxiliary preset Command from an AudioSystemStatusEntity and invokes a given Command.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Presets
{
  public interface ISupportAuxPresetCommand
  {
    Command GetAuxPresetCommand(AudioSystemStatusEntity status);
    void InvokePresetAuxCommand(Command command);
  }
}
