using System;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Events
{
    /// <summary>
    /// Represents a condition based on multiple <see cref="INotifyPropertyChanged"/> objects
    /// </summary>
    public abstract class MultiObservableCondition : DelayedCondition
    {
        /// <summary>
        /// Used for every null slot in the extractors array and as the sole extractor when none are
        /// given, so the target itself must be the observable.
        /// </summary>
        private static readonly TryExtract<INotifyPropertyChanged> m_DefaultExtractor = (object target, [MaybeNullWhen(false)] out INotifyPropertyChanged observable) =>
        {
            if (target is INotifyPropertyChanged)
            {
                observable = (INotifyPropertyChanged)target;
                return true;
            }
            observable = null;
            return false;
        };
        /// <summary>
        /// Default checker accepts any target, leaving the extractors alone to decide evaluability.
        /// </summary>
        private static readonly Predicate<object> m_DefaultEvaluableChecker = (target) => true;
        /// <summary>
        /// Default filter lets every property change through, so each event triggers a
        /// re-evaluation.
        /// </summary>
        private static readonly Func<object, INotifyPropertyChanged, string, bool> m_DefaultEventFilter = (target, observable, propertyName) => true;

        private readonly AutoEvaluationMode m_AutoEvaluationMode;
        private readonly Func<object, INotifyPropertyChanged, string, bool>[] m_EventFilter;
        private readonly TryExtract<INotifyPropertyChanged>[] m_Extractor;
        private readonly Predicate<object> m_IsEvaluableOn;

        /// <summary>
        /// Indicates the evauation mode when the condition is automatically evalauting after the target objects raise changes events
        /// </summary>
        public AutoEvaluationMode AutoEvaluationMode
        {
            get => m_AutoEvaluationMode;
        }

        /// <summary>
        /// Constructs a condition based on <see cref="INotifyPropertyChanged"/> objects
        /// </summary>
        /// <param name="evaluableChecker">Indicates whether the condition can be evaluated on target objects; null if not necessary</param>
        /// <param name="extractors">The methods to extract the observable objects from the target objects; if left <see langword="null"/> the base <see cref="DelayedCondition.Target"/> must implement <see cref="INotifyPropertyChanged"/>; all of the extractors must return non-<see langword="null"/> objects</param>
        /// <param name="eventFilters">Indicates whether to evaluate on the target objects returned by the <paramref name="extractors"/>; if left <see langword="null"/>, or an item is <see langword="null"/>, every event is used; the <paramref name="eventFilters"/> length must match the <paramref name="extractors"/> length</param>
        /// <param name="activateDelay">The desired delay between condition activation and raising of the evaluation notification event</param>
        /// <param name="deactivateDelay">The desired delay between condition deactivation and raising of the evaluation notification event</param>
        /// <param name="autoEvaluationMode">Indicates the evauation mode when the condition is automatically evalauting after the target objects raise changes events</param>
        protected MultiObservableCondition(Predicate<object> evaluableChecker, TryExtract<INotifyPropertyChanged>[] extractors, Func<object, INotifyPropertyChanged, string, bool>[] eventFilters, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode)
            : base(activateDelay, deactivateDelay)
        {
            // An empty array is rejected rather than defaulted, because it would yield a token
            // with no observables; only null falls back to the default extractor.
            if (extractors != null && extractors.Length < 1) throw new ArgumentException("At least one extractor must be specified", nameof(extractors));
            // Null means a single observable: the target itself, through the default extractor.
            if (extractors == null) extractors = Enumerable.Repeat(m_DefaultExtractor, 1).ToArray();
            else
            {
                // Cloned so that later edits to the caller's array cannot change which observables
                // this condition uses, and so null slots can be filled without touching the
                // caller's array.
                extractors = (TryExtract<INotifyPropertyChanged>[])extractors.Clone();
                for (int i = 0; i < extractors.Length; i++)
                {
                    if (extractors[i] == null)
                    {
                        extractors[i] = m_DefaultExtractor;
                    }
                }
            }
            if (evaluableChecker == null) evaluableChecker = m_DefaultEvaluableChecker;
            // Checked against the final extractors length, so with null extractors the filters
            // array must have exactly one item.
            if (eventFilters != null && eventFilters.Length != extractors.Length) throw new ArgumentException($"Filters length must match extractors length ({eventFilters.Length} != {extractors.Length})");
            // One always-true filter per extractor keeps m_EventFilter indexable by the same index
            // as m_Extractor.
            if (eventFilters == null) eventFilters = Enumerable.Repeat(m_DefaultEventFilter, extractors.Length).ToArray();
            else
            {
                // Cloned for the same reason as the extractors: null slots are replaced in place.
                eventFilters = (Func<object, INotifyPropertyChanged, string, bool>[])eventFilters.Clone();
                for (int i = 0; i < eventFilters.Length; i++)
                {
                    if (eventFilters[i] == null)
                    {
                        eventFilters[i] = m_DefaultEventFilter;
                    }
                }
            }
            m_Extractor = extractors;
            m_IsEvaluableOn = evaluableChecker;
            m_EventFilter = eventFilters;
            m_AutoEvaluationMode = autoEvaluationMode;
        }

        /// <summary>
        /// Determines whether a given target object can be used to activate the condition
        /// </summary>
        /// <param name="target">The target</param>
        /// <returns><see langword="false"/> if the target is null or is not of the type this condition applies to; <see langword="true"/> otherwise</returns>
        public override bool IsEvaluableOn(object target)
        {
            // The custom checker runs first; the extractors are only tried once it passes.
            if (m_IsEvaluableOn(target))
            {
                // Every extractor must succeed, so one failing observable makes the whole target
                // ineligible.
                foreach (var extractor in m_Extractor)
                {
                    if (!extractor(target, out _)) return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a token for the condition and the given <paramref name="sentry"/>
        /// </summary>
        /// <param name="sentry">The sentry that's activating</param>
        /// <returns>A newly created token</returns>
        protected sealed override DelayedConditionToken CreateDelayedToken(Sentry sentry)
        {
            // Slot i holds the result of extractor i; the token and the event filters rely on this
            // index pairing.
            INotifyPropertyChanged[] _observables = new INotifyPropertyChanged[m_Extractor.Length];
            for (int i = 0; i < m_Extractor.Length; i++)
            {
                if (m_Extractor[i](sentry.Target, out INotifyPropertyChanged observable))
                {
                    _observables[i] = observable;
                }
                else
                {
                    // Reached when the target stopped yielding an observable after IsEvaluableOn
                    // accepted it, or when IsEvaluableOn was never consulted.
                    throw new InvalidOperationException("Unable to extract the required observable object");
                }
            }
            return CreateMultiObservableToken(sentry, _observables);
        }

        /// <summary>
        /// Creates a token for the condition and the given <paramref name="sentry"/> and the <paramref name="observables"/>
        /// </summary>
        /// <param name="sentry">The sentry that's activating</param>
        /// <param name="observables">The one or more observables</param>
        /// <returns>A newly created token</returns>
        protected virtual MultiObservableConditionToken CreateMultiObservableToken(Sentry sentry, INotifyPropertyChanged[] observables)
        {
            return new MultiObservableConditionToken(sentry, this, observables);
        }

        /// <summary>
        /// Gets a snapshot of the state of the target object
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="token">The token</param>
        /// <returns>A snapshot of the state of the target object</returns>
        protected sealed override Snapshot GetSnapshot(object target, DelayedConditionToken token)
        {
            // The cast holds because CreateDelayedToken is sealed and only ever returns the token
            // from CreateMultiObservableToken, which must stay a MultiObservableConditionToken.
            return GetSnapshot(target, (MultiObservableConditionToken)token);
        }

        /// <summary>
        /// Gets a snapshot of the state of the target object
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="token">The token</param>
        /// <returns>A snapshot of the state of the target object</returns>
        protected abstract Snapshot GetSnapshot(object target, MultiObservableConditionToken token);

        /// <summary>
        /// Indicates whether the an observable property changing should cause a re-evaluation
        /// </summary>
        /// <param name="index">The index of the observable that raised the event</param>
        /// <param name="propertyName">The name of the property that changed</param>
        /// <param name="token">The corresponding token</param>
        /// <returns><see langword="true"/> if a re-evaluation should be triggered; <see langword="false"/> otherwise</returns>
        internal bool _RequiresEvaluation(int index, string propertyName, MultiObservableConditionToken token)
        {
            // The index is the position of the observable that raised the event, and it selects
            // the filter paired with that extractor.
            return m_EventFilter[index](token.Sentry.Target, token.Observables[index], propertyName);
        }
    }
}
