/*
 * Lists the Dante firmware versions that are available and the names of the configurations.
 * ConfigurationsNames starts as an empty list that callers fill in place.
 */
using DalroVio.Entities.Firmware;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetAvailableDanteFirmwareOperation : BaseOperation
    {
        public FirmwareVersion AudinateVersion { get; set; }
        public FirmwareVersion GarsalinVersion { get; set; }
        public List<string> ConfigurationsNames { get; private set; }

        public GetAvailableDanteFirmwareOperation()
        {
            ConfigurationsNames = new List<string>();
        }
    }
}
