using DalroVio.Network.EventArguments;

namespace DalroVio.Network
{
    /// <summary>
    /// Brings a firmware image onto one device: Start uploads it and tells how it goes through
    /// Progress, then Completed or Error; Finalize makes the device install what it got.
    /// </summary>
    public interface IFirmwareUpdateHandler : IDisposable
    {
        event EventHandler<FirmwareUpdateCompletedEventArgs> Completed;

        event EventHandler<FirmwareUpdatingErrorEventArgs> Error;

        event EventHandler<FirmwareUpdatingEventArgs> Progress;

        /// <summary>
        /// Starts the upload of the firmware file at <paramref name="firmwarePath" />.
        /// </summary>
        void Start(string firmwarePath);

        /// <summary>
        /// Ends the update once the upload is complete (e.g. makes the device reboot);
        /// <paramref name="numUpdatingEntities" /> devices are still waiting to be finalized. False
        /// when the device could not be told.
        /// </summary>
        bool Finalize(int numUpdatingEntities);

        /// <summary>
        /// Milliseconds to wait after Finalize before looking for the new firmware on the device.
        /// </summary>
        int GetStartCheckFwUpdateDelay(int numUpdatingEntities);
    }
}
