/*
 * Offers the standalone view host in the design states and lets the user open its installer link.
 * The link is built by putting the running program's global version into the template's
 * placeholder, and LinkOpener is asked to open it.
 */
using Armonia;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Caliburn.Micro;
using DalroVio;
using DalroVio.MVVM;
using DalroVio.Utilities;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class ViewHostStandalone : Name
    {

        public ViewHostStandalone(BaseWorkspaceState parent)
            : base(parent)
        {
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            return state is DesignAdd || state is DesignZones || state is DesignControls;
        }

        /// <summary>
        /// The braced placeholder is replaced with the current version in DownloadInstaller.
        /// </summary>
        private const string DOWNLOAD_LINK = "https://downloads.example/api/viewshost.php?armoniaversion={armoniaversion}";

        public void DownloadInstaller()
        {
            LinkOpener.TryOpenLink(DOWNLOAD_LINK.Replace("{armoniaversion}", DalroVio.Versioning.VersionHandler.GlobalVersion.ToString()));
        }
    }
}
