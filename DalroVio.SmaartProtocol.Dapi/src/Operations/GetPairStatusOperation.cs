/*
 * Turns a pair-status reply into the list of measurements currently running. After the base's
 * validity and parameter checks, a "Running" list of strings is required and each entry is parsed
 * into a DAPI_MEAS_ID.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    public class GetPairStatusOperation : EchoOperation
    {
        public IReadOnlyList<DAPI_MEAS_ID> Running { get; private set; }

        public GetPairStatusOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            if (!IsValid || ParmetersDictionary == null) return;
            // A missing key and a null list both mark the reply invalid.
            if (!ParmetersDictionary.TryGetValue("Running", out List<string>? running)
                || running == null)
            {
                IsValid = false;
                return;
            }
            // Each name must exactly match a DAPI_MEAS_ID member; an unknown name marks
            // the reply invalid.
            var parsed = new List<DAPI_MEAS_ID>();
            foreach (var x in running)
            {
                if (!Enum.TryParse(x, out DAPI_MEAS_ID id))
                {
                    IsValid = false;
                    return;
                }
                parsed.Add(id);
            }
            // The property is assigned only after the whole list has parsed, so a partial list is
            // never exposed. An empty list yields an empty Running.
            Running = parsed;
        }


    }
}
