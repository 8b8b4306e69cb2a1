/*
 * Operation holding a firmware info string; the constructor's firmwareVersion argument is stored
 * unchanged as FirmwareInfo, and the setter is private.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
	public class GetFirmwareInfoOperation : Operation, IGetFirmwareInfoParameters
    {

		public string FirmwareInfo { get; private set; }

		public GetFirmwareInfoOperation(string firmwareVersion)
        {
            FirmwareInfo = firmwareVersion;
        }
	}
}
