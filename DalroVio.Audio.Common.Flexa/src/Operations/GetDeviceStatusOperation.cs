/*
 * Maps process names to status flags in a dictionary that starts empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Stopped is zero, so it means no flag is set; the others are single bits, so Started with
    /// Ready gives 5.
    /// </summary>
    [Flags]
    public enum ProcessStatus
    {
        [Description("Stopped")]
        Stopped = 0,

        [Description("Started")]
        Started = 1,

        [Description("Active")]
        Active = 2,

        [Description("Ready")]
        Ready = 4
    }

    public class GetDeviceStatusOperation : BaseOperation
    {
        public Dictionary<string, ProcessStatus> Processes { get; private set; }

        public GetDeviceStatusOperation()
            : base()
        {
            Processes = new Dictionary<string, ProcessStatus>();
        }
    }
}
