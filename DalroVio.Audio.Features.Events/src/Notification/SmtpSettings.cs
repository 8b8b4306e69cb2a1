using System;
using System.ComponentModel;

namespace DalroVio.Audio.Features.Events.Notification
{
    /// <summary>
    /// Rappresents the settings for interfacing with a SMTP mail server.
    /// </summary>
    public class SmtpSettings : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The property changed event backing field.
        /// </summary>
        private PropertyChangedEventHandler m_PropertyChanged;

        /// <summary>
        /// The host name.
        /// </summary>
        private String m_Host;

        /// <summary>
        /// The password credential.
        /// </summary>
        private String m_Password;

        /// <summary>
        /// Enables or disables ssl encryption.
        /// </summary>
        private Boolean m_EnableSSL;

        /// <summary>
        /// The host port.
        /// </summary>
        private Int32 m_Port;

        /// <summary>
        /// The username credential.
        /// </summary>
        private String m_Username;

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: CompareExchange is retried until no other thread has replaced the
            // delegate between read and write, so concurrent subscriptions are not lost.
            add
            {
                // Insert thread safe logic for adding a delegate.
                PropertyChangedEventHandler _OldHandler = m_PropertyChanged;
                PropertyChangedEventHandler _NewHandler = _OldHandler;
                PropertyChangedEventHandler _CurrentHandler;
                do
                {
                    _CurrentHandler = _NewHandler;
                    // Combining delegates builds a new delegate. The swap succeeds only if
                    // m_PropertyChanged still equals _CurrentHandler; otherwise the value returned
                    // seeds the next attempt.
                    _NewHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>
                        (ref m_PropertyChanged, _CurrentHandler + value, _CurrentHandler);
                } while (_NewHandler != _CurrentHandler);
            }
            // The same retry loop for removal. Removing a handler that is not subscribed leaves
            // the list unchanged.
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
        /// Gets or sets the host name.
        /// </summary>
        public String Host
        {
            get
            {
                return m_Host;
            }
            set
            {
                SetHost(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the host port.
        /// </summary>
        public Int32 Port
        {
            get
            {
                return m_Port;
            }
            set
            {
                SetPort(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public String Username
        {
            get
            {
                return m_Username;
            }
            set
            {
                SetUsername(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public String Password
        {
            get
            {
                return m_Password;
            }
            set
            {
                SetPassword(value);
            }
        }

        /// <summary>
        /// Gets or sets a Boolean value that controls whether the SmtpClient object uses SSL to encrypt the connection.
        /// </summary>
        public Boolean EnableSSL
        {
            get
            {
                return m_EnableSSL;
            }
            set
            {
                SetEnableSSL(value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SmtpSettings"/> class.
        /// </summary>
        public SmtpSettings()
        {
            // Defaults keep every string non-null. Port 25 is the standard SMTP port, and
            // EnableSSL stays false.
            m_Host = String.Empty;
            m_Port = 25;
            m_Username = String.Empty;
            m_Password = String.Empty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the value of <see cref="Host"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="Host"/> is set, false otherwise.</returns>
        protected Boolean SetHost(String value)
        {
            // Null is stored as empty, so Host is never null and assigning null to an empty host
            // raises no change.
            if (value==null)
            {
                value = String.Empty;
            }

            // The comparison is ordinal. The event fires only on a real change, and the return
            // value tells callers whether it did.
            if (!String.Equals(m_Host, value))
            {
                m_Host = value;
                OnPropertyChanged("Host");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="Port"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="Port"/> is set, false otherwise.</returns>
        protected Boolean SetPort(Int32 value)
        {
            // Object.Equals compares the boxed values. There is no range check, so zero or
            // negative ports are stored as given.
            if (!Object.Equals(m_Port, value))
            {
                m_Port = value;
                OnPropertyChanged("Port");
                return true;
            }

            return false;
        }
        /// <summary>
        /// Sets the value of <see cref="EnableSSL"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="EnableSSL"/> is set, false otherwise.</returns>
        protected Boolean SetEnableSSL(Boolean value)
        {
            if (!Object.Equals(m_EnableSSL, value))
            {
                m_EnableSSL = value;
                OnPropertyChanged("EnableSSL");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="Username"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="Username"/> is set, false otherwise.</returns>
        protected Boolean SetUsername(String value)
        {
            // Same null-to-empty rule as Host, so Username is never null.
            if (value==null)
            {
                value = String.Empty;
            }

            if (!String.Equals(m_Username, value))
            {
                m_Username = value;
                OnPropertyChanged("Username");
                return true;
            }

            return false;
        }
        /// <summary>
        /// Sets the value of <see cref="Password"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="Password"/> is set, false otherwise.</returns>
        protected Boolean SetPassword(String value)
        {
            // Same null-to-empty rule, so Password is never null.
            if (value==null)
            {
                value = String.Empty;
            }

            if (!String.Equals(m_Password, value))
            {
                m_Password = value;
                OnPropertyChanged("Password");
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
            // A new PropertyChangedEventArgs is built per call. Subclasses can override either
            // overload.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="args">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged (PropertyChangedEventArgs args)
        {
            // The local copy keeps a concurrent unsubscribe between the null check and the call
            // from leaving a null delegate to invoke.
            PropertyChangedEventHandler _PropertyChanged = m_PropertyChanged;
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, args);
            }
        }
        #endregion
    }
}
