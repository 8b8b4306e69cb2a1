/*
 * SignalR hub context contract adding client calls to refresh everything and to block or unblock
 * the app.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Web
{
    public interface IClientFunction : Microsoft.AspNet.SignalR.IHubContext
    {
        void RefreshAll();

        void BlockApp();

        void UnBlockApp();
    }
}
