/*
 * Opens a folder through Process.Start, getting the log service from the IoC container beforehand
 * so a failed launch is logged as an error instead of thrown.
 */
namespace Armonia.Framework
{
    using System;
    using System.ComponentModel.Composition;
    using Caliburn.Micro;
    using DalroVio.MVVM;
    using DalroVio.MVVM.Interfaces;

    /// <summary>
    /// An implementation of <see cref="IOpenFolderService"/> which dispatch the request to the OS.
    /// </summary>
    [Export(typeof(IOpenFolderService))]
    public class OpenFolderService : IOpenFolderService
    {
        void IOpenFolderService.OpenFolder(string path)
        {
            var logService = IoC.Get<ILogService>();
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                // The failure is swallowed here, so the caller gets no signal; the log entry holds
                // the path and the full exception text.
                logService.Write(DalroVio.Diagnostics.Logging.LogMessageType.Error, "Could not open folder '" + path + "'" + Environment.NewLine + ex);
            }
        }
    }
}
