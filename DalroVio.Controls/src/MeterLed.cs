/*
 * Models one meter LED that lights when a measured value is above its threshold, raising
 * PropertyChanged so bound views follow its Background and IsEnabled. Callers set Threshold and
 * feed values to UpdateIsEnabled, the only place the lit state changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace DalroVio.Controls
{
    public class MeterLed : INotifyPropertyChanged
    {
        #region Private Fields

        private Brush m_background;
        private bool m_isEnabled;

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Has no change notification, so a new threshold takes effect only at the next
        /// UpdateIsEnabled call.
        /// </summary>
        public double Threshold { get; set; }

        public Brush Background
        {
            get { return m_background; }
            set
            {
                // Equal values return early, so no redundant notification is raised.
                if (Equals(m_background, value)) return;
                m_background = value;
                OnPropertyChanged("Background");
            }
        }

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            private set
            {
                if (value == m_isEnabled) return;
                m_isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        internal LedType Type { get; set; }

        #endregion

        #region Public Methods

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool UpdateIsEnabled(double currentValue)
        {
            // Strictly greater: with Threshold 0.5, a value of 0.5 stays off and 0.51 lights; the
            // value just assigned is returned.
            return IsEnabled = currentValue > Threshold;
        }

        #endregion

        #region Internal Enumerations

        internal enum LedType
        {Normal, Warning, Clip, SignalPresence}

        #endregion
    }
}
