/*
 * Abstract base with the identity fields shared by device descriptions: id, name, model, serial
 * number and minimum firmware version. DeviceStatus inherits them and copies each one in its
 * Clone.
 */
namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public abstract class MatchableDeviceStatus
    {
        #region Public Properties

        public uint Id { get; set; }

        public string MinFirmwareVersion { get; set; }

        public string Model { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        #endregion Public Properties
    }
}
