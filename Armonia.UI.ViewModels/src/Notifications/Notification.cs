/*
 * View model for one notification that can dismiss itself. Activation starts a background
 * countdown that pauses while the mouse is over it. When the countdown runs out, or when Close is
 * called, the Dismissed event tells the owner to remove it.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroVio.Entities.Enums;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.Notifications
{
	public class Notification : LocalizableActivableChild
	{
		public const int ALERT_NOTIFICATION_TIME = 20000;
		public const int MIN_NOTIFICATION_TIME = 5000;
		private readonly int m_dismissTimeout;
		private bool m_dismissed;

		private bool m_isMouseOver;

		public event EventHandler<EventArgs> Dismissed;

		public NotificationType Type { get; }

		public Notification(string title, string description, NotificationType type, bool staysOpen = false)
			: this(title, description, type, staysOpen ? -1 : GetDefaultTimeout(type))
		{
		}

		public Notification(string title, string description, NotificationType type, int timeout)
		{
			DisplayName = title;
			Description = description;
			Type = type;
			m_dismissTimeout = timeout;
		}

		public void OnMouseLeave(object sender, MouseEventArgs evt)
		{
			m_isMouseOver = false;
		}

		public void OnMouseEnter(object sender, MouseEventArgs evt)
		{
			m_isMouseOver = true;
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			// Any negative timeout means the notification stays until Close is called.
			if (m_dismissTimeout < 0)
				return;

			Task.Factory.StartNew(async () =>
			{
				//ensure a minimum delay
				var timeout = m_dismissTimeout < MIN_NOTIFICATION_TIME ? MIN_NOTIFICATION_TIME : m_dismissTimeout;

				// Counts in one-second steps, so the wait rounds up: a 7500 ms timeout needs 8
				// unhovered ticks. A timeout below 5000, including 0, is raised to 5000.
				var sec = 0;
				while (sec < timeout && !m_dismissed)
				{
					await Task.Delay(1000);

					//pause the countdown while the mouse is over
					if (!m_isMouseOver)
						sec += 1000;
				}

				// Skips the close when Close already ran during the last delay.
				if (!m_dismissed)
					Close();
			});
		}

		public void Close()
		{
			m_dismissed = true;
			Dismissed?.Invoke(this, EventArgs.Empty);
		}

		public static int GetDefaultTimeout(NotificationType type)
		{
			switch (type)
			{
				case NotificationType.Verbose:
					return 10000;
				case NotificationType.Info:
					return 5000;
				case NotificationType.Warning:
					return ALERT_NOTIFICATION_TIME;
				case NotificationType.Error:
					return ALERT_NOTIFICATION_TIME;
				default:
					return 15000;
			}
		}
	}
}
