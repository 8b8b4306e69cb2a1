using DalroVio.Entities.Enums;

namespace DalroVio.Entities;

public interface INotificationProvider
{
    /// <summary>
    /// Without stayOpen the notification closes on its own; the overload below sets an explicit
    /// timeout.
    /// </summary>
    void ShowNotification(string title, string message, NotificationType type, bool stayOpen = false);
    void ShowNotification(string title, string message, NotificationType type, int timeout);
}
