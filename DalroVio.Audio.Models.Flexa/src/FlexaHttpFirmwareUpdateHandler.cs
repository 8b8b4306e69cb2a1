/*
 * Supplies the device-specific parts of an HTTP firmware update: a multipart upload with an
 * eight-minute timeout and a reboot request. Its URLs are built from the entity's communication
 * address, and the entity's reported firmware version decides the reboot request's form.
 */
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Firmware;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;
using DalroVio.Utilities;
using System;
using System.Net.Http;
using System.Text;

namespace DalroVio.Audio.Models.Flexa;

#region Internal Classes
internal sealed class FlexaHttpFirmwareUpdateHandler : HttpFirmwareUpdateHandlerBase
{
    #region constructors
    public FlexaHttpFirmwareUpdateHandler(RemoteEntity entity, bool waitOthersUploadsToFinalizeFw)
        : base(entity, waitOthersUploadsToFinalizeFw) { }
    #endregion // constructors

    #region protected and private
    protected override bool IsMultipart => true;

    protected override TimeSpan UploadTimeout => TimeSpan.FromMinutes(8);

    protected override HttpRequestMessage BuildRebootRequest(int numUpdatingEntities)
    {
        CommunicationAddress address = Entity.CommunicationAddress;
        // Firmware that cannot be parsed, or is older than m_minVersionUpdateScript, falls through
        // to the JSON POST below.
        if (FirmwareVersion.TryParse(Entity.FirmwareVersionString, out var version)
            && version >= m_minVersionUpdateScript)
        {
            // The delay grows by 0.1 per updating entity and the cast truncates, so 3 entities
            // gives 5.3, sent as 5, and 600 gives 65, clamped to 60.
            int delaySeconds = (int)Math.Clamp(5 + numUpdatingEntities * 0.1, 1, 60);
            return new HttpRequestMessage(HttpMethod.Get, $"http://{address}/update_script?delay={delaySeconds}");
        }

        return new HttpRequestMessage(HttpMethod.Post, $"http://{address}/am")
        {
            Content = new StringContent(REBOOT_JSON_PAYLOAD, Encoding.UTF8, "application/json")
        };
    }

    protected override Uri BuildUploadUrl(string firmwarePath)
    {
        CommunicationAddress address = Entity.CommunicationAddress;
        // Only the address varies; the query string is fixed.
        return new Uri($"http://{address}/upload/update?response=json&disable_execute_custom_script=1");
    }

    protected override HttpClientUploader.MultipartOptions GetMultipartOptions()
    {
        // The firmware goes under the form field "file".
        return new HttpClientUploader.MultipartOptions("file", null);
    }
    #endregion // protected and private

    #region backing fields
    private const string REBOOT_JSON_PAYLOAD = "{\"clientId\":\"x8-panel\",\"payload\":{\"type\":\"SPECIALACTION\",\"specialAction\":{\"type\":\"DEVICE_MANAGEMENT\",\"deviceManagement\":{\"type\":\"REBOOT\"}}}}";
    private static readonly FirmwareVersion m_minVersionUpdateScript = new(new Version(1, 12, 1, 23), null);
    #endregion // backing fields
}
#endregion // Internal Classes
