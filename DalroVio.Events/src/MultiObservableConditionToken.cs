using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a token for the <see cref="MultiObservableCondition"/>
    /// </summary>
    public sealed class MultiObservableConditionToken : DelayedConditionToken
    {
        /// <summary>
        /// Holds one handler per observable so Dispose can remove exactly the delegate that was
        /// added; slots stay null when auto-evaluation is off.
        /// </summary>
        private readonly PropertyChangedEventHandler[] m_Handlers;
        private readonly INotifyPropertyChanged[] m_Observables;

        /// <summary>
        /// The observable objects
        /// </summary>
        public ReadOnlyCollection<INotifyPropertyChanged> Observables { get => m_Observables.AsReadOnly(); }

        /// <summary>
        /// The condition this token is made for
        /// </summary>
        public new MultiObservableCondition Condition { get => (MultiObservableCondition)base.Condition; }

        /// <summary>
        /// Indicates whether auto-evaluation is enabled
        /// </summary>
        public override bool UsingAutoEvaluation { get => base.UsingAutoEvaluation && Condition.AutoEvaluationMode != AutoEvaluationMode.Disabled; }

        /// <summary>
        /// Constructs a token for the specified <paramref name="condition"/>
        /// </summary>
        /// <param name="condition">The condition of this token</param>
        /// <param name="observables">The observable objects</param>
        /// <param name="sentry">The sentry that's activating the condition</param>
        public MultiObservableConditionToken(Sentry sentry, MultiObservableCondition condition, params INotifyPropertyChanged[] observables)
            : base(sentry, condition)
        {
            if (observables == null) throw new ArgumentNullException(nameof(observables));
            if (observables.Length < 1) throw new ArgumentException("At least 1 observable object must be provided");
            // The array is kept as passed, not copied, so its order must keep matching the
            // condition's extractors and filters.
            m_Observables = observables;
            m_Handlers = new PropertyChangedEventHandler[observables.Length];
            // Handlers are attached only when auto-evaluation is on; with it off the token never
            // listens to the observables.
            if (UsingAutoEvaluation)
            {
                for (int i = 0; i < observables.Length; i++)
                {
                    PropertyChangedEventHandler handler;
                    // Each handler captures its own index, so the filter knows which observable
                    // raised the event.
                    m_Handlers[i] = handler = CreateHandler(i);
                    m_Observables[i].PropertyChanged += handler;
                }
            }
        }

        /// <summary>
        /// Creates the event handler for the observable at the given <paramref name="index"/>
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The event handler</returns>
        private PropertyChangedEventHandler CreateHandler(int index)
        {
            return (sender, e) =>
            {
                if (Condition._RequiresEvaluation(index, e.PropertyName, this))
                {
                    // Asynchronous mode moves the evaluation to a thread-pool thread, so the
                    // raising thread returns at once and evaluations may run concurrently with
                    // each other and with the caller.
                    if (Condition.AutoEvaluationMode == AutoEvaluationMode.Asynchronous)
                    {
                        // The token is passed as the state object and cast back inside the
                        // callback.
                        _ = ThreadPool.QueueUserWorkItem((obj) => ((MultiObservableConditionToken)obj).RequestEvaluation(), this);
                    }
                    else
                    {
                        // Synchronous mode evaluates on the thread that raised the event, before
                        // the raiser's PropertyChanged call returns.
                        RequestEvaluation();
                    }
                }
            };
        }

        /// <summary>
        /// Disposes of the resources acquired by this condition token
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int i = 0; i < m_Observables.Length; i++)
                {
                    // When auto-evaluation was off, the handler slots are null and removing a null
                    // delegate does nothing.
                    m_Observables[i].PropertyChanged -= m_Handlers[i];
                }
            }
            base.Dispose(disposing);
        }
    }
}
