/*
 * Defines the echo request. It sends caller-supplied parameters under DapiCmdEcho and wraps each
 * reply in a generic EchoOperation that carries this command.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using System.Collections.Generic;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class EchoCommand : BaseDapiCommand
    {
        public EchoCommand(Dictionary<string, object> parameters) : base(DAPI_CMDS.DapiCmdEcho, parameters) { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
        {
            return new EchoOperation(message, isValid, this);
        }
    }
}
