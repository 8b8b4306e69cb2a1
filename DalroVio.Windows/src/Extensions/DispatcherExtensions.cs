using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Deferred work on a <see cref="Dispatcher"/>.
    /// </summary>
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Queues <paramref name="method"/> (taking no arguments) on <paramref name="dispatcher"/>
        /// once <paramref name="delay"/> has passed; returns at once, without waiting.
        /// </summary>
        public static void BeginDelayedInvoke(this Dispatcher dispatcher, Delegate method, TimeSpan delay)
        {
            Task.Delay(delay).ContinueWith(_ => dispatcher.BeginInvoke(method), TaskScheduler.Default);
        }
    }
}
