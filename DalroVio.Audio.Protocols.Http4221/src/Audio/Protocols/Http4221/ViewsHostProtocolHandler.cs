/*
 * Handles the name and project-info endpoints of a device reached over HTTP. Incoming commands are
 * turned into outgoing HTTP requests addressed to the remote entity's port. Each HTTP response is
 * then turned into operations by a handler registered under the key of the method and template
 * that produced the request. Every handler is an iterator, so none of its body, including the
 * command casts, runs until the caller enumerates the result.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.WMT;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.EasyProtocol;
using DalroVio.Audio.Protocols.Http4221.Messages;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso;
using DalroVio.Entities;
using DalroVio.Exceptions;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Messages;
using DalroVio.Utils;
using DalroVio.WebSDK.Responses;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace DalroVio.Audio.Protocols.Http4221;

/// <summary>
/// Http protocol handler managing operations for ViewsHost API.
/// </summary>
public class ViewsHostProtocolHandler : HttpProtocolHandler
{
    public override string Name => "ViewsHost protocol handler";
    public override int Version => 1;

    /// <summary>
    /// The PUT name, PUT project-info and DELETE project-info responses all share one accept/reject
    /// handler, because they return no data.
    /// </summary>
    public ViewsHostProtocolHandler()
    {
        // register commands
        RegisterCommand(typeof(GetName), HandleGetNameCommand);
        RegisterCommand(typeof(SetName), HandleSetNameCommand);
        RegisterCommand(typeof(SetProjectInfoCommand), HandleSetProjectInfoCommand);

        // register http operations
        RegisterHttpOperation(HttpRequests.GetName, HandleGetNameOperation);
        RegisterHttpOperation(HttpRequests.PutName, HandleBasicSetOperation);
        RegisterHttpOperation(HttpRequests.PutProjectInfo, HandleBasicSetOperation);
        RegisterHttpOperation(HttpRequests.DeleteProjectInfo, HandleBasicSetOperation);
    }

    #region Operations handling
    /// <summary>
    /// Only 200 counts as success, so any other code, 204 included, goes to the reject branch. A
    /// JSON body of "null" deserializes to null and produces a reject with a null message.
    /// </summary>
    protected IEnumerable<Operation> HandleBasicSetOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        if (incoming.StatusCode == System.Net.HttpStatusCode.OK)
        {
            yield return new ReportAccept();
        }
        else
        {
            var error = JsonConvert.DeserializeObject<BaseResponse>(incoming.JsonContent);
            yield return new ReportReject(error?.Message);
        }
    }
    #endregion

    #region Command Handling

    #region Source name management

    protected IEnumerable<OutgoingMessage> HandleGetNameCommand(ConversionContext context, Command command)
    {
        // The plain NAME path matches the GET name key, so the response reaches
        // HandleGetNameOperation.
        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Get, HttpRequests.NAME);
    }
    /// <summary>
    /// The status code is not checked here; the result comes only from whether the body
    /// deserializes.
    /// </summary>
    protected IEnumerable<Operation> HandleGetNameOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        var response = JsonConvert.DeserializeObject<BaseResponse<string>>(incoming.JsonContent);
        if (response == null)
        {
            yield return new ReportReject($"Invalid json: {incoming.JsonContent}");
            yield break;
        }

        yield return new UpdateName(response.Result, false);
    }


    protected IEnumerable<OutgoingMessage> HandleSetNameCommand(ConversionContext context, Command command)
    {
        var name = (SetName)command;
        // The escaped braces produce a literal "{0}", so the template is "/settings/name/{0}".
        // That is the same text as SET_NAME, which keeps the response on the PutName key. The name
        // is passed separately from the template.
        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Put, $"{HttpRequests.NAME}/{{0}}", name.Name);
    }

    #endregion

    #region projectinfo command handling

    protected IEnumerable<OutgoingMessage> HandleSetProjectInfoCommand(ConversionContext context, Command command)
    {
        var cmd = (SetProjectInfoCommand)command;

        // Null, empty or whitespace text such as "  " clears the value with a DELETE instead of
        // sending a PUT.
        if (string.IsNullOrWhiteSpace(cmd.ProjectInfo))
        {
            yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Delete, HttpRequests.PROJECT_INFO);
        }
        else
        {
            // The template again ends in a literal "{0}", matching SET_PROJECT_INFO and its
            // registered PUT key.
            yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Put, $"{HttpRequests.PROJECT_INFO}/{{0}}", cmd.ProjectInfo);
        }
    }

    #endregion

    #endregion
}
