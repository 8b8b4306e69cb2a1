using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Meter readings of a metering event, by meter key; ActionResult is false when any reading
    /// failed.
    /// </summary>
    public class EventReadingsMetersChannelOperation : BaseOperation
    {
        public Dictionary<string, object> Values { get; }

        public bool ActionResult { get; set; }

        public EventReadingsMetersChannelOperation() : base()
        {
            Values = new Dictionary<string, object>();
        }
    }
}
