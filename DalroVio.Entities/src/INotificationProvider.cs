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

    /// <summary>
    /// Drops the notifications still waiting and closes the ones shown (a new or loaded system starts without them).
    /// </summary>
    void ResetNotification();
}
