/*
 * Reads the averaging setting from a reply's Avg parameter and marks the operation invalid when
 * that key is absent.
 */
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    public class AvgSetOperation : MeasurementOperation
    {
        public API_AVGERAGE Average { get; private set; }

        public AvgSetOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            if (!ParmetersDictionary.TryGetValue("Avg", out object valueObject))
            {
                IsValid = false;
                return;
            }

            // The unboxing cast needs the stored object to be this enum or its underlying integral
            // type; any other type throws.
            Average = (API_AVGERAGE)valueObject;
        }
    }
}
