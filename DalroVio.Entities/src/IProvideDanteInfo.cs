using DalroVio.Entities.Components.Base;

namespace DalroVio.Entities
{
    /// <summary>
    /// Entity with a Dante interface: its Dante device name and AES67 mode as remote components.
    /// </summary>
    public interface IProvideDanteInfo
    {
        /// <summary>
        /// Dante device name reported by the device.
        /// </summary>
        RemoteComponent<string> DanteName { get; }

        /// <summary>
        /// AES67 mode of the Dante interface.
        /// </summary>
        RemoteComponent<bool> DanteAes67Enable { get; }

        /// <summary>
        /// Reads the Dante name again; true when it was refreshed.
        /// </summary>
        bool RefreshDanteName();

        /// <summary>
        /// True when the Dante firmware of this entity is to be updated.
        /// </summary>
        bool ShouldUpdateDanteFw();
    }
}
