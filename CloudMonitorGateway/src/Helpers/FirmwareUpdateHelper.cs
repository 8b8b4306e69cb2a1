using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network;
using DalroVio.Network.Extensions;
using DalroVio.Utilities;

namespace CloudMonitorGateway.Helpers
{
    /// <summary>
    /// Updates a collected device with a downloaded firmware file: the devices with a web server
    /// (Flexa, Unica, the wall-mount touch and the views host) take it as a multipart upload and
    /// then reboot into it; Mezzo and Nota take it block by block over PBus.
    /// </summary>
    public static class FirmwareUpdateHelper
    {
        private static readonly TimeSpan UPLOAD_TIMEOUT = TimeSpan.FromMinutes(8);

        private static async Task<bool> performHttpUpdate(RemoteEntity entity, string firmwarePath)
        {
            var address = entity.CommunicationAddress;
            var uploader = new HttpClientUploader();
            var result = await uploader.UploadLargeFileAsync(new Uri($"http://{address}/upload/update?response=json&disable_execute_custom_script=1"),
                HttpMethod.Post, firmwarePath, "application/octet-stream", entity, UPLOAD_TIMEOUT,
                multipartOptions: new HttpClientUploader.MultipartOptions("file", null));
            if (!result.Succeeded)
            {
                LogManager.WriteError($"Firmware upload to {entity.GetLogDetails()} failed: {result.Exception?.Message}");
                return false;
            }

            using var client = new HttpClient();
            using var reboot = await client.GetAsync($"http://{address}/update_script?delay=5");
            if (!reboot.IsSuccessStatusCode)
            {
                LogManager.WriteError($"Firmware of {entity.GetLogDetails()} uploaded, but the update start answered {(int)reboot.StatusCode}");
                return false;
            }

            return true;
        }

        private static async Task<bool> performPbusUpdate(RemoteEntity entity, string firmwarePath)
        {
            var firmware = await File.ReadAllBytesAsync(firmwarePath);
            if (!entity.ExecuteSync(new UpdateFirmwareCommand(firmware, entity.CommunicationAddress.ToString()), out var operation))
            {
                return false;
            }

            if (operation.HasReportReject(out string reason))
            {
                LogManager.WriteError($"Firmware update of {entity.GetLogDetails()} refused: {reason}");
                return false;
            }

            return true;
        }

        public static Task<bool> PerformFlexaUpdate(RemoteEntity entity, string firmwarePath) => performHttpUpdate(entity, firmwarePath);

        public static Task<bool> PerformMezzoUpdate(RemoteEntity entity, string firmwarePath) => performPbusUpdate(entity, firmwarePath);

        public static Task<bool> PerformNotaUpdate(RemoteEntity entity, string firmwarePath) => performPbusUpdate(entity, firmwarePath);

        public static Task<bool> PerformUnicaUpdate(RemoteEntity entity, string firmwarePath) => performHttpUpdate(entity, firmwarePath);

        public static Task<bool> PerformViewsHostUpdate(RemoteEntity entity, string firmwarePath) => performHttpUpdate(entity, firmwarePath);

        public static Task<bool> PerformWallMountTouchUpdate(RemoteEntity entity, string firmwarePath) => performHttpUpdate(entity, firmwarePath);
    }
}
