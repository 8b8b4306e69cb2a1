using DalroVio.Network;

namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// A model whose devices can get a new firmware: how its firmware file is made and sent, and
    /// the handler that sends it to one device.
    /// </summary>
    public interface IFirmwareUpdatableModel : IEntityModel, IProvideFirmwareFeedInfo
    {
        /// <summary>
        /// The firmware is uploaded through SCP (such uploads have their own limit of parallel runs).
        /// </summary>
        bool IsScpUpload { get; }

        /// <summary>
        /// The devices of this model are finalized only once every such upload has ended.
        /// </summary>
        bool WaitOthersUploadsToFinalizeFw { get; }

        /// <summary>
        /// Path of the file that tells the device's watchdog a firmware reboot is coming (null: none).
        /// </summary>
        string FullpathForTivaReboot => null;

        FirmwareUpdateType FirmwareUpdateType { get; }

        /// <summary>
        /// The downloaded firmware file must be decrypted before it is sent.
        /// </summary>
        bool IsFirmwareFileEncrypt { get; }

        /// <summary>
        /// Milliseconds a device may take to install its new firmware.
        /// </summary>
        int MaximumUpdateTime { get; }

        IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity);
    }
}
