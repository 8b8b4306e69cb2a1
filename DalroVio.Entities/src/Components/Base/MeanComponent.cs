using System;
using System.ComponentModel;
using DalroVio.ComponentModel;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
    /// <summary>
    /// Represents a computing component of a double value, which computes the average of a double state input,
    /// </summary>
    /// <remarks>You can configure the computation mode of the average by simply setting the <see cref="UseTimeWeightedMean">UseTimeWeightedMean</see> flag,
    /// to false. In that case, the computed component will calculate the simple mean of the state changes,
    /// otherwise the computed mean will be a more precise time-weighted average.</remarks>
    public class MeanComponent : ComputedComponent<double>
    {
        /// <summary>
        /// Used when no validation callback is given, so every reading is accepted and the callback
        /// field never has to be checked for null.
        /// </summary>
        private static bool DefaultValidation(double value) => true;

        private readonly PropertyDescriptor m_PropertyDescriptor;
        private readonly string             m_PropertyName;
        private readonly INotifyPropertyChanged m_StateSource;
        private readonly Func<double, bool> m_ValidationCallback;

        private double m_AccomulatedState;
        private DateTime? m_FirstPropertyChange;
        private bool m_IsComputingInnerFlag;
        private DateTime m_LastPropertyChange;
        private double m_LastValue;
        private int m_SamplesCount;
        private double m_TimeWeightedAccomulatedState;
        private bool m_UseTimeWeightedMean;

        /// <summary>
        /// Gets or sets if the instance will use a time weighted average computation,
        /// or a default arithmetic average.
        /// </summary>
        public bool UseTimeWeightedMean
        {
            get
            {
                return m_UseTimeWeightedMean;
            }
            set
            {
                if (m_UseTimeWeightedMean != value)
                {
                    OnPropertyChanging(nameof(UseTimeWeightedMean), m_UseTimeWeightedMean, value);
                    m_UseTimeWeightedMean = value;
                    OnPropertyChanged(nameof(UseTimeWeightedMean), !value, value);
                }
            }
        }

        /// <summary>
        /// Provides a new instance of MeanComponent class,
        /// using a specified <see cref="IComponentContainer">IComponentContainer</see> owner and its <see cref="IStateDetails{T}">IStateDetails</see> component,
        /// the state source object and the name of a property which expose a double value.
        /// An argument exception is raised if the stateSource is null, the propertyName is not a valid property of the specified state source,
        /// or the property type is not double,
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer">parent container</see> of the computed component.</param>
        /// <param name="stateDetails">The <see cref="IStateDetails{T}">IStateDetails</see></param>
        /// <param name="stateSource">The state source, this component will use to compute the average state.</param>
        /// <param name="propertyName">The name of the state source property, to use to compute the average.</param>
        public MeanComponent(IComponentContainer container, IStateDetails<double> stateDetails, INotifyPropertyChanged stateSource, string propertyName)
            : this(container, stateDetails, stateSource, propertyName, validationCallback: null) { }

        /// <summary>
        /// Provides a new instance of MeanComponent class,
        /// using a specified <see cref="IComponentContainer">IComponentContainer</see> owner and its <see cref="IStateDetails{T}">IStateDetails</see> component,
        /// the state source object and the name of a property which expose a double value.
        /// An argument exception is raised if the stateSource is null, the propertyName is not a valid property of the specified state source,
        /// or the property type is not double,
        /// </summary>
        /// <param name="container">The <see cref="IComponentContainer">parent container</see> of the computed component.</param>
        /// <param name="stateDetails">The <see cref="IStateDetails{T}">IStateDetails</see></param>
        /// <param name="stateSource">The state source, this component will use to compute the average state.</param>
        /// <param name="propertyName">The name of the state source property, to use to compute the average.</param>
        /// <param name="validationCallback">A callback which is used to validate the state source property changes; when null, every change is accepted.</param>
        public MeanComponent(IComponentContainer container, IStateDetails<double> stateDetails, INotifyPropertyChanged stateSource, string propertyName, Func<double, bool> validationCallback)
            : base(container, stateDetails)
        {
            if (stateSource == null)
            {
                throw new ArgumentNullException(nameof(stateSource));
            }
            else
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException($"The property name does not describe a valid property for type {stateSource.GetType()}", nameof(propertyName));
            }
            else
            {
                // Lookup is case-sensitive and works on the declared type, so the name must match
                // the public property exactly as written.
                PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(stateSource.GetType()).Find(propertyName, ignoreCase: false);
                if (propertyDescriptor == null)
                {
                    throw new ArgumentException($"The specified string does not identify a valid public property for {stateSource.GetType()}", nameof(propertyName));
                }
                else
                if (propertyDescriptor.PropertyType != typeof(double))
                {
                    throw new ArgumentException($"The specified property must be of {typeof(double)} type", nameof(propertyName));
                }
                else
                {
                    if (validationCallback == null)
                    {
                        validationCallback = DefaultValidation;
                    }
                    m_PropertyDescriptor = propertyDescriptor;
                    m_StateSource = stateSource;
                    m_PropertyName = propertyName;
                    m_ValidationCallback = validationCallback;
                    // The time-weighted mean is the default; only setting UseTimeWeightedMean to
                    // false switches to the simple mean.
                    m_UseTimeWeightedMean = true;
                    ResetComputationState();
                }
            }
        }

        /// <summary>
        /// Start the computation of the average.
        /// </summary>
        /// <returns>Return true if the computation has been successfully started.</returns>
        public override bool StartComputation()
        {
            // Only the flag is changed under the lock, so of two concurrent starts exactly one
            // sees false and goes on to reset and subscribe.
            bool started = false;
            lock (m_SyncRoot)
            {
                if (!m_IsComputingInnerFlag)
                {
                    started = m_IsComputingInnerFlag = true;
                }
            }
            if (started)
            {
                m_AccomulatedState = 0;
                m_SamplesCount = 0;
                SetIsComputing(true);
                // Takes the current value, when valid, as the first sample before subscribing, so the
                // time-weighted interval starts now and not at the first change.
                double initialValue = GetSourceValue();
                if (m_ValidationCallback(initialValue))
                {
                    OnSourceStateChanged(initialValue);
                }
                m_StateSource.PropertyChanged += OnStateSourcePropertyChanged;
                return true;
            }
            return false;
        }

        private double GetSourceValue() => (double)m_PropertyDescriptor.GetValue(m_StateSource);

        /// <summary>
        /// Stop the computation of the mean state and try to compute the average mean.
        /// </summary>
        /// <param name="aborted">True if the computation have to be aborted.</param>
        /// <returns>True if the computation has been successfully stopped.</returns>
        public override bool StopComputation(bool aborted)
        {
            bool stopped = false;
            lock (m_SyncRoot)
            {
                // Mirrors the start: only the call that clears the flag unsubscribes and finishes,
                // so a second stop returns false.
                if (m_IsComputingInnerFlag)
                {
                    stopped = true;
                    m_IsComputingInnerFlag = false;
                }
            }
            if (stopped)
            {
                // Unsubscribing before the final read keeps a late change event from adding a
                // sample after the closing one.
                m_StateSource.PropertyChanged -= OnStateSourcePropertyChanged;
                // The closing sample weights the last value up to the stop time. With 10 held for
                // 200 ms and then 20 held for 300 ms, the sum is 8000 over 500 ms, a mean of 16.
                OnSourceStateChanged(GetSourceValue());
                if (aborted)
                {
                    OnComputationAborted();
                }
                else
                {
                    OnComputationCompleted();
                }
                // Called again after completion so an aborted run also leaves the accumulators
                // empty for the next start.
                ResetComputationState();
                SetIsComputing(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called when the component has successfully computed the average state.
        /// </summary>
        private void OnComputationCompleted()
        {
            double? averageState = null;
            if (m_UseTimeWeightedMean)
            {
                if (m_FirstPropertyChange is not null)
                {
                    // The time-weighted sum is in value times milliseconds, so dividing by the
                    // total milliseconds gives a value in the source's units.
                    double timeSpan = (m_LastPropertyChange - m_FirstPropertyChange.Value).TotalMilliseconds;
                    // With zero elapsed time, for example when start and stop fall in the same
                    // clock tick, no mean is set and the previous computed state is kept.
                    if (timeSpan > 0)
                    {
                        averageState = m_TimeWeightedAccomulatedState / timeSpan;
                    }
                }
            }
            else
            {
                // With no samples the simple mean is skipped instead of dividing by zero.
                if (m_SamplesCount > 0)
                {
                    averageState = m_AccomulatedState / m_SamplesCount;
                }
            }
            if (averageState is not null)
            {
                SetComputedState(averageState.Value);
            }
            ResetComputationState();
        }

        /// <summary>
        /// Called when the component has aborted the computation.
        /// </summary>
        private void OnComputationAborted()
        {
            ResetComputedState();
        }

        /// <summary>
        /// Called when state source has changed.
        /// </summary>
        private void OnStateSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == m_PropertyName)
            {
                // Uses the new value carried by the typed event args when there are any, and
                // otherwise reads the property again.
                double value = e is PropertyChangedEventArgs<double> args1 ? args1.NewValue : GetSourceValue();
                if (m_ValidationCallback(value))
                {
                    OnSourceStateChanged(value);
                    return;
                }
                // An invalid reading drops everything gathered so far; the next valid reading
                // becomes the first sample of a new window.
                ResetComputationState();
            }
        }

        /// <summary>
        /// Reset current internal states.
        /// </summary>
        private void ResetComputationState()
        {
            m_SamplesCount = 0;
            m_AccomulatedState = 0;
            m_TimeWeightedAccomulatedState = 0;
            // Clearing the first timestamp makes the next sample restart both the time window and
            // the last value.
            m_FirstPropertyChange = null;
        }

        /// <summary>
        /// Called when state source has changed.
        /// </summary>
        private void OnSourceStateChanged(double value)
        {
            try 
            {
                DateTime now = DateTime.Now;
                // On the first sample the last value and time are set to this reading, so the
                // time-weighted term below adds zero.
                if (m_FirstPropertyChange == null)
                {
                    m_LastValue = value;
                    m_FirstPropertyChange = now;
                    m_LastPropertyChange = now;
                }
                // update average
                m_AccomulatedState += value;
                m_SamplesCount += 1;
                // update time weighted average
                m_TimeWeightedAccomulatedState += m_LastValue * (now - m_LastPropertyChange).TotalMilliseconds;
                m_LastValue = value;
                m_LastPropertyChange = now;    
            }
            catch (Exception)
            {
                // Any failure while accumulating, for example in the time arithmetic, aborts the
                // run and resets the computed state.
                StopComputation(aborted: true);
            }
        }

        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Provides programming logic to invalidate the accomulated computed state.
        /// </summary>
        public void InvalidateComputedState() => SetIsComputedStateValid(false);

        /// <summary>
        /// Provides programming logic to update the accomulated computed state.
        /// </summary>
        /// <returns>True if the computed state has been successfully updated.</returns>
        public bool UpdateComputedState(double value) => SetComputedState(value);
    }
}
