/*
 * Identifies a device by serial port name and device id, and orders addresses by port number, then
 * by numeric device id.
 */
using System;

namespace DalroVio
{
    public class SerialAddress : IComparable<SerialAddress?>
    {
        /// <summary>
        /// The name of the port
        /// </summary>
        public string PortName { get; private set; }

        /// <summary>
        /// The id of the device
        /// </summary>
        public string DeviceId { get; private set; }

        public SerialAddress(string portName, string deviceId)
        {
            PortName = portName;
            DeviceId = deviceId;
        }

        public int CompareTo(SerialAddress? other)
        {
            var thisPortNumber  = GetPortNumber();
            var otherPortNumber = other?.GetPortNumber();

            // Compares against a boxed nullable, so a null other gives a positive result and sorts
            // before this one.
            var diff = thisPortNumber.CompareTo(otherPortNumber);

            if (diff != 0)
                return diff;

            // Ids compare numerically, so "10" follows "9"; if either id is not an integer, equal
            // ports compare equal.
            if (int.TryParse(DeviceId, out var thisDeviceId) &&
                int.TryParse(other?.DeviceId, out var otherDeviceId))
                return thisDeviceId.CompareTo(otherDeviceId);

            return diff;
        }

        public int GetPortNumber()
        {
            // "COM3" gives 3; a name that leaves no integer after removing "COM" gives 0.
            return int.TryParse(PortName.Replace("COM", ""), out var p) ? p : 0;
        }

        public override string ToString() => $"{PortName}|{DeviceId}";
    }
}
