/*
 * Exports the download status item to MEF under its own concrete type and passes a fixed GUID to
 * its base.
 */
using System.ComponentModel.Composition;
using DalroVio.MVVM;
using DalroVio.UI.StatusBar;
using DalroVio.UI.ViewModels.StatusBar;

namespace ArmoniaProManager.Shell.StatusBar.DownloadStatus
{
    [Export(typeof(ViewModel))]
    public class ViewModel : DownloadStatusBarItem
    {
        public ViewModel() : base(new System.Guid("CECA06AF-87AB-40DD-94E2-FC467C778FCC"))
        {
        }


    }
}
