/*
 * Lists devices to remove from a site; each is identified only by its nullable model and serial
 * strings.
 */
using System.Collections.Generic;

namespace DalroVio.WebSDK.CloudProjects.Models.Requests;

public class RemoveDevicesFromSiteRequest
{
    public List<Device> Devices { get; } = new();

    public class Device
    {
        public string? Model { get; set; }

        public string? Serial { get; set; }
    }
}
