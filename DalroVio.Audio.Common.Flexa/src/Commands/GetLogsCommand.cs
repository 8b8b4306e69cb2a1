/*
 * Carries the parameters of a log query as one command object: a time window, an index, lower and
 * upper value bounds, and lists of log and value identifiers, all set by the constructor and still
 * writable afterwards.
 */
using DalroVio.Audio.Common.Flexa.Enums;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    public class GetLogsCommand : BaseCommand
    {
        public GetLogsCommand(DateTime queryStartingTime,
                              DateTime queryEndingTime,
                              int index,
                              float valueLowerBound,
                              float valueUpperBound,
                              List<LogIdEnum> logId,
                              List<LogValueIdEnum> logValueId)
        {
            QueryStartingTime = queryStartingTime;
            QueryEndingTime = queryEndingTime;
            Index = index;
            ValueLowerBound = valueLowerBound;
            ValueUpperBound = valueUpperBound;
            // The lists are stored by reference, so later changes the caller makes to them show
            // through this command.
            LogId = logId;
            LogValueId = logValueId;
        }

        public DateTime QueryStartingTime { get; set; }
        public DateTime QueryEndingTime { get; set; }
        public int Index { get; set; }
        public float ValueLowerBound { get; set; }
        public float ValueUpperBound { get; set; }
        public List<LogIdEnum> LogId { get; set; }
        public List<LogValueIdEnum> LogValueId { get; set; }
    }
}
