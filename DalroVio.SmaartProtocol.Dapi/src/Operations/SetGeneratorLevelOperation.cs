/*
 * Reads the generator level from the reply's "Gain" key as a float, clearing IsValid when the key
 * cannot be read.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class SetGeneratorLevelOperation : EchoOperation
    {
        public float Level { get; private set; }


        public SetGeneratorLevelOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null) return;
            if (!ParmetersDictionary.TryGetValue("Gain", out float level)
                )
            {
                IsValid = false;
                return;
            }
            // Level stays 0 whenever the reply is invalid, lacks parameters or has no readable
            // "Gain".
            Level = level;
        }
    }
}
