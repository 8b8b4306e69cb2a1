/*
 * Parses the reply shared by measurement start and stop requests. After the base's checks it
 * requires "Pair" and "ID", marking the reply invalid if either is missing.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class MeasurementStartStopOperation : EchoOperation
    {
        public API_STATE MeasurementId { get; private set; }
        public string PairName { get; private set; } = string.Empty;

        public MeasurementStartStopOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            // Nothing is read when the base found the message invalid or without parameters.
            if (!IsValid || ParmetersDictionary == null) return;
            if (!ParmetersDictionary.TryGetValue("Pair", out string? pair)
                || !ParmetersDictionary.TryGetValue("ID", out int id)
                )
            {
                IsValid = false;
                return;
            }
            // A null pair name is stored as an empty string, so PairName is never null.
            PairName = pair ?? string.Empty;
            MeasurementId = (API_STATE)id;
        }
    }
}
