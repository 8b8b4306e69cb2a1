using System.Collections.Generic;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Commands
{
    /// <summary>
    /// Sends parameters that Smaart echoes back unchanged; used to test the connection.
    /// </summary>
    public class EchoCommand : BaseSapiCommand
    {
        public EchoCommand(Dictionary<string, object> parameters)
            : base(SAPI_CMDS.SapiCmdEcho, parameters)
        {
        }

        public override BaseSapiOperation GenerateResponseOperation(byte[] message)
        {
            return new EchoOperation(message, this);
        }
    }
}
