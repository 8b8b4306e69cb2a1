using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Schema;
using System.Xml.Serialization;
using Armonia.Common.Converters.Localization;
using DalroVio;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Events.Logging;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Serialization;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Features.Events.Notification
{
	public class NotificationManager : IXmlSerializable
	{
		#region Fields
		private const string MESSAGE_FORMAT = "TIMESTAMP:\t {0}\nEVENT: {1}\nSOURCE: {2}\nSTATE: {3}\nDATA: {4}";
		private const string SHORT_MESSAGE_FORMAT = "TIME:\t {0}\nEVENT: {1}\nSOURCE: {2}\nSTATE: {3}";
	
		private readonly NotificationSettingCollection m_NotificationSettings ;
		private readonly SimpleObservableCollection<Recipient> m_Recipients;

		private SmtpSettings m_MailSettings;
		private ModemSettings m_ModemSettings;
		#endregion

		#region Properties
		public NotificationSettingCollection NotificationSettings { get { return m_NotificationSettings; } }
		public SimpleObservableCollection<Recipient> Recipients { get { return m_Recipients; } }
		public ModemSettings ModemSettings { get { return m_ModemSettings; } }
		public SmtpSettings MailSettings { get { return m_MailSettings; } }
		#endregion

		#region Constructor
		public NotificationManager()
		{
			m_MailSettings = new SmtpSettings();
			m_ModemSettings = new ModemSettings();
			// The modem provider is a single shared instance; each manager reconfigures it with
			// its own settings.
			ModemProvider.Instance.ConfigureModem(m_ModemSettings);
			m_Recipients = new SimpleObservableCollection<Recipient>(new ThreadSafeList<Recipient>());
			m_NotificationSettings = new NotificationSettingCollection();
		}

		#endregion

		#region IXmlSerializable implementation
		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			// Hand-rolled reader: flags track which container element is open, so Notification and
			// Recipient elements count only inside their parents, and reading stops after the
			// NotificationManager end tag, which is consumed.
			bool readingRecipients = false, readingRoot = false;
			bool readingNotifications = false;

			do
			{
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					if (reader.Name == "NotificationManager")
					{
						// An empty root means no saved state; current settings are kept unchanged.
						if (reader.IsEmptyElement)
							return;
						readingRoot = true;
					}
					// Notifications
					else if (reader.Name == "Notifications" && readingRoot == true)
					{
						if (!reader.IsEmptyElement)
							readingNotifications = true;
					}
					else if (reader.Name == "Notification" && readingRoot == true && readingNotifications == true)
					{
						bool isEnabled, useMail, useSms;

						// Missing or unparsable attributes leave the flag false, since TryParse
						// sets false on failure.
						bool.TryParse(reader["IsEnabled"], out isEnabled);
						bool.TryParse(reader["EmailNotify"], out useMail);
						bool.TryParse(reader["SmsNotify"], out useSms);

						// Add ignores a setting whose group id is already present, so duplicate
						// Notification elements keep the first one.
						m_NotificationSettings.Add(new NotificationSetting(reader["EventGroupId"], isEnabled, useMail, useSms));
					}
					// Recipients
					else if (reader.Name.Equals("Recipients") && readingRoot == true)
					{
						if (!reader.IsEmptyElement)
							readingRecipients = true;
					}

					else if (reader.Name.Equals("Recipient") && readingRecipients == true)
					{
						// Serializer moves the reader over the recipient element; if it stops on
						// the next element the outer Read would skip it, so reader position
						// matters here.
						if (!reader.IsEmptyElement)
							m_Recipients.Add(Serializer<Recipient>.ReadXml(reader) as Recipient);
					}
					// Mail
					else if (reader.Name.Equals("SmtpSettings") && readingRoot == true)
					{
						if (!reader.IsEmptyElement)
							m_MailSettings = DalroVio.Serialization.Serializer<SmtpSettings>.ReadXml(reader);
					}
					// Modem settings
					else if (reader.Name.Equals("ModemSettings"))
					{
						if (readingRoot && !reader.IsEmptyElement)
						{
							m_ModemSettings = Serializer<ModemSettings>.ReadXml(reader);
							// A loaded modem configuration must be pushed to the shared modem
							// provider, the same as the constructor does for the defaults.
							ModemProvider.Instance.ConfigureModem(m_ModemSettings);
						}
					}
				}
				else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					if (reader.Name.Equals("NotificationManager"))
					{
						reader.ReadEndElement();
						return;
					}

					if (reader.Name.Equals("Notifications"))
						readingNotifications = false;
					else if (reader.Name.Equals("Notification"))
					{
						// Nothing to do here.....
					}
					else if (reader.Name.Equals("Recipients"))
						readingRecipients = false;
				}
			}
			while (reader.Read());
		}

		/// <summary>
		/// Only child elements are written; the caller writes the NotificationManager root, which
		/// ReadXml expects. Element and attribute names must match those ReadXml looks for.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// Write notifications
			writer.WriteStartElement("Notifications");
			foreach (var n in m_NotificationSettings)
			{
				writer.WriteStartElement("Notification");
				writer.WriteAttributeString("EventGroupId", n.EventGroupId);
				// bool.ToString gives "True"/"False", which bool.TryParse reads back.
				writer.WriteAttributeString("IsEnabled", n.IsEnabled.ToString());
				writer.WriteAttributeString("EmailNotify", n.UseEmailNotification.ToString());
				writer.WriteAttributeString("SmsNotify", n.UseSmsNotification.ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// Write recipients
			writer.WriteStartElement("Recipients");
			foreach (var r in m_Recipients)
				Serializer<Recipient>.WriteXml(writer, r);
			writer.WriteEndElement();

			// Mail settings
			DalroVio.Serialization.Serializer<SmtpSettings>.WriteXml(writer, m_MailSettings);

			// Modem settings
			DalroVio.Serialization.Serializer<ModemSettings>.WriteXml(writer, m_ModemSettings);
		}
		#endregion

		#region INotificationManager implementation
		/// <summary>
		/// Sends mail and SMS for one log entry. With async false the caller blocks for sending and
		/// for up to one minute of SMS delivery.
		/// </summary>
		public void NotifyEvent(EventLogEntry logEntry, bool async)
		{
			if (async)
				ThreadPool.QueueUserWorkItem(obj => DoNotifyEvent((EventLogEntry)obj, true), logEntry);
			else
				DoNotifyEvent(logEntry, false);
		}

		// Should be called on a background thread, to not block the caller
		private void DoNotifyEvent(EventLogEntry logEntry, bool isAsync)
		{
			EventLogEntry entry = logEntry;
			NotificationSetting notification;

			// Devo verificare se l'evento è gestito dal notification manager
			if (m_NotificationSettings.TryGetNotificationSetting(entry.EventGroupId, out notification))
			{
				// Gestisce notifiche via mail
				if (notification.UseEmailNotification)
				{
					// Dati SMTP
					string host = m_MailSettings.Host;
					int port = m_MailSettings.Port;
					bool enableSsl = m_MailSettings.EnableSSL;
					// SMTP settings are read once per event, so every recipient of this event uses
					// the same host and credentials even if the settings are replaced while
					// sending.
					var credential = new NetworkCredential(m_MailSettings.Username, m_MailSettings.Password);

					// Itera per ogni destinatario notificazione mail
					foreach (var recipient in m_Recipients.Where(r => r.NotifyByEmail))
					{
						string subject = this.GetEmailSubject(entry, recipient);
						string body = this.GetEmailBody(entry, recipient);
						string to = recipient.Email;

						// Recipients without an address, or any send while no SMTP host is set,
						// are skipped silently.
						if (!String.IsNullOrEmpty(to) && !String.IsNullOrEmpty(host))
						{
							try
							{
								// A failure for one recipient is swallowed so the remaining
								// recipients are still tried; nothing is reported back to the
								// caller.
								Mail.Send("noreply@alerts.example", to, String.Empty, subject, body, host, port, enableSsl, credential);
							}
							catch (Exception)
							{ }
						}
					}
				}

				// Gestisce notifiche via sms
				if (notification.UseSmsNotification)
				{
					// Itera per ogni destinatario notificazione SMS
					foreach (var recipient in m_Recipients.Where(r => r.NotifyBySMS))
					{
						string body = this.GetSMSBody(entry, recipient);
						string number = recipient.PhoneNumber;
						if (!String.IsNullOrEmpty(number))
						{
							try
							{
								ModemProvider.Instance.SendMessage(number, body);
							}
							catch (Exception)
							{ }
						}
					}

					// Only the synchronous path waits, up to one minute, for queued SMS to go out;
					// the async path returns as soon as messages are queued.
					if(!isAsync)
						ModemProvider.Instance.WaitUntilPendingMessagesSent(TimeSpan.FromMinutes(1));
				}
			}
		}

		/// <summary>
		/// Get the subject for the mail notification based on the current culture. Fall back on the default msg if 
		/// the localization is not available.
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		private string GetEmailSubject(EventLogEntry entry, Recipient recipient)
		{
			string msg = GetLocalizedString(entry, recipient, "Email_Subject", String.Format
			(
				"Event {0} on {1} [{2}]", entry.EventGroupId, entry.Source, entry.State
			));

			return msg;
		}

		/// <summary>
		/// Get the body for the mail notification based on the current culture. Fall back on the default msg if 
		/// the localization is not available.
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="recipient"></param>
		/// <returns></returns>
		private string GetEmailBody(EventLogEntry entry, Recipient recipient)
		{
			string msg = GetLocalizedString
			(
				entry,
				recipient,
				"Email_Body",
				String.Format
				(
					MESSAGE_FORMAT,
					entry.Timestamp,
					entry.EventGroupId,
					entry.Source,
					entry.State,
					entry.Data == null ? String.Empty : entry.Data.ToSequenceString(String.Empty, String.Empty, ";", o => o == null ? "<null>" : o.ToString())
				)
			);

			return msg;
		}

		/// <summary>
		/// Get the body for the SMS notification based on the current culture. Fall back on the default msg if 
		/// the localization is not available.
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="recipient"></param>
		/// <returns></returns>
		private string GetSMSBody(EventLogEntry entry, Recipient recipient)
		{
			string msg = GetLocalizedString
			(
				entry,
				recipient,
				"SMS_Body",
				String.Format
				(
					SHORT_MESSAGE_FORMAT, 
					entry.Timestamp,
					entry.EventGroupId,
					entry.Source,
					entry.State
				)
			);

			return msg;
		}

		/// <summary>
		/// Generic localization helper method. Obtains a localized string for the mail and SMS bodies and subject.
		/// </summary>
		/// <returns>A localized string if possible, the fallback string otherwise.</returns>
		private string GetLocalizedString(EventLogEntry entry, Recipient recipient, string subKey, string fallback)
		{
			string resource = EventLogEntryToKeyConverter.Default.Convert(entry, typeof(string), subKey, Thread.CurrentThread.CurrentCulture) as string;
			var source = EventIdToSourceConverter.Default.Convert(entry.EventId, typeof(LocalizationSource), null, Thread.CurrentThread.CurrentCulture) as LocalizationSource;
			string localizedString;

			// Falls back when no resource key is produced, no localization source maps to the
			// event id, or the table has no entry for the key. The current thread's culture is
			// used, so on a pool thread it is that thread's culture.
			if(String.IsNullOrEmpty(resource) || source == null || !LocalizedResourceManager.TryGetResource(source.AssemblyName, source.TableName, resource, out localizedString))
			{
				return fallback;
			}
			else
			{
				// The resolved localized message comprises the following params to be substituted before sending
				// 0: EventGroupId
				// 1: Timestamp
				// 2: Severity
				// 3: Source
				// 4: State
				// 5...N : Event data serialized

				List<object> args = new List<object> { entry.EventGroupId, entry.Timestamp, entry.Severity, entry.Source, entry.State };
				if (entry.Data != null)
					args.AddRange(entry.Data);
				try
				{
					return String.Format(localizedString, args.ToArray());
				}
				catch(Exception) // Could be a FormatException, but we are not capturing specific significative exceptions here
				{
					// A localized template whose placeholders don't match the args makes
					// String.Format throw; the raw template is sent unformatted instead of
					// dropping the message.
					return localizedString; // In the wild: If the localized string contains wrong place holders, just send the message as it is. The email could misleading, but it is better than nothing.
				}
			}
		}

		public void AddSetting(NotificationSetting notification)
		{
			m_NotificationSettings.Add(notification);
		}

		public bool RemoveSetting(string eventGroupId)
		{
			return m_NotificationSettings.Remove(eventGroupId);
		}
		#endregion

		#region Nested Types
		/// <summary>
		/// Settings keyed by event group id, at most one per group, raising change events so XAML
		/// bindings refresh.
		/// </summary>
		public class NotificationSettingCollection : ICollection<NotificationSetting>, INotifyCollectionChanged, INotifyPropertyChanged
		{
			#region Fields
			private static readonly PropertyChangedEventArgs m_IndexerArgs = new PropertyChangedEventArgs("Item[]");
			private static readonly PropertyChangedEventArgs m_CountArgs = new PropertyChangedEventArgs("Count");

			private readonly ThreadSafeDictionary<string, NotificationSetting> m_Items;	// Contains registered items
			private bool m_IsProcessingEvent;																						// Performs reantrancy checks while dispatching the event

			#endregion

			#region Constructor
			public NotificationSettingCollection()
			{
				m_Items = new ThreadSafeDictionary<string, NotificationSetting>();
			}
			#endregion

			#region Events implementation
			/// <summary>
			/// Invoked when one or more items are added/removed from this collection
			/// </summary>
			public event NotifyCollectionChangedEventHandler CollectionChanged;
			/// <summary>
			/// Involed when one or more properties in the register are changed (like Count and Indexer[]) in
			/// order to allow binding with XAML controls
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;
			#endregion

			#region Properties
			/// <summary>
			/// Gets the item for the specified event group id
			/// </summary>
			/// <param name="eventGroupId">Id of the event group</param>
			/// <returns></returns>
			public NotificationSetting this[string eventGroupId]
			{
				get { return m_Items[eventGroupId]; }
			}
			#endregion

			#region ICollection<NotificationSetting>
			public int Count
			{
				get { return m_Items.Count; }
			}

			bool ICollection<NotificationSetting>.IsReadOnly
			{
				get { return false; }
			}
			#endregion

			#region IEnumerable<NotificationSetting>
			public IEnumerator<NotificationSetting> GetEnumerator()
			{
				return m_Items.Values.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			#endregion
	
			#region Methods
			/// <summary>
			/// Registers the specified notification, unless one is already registered for its event group id
			/// </summary>
			public void Add(NotificationSetting item)
			{
				bool willNotify = false;

				// The check and insert run under one write lock so two threads can't both add the
				// same group id; events are raised after the lock is released.
				using (var token = m_Items.Lock.CreateWriteToken())
				{
					token.Acquire();
					if (!m_Items.ContainsKey(item.EventGroupId))
					{
						m_Items.Add(item.EventGroupId, item);
						willNotify = true;
					}
				}

				if (willNotify)
				{
					OnPropertyChanged(m_CountArgs);
					OnPropertyChanged(m_IndexerArgs);
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
				}
			}

			/// <summary>
			/// Unregisters the speified notification
			/// </summary>
			public bool Remove(NotificationSetting item)
			{
				// Reentrancy check
				EnsureNoReentrancy();
				if (m_Items.Remove(item.EventGroupId))
				{
					OnPropertyChanged(m_CountArgs);
					OnPropertyChanged(m_IndexerArgs);
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
					return true;
				}
				return false;
			}

			/// <summary>
			/// Clears this collection
			/// </summary>
			public void Clear()
			{
				m_Items.Clear();

				OnPropertyChanged(m_CountArgs);
				OnPropertyChanged(m_IndexerArgs);
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

			}

			/// <summary>
			/// Compares values, not keys, so it is a scan of all settings.
			/// </summary>
			public bool Contains(NotificationSetting item)
			{
				return m_Items.ContainsValue(item);
			}

			public void CopyTo(NotificationSetting[] array, int arrayIndex)
			{
				((ICollection<NotificationSetting>)m_Items.Values).CopyTo(array, arrayIndex);
			}

			/// <summary>
			/// See <see cref="OnPropertyChanged(PropertyChangedEventArgs)"/> for more details
			/// </summary>
			/// <param name="propertyName"></param>
			protected virtual void OnPropertyChanged(string propertyName)
			{
				OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
			}

			/// <summary>
			/// Ensures that no reentrant operations are performed while the event is broadcasted and handled
			/// </summary>
			protected void EnsureNoReentrancy()
			{
				// Reentrancy check
				if (m_IsProcessingEvent)
					throw new InvalidOperationException("Modifications to the the register while the event is being processed are not allowed");
			}
			#endregion

			#region Protected methods
			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
			{
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
					handler(this, args);
			}

			/// <summary>
			/// Raises the <see cref="CollectionChanged"/> event.
			/// </summary>
			protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
			{
				// Handlers that add or remove run into EnsureNoReentrancy (removals throw). The
				// flag is not reset if a handler throws, after which every later removal throws.
				NotifyCollectionChangedEventHandler handler = CollectionChanged;
				if (handler != null)
				{
					m_IsProcessingEvent = true;
					handler(this, e);
					m_IsProcessingEvent = false;
				}
			}
			#endregion

			#region Extended members
			/// <summary>
			/// Registers the notifications of the given collection
			/// </summary>
			/// <param name="items"></param>
			public void AddRange(IEnumerable<NotificationSetting> items)
			{
				foreach (var notification in items)
				{
					Add(notification);
				}
			}

			/// <summary>
			/// Unregisters the corresponding notification from the given event group id (if registered)
			/// </summary>
			public bool Remove(string eventGroupId)
			{
				// Reentrancy check
				EnsureNoReentrancy();
				NotificationSetting item;
				if (m_Items.TryGetValue(eventGroupId, out item))
				{
					// The item was fetched first so the Remove event can carry the removed
					// setting.
					if(m_Items.Remove(eventGroupId))
					{
					
						OnPropertyChanged(m_CountArgs);
						OnPropertyChanged(m_IndexerArgs);
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
						return true;
					}	
				}
				return false;
			}

			/// <summary>
			/// Tries to get the corresponding notification for the specified event group id
			/// </summary>
			/// <param name="eventGroupId">Event group</param>
			/// <param name="notification">Out argument. Notification, if any.</param>
			/// <returns>True if any notification is registered for the the given event group id, false otherwise</returns>
			public bool TryGetNotificationSetting(string eventGroupId, out NotificationSetting notification)
			{
				return m_Items.TryGetValue(eventGroupId, out notification);
			}
			#endregion
		}
		#endregion
	}
}
