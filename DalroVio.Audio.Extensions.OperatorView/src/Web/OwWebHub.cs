/*
 * SignalR hub: on each client connection it blocks the web app through OwWebHubWrapper when the
 * project is in multimedia mode or the web worker is not running, then continues the base
 * connection handling.
 */
using System.Threading.Tasks;
using Caliburn.Micro;
using Microsoft.AspNetCore.SignalR;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Enums;

namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    /// <summary>
    /// Server hub class
    /// </summary>
    public class OwWebHub : Hub
    {
        public override Task OnConnectedAsync()
        {
            if (Caliburn.Micro.IoC.Get<IProvideProjectMode>().ProjectMode ==ProjectMode.MultimediaMode || !OperatorViewPlugin.WebWorker.Running)
            {
                OwWebHubWrapper.BlockApp();
            }
            return base.OnConnectedAsync();
        }
    }
}
