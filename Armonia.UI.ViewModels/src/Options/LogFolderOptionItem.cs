/*
 * Shows the host application's log directory as an option value and opens that folder through a
 * folder-opening service taken from the IoC container.
 */
using DalroVio.MVVM.Interfaces;
using IHostApplication = Armonia.Common.Services.IHostApplication;
using Caliburn.Micro;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// Shows the host log directory, which is read only at construction.
    /// </summary>
    public class LogFolderOptionItem : ValueOptionItem<string>
    {
        #region Constructors

        public LogFolderOptionItem()
        {
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            Value = hostApp.LogDirectory;
        }

        #endregion

        /// <summary>
        /// Opens the path held in Value, and looks up the folder service on each call instead of
        /// keeping it.
        /// </summary>
        public void OpenLogFolder()
        {
            IOpenFolderService openFolderService = IoC.Get<IOpenFolderService>();
            openFolderService.OpenFolder(Value);
        }
    }
}
