/*
 * Holds the Shell's current notification item. Change notification is raised when a different
 * instance is assigned; the comparison is by reference, so an equal but separate object still
 * notifies.
 */
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.UI.NotificationItem;

namespace DalroVio.UI.ViewModels.Shell
{
    public partial class Shell
    {
        private INotificationItem m_NotificationItem;

        public INotificationItem NotificationItem
        {
            get
            {
                return m_NotificationItem;
            }
            set
            {
                if (m_NotificationItem != value)
                {
                    m_NotificationItem = value;
                    NotifyOfPropertyChange(() => NotificationItem);
                }
            }
        }

    }
}
