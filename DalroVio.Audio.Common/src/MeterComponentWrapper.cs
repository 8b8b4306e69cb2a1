/*
 * Wraps a remote meter for display, adding a clip flag, a signal-present flag, a warning threshold
 * and a display range. Each flag comes from a dedicated remote bool component when one is
 * assigned, otherwise from an evaluator function applied to the meter, otherwise it is false.
 * Property-change notifications from the meter and from the bool components drive the
 * recomputation. The range comes from an override if set, then from the meter's ranged state
 * details, then from fixed defaults, and disposing detaches every handler the wrapper attached.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.MVVM;
using DalroVio.Audio.Components.Details;

namespace DalroVio.Audio.Common
{
	public class MeterComponentWrapper : BaseComponentWrapper, IMeterComponentWrapper
	{
		#region Public properties

		public IRemoteComponent Meter { get; private set; }

		/// <summary>
		/// Swapping the source moves the RemoteState subscription to the new component and
		/// recomputes IsClipping at once; assigning the same instance again does nothing. HaveClip
		/// is notified as well because it depends on this value.
		/// </summary>
		public IRemoteComponent<bool> ClipStatus
        {
            get { return m_clipStatus; }
            set
            {
                if (m_clipStatus == value)
                    return;

                if (m_clipStatus != null)
                    m_clipStatus.PropertyChanged -= m_clipStatus_PropertyChanged;

                m_clipStatus = value;

                if (m_clipStatus != null)
                    m_clipStatus.PropertyChanged += m_clipStatus_PropertyChanged;

                OnPropertyChanged("ClipStatus");
                OnPropertyChanged("HaveClip");

                updateIsClipping();
            }
        }

        /// <summary>
        /// Works like ClipStatus: it resubscribes, notifies HaveSignalPresence and recomputes
        /// IsSignalPresent.
        /// </summary>
        public IRemoteComponent<bool> SignalPresence
        {
            get { return m_signalPresence; }
            set
            {
                if (m_signalPresence == value)
                    return;

                if (m_signalPresence != null)
                    m_signalPresence.PropertyChanged -= m_signalPresence_PropertyChanged;

                m_signalPresence = value;

                if (m_signalPresence != null)
                    m_signalPresence.PropertyChanged += m_signalPresence_PropertyChanged;

                OnPropertyChanged("SignalPresence");
                OnPropertyChanged("HaveSignalPresence");

                updateIsSignalPresent();
            }
        }

        /// <summary>
        /// Consulted only while ClipStatus is null. The function receives the wrapped meter and
        /// runs again whenever the meter's RemoteState changes.
        /// </summary>
        public Func<IRemoteComponent, bool> EvaluateIsClipping
        {
            get { return m_evaluateIsClipping; }
            set
            {
                if (m_evaluateIsClipping == value)
                    return;
                m_evaluateIsClipping = value;
                OnPropertyChanged("EvaluateIsClipping");
                OnPropertyChanged("HaveClip");
                updateIsClipping();
            }
        }

        public Func<IRemoteComponent, bool> EvaluateIsSignalPresent
        {
            get { return m_evaluateIsSignalPresent; }
            set
            {
                if (m_evaluateIsSignalPresent == value)
                    return;
                m_evaluateIsSignalPresent = value;
                OnPropertyChanged("EvaluateIsSignalPresent");
                OnPropertyChanged("HaveSignalPresence");
                updateIsSignalPresent();
            }
        }

        /// <summary>
        /// True when either source for the clip flag exists, whether or not the meter is clipping
        /// right now.
        /// </summary>
        public bool HaveClip
        {
            get { return EvaluateIsClipping != null || ClipStatus != null; }
        }


        public bool HaveSignalPresence
        {
            get { return EvaluateIsSignalPresent != null || SignalPresence != null; }
        }

        /// <summary>
        /// Set only by updateIsClipping. The equality check stops repeated meter updates from
        /// raising IsClipping notifications when the result has not changed.
        /// </summary>
        public bool IsClipping
        {
            get { return m_isClipping; }
            private set
            {
                if (value == m_isClipping)
                    return;

                m_isClipping = value;
                OnPropertyChanged("IsClipping");
            }
        }

        public bool IsSignalPresent
        {
            get { return m_isSignalPresent; }
            private set
            {
                if (value == m_isSignalPresent)
                    return;

                m_isSignalPresent = value;
                OnPropertyChanged("IsSignalPresent");
            }
        }

        /// <summary>
        /// Starts at Double.MaxValue, so until a value is set, every finite reading stays at or
        /// below it.
        /// </summary>
        public double WarningThreshold
        {
            get { return m_warningThreshold; }
            set
            {
                if (value.Equals(m_warningThreshold))
                    return;
                m_warningThreshold = value;
                OnPropertyChanged("WarningThreshold");
            }
        }

        /// <summary>
        /// For example, with no override and a meter whose state details are
        /// RangedStateDetails&lt;int&gt; with a maximum of 10, this returns 10. State details of
        /// any other kind give 100.
        /// </summary>
        public double Maximum
        {
            get
            {
                if (!Double.IsNaN(m_forcedMaximum))
                    return m_forcedMaximum;
                var intStateDetails = Meter.StateDetails as RangedStateDetails<int>;
                if (intStateDetails != null)
                    return intStateDetails.Maximum;
                var doubleStateDetails = Meter.StateDetails as RangedStateDetails<double>;
                if (doubleStateDetails != null)
                    return doubleStateDetails.Maximum;
                return 100;
            }
        }

        /// <summary>
        /// Follows the same order as Maximum: the override, then int or double ranged details, then
        /// 0.
        /// </summary>
        public double Minimum
        {
            get
            {
                if (!Double.IsNaN(m_forcedMinimum))
                    return m_forcedMinimum;
                var intStateDetails = Meter.StateDetails as RangedStateDetails<int>;
                if (intStateDetails != null)
                    return intStateDetails.Minimum;
                var doubleStateDetails = Meter.StateDetails as RangedStateDetails<double>;
                if (doubleStateDetails != null)
                    return doubleStateDetails.Minimum;
                return 0;
            }
        }

		#endregion

        #region Private Fields

        private IRemoteComponent<bool> m_clipStatus;
        private IRemoteComponent<bool> m_signalPresence;
        /// <summary>
        /// NaN means no override is in force; any other value, including infinity, takes precedence
        /// over the meter's range.
        /// </summary>
        private double m_forcedMaximum = Double.NaN;
        private double m_forcedMinimum = Double.NaN;

        private Func<IRemoteComponent, bool> m_evaluateIsClipping;
        private Func<IRemoteComponent, bool> m_evaluateIsSignalPresent;
        private bool m_isClipping;
        private bool m_isSignalPresent;
        private double m_warningThreshold;

        #endregion

        #region Constructors

        /// <summary>
        /// The meter's PropertyChanged is subscribed here and released only in
        /// DisposeManagedResources, so the meter keeps a reference to the wrapper until it is
        /// disposed.
        /// </summary>
        public MeterComponentWrapper(IRemoteComponent meter, int globalIndex, bool isVisible, int size)
			: base(globalIndex, isVisible, size)
        {
            Meter = meter;
            Meter.PropertyChanged += Meter_PropertyChanged;
            m_warningThreshold = Double.MaxValue;
        }

        /// <summary>
        /// Shortcut for a visible wrapper of size 1.
        /// </summary>
        public MeterComponentWrapper(IRemoteComponent meter, int globalIndex)
			: this(meter, globalIndex, true, 1) { }

        #endregion

        #region Event handling

        private void m_signalPresence_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only RemoteState changes matter here; other property changes on the bool component
            // are ignored.
            if (e.PropertyName.Equals("RemoteState"))
            {
                updateIsSignalPresent();
            }
        }

        private void m_clipStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("RemoteState"))
            {
                updateIsClipping();
            }
        }

        private void Meter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Minimum":
                    OnPropertyChanged("Minimum");
                    break;
                case "Maximum":
                    OnPropertyChanged("Maximum");
                    break;
                case "RemoteState":
                    // Re-evaluation is skipped when no evaluator is set, because the flag then
                    // depends only on the bool component or stays false.
                    if (EvaluateIsClipping != null)
                    {
                        updateIsClipping();
                    }
                    if (EvaluateIsSignalPresent != null)
                    {
                        updateIsSignalPresent();
                    }
                    break;
            }
        }

        #endregion

        #region Logic

        private void updateIsClipping()
        {
            if (ClipStatus != null)
            {
                // The bool component takes precedence, so an evaluator set alongside it is not
                // consulted.
                IsClipping = ClipStatus.RemoteState;
            }
            else{
                IsClipping = (EvaluateIsClipping != null) && EvaluateIsClipping(Meter);
            }
        }

        private void updateIsSignalPresent()
        {
            if (SignalPresence != null)
            {
                IsSignalPresent = SignalPresence.RemoteState;
            }
            else
            {
                IsSignalPresent = (EvaluateIsSignalPresent != null) && EvaluateIsSignalPresent(Meter);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Detaches the handlers that the constructor and the flag setters attached; the null
        /// checks cover flags that were never assigned.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            Meter.PropertyChanged -= Meter_PropertyChanged;

            if (m_clipStatus != null)
            {
                m_clipStatus.PropertyChanged -= m_clipStatus_PropertyChanged;
            }
            if (m_signalPresence != null)
            {
                m_signalPresence.PropertyChanged -= m_signalPresence_PropertyChanged;
            }
            base.DisposeManagedResources();
        }

        #endregion

        #region Interfaces Implementation

        /// <summary>
        /// Passing Double.NaN removes the override, and Maximum again follows the meter's state
        /// details.
        /// </summary>
        public void OverrideMaximum(double newMaximum)
        {
            m_forcedMaximum = newMaximum;
            OnPropertyChanged("Maximum");
        }

        public void OverrideMinimum(double newMinimum)
        {
            m_forcedMinimum = newMinimum;
            OnPropertyChanged("Minimum");
        }

        #endregion

    }
}
