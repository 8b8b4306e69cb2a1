/*
 * Shows a short popup message on whichever loaded tooltip's Key matches a notification request.
 * Requests go through a single static event source shared by every instance, so any code can call
 * RequestNotification without holding a reference to a tooltip. Each instance subscribes while
 * loaded and unsubscribes when unloaded. On a matching key it fills PopupMessage and PopupTitle
 * and opens. On a different key it closes if open, so only the latest addressed tooltip stays
 * open. A DispatcherTimer closes the popup once PopupCloseDelay has elapsed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DalroVio;

namespace Armonia.Workspace.Controls
{
	public partial class NotificationTooltip
	{
		/// <summary>
		/// Kept in a field so that Loaded and Unloaded add and remove the same delegate instance.
		/// </summary>
		private readonly EventHandler<NotificationTooltipEventArgs> m_notifiedHandler;
		/// <summary>
		/// Runs on the UI dispatcher, so its Tick can set dependency properties directly.
		/// </summary>
		private readonly DispatcherTimer m_popupCloseTimer;

		public static readonly DependencyProperty IsPopUpOpenedProperty;
		public static readonly DependencyProperty PopupMessageProperty;
		public static readonly DependencyProperty PopupTitleProperty;
		/// <summary>
		/// Static, so one FireEvent call reaches every subscribed instance at once.
		/// </summary>
		private static readonly WeakEventSource<NotificationTooltipEventArgs> m_notified;
		public static readonly DependencyProperty KeyProperty;
		public static readonly DependencyProperty PopupCloseDelayProperty;
		private static readonly DependencyPropertyKey IsPopUpOpenedPropertyKey;
		private static readonly DependencyPropertyKey PopupMessagePropertyKey;
		private static readonly DependencyPropertyKey PopupTitlePropertyKey;

		static NotificationTooltip()
		{
			IsPopUpOpenedPropertyKey = DependencyProperty.RegisterReadOnly("IsPopUpOpened", typeof (bool), typeof (NotificationTooltip), new PropertyMetadata(false));
			IsPopUpOpenedProperty = IsPopUpOpenedPropertyKey.DependencyProperty;
			KeyProperty = DependencyProperty.Register("Key", typeof (object), typeof (NotificationTooltip), new PropertyMetadata(null));
			// Default delay is 2 seconds. The change callback copies any later value into the
			// instance's timer interval.
			PopupCloseDelayProperty = DependencyProperty.Register("PopupCloseDelay", typeof (TimeSpan), typeof (NotificationTooltip), new PropertyMetadata(TimeSpan.FromSeconds(2), OnPopupCloseDelayChanged));
			PopupMessagePropertyKey = DependencyProperty.RegisterReadOnly("PopupMessage", typeof (string), typeof (NotificationTooltip), new PropertyMetadata(null));
			PopupMessageProperty = PopupMessagePropertyKey.DependencyProperty;
			PopupTitlePropertyKey = DependencyProperty.RegisterReadOnly("PopupTitle", typeof (string), typeof (NotificationTooltip), new PropertyMetadata(null));
			PopupTitleProperty = PopupTitlePropertyKey.DependencyProperty;
			m_notified = new WeakEventSource<NotificationTooltipEventArgs>();
		}

		public bool IsPopUpOpened
		{
			get { return (bool) GetValue(IsPopUpOpenedProperty); }
			private set { SetValue(IsPopUpOpenedPropertyKey, value); }
		}

		public string PopupMessage
		{
			get { return (string) GetValue(PopupMessageProperty); }
			private set { SetValue(PopupMessagePropertyKey, value); }
		}

		public string PopupTitle
		{
			get { return (string) GetValue(PopupTitleProperty); }
			private set { SetValue(PopupTitlePropertyKey, value); }
		}

		public object Key
		{
			get { return GetValue(KeyProperty); }
			set { SetValue(KeyProperty, value); }
		}

		public TimeSpan PopupCloseDelay
		{
			get { return (TimeSpan) GetValue(PopupCloseDelayProperty); }
			set { SetValue(PopupCloseDelayProperty, value); }
		}

		public NotificationTooltip()
		{
			InitializeComponent();

			m_notifiedHandler = NotificationTooltip_Notified;

			// Takes the delay value current at construction. Values assigned afterwards, from XAML
			// or code, reach the timer through OnPopupCloseDelayChanged.
			m_popupCloseTimer = new DispatcherTimer { Interval = PopupCloseDelay };
			m_popupCloseTimer.Tick += OnTimerTick;
			Loaded += NotificationTooltip_Loaded;
			Unloaded += NotificationTooltip_Unloaded;
		}

		void NotificationTooltip_Unloaded(object sender, RoutedEventArgs e)
		{
			m_notified.Event -= m_notifiedHandler;
			// Closing here stops the timer, so no Tick fires for a control that has left the tree.
			ClosePopup();
		}

		void NotificationTooltip_Loaded(object sender, RoutedEventArgs e)
		{
			// Removing before adding keeps a single subscription when Loaded is raised more than
			// once for the same instance.
			m_notified.Event -= m_notifiedHandler;
			m_notified.Event += m_notifiedHandler;
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			ClosePopup();
		}

		#region Notification sending

		private void NotificationTooltip_Notified(object sender, NotificationTooltipEventArgs e)
		{
			// Both keys are typed object, so != compares references. A request reaches only
			// tooltips whose Key is the very same instance, such as one shared static object.
			if (e.Key != Key)
			{
				if (IsPopUpOpened)
				{
					ClosePopup();
				}
				return;
			}

			PopupMessage = e.Text;
			PopupTitle = e.Title;
			ShowPopup();
		}

		private static void OnPopupCloseDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((NotificationTooltip) d).m_popupCloseTimer.Interval = (TimeSpan) e.NewValue;
		}

		public void ClosePopup()
		{
			m_popupCloseTimer.Stop();
			IsPopUpOpened = false;
		}

		/// <summary>
		/// Sender is passed through to handlers unchanged; when omitted it is null.
		/// </summary>
		public static void RequestNotification(object key, string message, string title = null, object sender = null)
		{
			m_notified.FireEvent(sender, new NotificationTooltipEventArgs(key, message, title));
		}

		public void ShowPopup()
		{
			IsPopUpOpened = true;
			// Disabling first and then starting restarts the countdown. A second notification
			// within the delay gets the full PopupCloseDelay again instead of the first request's
			// remaining time.
			m_popupCloseTimer.IsEnabled = false;
			m_popupCloseTimer.Start();
		}

		/// <summary>
		/// Private, so RequestNotification is the only way to build and raise these arguments.
		/// </summary>
		private class NotificationTooltipEventArgs : EventArgs
		{
			public NotificationTooltipEventArgs(object key, string text, string title = null)
			{
				Key = key;
				Text = text;
				Title = title;
			}

			public object Key { get; }
			public string Text { get; }
			public string Title { get; }
		}
		#endregion
	}
}
