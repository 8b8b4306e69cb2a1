using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.NotificationItem
{
    /// <summary>
    /// A notification the shell shows (one at a time; null shows none).
    /// </summary>
    public interface INotificationItem : IUnique
    {
    }
}
