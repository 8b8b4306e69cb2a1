/*
 * Immutable record of a returned device, including its status and owning site.
 */
using System;
using DalroVio.WebSDK.CloudProjects.Enums;

namespace DalroVio.WebSDK.CloudProjects.Models.Responses;

public record GetDeviceResponse(Guid Id, string ModelId, string Name, string Serial, SummaryStatus Status,
    string FirmwareVersion, Guid SiteId);
