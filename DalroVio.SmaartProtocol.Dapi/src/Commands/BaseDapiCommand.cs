/*
 * Narrows the shared command base to DAPI_CMDS identifiers. The enum is converted to its integer
 * value, and any optional parameters are forwarded unchanged.
 */
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using System.Collections.Generic;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public abstract class BaseDapiCommand : BaseSmaartCommand
    {
        protected BaseDapiCommand(DAPI_CMDS commandId, Dictionary<string, object>? parameters = null) : base((int)commandId, parameters) { }
    }
}
