/*
 * Adds two events to IPresetManageable: one passes an updated list of IPresetInfo, and the other
 * passes the current IPresetInfo through ActivePresetChanged.
 */
namespace DalroVio.Audio.Entities.Presets
{
  public delegate void PresetsListUpdateEvent(System.Collections.Generic.IList<DalroVio.Audio.Presets.Interfaces.IPresetInfo> presets);

  public interface IPresetManageableEx : IPresetManageable
  {
    event PresetsListUpdateEvent OnPresetListUpdated;

    event ActivePresetChanged OnActivePresetChanged;
  }
}
