/*
 * Broadcasts server-side changes to every connected operator view web client over SignalR. Each
 * method reads the hub context from OperatorViewPlugin's web worker. It does nothing when the
 * worker or the context is null, for example before the host has started. Otherwise it sends one
 * named message with its arguments to all clients, and clients must register handlers under these
 * exact names.
 */
using System;

using Microsoft.AspNetCore.SignalR;

namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    public class OwWebHubWrapper
    {
        public static void BlockApp()
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            // The returned task is not awaited, so the method returns once the send is started and
            // a send failure does not reach the caller.
            context.Clients.All.SendAsync("blockApp");
        }

        public static void Message(string msg)
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            // The text reaches clients as the only argument of "message".
            context.Clients.All.SendAsync("message", msg);
        }

        public static void RefreshAll()
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            // The session manager sends this after removing a session by token and after access
            // manager events.
            context.Clients.All.SendAsync("refreshAll");
        }

        public static void UnBlockApp()
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            context.Clients.All.SendAsync("unBlockApp");
        }

        public static void UpdateElement(Guid elementGuid, object newState)
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            // Clients receive two arguments in this order: the element id, then the state object
            // as serialized by the hub protocol.
            context.Clients.All.SendAsync("UpdateElement", elementGuid, newState);
        }

        public static void UpdateElementEnable(Guid elementGuid, int newState)
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            context.Clients.All.SendAsync("UpdateElementEnable", elementGuid, newState);
        }

        public static void UpdateEqualizerElement(Guid magnifierGuid, string type, object newState)
        {
            var webWorker = OperatorViewPlugin.WebWorker;

            if (webWorker == null)
            {
                return;
            }

            var context = webWorker.CurrentHubContext;

            if (context == null)
            {
                return;
            }

            // Clients receive three arguments in this order: the magnifier id, the type string,
            // then the state.
            context.Clients.All.SendAsync("UpdateEqualizerElement", magnifierGuid, type, newState);
        }
    }
}
