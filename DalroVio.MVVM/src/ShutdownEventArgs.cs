using System;

namespace DalroVio.MVVM
{
    /// <summary>
    /// Raised by IHostApplication.Exit with the exit code and whether the exit was forceful.
    /// </summary>
    public class ShutdownEventArgs : EventArgs
    {
        public int ExitCode { get; }

        public bool IsForceful { get; }

        public ShutdownEventArgs(int exitCode, bool isForceful)
        {
            ExitCode = exitCode;
            IsForceful = isForceful;
        }
    }
}
