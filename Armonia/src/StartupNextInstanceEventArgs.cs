using System;

namespace Armonia
{
    /// <summary>
    /// Arguments of <see cref="App.StartupNextInstance"/>: the command line of an instance of the program that
    /// was started while this one was already running, handed over to this one before the new one exits.
    /// </summary>
    public class StartupNextInstanceEventArgs : EventArgs
    {
        public StartupNextInstanceEventArgs(string[] args)
        {
            Args = args ?? new string[0];
        }

        /// <summary>
        /// The command-line arguments of the next instance, without the program's path.
        /// </summary>
        public string[] Args { get; private set; }
    }
}
