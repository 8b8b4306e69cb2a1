/*
 * Shows notifications one at a time, since MaxDisplayedNotifications is 1, and queues the rest.
 * ShowNotification queues a notification and schedules dequeueNotifications, which fills free
 * display slots while the center is active. When a shown notification raises Dismissed, the
 * handler removes and deactivates it on the UI thread and schedules another pass so the next
 * queued one appears. Activation also schedules a pass, so items queued while inactive appear once
 * the center becomes active.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Caliburn.Micro;
using Armonia.UI.Notifications;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.Notifications
{
	public class NotificationCenter : LocalizableActivableChild, INotificationCenter
	{
		private readonly ThreadSafeQueue<Notification> m_queuedNotifications;

		public BindableCollection<Notification> DisplayedNotifications { get; }

		public int MaxDisplayedNotifications { get; }

		public NotificationCenter()
		{
			MaxDisplayedNotifications = 1;

			m_queuedNotifications = new ThreadSafeQueue<Notification>();
			DisplayedNotifications = new BindableCollection<Notification>();
		}

		private void Notification_Dismissed(object sender, EventArgs e)
		{
			Execute.OnUIThread(() =>
			{
				// Takes the same write lock as dequeueNotifications so removal and refilling do
				// not interleave.
				using (var _ = m_queuedNotifications.Lock.CreateWriteToken())
				{
					_.Acquire();
					var notification = (Notification) sender;
					// Unsubscribes so a later Close on this notification no longer reaches the
					// center.
					notification.Dismissed -= Notification_Dismissed;
					DisplayedNotifications.Remove(notification);
					notification.Deactivate(true);

					Task.Factory.StartOnNextUiCycleRecursive(dequeueNotifications);
				}
			});
		}

		private void dequeueNotifications()
		{
			using (var _ = m_queuedNotifications.Lock.CreateWriteToken())
			{
				_.Acquire();

				// While inactive nothing moves; queued items wait for the pass that OnActivate
				// schedules.
				if (!IsActive)
					return;

				// Free slots are the maximum minus those shown: with a maximum of 1 and one shown
				// this is 0 and nothing is dequeued.
				var amountOfNotifications = MaxDisplayedNotifications - DisplayedNotifications.Count;
				if (amountOfNotifications > 0)
				{
					for (var i = 0; i < amountOfNotifications; i++)
					{
						if (m_queuedNotifications.Count <= 0)
							break;

						var notification = m_queuedNotifications.Dequeue();
						// Subscribing before display means each dismiss comes back here to free
						// the slot.
						notification.Dismissed += Notification_Dismissed;
						DisplayedNotifications.Add(notification);
						notification.Activate();
					}
				}
			}
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			Task.Factory.StartOnNextUiCycleRecursive(dequeueNotifications);
		}

		protected void ShowNotification(Notification notification)
		{
			m_queuedNotifications.Enqueue(notification);
			Task.Factory.StartOnNextUiCycleRecursive(dequeueNotifications);
		}

		public void ShowNotification(string title, string message, NotificationType type, bool stayOpen = false)
		{
			// The notification is built and queued on a background task, so this can return before
			// it is queued.
			Task.Factory.StartNew(() => { ShowNotification(new Notification(title, message, type, stayOpen)); });
		}

		public void ShowNotification(string title, string message, NotificationType type, int timeout)
		{
			Task.Factory.StartNew(() => { ShowNotification(new Notification(title, message, type, timeout)); });
		}

		/// <summary>
		/// Drops the queued notifications and closes the displayed ones (each close frees its slot as a dismiss does).
		/// </summary>
		public void ResetNotification()
		{
			m_queuedNotifications.Clear();
			Execute.OnUIThread(() =>
			{
				// Iterates over a copy because each Close can lead to removal from
				// DisplayedNotifications.
				foreach (var notification in System.Linq.Enumerable.ToArray(DisplayedNotifications))
					notification.Close();
			});
		}
	}
}
