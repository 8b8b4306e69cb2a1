/*
 * Shows the host application's auto-saves directory, read once when the item is constructed, and
 * lets the user open that folder through the folder-opening service resolved from the IoC
 * container.
 */
using DalroVio.MVVM.Interfaces;
using IHostApplication = Armonia.Common.Services.IHostApplication;
using System;
using Caliburn.Micro;
using DalroVio.MVVM;

namespace Armonia.UI.ViewModels.Options
{
    public class AutoSavesFolderOptionItem : ValueOptionItem<String>
    {
        #region Constructors

        public AutoSavesFolderOptionItem()
        {
            IHostApplication hostApp = IoC.Get<IHostApplication>();
            base.Value = hostApp.AutoSavesDirectory;
        }

        #endregion

        #region Public Methods

        public void OpenAutoSavesFolder()
        {
            // Opens whatever path Value holds at the time of the call.
            IOpenFolderService openFolderService = IoC.Get<IOpenFolderService>();
            openFolderService.OpenFolder(Value);
        }

        #endregion
    }
}
