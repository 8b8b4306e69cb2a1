using System;

namespace DalroVio.Audio.Models.Adau
{
    /// <summary>
    /// Marks a device family whose presets are handled by the preset manager (the families that
    /// implement ISupportPresetManager).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class PresetManagerAttribute : Attribute
    {
    }
}
