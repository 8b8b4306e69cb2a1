using DalroVio.Entities.Components.Generic;
using System;
using System.ComponentModel;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// An extension of BaseComponentWrapper class that exposes properties to check if impedance is or not in alarm.
    /// </summary>
    public class ImpedanceComponentWrapper : BaseComponentWrapper
    {
        /// <summary>
        /// Both thresholds start as NaN, which marks them as not yet set; the alarm state stays
        /// invalid until both are assigned.
        /// </summary>
        private Double m_highThreshold;
        private Boolean m_isInAlarm;
        private Boolean m_isValidAlarmStatus;
        private Double m_lowThreshold;
        private Boolean m_isImpedanceAvailable;

        /// <summary>
        /// Gets the impedance component
        /// </summary>
        public IRemoteComponent<Double> Impedance { get; private set; }

        /// <summary>
        /// Gets or sets the treshold value (in ohm) used to check for high impedance errors.
        /// </summary>
        public double HizThreshold { get; set; }

        /// <summary>
        /// Provides 'is impedance is not valid' flag for the impedance.
        /// </summary>
        public IRemoteComponent<Boolean> IsImpedanceNotValid { get; private set; }

        /// <summary>
        /// Stores the is in alarm status. Please note that this value is meaningful only if the IsValidAlarmStatus is set to true.
        /// </summary>
        public Boolean IsInAlarm
        {
            get { return m_isInAlarm; }
            private set
            {
                if (m_isInAlarm == value)
                    return;

                m_isInAlarm = value;

                OnPropertyChanged("IsInAlarm");
            }
        }

        /// <summary>
        /// Stores a flag whether the alarm status is valid to be trusted. If the alarm status is not valid, it means that
        /// the values are probably still loading and therefore the IsInAlarm flag is not reliable.
        /// </summary>
        public Boolean IsValidAlarmStatus
        {
            get { return m_isValidAlarmStatus; }
            private set
            {
                if (m_isValidAlarmStatus == value)
                    return;

                m_isValidAlarmStatus = value;

                OnPropertyChanged("IsValidAlarmStatus");
            }
        }

        /// <summary>
        /// Stores a flag that if false means that impedance is not available (for example NEMA <= 8.16)
        /// </summary>
        public Boolean IsImpedanceAvailable
        {
            get { return m_isImpedanceAvailable; }
            set
            {
                if (m_isImpedanceAvailable == value)
                    return;

                m_isImpedanceAvailable = value;

                OnPropertyChanged("IsImpedanceAvailable");
            }
        }

        /// <summary>
        /// Gets or sets the high alarm threshold value.
        /// </summary>
        public Double HighThreshold
        {
            get { return m_highThreshold; }
            set
            {
                // A NaN threshold never equals itself, so setting NaN again still re-runs the
                // check and raises the property change.
                if (m_highThreshold == value)
                    return;

                m_highThreshold = value;

                // The alarm is recomputed before the threshold change is raised, so listeners
                // already see the matching alarm flags.
                updateAlarmStatus();

                OnPropertyChanged("HighThreshold");
            }
        }

        /// <summary>
        /// Gets or sets the low alarm threshold value.
        /// </summary>
        public Double LowThreshold
        {
            get { return m_lowThreshold; }
            set
            {
                if (m_lowThreshold == value)
                    return;

                m_lowThreshold = value;

                updateAlarmStatus();

                OnPropertyChanged("LowThreshold");
            }
        }

        /// <summary>
        /// Initializes a new instance of the ImpedanceComponentWrapper class.
        /// </summary>        
        /// <param name="impedance">The impedance.</param>
        /// <param name="isImpedanceNotValid">Is Impedance Not Valid.</param>
        /// <param name="globalIndex">Stores the index of the amplifier in the global list.</param>
        /// <param name="isVisible">A flag that controls the visibility of this specific component's wrapper.</param>
        /// <param name="size">The number of columns to consume in the UI</param>
        public ImpedanceComponentWrapper(IRemoteComponent<Double> impedance, IRemoteComponent<Boolean> isImpedanceNotValid, Int32 globalIndex, Boolean isVisible, Int32 size)
            : base(globalIndex, isVisible, size)
        {
            // NaN thresholds keep IsValidAlarmStatus false until the owner supplies real limits.
            m_highThreshold = Double.NaN;
            m_lowThreshold = Double.NaN;
            // Impedance is assumed available until a caller says otherwise; this flag does not
            // take part in the alarm check.
            m_isImpedanceAvailable = true;

            this.IsImpedanceNotValid = isImpedanceNotValid;
            this.Impedance = impedance;
            // The subscription is removed in DisposeManagedResources; the wrapper must be
            // disposed, or the remote component keeps it alive. A null impedance throws here.
            impedance.PropertyChanged += impedance_PropertyChanged;

            updateAlarmStatus();
        }

        /// <summary>
        /// Initializes a new instance of the ImpedanceComponentWrapper class.
        /// </summary>        
        /// <param name="impedance">The impedance.</param>
        /// <param name="isImpedanceNotValid">Is Impedance Not Valid.</param>
        /// <param name="globalIndex">Stores the index of the amplifier in the global list.</param>
        public ImpedanceComponentWrapper(IRemoteComponent<Double> impedance, IRemoteComponent<Boolean> isImpedanceNotValid, Int32 globalIndex)
            : this(impedance, isImpedanceNotValid, globalIndex, true, 1)
        {
        }

        /// <summary>
        /// Handles the 'propertiy changed' event for the impedance.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event arguments</param>
        private void impedance_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the measured value trigger a re-check; other component properties
            // are ignored.
            if (e.PropertyName == "RemoteState")
                updateAlarmStatus();
        }

        /// <summary>
        /// Updates the alarm status for impedance.
        /// </summary>
        private void updateAlarmStatus()
        {
            var impedance = this.Impedance;
            if (impedance == null)
            {
                IsInAlarm = false;
                IsValidAlarmStatus = false;
                return;
            }

            // Both limits are needed; with only one set, no partial alarm is reported.
            if (Double.IsNaN(HighThreshold) || Double.IsNaN(LowThreshold))
            {
                IsInAlarm = false;
                IsValidAlarmStatus = false;
                return;
            }

            // The validity flag is set before the alarm flag, so listeners of IsInAlarm already
            // see a valid status. The bounds are exclusive: with limits 2 and 16, a reading of
            // exactly 16 is not an alarm, while 16.1 is.
            IsValidAlarmStatus = true;
            IsInAlarm = impedance.RemoteState > HighThreshold || impedance.RemoteState < LowThreshold;
        }

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (this.Impedance != null)
            {
                this.Impedance.PropertyChanged -= impedance_PropertyChanged;
            }
            // Clearing the reference makes any later threshold change report no alarm and an
            // invalid status.
            this.Impedance = null;
            base.DisposeManagedResources();
        }
    }
}
