namespace Armonia.UI.Notifications
{
    /// <summary>
    /// The shell's notification area: it shows the notifications asked for through <see cref="DalroVio.Entities.INotificationProvider" />.
    /// </summary>
    public interface INotificationCenter : DalroVio.Entities.INotificationProvider
    {
    }
}
