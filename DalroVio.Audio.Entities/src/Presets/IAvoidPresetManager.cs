namespace DalroVio.Audio.Entities.Presets
{
  /// <summary>
  /// Marks an item that the preset manager leaves alone even when its type is one the preset
  /// manager serves: the preset manager factories (011, 056) do not extend it.
  /// </summary>
  public interface IAvoidPresetManager
  {
  }
}
