/*
 * Exported as IStatusBar; at construction it fills one item group with the download status item
 * resolved from IoC.
 */
using Caliburn.Micro;
using System;
using System.ComponentModel.Composition;
using DalroVio.MVVM;
using DalroVio.UI.StatusBar;
using DalroVio.UI.ViewModels.StatusBar;
using ArmoniaProManager.Shell.StatusBar.DownloadStatus;
using DalroVio.Network;

namespace ArmoniaProManager.Shell.StatusBar
{
    [Export(typeof(IStatusBar))]
    public class ViewModel : DalroVio.UI.ViewModels.StatusBar.StatusBar
    {
        public ViewModel() : base(new System.Guid("9DE52908-8618-4194-A811-6B3FD1CC51A9"))
        {
            var group = new StatusBarItemGroup();

            // Resolved by concrete type, matching the type that item is exported under.
            group.Items.Add(IoC.Get<ArmoniaProManager.Shell.StatusBar.DownloadStatus.ViewModel>());
            Groups.Add(group);
            
        }

    }
}
