using System;
using System.Timers;


namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    /// <summary>
    /// Timeout utility
    /// </summary>
    public static class EasyTimer
    {
        /// <summary>
        /// Set an interval
        /// </summary>
        /// <param name="method">Function to execute</param>
        /// <param name="delayInMilliseconds">Delay for interval</param>
        /// <returns></returns>
        public static IDisposable SetInterval(Action method, int delayInMilliseconds)
        {
            // Repeats every delayInMilliseconds on a thread-pool thread until the returned handle
            // is disposed.
            var timer = new Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => { method(); };
            timer.Enabled = true;
            timer.Start();

            return timer;
        }

        /// <summary>
        /// Set a timeout
        /// </summary>
        /// <param name="method">Function to execute</param>
        /// <param name="delayInMilliseconds">Delay for timeout</param>
        /// <returns></returns>
        public static IDisposable SetTimeout(Action method, int delayInMilliseconds)
        {
            // Fires once because AutoReset is false; disposing the returned handle before the
            // delay cancels it.
            var timer = new Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => { method(); };
            timer.AutoReset = false;
            // Setting Enabled already starts the timer, so the Start call that follows has no
            // further effect.
            timer.Enabled = true;
            timer.Start();

            return timer;
        }
    }
}
