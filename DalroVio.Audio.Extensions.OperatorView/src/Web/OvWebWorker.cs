/*
 * Hosts the operator view web app on the given address and port. On start it keeps the SignalR hub
 * context that OwWebHubWrapper broadcasts through, and hooks session cleanup to access manager
 * events. After stopping it tells clients to block the app, drops every session and unhooks those
 * events.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;

using DalroVio.WebSDK.WebApi;

namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    public class OvWebWorker : WebWorker<Startup>
    {
        public IHubContext<OwWebHub> CurrentHubContext { get; private set; }

        public OvWebWorker(string baseAddress, string port)
            : base(baseAddress, port)
        {
        }

        protected override void OnStarting(IHost webHost)
        {
            base.OnStarting(webHost);

            CurrentHubContext = webHost?.Services.GetService(typeof(IHubContext<OwWebHub>)) as IHubContext<OwWebHub>;

            OAuth.OperatorViewSessionManager.GetIstance().AttachAccessManagerEvents();
        }

        protected override void OnStopped()
        {
            base.OnStopped();

            OwWebHubWrapper.BlockApp();

            OAuth.OperatorViewSessionManager.GetIstance().RemoveAllUsersSessions();
            OAuth.OperatorViewSessionManager.GetIstance().DetachAccessManagerEvents();
        }
    }
}
