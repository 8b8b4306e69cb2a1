namespace DalroVio.Audio.Entities.Presets
{
  public static class Constants
  {
    /// <summary>
    /// Preset slot number that marks the current preset.
    /// </summary>
    public const int CURRENT_PRESET = 0xFF;
  }
}
