/*
 * Sends email and SMS notifications for event log entries according to per-event-group settings,
 * and saves those settings, the recipient list and the SMTP and modem configuration as XML.
 * NotificationManager holds settings keyed by EventGroupId, a thread-safe recipient list and the
 * two settings objects. NotifyEvent looks up the entry's group, then sends to every recipient
 * flagged for email or SMS. Message text comes from localized resources when a key and source
 * resolve for the entry, and otherwise from built-in formats. ReadXml and WriteXml use the same
 * element layout, and ReadXml reconfigures the shared ModemProvider whenever it loads modem
 * settings.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading;
using Armonia.Common.Converters.Localization;
using Armonia.UI.ViewModels;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Events.Logging;
using DalroVio.Extensions;
using NotificationSetting = DalroVio.Audio.Features.Events.Notification.NotificationSetting;
using SmtpSettings = DalroVio.Audio.Features.Events.Notification.SmtpSettings;
using ModemSettings = DalroVio.Audio.Features.Events.Notification.ModemSettings;
using ModemProvider = DalroVio.Audio.Features.Events.Notification.ModemProvider;
using Mail = DalroVio.Audio.Features.Events.Mail;
using DalroVio.Globalization;
using DalroVio.Serialization;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Extensions.Events.Notification {
    /// <summary>
    /// An XmlSerializer writes the enclosing element and hands the content to WriteXml and ReadXml;
    /// ReadXml only starts collecting content after an element named NotificationManager, so the
    /// enclosing element must carry that name.
    /// </summary>
    public class NotificationManager : System.Xml.Serialization.IXmlSerializable {
        #region [Private Constants]

        /// <summary>
        /// Long format for email bodies: {0} timestamp, {1} event group id, {2} source, {3} state,
        /// {4} the entry's data items joined into one string.
        /// </summary>
        private const string MESSAGE_FORMAT = "TIMESTAMP:\t {0}\nEVENT: {1}\nSOURCE: {2}\nSTATE: {3}\nDATA: {4}";
        /// <summary>
        /// Short format for SMS bodies, with the same first four placeholders as MESSAGE_FORMAT and
        /// no data.
        /// </summary>
        private const string SHORT_MESSAGE_FORMAT = "TIME:\t {0}\nEVENT: {1}\nSOURCE: {2}\nSTATE: {3}";

        #endregion

        #region [Fields]

        /// <summary>
        /// Keyed by EventGroupId, so at most one setting exists per event group; readonly because
        /// ReadXml adds into it rather than replacing it.
        /// </summary>
        private readonly NotificationSettingCollection m_NotificationSettings;
        private readonly ThreadSafeObservableCollection<Recipient> m_Recipients;
        /// <summary>
        /// Not readonly because ReadXml replaces both settings objects when the XML contains them.
        /// </summary>
        private SmtpSettings m_MailSettings;
        private ModemSettings m_ModemSettings;

        #endregion

        #region [Properties]

        public NotificationSettingCollection NotificationSettings {
            get { return m_NotificationSettings; }
        }

        public ThreadSafeObservableCollection<Recipient> Recipients {
            get { return m_Recipients; }
        }

        public ModemSettings ModemSettings {
            get { return m_ModemSettings; }
        }

        public SmtpSettings MailSettings {
            get { return m_MailSettings; }
        }

        #endregion

        #region [Ctor]

        public NotificationManager() {
            m_MailSettings = new SmtpSettings();
            m_ModemSettings = new ModemSettings();
            // The shared ModemProvider is configured with default settings at construction, so it
            // is set up even if no XML is ever loaded; ReadXml reconfigures it later.
            ModemProvider.Instance.ConfigureModem(m_ModemSettings);

            m_Recipients = new ThreadSafeObservableCollection<Recipient>();
            m_NotificationSettings = new NotificationSettingCollection();
        }

        #endregion

        #region [Interface Implementations]

        #region IXmlSerializable

        /// <summary>
        /// Returning null is the usual IXmlSerializable answer when no schema is provided.
        /// </summary>
        System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema() {
            return null;
        }

        /// <summary>
        /// Walks the reader node by node and uses flags to know which container it is inside.
        /// Loaded settings and recipients are appended to the existing collections, and a
        /// notification whose EventGroupId is already present is dropped by the collection's Add.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader) {
            // Prevents serializer from throwing sporadic 'Unexpected End of File' exceptions.
            bool foundRecipients = false;
            // Gates all content, so elements seen before the NotificationManager start tag are
            // ignored.
            bool foundManagerElement = false;
            bool foundNotifications = false;

            do {
                if (reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (reader.Name == "NotificationManager") {
                        // An empty NotificationManager element carries no content, so returning
                        // here leaves every collection and setting as constructed.
                        if (reader.IsEmptyElement) {
                            return;
                        }

                        foundManagerElement = true;
                    }
                    else if (reader.Name == "Notifications" && foundManagerElement) {
                        // An empty Notifications element leaves the flag false, so no Notification
                        // children are read for it.
                        if (!reader.IsEmptyElement) {
                            foundNotifications = true;
                        }
                    }
                    else if (reader.Name == "Notification" && foundManagerElement && foundNotifications) {
                        // TryParse leaves the out value false when an attribute is missing or not
                        // a boolean, so absent flags read as off. WriteXml writes bool.ToString(),
                        // which TryParse accepts back.
                        bool isEnabled;
                        bool.TryParse(reader["IsEnabled"], out isEnabled);
                        bool emailNotification;
                        bool.TryParse(reader["EmailNotify"], out emailNotification);
                        bool smsNotification;
                        bool.TryParse(reader["SmsNotify"], out smsNotification);

                        m_NotificationSettings.Add(new NotificationSetting(reader["EventGroupId"], isEnabled, emailNotification, smsNotification));
                    }
                    else if (reader.Name.Equals("Recipients") && foundManagerElement) {
                        if (!reader.IsEmptyElement) {
                            foundRecipients = true;
                        }
                    }
                    else if (reader.Name.Equals("Recipient") && foundRecipients) {
                        if (!reader.IsEmptyElement) {
                            // Empty Recipient elements are skipped; otherwise the generic
                            // Serializer reads the recipient from the current element.
                            m_Recipients.Add(Serializer<Recipient>.ReadXml(reader));
                        }
                    }
                    else if (reader.Name.Equals("SmtpSettings") && foundManagerElement) {
                        if (!reader.IsEmptyElement) {
                            // Replaces the constructor's default SMTP settings as a whole.
                            m_MailSettings = Serializer<SmtpSettings>.ReadXml(reader);
                        }
                    }
                    else if (reader.Name.Equals("ModemSettings")) {
                        if (foundManagerElement && !reader.IsEmptyElement) {
                            // The manager flag is checked inside this branch, so a ModemSettings
                            // element outside the manager is skipped. After loading, the shared
                            // modem is reconfigured with the new values.
                            m_ModemSettings = Serializer<ModemSettings>.ReadXml(reader);
                            ModemProvider.Instance.ConfigureModem(m_ModemSettings);
                        }
                    }
                }
                else if (reader.NodeType == System.Xml.XmlNodeType.EndElement) {
                    // The closing tag is consumed before returning, so the caller continues
                    // after this element.
                    if (reader.Name.Equals("NotificationManager")) {
                        reader.ReadEndElement();
                        return;
                    }

                    // Closing a container clears its flag, so Notification or Recipient elements
                    // that appear later outside their container are not loaded.
                    if (reader.Name.Equals("Notifications")) {
                        foundNotifications = false;
                    }
                    else if (reader.Name.Equals("Notification")) {
                    }
                    else if (reader.Name.Equals("Recipients")) {
                        foundRecipients = false;
                    }
                }
            } while (reader.Read());
        }
        /// <summary>
        /// Writes only the content. The order is Notifications, Recipients, SmtpSettings, then
        /// ModemSettings, matching the elements ReadXml looks for.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("Notifications");

            foreach (var setting in m_NotificationSettings) {
                writer.WriteStartElement("Notification");
                writer.WriteAttributeString("EventGroupId", setting.EventGroupId);
                // These attribute names must match the ones ReadXml reads: EventGroupId,
                // IsEnabled, EmailNotify and SmsNotify.
                writer.WriteAttributeString("IsEnabled", setting.IsEnabled.ToString());
                writer.WriteAttributeString("EmailNotify", setting.UseEmailNotification.ToString());
                writer.WriteAttributeString("SmsNotify", setting.UseSmsNotification.ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("Recipients");
            foreach (var recipient in m_Recipients) {
                // Each recipient is written by the same Serializer that ReadXml uses to read it
                // back.
                Serializer<Recipient>.WriteXml(writer, recipient);
            }
            writer.WriteEndElement();

            Serializer<SmtpSettings>.WriteXml(writer, m_MailSettings);
            Serializer<ModemSettings>.WriteXml(writer, m_ModemSettings);
        }

        #endregion

        #endregion

        #region [Public Methods]

        /// <summary>
        /// When async is true, the work runs on a thread-pool thread and this call returns at once.
        /// When it is false, the call blocks until the sends finish, including up to one minute of
        /// waiting for pending SMS.
        /// </summary>
        public void NotifyEvent(EventLogEntry logEntry, bool async) {
            if (async) {
                // The entry is passed as the work item's state and cast back inside the callback.
                ThreadPool.QueueUserWorkItem(obj => DoNotifyEvent((EventLogEntry)obj, true), logEntry);
            } else {
                DoNotifyEvent(logEntry, false);
            }
        }

        /// <summary>
        /// Does nothing when no setting exists for the entry's EventGroupId. Email and SMS are
        /// decided independently from the setting's two flags. Each channel goes to every recipient
        /// whose NotifyByEmail or NotifyBySMS flag is set.
        /// </summary>
        private void DoNotifyEvent(EventLogEntry logEntry, bool isAsync) {
            var entry = logEntry;

            NotificationSetting setting;
            if (m_NotificationSettings.TryGetNotificationSetting(entry.EventGroupId, out setting)) {
                if (setting.UseEmailNotification) {
                    // Configure email system settings
                    var host = m_MailSettings.Host;
                    var port = m_MailSettings.Port;
                    var ssl = m_MailSettings.EnableSSL;
                    // The credentials are built once and reused for every recipient of this event.
                    var credentials = new NetworkCredential(m_MailSettings.Username, m_MailSettings.Password);

                    // Send email to recipients
                    foreach (var recipient in m_Recipients.Where(r => r.NotifyByEmail)) {
                        // Subject and body are built per recipient inside the loop.
                        var subject = GetEmailSubject(entry, recipient);
                        var body = GetEmailBody(entry, recipient);
                        var email = recipient.Email;
                        // Recipients without an address are skipped, and no email goes out at all
                        // while the SMTP host is empty.
                        if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(host)) {
                            // A failed send is caught so the remaining recipients are still tried.
                            try {
                                Mail.Send("noreply@mailer.example", email, string.Empty, subject, body, host, port, ssl, credentials);
                            }
                            catch (Exception) {
                            }
                        }
                    }
                }

                if (setting.UseSmsNotification) {
                    foreach (var recipient in m_Recipients.Where(r => r.NotifyBySMS)) {
                        var message = GetSMSBody(entry, recipient);
                        var phone = recipient.PhoneNumber;
                        // Recipients without a phone number are skipped, and a failing send does
                        // not stop the loop.
                        if (!string.IsNullOrEmpty(phone)) {
                            try {
                                ModemProvider.Instance.SendMessage(phone, message);
                            }
                            catch (Exception) {
                            }
                        }
                    }

                    // Wait for SMS messages to be sent
                    if (!isAsync) {
                        // Only the synchronous path waits, and the wait is bounded to one minute.
                        // The thread-pool path returns without waiting.
                        ModemProvider.Instance.WaitUntilPendingMessagesSent(TimeSpan.FromMinutes(1));
                    }
                }
            }
        }

        private string GetEmailSubject(EventLogEntry entry, Recipient recipient) {
            // Fallback example: group Alarm1, source Mixer and state Active give "Event Alarm1 on
            // Mixer [Active]".
            return GetLocalizedString(entry, recipient, "Email_Subject", string.Format("Event {0} on {1} [{2}]", entry.EventGroupId, entry.Source, entry.State));
        }

        private string GetEmailBody(EventLogEntry entry, Recipient recipient) {
            // Null items in Data are shown as <null>, and a null Data leaves the DATA line empty.
            return GetLocalizedString(entry, recipient, "Email_Body", string.Format(MESSAGE_FORMAT, entry.Timestamp, entry.EventGroupId, entry.Source, entry.State,
                entry.Data == null ? string.Empty : entry.Data.ToSequenceString(string.Empty, string.Empty, ";", o => o == null ? "<null>" : o.ToString())));
        }

        private string GetSMSBody(EventLogEntry entry, Recipient recipient) {
            return GetLocalizedString(entry, recipient, "SMS_Body", string.Format(SHORT_MESSAGE_FORMAT, entry.Timestamp, entry.EventGroupId, entry.Source, entry.State));
        }
        
        /// <summary>
        /// Returns fallback unless the entry converts to a non-empty key, its EventId maps to a
        /// LocalizationSource, and the resource exists in that source's assembly and table. Both
        /// conversions use the current thread's culture.
        /// </summary>
        private string GetLocalizedString(EventLogEntry entry, Recipient recipient, string subKey, string fallback) {
            var localizationKey = EventLogEntryToKeyConverter.Default.Convert(entry, typeof(string), subKey, Thread.CurrentThread.CurrentCulture) as string;
            var localizationSource = EventIdToSourceConverter.Default.Convert(entry.EventId, typeof(LocalizationSource), null, Thread.CurrentThread.CurrentCulture) as LocalizationSource;
            string localized;
            if (string.IsNullOrEmpty(localizationKey) || localizationSource == null || !LocalizedResourceManager.TryGetResource(localizationSource.AssemblyName, localizationSource.TableName, localizationKey, out localized)) {
                return fallback;
            }

            // Resource strings use a different argument order from the fallback formats: {0}
            // EventGroupId, {1} Timestamp, {2} Severity, {3} Source, {4} State, then the Data
            // items from {5} on. With two data items, a resource can use {5} and {6}.
            var arguments = new List<object>();
            arguments.Add(entry.EventGroupId);
            arguments.Add(entry.Timestamp);
            arguments.Add(entry.Severity);
            arguments.Add(entry.Source);
            arguments.Add(entry.State);
            if (entry.Data != null) {
                arguments.AddRange(entry.Data);
            }

            // If the resource text has a placeholder beyond the supplied arguments, or is
            // otherwise malformed for string.Format, the exception is caught and the raw resource
            // text is returned.
            try {
                return string.Format(localized, arguments.ToArray());
            }
            catch (Exception) {
                return localized;
            }
        }

        /// <summary>
        /// A setting whose EventGroupId is already present is ignored without error.
        /// </summary>
        public void AddSetting(NotificationSetting notification) {
            m_NotificationSettings.Add(notification);
        }

        /// <summary>
        /// Returns false when no setting has that id. Throws InvalidOperationException if called
        /// from a CollectionChanged handler of the collection.
        /// </summary>
        public bool RemoveSetting(string eventGroupId) {
            return m_NotificationSettings.Remove(eventGroupId);
        }

        #endregion

        #region [Not Public Members]

        /// <summary>
        /// Stores settings in a thread-safe dictionary keyed by EventGroupId and exposes them as a
        /// collection with change notifications for data binding. Enumeration yields the
        /// dictionary's values.
        /// </summary>
        public class NotificationSettingCollection : ICollection<NotificationSetting>, INotifyCollectionChanged, INotifyPropertyChanged {

            /// <summary>
            /// "Item[]" is the property name that bindings watch for indexer changes. Both argument
            /// objects are shared because they carry no per-call data.
            /// </summary>
            private static readonly PropertyChangedEventArgs m_IndexerArgs = new PropertyChangedEventArgs("Item[]");
            private static readonly PropertyChangedEventArgs m_CountArgs = new PropertyChangedEventArgs("Count");

            private readonly ThreadSafeDictionary<string, NotificationSetting> m_Items;
            /// <summary>
            /// True only while CollectionChanged handlers run; both Remove overloads check it.
            /// </summary>
            private bool m_IsProcessingEvent;

            #region [Events]

            public event NotifyCollectionChangedEventHandler CollectionChanged;
            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region [Properties]

            /// <summary>
            /// Gets the value associated to the specified key.
            /// </summary>
            /// <param name="eventGroupId">The key to use for the retrieval.</param>
            /// <returns>The value associated to the specified key.</returns>
            public NotificationSetting this[string eventGroupId] {
                get { return m_Items[eventGroupId]; }
            }

            public int Count {
                get { return m_Items.Count; }
            }

            bool ICollection<NotificationSetting>.IsReadOnly {
                get { return false; }
            }

            #endregion

            #region [Ctor]

            public NotificationSettingCollection() {
                m_Items = new ThreadSafeDictionary<string, NotificationSetting>();
            }

            #endregion

            #region [Public Methods]

            public IEnumerator<NotificationSetting> GetEnumerator() {
                return m_Items.Values.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }

            public void Add(NotificationSetting item) {
                var added = false;
                // The containment check and the insert happen under one write lock, so two
                // concurrent Adds of the same id cannot both insert.
                using (var token = m_Items.Lock.CreateWriteToken()) {
                    token.Acquire();

                    if (!m_Items.ContainsKey(item.EventGroupId)) {
                        m_Items.Add(item.EventGroupId, item);
                        added = true;
                    }
                }

                // Notifications are raised after the lock is released, and only when something was
                // actually inserted.
                if (added) {
                    OnPropertyChanged(m_CountArgs);
                    OnPropertyChanged(m_IndexerArgs);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
                }
            }

            /// <summary>
            /// Removal is keyed by the item's EventGroupId rather than by the instance.
            /// </summary>
            public bool Remove(NotificationSetting item) {
                EnsureNoReentrancy();

                if (m_Items.Remove(item.EventGroupId)) {
                    OnPropertyChanged(m_CountArgs);
                    OnPropertyChanged(m_IndexerArgs);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Raises a Reset change.
            /// </summary>
            public void Clear() {
                m_Items.Clear();
                OnPropertyChanged(m_CountArgs);
                OnPropertyChanged(m_IndexerArgs);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            public bool Contains(NotificationSetting item) {
                // Searches the stored values rather than the keys.
                return m_Items.ContainsValue(item);
            }

            public void CopyTo(NotificationSetting[] array, int arrayIndex) {
                ((ICollection<NotificationSetting>)m_Items.Values).CopyTo(array, arrayIndex);
            }

            /// <summary>
            /// DoNotifyEvent uses this lookup to find the setting for an event group.
            /// </summary>
            public bool TryGetNotificationSetting(string eventGroupId, out NotificationSetting notification) {
                return m_Items.TryGetValue(eventGroupId, out notification);
            }

            protected virtual void OnPropertyChanged(string propertyName) {
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Throws when a removal is attempted from inside a CollectionChanged handler, while
            /// listeners are still reacting to the previous change.
            /// </summary>
            protected void EnsureNoReentrancy() {
                if (m_IsProcessingEvent)
                    throw new InvalidOperationException("Modifications to the the register while the event is being processed are not allowed");
            }

            protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) {
                // The handler is copied to a local so that an unsubscribe on another thread
                // between the null check and the call cannot cause a null reference.
                PropertyChangedEventHandler propertyChanged = PropertyChanged;
                if (propertyChanged != null)
                    propertyChanged(this, args);
            }

            protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
                NotifyCollectionChangedEventHandler collectionChanged = CollectionChanged;
                if (collectionChanged != null) {
                    // The flag brackets the handler call so EnsureNoReentrancy can detect removals
                    // made from within it.
                    m_IsProcessingEvent = true;
                    collectionChanged(this, e);
                    m_IsProcessingEvent = false;
                }
            }
            #endregion


            /// <summary>
            /// Each item goes through Add, so duplicates are skipped and one set of notifications
            /// is raised per inserted item.
            /// </summary>
            public void AddRange(IEnumerable<NotificationSetting> items) {
                foreach (var item in items) {
                    Add(item);
                }
            }

            public bool Remove(string eventGroupId) {
                EnsureNoReentrancy();

                NotificationSetting setting;
                // The stored setting is fetched first so the Remove notification carries the
                // instance that was in the collection.
                if (m_Items.TryGetValue(eventGroupId, out setting) && m_Items.Remove(eventGroupId)) {
                    OnPropertyChanged(m_CountArgs);
                    OnPropertyChanged(m_IndexerArgs);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, setting));
                    return true;
                }

                return false;
            }
        }

        #endregion
    }
}
