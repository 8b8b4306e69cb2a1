/*
 * Extracts a measurement name and its delay-tracking on/off state from a reply. The Meas and Track
 * keys are both required; if either is missing, the operation becomes invalid and nothing is
 * assigned.
 */
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    public class DelayTrackOperation : EchoOperation
    {
        /// <summary>
        /// Il nome della misura
        /// </summary>
        public string MeasurementName { get; private set; }
        /// <summary>
        /// Indica se abilitare l'allineamento in ampiezza
        /// </summary>
        public API_STATE State { get; private set; }

        public DelayTrackOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            if (!ParmetersDictionary.ContainsKey("Meas")
                || !ParmetersDictionary.ContainsKey("Track"))
            {
                IsValid = false;
                return;
            }

            MeasurementName = ParmetersDictionary["Meas"].ToString();
            // SapiParameterConverter maps Track to ParamType.Enum. An unboxing cast that does not
            // match the stored type throws rather than marking the operation invalid.
            State = (API_STATE)ParmetersDictionary["Track"];
        }
    }
}
