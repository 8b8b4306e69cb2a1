/*
 * Contract exposing one flag for whether the application is online.
 */
namespace DalroVio.Controls.Interfaces
{
    public interface IOnlineOfflineProvider
    {
        bool IsOnline { get; }
    }
}
