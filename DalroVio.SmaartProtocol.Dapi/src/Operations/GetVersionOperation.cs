/*
 * Reads the "Version" string from a reply into a System.Version. The reply is marked invalid when
 * the key is missing, null or unparsable.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using System;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class GetVersionOperation : EchoOperation
    {
        public Version GettedVersion { get; private set; }

        public GetVersionOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null) return;
            if (!ParmetersDictionary.TryGetValue("Version", out string? ver)
                || ver == null)
            {
                IsValid = false;
                return;
            }
            // Quote characters are removed, and a one-character value gains ".0" because
            // Version.TryParse needs at least major and minor parts. For example, a quoted 2
            // becomes 2 and then 2.0.
            ver = ver.Replace("\"", "");
            if (ver.Length == 1)
            {
                ver = $"{ver}.0";
            }
            if (Version.TryParse(ver, out Version? gettedVersion))
            {
                GettedVersion = gettedVersion;
            }
            else
            {
                IsValid = false;
            }
        }
    }
}
