/*
 * Parses a delay-tracking reply into the pair name and tracking state, but only when the base
 * accepted the message and found parameters.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class SetDelayTrackingOperation : EchoOperation
    {
        public API_STATE IsTracking { get; private set; }
        public string PairName { get; private set; } = string.Empty;

        public SetDelayTrackingOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null) return;
            // Both "Pair" and "Track" must be present; otherwise IsValid is cleared and the
            // properties keep their defaults.
            if (!ParmetersDictionary.TryGetValue("Pair", out string? pair)
                || !ParmetersDictionary.TryGetValue("Track", out int track)
                )
            {
                IsValid = false;
                return;
            }
            // A null pair is kept as an empty string.
            PairName = pair ?? string.Empty;
            IsTracking = (API_STATE)track;
        }
    }

}
