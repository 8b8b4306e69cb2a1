/*
 * Uploads DC Rider firmware over HTTP to a URL built from the entity's communication address and
 * the firmware file name.
 */
using System;
using DalroVio.Entities;
using System.IO;
using DalroVio.FirmwareUpdate;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa.DCRider.Models
{
    internal sealed class DCRiderHttpFirmwareUpdateHandler : HttpFirmwareUpdateHandlerBase
    {
        public DCRiderHttpFirmwareUpdateHandler(RemoteEntity entity)
            : base(entity, false)
        {}

        protected override Uri BuildUploadUrl(string firmwarePath)
        {
            // Path.GetFileName drops directories, so a firmware path of "fw/dcr.bin" becomes
            // ".../dcride/updateall/dcr.bin".
            string uriString = $"http://{Entity.CommunicationAddress}/dcride/updateall/" +
                               Path.GetFileName(firmwarePath);
            return new Uri(uriString);
        }
    }
}
