using System;
using System.ComponentModel;

namespace DalroVio.Audio.Features.Events.Notification
{
    /// <summary>
    /// Notification choices for one event group. Identity is the EventGroupId alone, so two
    /// settings for the same group are equal whatever their flags.
    /// </summary>
    public class NotificationSetting : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The property changed event backing field.
        /// </summary>
        private PropertyChangedEventHandler m_PropertyChanged;

        /// <summary>
        /// The id of the event generator.
        /// </summary>
        private readonly String m_EventGroupId;

        /// <summary>
        /// Enables or disables the notification.
        /// </summary>
        private Boolean m_IsEnabled;

        /// <summary>
        /// True to use the email notification, false otherwise.
        /// </summary>
        private Boolean m_UseEmailNotification;

        /// <summary>
        /// True to use the sms notification, false otherwise.
        /// </summary>
        private Boolean m_UseSmsNotification;
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: CompareExchange is retried until no other thread has replaced the
            // delegate in between, so concurrent subscriptions are not lost.
            add
            {
                // Insert thread safe logic for adding a delegate.
                PropertyChangedEventHandler _OldHandler = m_PropertyChanged;
                PropertyChangedEventHandler _NewHandler = _OldHandler;
                PropertyChangedEventHandler _CurrentHandler;
                do
                {
                    _CurrentHandler = _NewHandler;
                    _NewHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>
                        (ref m_PropertyChanged, _CurrentHandler + value, _CurrentHandler);
                } while (_NewHandler != _CurrentHandler);
            }
            // The same retry loop for removal. Removing a handler that is not subscribed changes
            // nothing.
            remove
            {
                // Insert thread safe logic for removing a delegate.
                PropertyChangedEventHandler _OldHandler = m_PropertyChanged;
                PropertyChangedEventHandler _NewHandler = _OldHandler;
                PropertyChangedEventHandler _CurrentHandler;
                do
                {
                    _CurrentHandler = _NewHandler;
                    _NewHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>
                        (ref m_PropertyChanged, _CurrentHandler - value, _CurrentHandler);
                } while (_NewHandler != _CurrentHandler);
            }
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the event group associated with the setting.
        /// </summary>
        public String EventGroupId
        {
            get
            {
                return m_EventGroupId;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the notification is enabled.
        /// </summary>
        public Boolean IsEnabled
        {
            get { return m_IsEnabled; }
            // Changing IsEnabled leaves UseEmailNotification and UseSmsNotification as they are.
            // Each flag is independent.
            set{SetIsEnabled(value);}
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the sms notification
        /// </summary>
        public Boolean UseSmsNotification
        {
            get { return m_UseSmsNotification; }
            set{SetUseSmsNotification(value);}
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the email notification
        /// </summary>
        public Boolean UseEmailNotification
        {
            get { return m_UseEmailNotification; }
            set{SetUseEmailNotification(value);}
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationSetting"/> class.
        /// </summary>
        public NotificationSetting(String eventGroupId)
            :this(eventGroupId, false, false, false)
        {
        }
        /// <summary>
        /// Flags are assigned to the fields directly, so construction raises no PropertyChanged.
        /// </summary>
        public NotificationSetting(String eventGroupId, Boolean isEnabled, Boolean useEmail, Boolean useSms)
        {
            // A null id is rejected because Equals and GetHashCode depend on it, and GetHashCode
            // would throw on null.
            if (eventGroupId==null)
            {
                throw new ArgumentNullException("eventId");
            }

            // The field is readonly and set only here, so the hash code stays stable while the
            // setting sits in a hash set or dictionary.
            m_EventGroupId = eventGroupId;
            m_IsEnabled = isEnabled;
            m_UseEmailNotification = useEmail;
            m_UseSmsNotification = useSms;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the value of <see cref="IsEnabled"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="IsEnabled"/> is set, false otherwise.</returns>
        protected Boolean SetIsEnabled(Boolean value)
        {
            if (!Object.Equals(m_IsEnabled, value))
            {
                m_IsEnabled = value;
                OnPropertyChanged("IsEnabled");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="UseSmsNotification"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="UseSmsNotification"/> is set, false otherwise.</returns>
        protected Boolean SetUseSmsNotification(Boolean value)
        {
            if (!Object.Equals(m_UseSmsNotification, value))
            {
                m_UseSmsNotification = value;
                OnPropertyChanged("UseSmsNotification");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="UseEmailNotification"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="UseEmailNotification"/> is set, false otherwise.</returns>
        protected Boolean SetUseEmailNotification(Boolean value)
        {
            if (!Object.Equals(m_UseEmailNotification, value))
            {
                m_UseEmailNotification = value;
                OnPropertyChanged("UseEmailNotification");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected virtual void OnPropertyChanged (String propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="args">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged (PropertyChangedEventArgs args)
        {
            // The local copy keeps a concurrent unsubscribe from leaving a null delegate between
            // the check and the call.
            PropertyChangedEventHandler _PropertyChanged = m_PropertyChanged;
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, args);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is NotificationSetting)
            {
                // String == is ordinal and case-sensitive, so "A" and "a" count as different
                // groups. The three flags are ignored.
                return ((NotificationSetting)obj).m_EventGroupId == this.m_EventGroupId;
            }
            // For null or any other type this is reference equality, which is always false here.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Matches Equals by hashing only m_EventGroupId. The mutable flags can change without
            // moving the item within a hash table.
            return m_EventGroupId.GetHashCode();
        }
        #endregion
    }
}
