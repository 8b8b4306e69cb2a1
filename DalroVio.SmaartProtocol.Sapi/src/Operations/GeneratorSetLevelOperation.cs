/*
 * Reads the generator gain from a reply's Gain parameter. GeneratorGetStatusOperation derives from
 * this class, so a status reply that lacks Gain is also invalid.
 */
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    public class GeneratorSetLevelOperation : EchoOperation
    {
        public float Gain { get; private set; }

        public GeneratorSetLevelOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            if (!ParmetersDictionary.ContainsKey("Gain"))
            {
                IsValid = false;
                return;
            }

            // The converter maps Gain to ParamType.Float, which matches this unboxing cast.
            Gain = (float)ParmetersDictionary["Gain"];
        }
    }
}
