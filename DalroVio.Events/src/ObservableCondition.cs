using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents an event extractor
    /// </summary>
    /// <typeparam name="T">The type of the extracted object</typeparam>
    /// <param name="target">The target of the condition</param>
    /// <param name="observable">The extracted observable object</param>
    /// <returns>A value indicating whether the extraction was succesful</returns>
    public delegate bool TryExtract<T>(object target, [MaybeNullWhen(false)] out T observable) where T : INotifyPropertyChanged;

    /// <summary>
    /// Represents a condition based on a generic <see cref="INotifyPropertyChanged"/> object
    /// </summary>
    /// <typeparam name="T">The type of the observable object</typeparam>
    public abstract class ObservableCondition<T> : DelayedCondition where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Used when no extractor is given: the target itself must be a T.
        /// </summary>
        private static readonly TryExtract<T> m_DefaultExtractor = (object target, [MaybeNullWhen(false)] out T observable) =>
        {
            if (target is T)
            {
                observable = (T)target;
                return true;
            }
            // On failure the out value is default, which is null for reference types.
            observable = default;
            return false;
        };
        private static readonly Predicate<object> m_DefaultEvaluableChecker = (target) => true;
        private static readonly Func<object, T, string, bool> m_DefaultEventFilter = (target, observable, propertyName) => true;

        private readonly AutoEvaluationMode m_AutoEvaluationMode;
        private readonly Func<object, T, string, bool> m_EventFilter;
        private readonly Predicate<object> m_IsEvaluableOn;
        private readonly TryExtract<T> m_TryExtract;

        /// <summary>
        /// Indicates the evauation mode when the condition is automatically evalauting after the target object raises changes events
        /// </summary>
        public AutoEvaluationMode AutoEvaluationMode
        {
            get => m_AutoEvaluationMode;
        }

        /// <summary>
        /// Constructs a condition based on a generic <see cref="INotifyPropertyChanged"/> object
        /// </summary>
        /// <param name="evaluableChecker">Indicates whether the condition can be evaluated on a target object; <see langword="null"/> if not necessary</param>
        /// <param name="extractor">The method to extract the observable object; if left <see langword="null"/> the base <see cref="ObservableCondition{T}.Target"/> must implement <typeparamref name="T"/></param>
        /// <param name="eventFilter">Indicates whether to evaluate on the target object returned by the <paramref name="extractor"/>; <see langword="null"/> to default to always evaluate</param>
        /// <param name="activateDelay">The desired delay between condition activation and raising of the evaluation notification event</param>
        /// <param name="deactivateDelay">The desired delay between condition deactivation and raising of the evaluation notification event</param>
        /// <param name="autoEvaluationMode">Indicates whether to automatically evaluate when observable property changes</param>
        protected ObservableCondition(Predicate<object>? evaluableChecker, TryExtract<T>? extractor, Func<object, T, string, bool>? eventFilter, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode)
            : base(activateDelay, deactivateDelay)
        {
            if (extractor == null) extractor = m_DefaultExtractor;
            if (evaluableChecker == null) evaluableChecker = m_DefaultEvaluableChecker;
            if (eventFilter == null) eventFilter = m_DefaultEventFilter;
            m_TryExtract = extractor;
            m_IsEvaluableOn = evaluableChecker;
            m_EventFilter = eventFilter;
            m_AutoEvaluationMode = autoEvaluationMode;
        }

        /// <summary>
        /// Determines whether a given target object can be used to activate the condition
        /// </summary>
        /// <param name="target">The target</param>
        /// <returns><see langword="false"/> if the target is null or is not of the type this condition applies to; <see langword="true"/> otherwise</returns>
        public override bool IsEvaluableOn(object target)
        {
            // The extractor also runs here, so a target that passes the checker but yields no
            // observable is still refused.
            return m_IsEvaluableOn(target) && m_TryExtract(target, out T _);
        }

        /// <summary>
        /// Creates a token for the condition and the given <paramref name="sentry"/>
        /// </summary>
        /// <param name="sentry">The sentry that's activating</param>
        /// <returns>A newly created token</returns>
        protected sealed override DelayedConditionToken CreateDelayedToken(Sentry sentry)
        {
            // Extraction is run again at activation time, because the target may have changed
            // since IsEvaluableOn.
            if (m_TryExtract(sentry.Target, out T observable))
            {
                return CreateObservableToken(sentry, observable);
            }
            else
            {
                throw new InvalidOperationException("Unable to extract the required observable object");
            }
        }

        /// <summary>
        /// Creates a token for the condition and the given <paramref name="sentry"/> and the <paramref name="observable"/>
        /// </summary>
        /// <param name="sentry">The sentry that's activating</param>
        /// <param name="observable">The observable</param>
        /// <returns>A newly created token</returns>
        protected virtual ObservableConditionToken<T> CreateObservableToken(Sentry sentry, T observable)
        {
            return new ObservableConditionToken<T>(sentry, this, observable);
        }

        /// <summary>
        /// Gets a snapshot of the state of the target object
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="token">The token</param>
        /// <returns>A snapshot of the state of the target object</returns>
        protected sealed override Snapshot GetSnapshot(object target, DelayedConditionToken token)
        {
            // The cast holds because CreateDelayedToken is sealed and always returns an
            // ObservableConditionToken.
            return GetSnapshot(target, (ObservableConditionToken<T>)token);
        }

        /// <summary>
        /// Gets a snapshot of the state of the target object
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="token">The token</param>
        /// <returns>A snapshot of the state of the target object</returns>
        protected abstract ObservableSnapshot<T> GetSnapshot(object target, ObservableConditionToken<T> token);

        /// <summary>
        /// Indicates whether the observable property changing should cause a re-evaluation
        /// </summary>
        /// <param name="propertyName">The name of the property that changed</param>
        /// <param name="token">The corresponding token</param>
        /// <returns><see langword="true"/> if a re-evaluation should be triggered; <see langword="false"/> otherwise</returns>
        internal bool _RequiresEvaluation(string propertyName, ObservableConditionToken<T> token)
        {
            // The filter sees the sentry's target, the observable and the changed property name,
            // and decides whether a re-evaluation happens.
            return m_EventFilter(token.Sentry.Target, token.Observable, propertyName);
        }

        /// <summary>
        /// Evaluates the condition based on the current target and snapshot
        /// </summary>
        /// <param name="snapshot">The snapshot</param>
        /// <returns>The evaluation made by the user-specified evaluation delegate</returns>
        protected sealed override DelayedEvaluation OnEvaluateRaw(Snapshot snapshot)
        {
            return OnEvaluateRaw((ObservableSnapshot<T>)snapshot);
        }

        protected abstract ObservableEvaluation<T> OnEvaluateRaw(ObservableSnapshot<T> snapshot);
}
}
