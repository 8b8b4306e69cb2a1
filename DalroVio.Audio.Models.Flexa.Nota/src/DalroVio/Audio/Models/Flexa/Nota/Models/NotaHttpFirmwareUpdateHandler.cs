/*
 * Uploads firmware for these devices over HTTP, posting to a URL built from the device address and
 * the file name.
 */
using System;
using System.IO;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.Nota.Models;

internal sealed class NotaHttpFirmwareUpdateHandler : HttpFirmwareUpdateHandlerBase
{
    public NotaHttpFirmwareUpdateHandler(RemoteEntity entity) : base(entity, false)
    {
    }

    protected override Uri BuildUploadUrl(string firmwarePath)
    {
        // Only the file name is kept, so for example "C:\fw\nota.bin" uploads to
        // ".../update/nota.bin".
        return new Uri($"http://{Entity.CommunicationAddress}/activedongle/update/{Path.GetFileName(firmwarePath)}");
    }
}
