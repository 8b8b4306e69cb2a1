/*
 * Lists devices to add to a site, each identified by the model and serial it inherits from the
 * removal entry.
 */
using System.Collections.Generic;

namespace DalroVio.WebSDK.CloudProjects.Models.Requests;

public class AddDevicesToSiteRequest
{
    public List<Device> Devices { get; } = new();

    public class Device : RemoveDevicesFromSiteRequest.Device
    {
        public string? EasySwapId { get; set; }

        public string? RackName { get; set; }

        public List<string> WorkspacePath { get; } = new();
    }
}
