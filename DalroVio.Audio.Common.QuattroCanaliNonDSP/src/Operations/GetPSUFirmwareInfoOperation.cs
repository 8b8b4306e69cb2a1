/*
 * Operation holding the PSU firmware info as an integer, stored as passed to the constructor.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
	public class GetPSUFirmwareInfoOperation : Operation
    {
		public int FirmwareInfo { get; private set; }

		public GetPSUFirmwareInfoOperation(int firmwareVersion)
        {
            FirmwareInfo = firmwareVersion;
        }
	}
}
