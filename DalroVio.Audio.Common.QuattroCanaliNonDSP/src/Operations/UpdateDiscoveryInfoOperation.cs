/*
 * Operation holding four discovery strings, IP address, MAC address, serial number and firmware
 * info, each stored unparsed. The constructor's firmwareVersion argument becomes FirmwareInfo.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
	public class UpdateDiscoveryInfoOperation : Operation
    {
		public string IPAddress { get; private set; }
		public string MACAddress { get; private set; }
		public string SerialNumber { get; private set; }
        public string FirmwareInfo { get; private set; }

		public UpdateDiscoveryInfoOperation(string iPAddress, string macAddress, string serialNumber, string firmwareVersion)
        {
            IPAddress = iPAddress;
            MACAddress = macAddress;
            SerialNumber = serialNumber;
            FirmwareInfo = firmwareVersion;
        }
	}
}
