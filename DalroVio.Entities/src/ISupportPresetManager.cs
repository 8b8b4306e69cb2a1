namespace DalroVio.Entities
{
    /// <summary>
    /// Device family whose presets the preset manager can handle.
    /// </summary>
    public interface ISupportPresetManager : IDeviceFamily
    {
    }
}
