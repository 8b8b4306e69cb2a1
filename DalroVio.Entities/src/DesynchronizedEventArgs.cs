using System;
using System.Collections.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Raised after link-up when local and device values differ. A handler sets Realign to true to
    /// push the local values to the device; leaving it null keeps the decision open until
    /// ForceSynchronization is called. Handled tells later handlers that the event was dealt with.
    /// </summary>
    public class DesynchronizedEventArgs : EventArgs
    {
        public IEnumerable<DesynchronizationEntry> Entries { get; }

        public bool Handled { get; set; }

        public bool? Realign { get; set; }

        public DesynchronizedEventArgs(IEnumerable<DesynchronizationEntry> entries)
        {
            Entries = entries ?? throw new ArgumentNullException(nameof(entries));
        }
    }
}
