/*
 * Carries the command-line arguments to Startup handlers, plus an exit code that Exit handlers may
 * change before Run returns it.
 */
using System;

namespace DalroVio
{
    public class ConsoleApplicationStartupEventArgs : EventArgs
    {
        public             string[] Args { get; private set; }

        internal ConsoleApplicationStartupEventArgs(string[] args)
        {
            Args = args;
        }
    }

    public class ConsoleApplicationExitEventArgs : EventArgs
    {
        public int ExitCode { get; set; }

        internal ConsoleApplicationExitEventArgs(int exitCode)
        {
            ExitCode = exitCode;
        }
    }

}
