using System.Collections.Generic;
using Newtonsoft.Json;

namespace CloudMonitorGateway.Model
{
    //Obtained from firmware
    public record DeviceFamilyInfo(string Category, string CurrentFWVersion, string DeviceInfoType, string Id,List<ModelInfo> Models);

    // Obtained manually, already defined
    public record ModelInfo(string Id, int InChannels, int OutChannels, string Name, string Type, ModelOsType ModelOsType);
}
