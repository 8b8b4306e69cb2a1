using System;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes an object (the shell) that runs a long operation while the application shows itself busy.
    /// </summary>
    public interface IApplicationBusyManager
    {
        /// <summary>
        /// Runs the specified operation asynchronously, keeping the application busy until it ends.
        /// </summary>
        /// <param name="operation">The operation.</param>
        void DoAsyncBusyOperation(Action operation);
    }
}
