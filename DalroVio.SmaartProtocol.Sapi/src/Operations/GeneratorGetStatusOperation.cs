using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    /// <summary>
    /// Extends the level operation, so Gain is read and checked first; if it is missing, the base
    /// marks the reply invalid and the checks here are skipped.
    /// </summary>
    public class GeneratorGetStatusOperation : GeneratorSetLevelOperation
    {
        /// <summary>
        /// Stato del generatore (ON/OFF)
        /// </summary>
        public API_STATE State { get; private set; }
        /// <summary>
        /// Nome del device generatore interno
        /// </summary>
        public string DeviceName { get; private set; }
        /// <summary>
        /// Nome del canale Output 1 del generatore
        /// </summary>
        public string FirstChannelName { get; private set; }
        /// <summary>
        /// Nome del canale Output 2 del generatore
        /// </summary>
        public string SecondChannelName { get; private set; }
        /// <summary>
        /// Nome del tipo di noise generato
        /// </summary>
        public string NoiseName { get; private set; }

        public GeneratorGetStatusOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            // All five keys must be present; one missing key makes the whole status invalid, even
            // if the others were sent.
            if (!ParmetersDictionary.ContainsKey("State")
                || !ParmetersDictionary.ContainsKey("DevOut")
                || !ParmetersDictionary.ContainsKey("ChOut1")
                || !ParmetersDictionary.ContainsKey("ChOut2")
                || !ParmetersDictionary.ContainsKey("Noise"))
            {
                IsValid = false;
                return;
            }

            State = (API_STATE)ParmetersDictionary["State"];
            // ToString never gives a null name here, but these values throw if the stored value is
            // null.
            DeviceName = ParmetersDictionary["DevOut"].ToString();
            FirstChannelName = ParmetersDictionary["ChOut1"].ToString();
            SecondChannelName = ParmetersDictionary["ChOut2"].ToString();
            NoiseName = ParmetersDictionary["Noise"].ToString();
        }
    }
}
