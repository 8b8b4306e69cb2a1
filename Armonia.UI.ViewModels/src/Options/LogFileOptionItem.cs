/*
 * Shows the path of the general log file, built once at construction, and opens that file through
 * the file-opening service.
 */
using DalroVio.MVVM.Interfaces;
using IHostApplication = Armonia.Common.Services.IHostApplication;
using System.IO;
using Caliburn.Micro;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Options
{
    public class LogFileOptionItem : ValueOptionItem<string>
    {
        #region Constructors

        public LogFileOptionItem()
        {
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            // For example, a log directory of C:\Logs gives C:\Logs\general.log.
            Value = Path.Combine(hostApp.LogDirectory, "general.log");
        }

        #endregion

        #region Public Methods

        public void OpenLogFile()
        {
            IOpenFileService openFileService = IoC.Get<IOpenFileService>();
            openFileService.OpenFile(Value);
        }

        #endregion
    }
}
