/*
 * Collects alarm settings as a list of records, each pairing an alarm code with warning and alarm
 * thresholds, an index, a min and max range, a scale and an Um value.
 */
using DalroVio.Audio.Common.Flexa.Enums;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class ConfigOperation : BaseOperation
    {
        public class AlarmConfiguration
        {
            public AlarmCodeEnum AlarmCode { get; set; }
            public double WarningThreshold { get; set; }
            public double AlarmThreshold { get; set; }
            public int Index { get; set; }
            public double Min { get; set; }
            public double Max { get; set; }
            public double Scale { get; set; }
            public double Um { get; set; }
        }

        public List<AlarmConfiguration> Alarms { get; private set; }

        public ConfigOperation()
            : base()
        {
            // Starts empty rather than null, so callers can add entries straight away.
            Alarms = new List<AlarmConfiguration>();
        }
    }
}
