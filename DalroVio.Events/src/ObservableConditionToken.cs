using System;
using System.ComponentModel;
using System.Threading;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a token for the <see cref="ObservableCondition{T}"/>
    /// </summary>
    public class ObservableConditionToken<T> : DelayedConditionToken where T : INotifyPropertyChanged
    {
        /// <summary>
        /// The observable object
        /// </summary>
        public T Observable
        {
            get => m_Observable;
        }

        /// <summary>
        /// The condition this token is made for
        /// </summary>
        public new ObservableCondition<T> Condition { get => (ObservableCondition<T>)base.Condition; }

        /// <summary>
        /// Indicates whether auto-evaluation is enabled
        /// </summary>
        public sealed override bool UsingAutoEvaluation { get => base.UsingAutoEvaluation && Condition.AutoEvaluationMode != AutoEvaluationMode.Disabled; }

        private readonly T m_Observable;

        /// <summary>
        /// Constructs a token for the specified <paramref name="condition"/>
        /// </summary>
        /// <param name="condition">The condition of this token</param>
        /// <param name="observable">The observable object</param>
        /// <param name="sentry">The sentry that's activating the condition</param>
        /// <exception cref="ArgumentNullException"><paramref name="observable"/> is null</exception>
        public ObservableConditionToken(Sentry sentry, ObservableCondition<T> condition, T observable)
            : base(sentry, condition)
        {
            // A null observable would make the handler subscription and unsubscription throw.
            if (observable == null) throw new ArgumentNullException(nameof(observable));
            m_Observable = observable;
            // Subscribes only when auto-evaluation is on; removing the handler in Dispose is
            // harmless when it was never added.
            if (UsingAutoEvaluation)
            {
                m_Observable.PropertyChanged += OnObservablePropertyChanged;
            }
        }

        /// <summary>
        /// Called when a <see cref="INotifyPropertyChanged.PropertyChanged"/> event is raised from the <see cref="Observable"/> or an underlying observable
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The arguments of the event</param>
        private void OnObservablePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (Condition._RequiresEvaluation(e.PropertyName, this))
            {
                if (Condition.AutoEvaluationMode == AutoEvaluationMode.Asynchronous)
                {
                    // Asynchronous mode moves the evaluation to the thread pool so the raising
                    // thread returns at once; evaluations may overlap.
                    _ = ThreadPool.QueueUserWorkItem((obj) => ((ObservableConditionToken<T>)obj).RequestEvaluation(), this);
                }
                else
                {
                    // Synchronous mode evaluates on the thread that raised the event.
                    RequestEvaluation();
                }
            }
        }

        /// <summary>
        /// Disposes of the resources acquired by this condition token
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                T obs = Observable;
                // The handler is removed so the observable no longer holds a reference to this
                // token or triggers evaluations after disposal.
                obs.PropertyChanged -= OnObservablePropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
