using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Sapi.Enums;
using DalroVio.SmaartProtocol.Sapi.Operations;

namespace DalroVio.SmaartProtocol.Sapi.Commands;

/// <summary>
/// Command that starts a named measurement of the given group type.
/// </summary>
public class MeasurementStartCommand : BaseSapiCommand
{
    public MeasurementStartCommand(SAPI_GROUP_TYPE groupType, string measurementName) : base(
        SAPI_CMDS.SapiCmdMeasStart, new Dictionary<string, object>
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
