/*
 * Turns delay tracking on or off by sending an API_STATE under "Track". SetDelayTrackingOperation
 * reads "Pair" and "Track" back and marks the reply invalid if either is absent.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class SetDelayTrackingCommand : BaseDapiCommand
    {
        public SetDelayTrackingCommand(API_STATE state) : base(DAPI_CMDS.DapiCmdDelayTrack, new() { { "Track", state } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
        {
            return new SetDelayTrackingOperation(message, isValid, this);
        }
    }
}
