using System;
using System.IO.Ports;
using System.ComponentModel;
using DalroVio.Extensions;
using System.Collections.ObjectModel;

namespace DalroVio.Audio.Features.Events.Notification
{
    /// <summary>
    /// Rappresents the configuration settings for interfacing with a modem.
    /// </summary>
    public class ModemSettings : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The property changed event backing field.
        /// </summary>
        private PropertyChangedEventHandler m_PropertyChanged;
        /// <summary>
        /// Stores the valid baud rate for transmission
        /// </summary>
        private static readonly Int32[] m_BaudRates = new Int32[] { 4800, 9600, 19200, 38400, 57600, 115200, 230400 };

        /// <summary>
        /// The baud rate for transmission.
        /// </summary>
        private Int32 m_BaudRate;

        /// <summary>
        /// The buffer size.
        /// </summary>
        private Int32 m_BufferSize;

        /// <summary>
        /// The messages to be sent for AT setup.
        /// </summary>
        private String[] m_InitCommands;

        /// <summary>
        /// The parity check scheme.
        /// </summary>
        private Parity m_Parity;

        /// <summary>
        /// The pin of the sim inside the modem.
        /// </summary>
        private String m_Pin;

        /// <summary>
        /// The com port name.
        /// </summary>
        private String m_PortName;

        /// <summary>
        /// The number of stop bits used.
        /// </summary>
        private StopBits m_StopBits;

        /// <summary>
        /// Gets the valid baud rates for the <see cref="ModemSettings"/>.
        /// </summary>
        public static ReadOnlyCollection<Int32> BaudRates
        {
            get
            {
                // Callers get a ReadOnlyCollection, which has no setter, instead of the shared
                // static array.
                return m_BaudRates.AsReadOnly();
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: CompareExchange is retried until the delegate read is still current,
            // so concurrent subscriptions are not lost.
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
        /// Gets or sets the name of the com serial port to use. 
        /// </summary>
        public String PortName
        {
            get { return m_PortName; }
            set{SetPortName(value);}
        }

        /// <summary>
        /// Gets or sets the parity-checking protocol.
        /// </summary>
        public Parity Parity
        {
            get { return m_Parity; }
            set{SetParity(value);}
        }

        /// <summary>
        /// Gets or sets the number of stop bits used.
        /// </summary>
        public StopBits StopBits
        {
            get { return m_StopBits; }
            set{SetStopBits(value);}
        }

        /// <summary>
        /// Gets or sets the serial baud rate.
        /// </summary>
        public Int32 BaudRate
        {
            get { return m_BaudRate; }
            set{SetBaudRate(value);}
        }

        /// <summary>
        /// Gets or sets the buffer size.
        /// </summary>
        public Int32 BufferSize
        {
            get { return m_BufferSize; }
            set{SetBufferSize(value);}
        }

        /// <summary>
        /// Gets or sets the pin of the sim inside the modem
        /// </summary>
        public String Pin
        {
            get { return m_Pin; }
            set{SetPin(value);}
        }

        /// <summary>
        /// Gets or sets the modem init sequence commands.
        /// </summary>
        public String[] InitCommands
        {
            // The getter hands out the stored array itself. Writing its elements bypasses
            // SetInitCommands and raises no event.
            get { return m_InitCommands; }
            set{SetInitCommands(value);}
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModemSettings"/> class.
        /// </summary>
        public ModemSettings()
        {
            // Parity keeps its default enum value, Parity.None. The other defaults are one stop
            // bit, buffer size 512, an empty PIN and no init commands.
            m_PortName = String.Empty;
            
            m_StopBits = StopBits.One;
            // Index 1 selects 9600, so reordering m_BaudRates changes this default.
            m_BaudRate = m_BaudRates[1];
            m_BufferSize = 512;
            m_Pin = String.Empty;
            m_InitCommands = new String[0];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the value of <see cref="PortName"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="PortName"/> is set, false otherwise.</returns>
        protected Boolean SetPortName(String value)
        {
            // Null is stored as empty, so PortName is never null.
            if (value==null)
            {
                value = String.Empty;
            }

            // The comparison is ordinal. The event fires and true is returned only on a real
            // change.
            if (!String.Equals(m_PortName, value))
            {
                m_PortName = value;
                OnPropertyChanged("PortName");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="Parity"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="Parity"/> is set, false otherwise.</returns>
        protected Boolean SetParity(Parity value)
        {
            // There is no validation, so any integer cast to Parity is stored.
            if (!Object.Equals(m_Parity, value))
            {
                m_Parity = value;
                OnPropertyChanged("Parity");
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sets the value of <see cref="StopBits"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="StopBits"/> is set, false otherwise.</returns>
        protected Boolean SetStopBits(StopBits value)
        {
            // There is no validation, so any integer cast to StopBits is stored.
            if (!Object.Equals(m_StopBits, value))
            {
                m_StopBits = value;
                OnPropertyChanged("StopBits");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="BaudRate"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="BaudRate"/> is set, false otherwise.</returns>
        protected Boolean SetBaudRate(Int32 value)
        {
            // The value is not checked against BaudRates, so any Int32, including zero, is stored.
            if (!Object.Equals(m_BaudRate, value))
            {
                m_BaudRate = value;
                OnPropertyChanged("BaudRate");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="BufferSize"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="BufferSize"/> is set, false otherwise.</returns>
        protected Boolean SetBufferSize(Int32 value)
        {
            // There is no range check, so zero or negative sizes are stored as given.
            if (!Object.Equals(m_BufferSize, value))
            {
                m_BufferSize = value;
                OnPropertyChanged("BufferSize");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="Pin"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="Pin"/> is set, false otherwise.</returns>
        protected Boolean SetPin(String value)
        {
            // Null is stored as empty, so Pin is never null.
            if (value==null)
            {
                value = String.Empty;
            }

            if (!String.Equals(m_Pin, value))
            {
                m_Pin = value;
                OnPropertyChanged("Pin");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the value of <see cref="InitCommands"/>.
        /// </summary>
        /// <param name="value">The property new value.</param>
        /// <returns>Returns true if the new value for <see cref="InitCommands"/> is set, false otherwise.</returns>
        protected Boolean SetInitCommands(String[] value)
        {
            // Null becomes a new empty array, so InitCommands is never null.
            if (value==null)
            {
                value = new String[0];
            }

            // Arrays compare by reference. A different array with the same commands still raises a
            // change, and editing elements of the current array raises none.
            if (!Object.Equals(m_InitCommands, value))
            {
                m_InitCommands = value;
                OnPropertyChanged("InitCommands");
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
            // The local copy keeps a concurrent unsubscribe from leaving a null delegate between
            // the check and the call.
            PropertyChangedEventHandler _PropertyChanged = m_PropertyChanged;
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, args);
            }
        }
        #endregion
    }
}
