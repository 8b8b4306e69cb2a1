using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Sapi.Enums;
using DalroVio.SmaartProtocol.Sapi.Operations;

namespace DalroVio.SmaartProtocol.Sapi.Commands;

/// <summary>
/// Command that stops a named measurement of the given group type.
/// </summary>
public class MeasurementStopCommand : BaseSapiCommand
{
    public MeasurementStopCommand(SAPI_GROUP_TYPE groupType, string measurementName) : base(
        SAPI_CMDS.SapiCmdMeasStop, new Dictionary<string, object>
        {
            { "Type", groupType },
            { "Meas", measurementName },
        })
    {
    }

    /// <summary>
    /// The reply names the measurement and its type.
    /// </summary>
    public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
    {
        return new MeasurementOperation(message, isValid, this);
    }
}
