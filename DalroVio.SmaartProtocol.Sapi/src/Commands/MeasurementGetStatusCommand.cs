using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Sapi.Enums;
using DalroVio.SmaartProtocol.Sapi.Operations;

namespace DalroVio.SmaartProtocol.Sapi.Commands;

/// <summary>
/// Command that asks for the settings and state of a named measurement of a group.
/// </summary>
public class MeasurementGetStatusCommand : BaseSapiCommand
{
    public MeasurementGetStatusCommand(SAPI_GROUP_TYPE groupType, string groupName, string measurementName) : base(
        SAPI_CMDS.SapiCmdMeasGetStatus, new Dictionary<string, object>
        {
            { "Type", groupType },
            { "Group", groupName },
            { "Meas", measurementName },
        })
    {
    }

    public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
    {
        return new Operations.MesurementGetStatusOperation(message, isValid, this);
    }
}
