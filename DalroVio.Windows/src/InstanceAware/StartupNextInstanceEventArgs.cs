using System;

namespace DalroVio.Windows.InstanceAware
{
    /// <summary>
    /// Carries the command-line arguments of a later launch to the first instance; a handler may
    /// clear BringToForeground to leave the main window where it is.
    /// </summary>
    public class StartupNextInstanceEventArgs : EventArgs
    {
        public string[] Args { get; }

        public bool BringToForeground { get; set; }

        public StartupNextInstanceEventArgs(string[] args, bool bringToForeground)
        {
            Args = args;
            BringToForeground = bringToForeground;
        }
    }
}
