using System.Collections.Generic;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Implemented by the host application that knows where the preset files are; the device
    /// models read it to load their factory and default presets.
    /// </summary>
    public interface IProvidePresetsDirectory
    {
        /// <summary>
        /// Gets the folders that hold preset files, in the order they are searched.
        /// </summary>
        IEnumerable<string> PresetsDirectories { get; }
    }
}
