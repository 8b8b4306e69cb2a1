using System.Diagnostics;
using System.Threading;

namespace DalroVio.Extensions
{
    public static class ProcessExtension
    {
        /// <summary>
        /// Try to close or kill the process.<br />
        /// This is the same of use CloseMainWindow + Kill.
        /// </summary>
        /// <param name="process"></param>
        /// <param name="killTimeout">Timeout to close the process.</param>
        /// <returns>True if the process has closed by CloseMainWindow or Kill.</returns>
        public static bool CloseOrThenKill(this Process process, int killTimeout)
        {
            // CloseMainWindow returns false when there is no main window, so such processes are
            // killed at once, without waiting.
            if (process.CloseMainWindow() && process.WaitForHasExited(killTimeout))
            {
                return true;
            }

            // Kill returns without waiting; the process may still be running when this method
            // returns false.
            process.Kill();
            return false;
        }

        /// <summary>
        /// Get the memory used by the process.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <returns>Used memory in mega bytes.</returns>
        public static double GetUsedMemory(this Process process)
        {
            process.Refresh();
            // The byte count is divided by 1024 twice, so 1,048,576 bytes gives 1.0.
            return process.PrivateMemorySize64 / 1024d / 1024d;
        }

        /// <summary>
        ///  Wait for process hasExited.
        /// </summary>
        /// <param name="process">The process</param>
        public static void WaitForHasExited(this Process process)
        {
            process.WaitForExit();
            // Polls every 100 ms until HasExited reports true after WaitForExit returns.
            while (!process.HasExited)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        ///  Wait for process hasExited.
        /// </summary>
        /// <param name="process">The process</param>
        /// <param name="timeout">Timeout to close the process.</param>
        public static bool WaitForHasExited(this Process process, int timeout)
        {
            var currentTime = DateTime.Now;
            var finished = process.WaitForExit(timeout);
            // Milliseconds is only the 0–999 part of the elapsed time, not the total.
            var usedMilliseconds = (DateTime.Now - currentTime).Milliseconds;
            if (!finished)
            {
                return false;
            }

            // sometimes has exited return true but the process is still closing
            while (!process.HasExited && usedMilliseconds > 0)
            {
                Thread.Sleep(100);
                usedMilliseconds -= 100;
            }

            return process.HasExited;
        }
    }
}
