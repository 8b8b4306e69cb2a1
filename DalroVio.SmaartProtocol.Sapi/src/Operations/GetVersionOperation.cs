using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;
using System;

namespace DalroVio.SmaartProtocol.Sapi.Operations
{
    /// <summary>
    /// Turns the server version string into a Version, so versions compare by number and not as
    /// text.
    /// </summary>
    public class GetVersionOperation : EchoOperation
    {
        /// <summary>
        /// Rappresenta la versione del server, ovvero di Smaart Live, in numeri idonei e facilmente leggibili, rispetto alla più comune rappresentazione di tipo stringa; Esempio: X.Y.Z
        /// </summary>
        public Version GettedVersion { get; private set; }

        public GetVersionOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
            : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null)
            {
                return;
            }

            if (!ParmetersDictionary.ContainsKey("Version"))
            {
                IsValid = false;
                return;
            }

            // A value that is not a string counts as a missing version.
            string versionString = ParmetersDictionary["Version"] as string;

            if (versionString == null)
            {
                IsValid = false;
                return;
            }

            // Quotes around the value are removed before parsing.
            versionString = versionString.Replace("\"", "");

            // Version.TryParse needs at least two parts, so a single character such as "7" becomes
            // "7.0". A longer single number, such as "10", is not padded and fails to parse.
            if (versionString.Length == 1)
            {
                versionString = versionString + ".0"; //per gestire il caso in cui la versione ritornata da Smaart sia unicamente "7", per cui occorre formattare la stringa con "7.0"
            }

            if (Version.TryParse(versionString, out Version version))
            {
                GettedVersion = version;
            }
            else
            {
                // A string that cannot be parsed leaves GettedVersion null and marks the reply
                // invalid.
                IsValid = false; //la stringa ritornata da Smaart non é parsabile allora non é un valore di versione valido
            }
        }
    }
}
