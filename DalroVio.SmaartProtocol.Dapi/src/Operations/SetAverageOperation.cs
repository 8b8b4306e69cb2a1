/*
 * Parses the reply to an averaging change into the pair name, measurement type and averaging
 * value, but only after the base has accepted the message and found parameters.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class SetAverageOperation : EchoOperation
    {
        public DAPI_MEAS_TYPE MeasuremenType { get; private set; }
        public string PairName { get; private set; } = string.Empty;
        public API_AVGERAGE Average { get; private set; }

        public SetAverageOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null) return;
            // All three keys are required, including "Pair", which the single-pair
            // SetAverageCommand constructor does not send. A missing key clears IsValid and leaves
            // the defaults.
            if (!ParmetersDictionary.TryGetValue("Pair", out string? pair)
                || !ParmetersDictionary.TryGetValue("Type", out int type)
                || !ParmetersDictionary.TryGetValue("Avg", out int avg)
                )
            {
                IsValid = false;
                return;
            }
            PairName = pair ?? string.Empty;
            // The integer codes are cast to their enums unchecked, and a null pair becomes empty.
            MeasuremenType = (DAPI_MEAS_TYPE)type;
            Average = (API_AVGERAGE)avg;
        }
    }

}
