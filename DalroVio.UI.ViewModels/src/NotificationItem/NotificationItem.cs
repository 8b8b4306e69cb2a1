/*
 * Notification view model whose Guid is the one passed in or, when none is given, a freshly
 * generated one.
 */
using System;
using DalroVio.MVVM.Windows;
using DalroVio.UI.NotificationItem;

namespace DalroVio.UI.ViewModels.NotificationItem
{
    public class NotificationItem : LocalizableChild, INotificationItem
    {

        public NotificationItem(Guid? guid = null)
        {
            Guid = guid ?? Guid.NewGuid();
        }

        public Guid Guid { get; private set; }

    }
}
