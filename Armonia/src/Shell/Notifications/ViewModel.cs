/*
 * Exports the notification center view model under both the notification center and provider
 * interfaces.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Entities;

namespace Armonia.Shell.Notifications;

[Export(typeof(UI.Notifications.INotificationCenter))]
[Export(typeof(INotificationProvider))]
public class ViewModel : UI.ViewModels.Notifications.NotificationCenter
{
}
