using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// A command that is invoked again every Interval while its predicate allows it.
    /// </summary>
    public class PeriodicInvokeCommandData : InvokeCommandData
    {
        public TimeSpan Interval { get; }

        public PeriodicInvokeCommandData(Command command, Func<Command, ICommandProducer, bool> predicate, TimeSpan interval)
            : base(command, predicate)
        {
            if (interval <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(interval), "The interval must be positive");
            Interval = interval;
        }
    }
}
