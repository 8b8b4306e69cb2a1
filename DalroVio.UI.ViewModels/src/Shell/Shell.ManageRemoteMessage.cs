/*
 * Routes one remote request at a time to the browser root that handles it. A request is rejected
 * while another is in progress, when no root lists its ID, or when validation fails. Otherwise the
 * root processes it and is selected and jumped to. Its completion then sends the response through
 * the manager and clears the in-progress state.
 */
using DalroVio.ArmoniaProMan.Common.Interfaces;
using DalroVio.ArmoniaProMan.Common.Remote;
using System.Linq;

namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        private ISupportRemoteControl m_currentRootRemotlyControlled;
        private IRemoteControllerManager m_manager;

        bool isNotBrowserOrOptionsPane(DalroVio.UI.WizardShell.IWizardShellPane pane) => pane != Browser && pane != OptionsPane;

        public bool ManageRemoteMessage(IRemoteControllerManager manager, BaseRequest request, string json)
        {
            if (m_currentRootRemotlyControlled != null)
            {
                return false;
            }

            // If several roots list the same ID, the first one in Browser.Roots wins.
            var root = Browser.Roots.OfType<ISupportRemoteControl>().FirstOrDefault(r => r.RequestsManaged.Contains(request.ID));
            if (root == null || !root.ValidateRequest(request.ID, json, out var remoteRequest))
            {
                return false;
            }

            // The fields are set and the completion handler is subscribed before processing
            // starts, so a synchronous completion still finds them and clears them.
            m_currentRootRemotlyControlled = root;
            m_manager = manager;
            root.ProcessRemoteMessageCompleted += root_ProcessRemoteMessageCompleted;
            root.ProcessRemoteMessage(remoteRequest);
            // The cast throws InvalidCastException if the handling root is not a RootShellPane.
            Browser.SelectedRoot = (RootShellPane)root;

            JumpToItem(Browser.SelectedRoot);
            return true;
        }

        void root_ProcessRemoteMessageCompleted(object sender, Events.EventArgsWrapper<BaseResponse> e)
        {
            // Unsubscribes through the stored root rather than through sender, so that field must
            // still be set when this handler runs.
            m_currentRootRemotlyControlled.ProcessRemoteMessageCompleted -= root_ProcessRemoteMessageCompleted;
            m_manager.Send(e.Value);
            m_currentRootRemotlyControlled = null;
            m_manager = null;
        }
    }
}
