/*
 * Lists per-device results of managing devices, each reusing model and serial and adding an
 * integer status.
 */
using System.Collections.Generic;
using DalroVio.WebSDK.CloudProjects.Models.Requests;

namespace DalroVio.WebSDK.CloudProjects.Models.Responses;

public class ManageDevicesResponse
{
    public List<ManagedDevice> Devices { get; } = new();

    public class ManagedDevice : RemoveDevicesFromSiteRequest.Device
    {
        public int Status { get; set; }
    }
}
