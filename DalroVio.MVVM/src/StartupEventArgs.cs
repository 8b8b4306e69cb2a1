using System;

namespace DalroVio.MVVM
{
    /// <summary>
    /// Raised by IHostApplication.Startup with the command-line arguments of the start.
    /// </summary>
    public class StartupEventArgs : EventArgs
    {
        public string[] Args { get; }

        public StartupEventArgs(string[] args)
        {
            Args = args;
        }
    }
}
