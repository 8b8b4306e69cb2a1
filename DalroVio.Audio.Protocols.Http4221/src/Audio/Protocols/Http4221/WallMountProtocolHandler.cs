/*
 * Extends the name and project-info handler with reading and uploading the panel logo. The base
 * constructor runs first, so its registrations remain and the logo ones are added after. GET and
 * POST use the same LOGO path and are told apart only by the method part of the response key. The
 * upload response goes through the inherited accept/reject handler.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Common.Commands.WMT;
using DalroVio.Audio.Common.Operations.WMT;
using DalroVio.Audio.Common.WMT;
using DalroVio.Audio.Protocols.Http4221.Messages;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Messages;
using DalroVio.WebSDK.Responses;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace DalroVio.Audio.Protocols.Http4221;

/// <summary>
/// Http protocol handler managing logo operations for the wall mount panel API.
/// </summary>
public class WallMountProtocolHandler : ViewsHostProtocolHandler
{
    public override string Name => "WMT protocol handler";
    public override int Version => 1996;

    public WallMountProtocolHandler()
    {
        // register commands
        RegisterCommand(typeof(SetLogoCommand), HandleSetLogoCommand);
        RegisterCommand(typeof(GetLogoCommand), HandleGetLogoCommand);

        // register http operations
        RegisterHttpOperation(HttpRequests.GetLogo, HandleGetLogoOperation);
        RegisterHttpOperation(HttpRequests.PostLogo, HandleBasicSetOperation);
    }

    #region Command Handling
    protected IEnumerable<OutgoingMessage> HandleGetLogoCommand(ConversionContext context, Command command)
    {
        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Get, HttpRequests.LOGO);
    }

    /// <summary>
    /// As with the name handler, the status code is ignored and only the body decides the outcome.
    /// </summary>
    protected IEnumerable<Operation> HandleGetLogoOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        var result = JsonConvert.DeserializeObject<BaseResponse<WMTImage>>(incoming.JsonContent);
        if (result == null)
        {
            // Written with the full namespace because only the WMT operations namespace is
            // imported.
            yield return new global::DalroVio.Audio.Common.Operations.ReportReject($"Invalid json: {incoming.JsonContent}");
            yield break;
        }
        yield return new GetLogoOperation(result.Result);
    }

    protected IEnumerable<OutgoingMessage> HandleSetLogoCommand(ConversionContext context, Command command)
    {
        var content = (SetLogoCommand)command;
        var msg = new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Post, HttpRequests.LOGO);
        // The logo object is sent as a UTF-8 JSON body; the request URL carries no value slot.
        msg.Content = new StringContent(JsonConvert.SerializeObject(content.Logo), Encoding.UTF8, "application/json");
        yield return msg;
    }
    #endregion
}
