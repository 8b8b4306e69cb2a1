/*
 * Watches one target object for a set of event definitions. Each definition's condition creates a
 * ConditionToken for this sentry, and two dictionaries map definition to token and token back to
 * definition. The definition list and the reverse map are built on the forward map's lock, so add
 * and remove update all three under one write lock. Evaluation runs through the token's condition
 * while holding a lock on the token; unless auto-evaluation is ignored, the sentry also answers
 * each token's own Evaluate requests. The internal _Signal methods translate a token back to its
 * definition and raise the matching public event.
 */
using DalroVio.Collections.Threading;
using DalroVio.Events.Interfaces;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Events
{
    [DebuggerDisplay("Definitions={Definitions.Count}, Target={Target}")]
    public class Sentry
    {
        /// <summary>
        /// Token to definition, used by the signal methods to find which definition a token belongs
        /// to.
        /// </summary>
        private readonly ThreadSafeDictionary<ConditionToken, EventDefinition> m_InverseTokenRegister;
        private readonly ThreadSafeObservableCollection<EventDefinition> m_definitions;
        /// <summary>
        /// Definition to token; the main register that Evaluate, GetSnapshot and the lookup methods
        /// read.
        /// </summary>
        private readonly ThreadSafeDictionary<EventDefinition, ConditionToken> m_TokenRegister;
        public event EventHandler<EventActivatedEventArgs>? EventActivated;
        public event EventHandler<EventSeverityChangedEventArgs>? EventSeverityChanged;
        public event EventHandler<EventDeactivatedEventArgs>? EventDeactivated;

        /// <summary>
        /// Set once by the constructor and never null.
        /// </summary>
        public object Target
        {
            get;
            private set;
        }

        /// <summary>
        /// For a source that implements IDelegateEventSource, this is the object it delegates to;
        /// for any other target it is Target itself.
        /// </summary>
        public object SourceTarget
        {
            get
            {
                if (Target is IDelegateEventSource)
                {
                    return ((IDelegateEventSource)Target).DelegateTarget;
                }
                return Target;
            }
        }

        /// <summary>
        /// Read-only view over m_definitions, so callers can observe the list but not change it.
        /// </summary>
        public SimpleReadOnlyObservableCollection<EventDefinition> Definitions
        {
            get;
            private set;
        }

        public bool IgnoreAutoEvaluation
        {
            get;
            private set;
        }

        /// <summary>
        /// Keeps auto-evaluation enabled.
        /// </summary>
        public Sentry(object target, params EventDefinition[] definitions) : this(target, false, definitions)
        {
        }

        public Sentry(object target, bool ignoreAutoEvaluate, params EventDefinition[] definitions)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            // A null array is treated as no definitions. A null element is rejected before any
            // state is set up, so a failed construction registers nothing.
            if (definitions == null)
            {
                definitions = Array.Empty<EventDefinition>();
            }
            else
            {
                for (int i = 0; i < definitions.Length; ++i)
                {
                    if (definitions[i] == null)
                    {
                        throw new ArgumentNullException("definitions[" + i + "]");
                    }
                }
            }
            IgnoreAutoEvaluation = ignoreAutoEvaluate;
            Target = target;
            m_TokenRegister = new ThreadSafeDictionary<EventDefinition, ConditionToken>();
            // Both the reverse map and the definition list share the forward map's lock, so one
            // write token guards all three collections.
            m_InverseTokenRegister = new ThreadSafeDictionary<ConditionToken, EventDefinition>(m_TokenRegister.Lock);
            m_definitions = new ThreadSafeObservableCollection<EventDefinition>(m_TokenRegister.Lock);
            Definitions = m_definitions.AsReadOnlyObservable();
            // Each definition goes through AddEvent, so duplicates in the array are skipped and
            // every accepted definition is evaluated once at once.
            foreach (EventDefinition definition in definitions)
            {
                AddEvent(definition);
            }
        }

        /// <summary>
        /// Returns true only for a definition not yet registered whose condition produced a token;
        /// a duplicate, or a null token, leaves all state unchanged and returns false.
        /// </summary>
        public bool AddEvent(EventDefinition definition)
        {
            using (var token = m_definitions.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (!m_definitions.Contains(definition))
                {
                    // The condition creates its token for this sentry; when it returns null, the
                    // definition is not registered at all.
                    ConditionToken conditionToken = definition.Condition._CreateToken(this);
                    if (conditionToken != null)
                    {
                        m_definitions.Add(definition);
                        m_TokenRegister[definition] = conditionToken;
                        m_InverseTokenRegister[conditionToken] = definition;
                        if (!IgnoreAutoEvaluation)
                        {
                            // The subscription is only made in auto-evaluation mode; RemoveEvent
                            // checks the same flag so that subscribe and unsubscribe stay paired.
                            conditionToken.Evaluate += OnEvaluateRequested;
                        }
                        // Evaluates the definition right away while still holding the write lock;
                        // the returned evaluation is discarded.
                        Evaluate(definition);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Auto-evaluation goes straight to the condition, taking the same per-token lock that
        /// Evaluate(definition, out snapshot) takes.
        /// </summary>
        private void OnEvaluateRequested(ConditionToken token)
        {
            lock (token)
            {
                // Only the condition's side effects matter here; the snapshot and the result are
                // dropped.
                token.Condition._Evaluate(Target, token, out _);
            }
        }

        public int RemoveAllEvents()
        {
            using (var token = m_definitions.Lock.CreateWriteToken())
            {
                token.Acquire();
                // Removing from a copied array avoids changing m_definitions while it is being
                // enumerated; Count tallies the removals that returned true.
                return m_definitions.ToArray().Count(RemoveEvent);
            }
        }

        public bool RemoveEvent(EventDefinition definition)
        {
            using (var token = m_definitions.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_definitions.Remove(definition))
                {
                    // Undoes AddEvent in reverse: drops both map entries, unsubscribes if
                    // auto-evaluation was on, then disposes the token when it implements
                    // IDisposable.
                    if (m_TokenRegister.TryGetValue(definition, out ConditionToken? conditionToken))
                    {
                        m_TokenRegister.Remove(definition);
                        m_InverseTokenRegister.Remove(conditionToken);
                        if (!IgnoreAutoEvaluation)
                        {
                            conditionToken.Evaluate -= OnEvaluateRequested;
                        }
                        (conditionToken as IDisposable)?.Dispose();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts only results whose IsActive is true; for example, three definitions with one
        /// active return 1.
        /// </summary>
        public int Evaluate()
        {
            return Evaluate(out _).Count((result) => result.IsActive);
        }

        public Evaluation[] Evaluate(out Snapshot[] snapshots)
        {
            List<Evaluation> results = new List<Evaluation>();
            List<Snapshot> snapshotList = new List<Snapshot>();
            // The two lists are filled in step, so results[i] and snapshots[i] come from the same
            // definition.
            foreach (KeyValuePair<EventDefinition,ConditionToken> item in m_TokenRegister)
            {
                Evaluation result = Evaluate(item.Key, out Snapshot snapshot);
                results.Add(result);
                snapshotList.Add(snapshot);
            }
            snapshots = snapshotList.ToArray();
            return results.ToArray();
        }

        public Evaluation Evaluate(EventDefinition definition)
        {
            return Evaluate(definition, out _);
        }

        public Evaluation Evaluate(EventDefinition definition, out Snapshot snapshot)
        {
            // Asking for a definition that is not registered throws InvalidOperationException
            // rather than returning an inactive result.
            if (m_TokenRegister.TryGetValue(definition, out ConditionToken? conditionToken))
            {
                // Locking on the token serializes this evaluation with OnEvaluateRequested for the
                // same token, so a definition is never evaluated concurrently.
                lock (conditionToken)
                {
                    return conditionToken.Condition._Evaluate(Target, conditionToken, out snapshot);
                }
            }
            else
            {
                throw new InvalidOperationException("The specified event " + definition + " is not monitored by the sentry");
            }
        }

        public ConditionToken GetConditionToken(EventDefinition definition)
        {
            // Unlike TryGetConditionToken, there is no presence check before the indexer reads the
            // register.
            return m_TokenRegister[definition];
        }

        public Snapshot GetSnapshot(EventDefinition definition)
        {
            // Builds a snapshot of the current state without evaluating it and without taking the
            // token lock.
            return definition.Condition._GetSnapshot(Target, m_TokenRegister[definition]);
        }

        public bool TryGetConditionToken(EventDefinition definition,
             [MaybeNullWhen(returnValue: false)] out ConditionToken token)
        {
            return m_TokenRegister.TryGetValue(definition, out token);
        }

        public bool TryGetSnapshot(EventDefinition definition,
             [MaybeNullWhen(returnValue: false)] out Snapshot snapshot)
        {
            if (m_TokenRegister.TryGetValue(definition, out ConditionToken? conditionToken))
            {
                snapshot = definition.Condition._GetSnapshot(Target, conditionToken);
                return true;
            }
            else
            {
                snapshot = null;
                return false;
            }
        }

        internal void _SignalEventActivated(ConditionToken token, Snapshot snapshot, Evaluation evaluation)
        {
            // Copying the delegate to a local keeps an unsubscribe between the null check and the
            // call from changing what is invoked.
            EventHandler<EventActivatedEventArgs>? handler = EventActivated;
            if (handler != null)
            {
                // A token that is no longer registered, for example after RemoveEvent, raises
                // nothing.
                if (m_InverseTokenRegister.TryGetValue(token, out EventDefinition? definition))
                {
                    handler.Invoke(this, new EventActivatedEventArgs(definition, evaluation));
                }
            }
        }

        internal void _SignalEventSeverityChanged(ConditionToken token, Snapshot snapshot, Evaluation evaluation)
        {
            EventHandler<EventSeverityChangedEventArgs>? handler = EventSeverityChanged;
            if (handler != null)
            {
                if (m_InverseTokenRegister.TryGetValue(token, out EventDefinition? definition))
                {
                    handler.Invoke(this, new EventSeverityChangedEventArgs(definition, evaluation));
                }
            }
        }

        internal void _SignalEventDeactivated(ConditionToken token, Snapshot snapshot, Evaluation evaluation)
        {
            EventHandler<EventDeactivatedEventArgs>? handler = EventDeactivated;
            if (handler != null)
            {
                if (m_InverseTokenRegister.TryGetValue(token, out EventDefinition? definition))
                {
                    handler.Invoke(this, new EventDeactivatedEventArgs(definition, evaluation));
                }
            }
        }
    }
}
