/*
 * Extracts a measurement name and its delay from a reply. Both Meas and Delay must be present,
 * otherwise the operation is flagged invalid and both properties keep their defaults, null and 0.
 */
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    public class DelayOperation : EchoOperation
    {
        /// <summary>
        /// Il nome della misura
        /// </summary>
        public string MeasurementName { get; private set; }
        /// <summary>
        /// La misura del delay
        /// </summary>
        public float Delay { get; private set; }

        public DelayOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            if (!ParmetersDictionary.ContainsKey("Meas")
                || !ParmetersDictionary.ContainsKey("Delay"))
            {
                IsValid = false;
                return;
            }

            MeasurementName = ParmetersDictionary["Meas"].ToString();
            // This is an unboxing cast, so the stored value must be a boxed float; any other type
            // throws InvalidCastException instead of setting IsValid to false.
            Delay = (float)ParmetersDictionary["Delay"];
        }
    }
}
