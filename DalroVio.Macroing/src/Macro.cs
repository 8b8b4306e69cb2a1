using System;
using System.Linq;
using System.Threading;

using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.Macroing
{
    /// <summary>
    /// An object of type Macro represents an action(s) sequence.
    /// </summary>
    public class Macro : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Every public entry point takes this lock. Monitor locks are reentrant, so Play can call
        /// Stop, Retry can call Play, and so on, on the same thread without deadlocking.
        /// </summary>
        private readonly object m_SyncRoot = new();
        private readonly ThreadSafeObservableCollection<MacroAction> m_Actions;
        private readonly ThreadSafeList<object> m_Results;
        /// <summary>
        /// -1 before the first step. It equals Actions.Count once every action has run, and
        /// otherwise it is the index of the action in flight.
        /// </summary>
        private int m_CurrentActionIndex;
        /// <summary>
        /// Token of the action in flight. Stop clears it; Pause keeps it so the same token can be
        /// restarted on resume.
        /// </summary>
        private MacroActionToken? m_CurrentToken;
        /// <summary>
        /// Set by Pause. On resume, the time since this moment is added to PauseTime.
        /// </summary>
        private DateTime? m_LastPause;
        /// <summary>
        /// Public Play resets this to 0 and only automatic retries raise it. The value is passed to
        /// the Failed handler.
        /// </summary>
        private int m_Retries;

        /// <summary>
        /// Maps the macro state onto the action at the current index. Idle maps to Queued, and no
        /// macro state ever maps to Skipped.
        /// </summary>
        private static MacroActionState Convert(MacroState state)
        {
            // All five MacroState values are listed, so only a value cast from outside the enum
            // reaches the throwing arm.
            return state switch
            {
                MacroState.Failed => MacroActionState.Failed,
                MacroState.Idle => MacroActionState.Queued,
                MacroState.Paused => MacroActionState.Paused,
                MacroState.Running => MacroActionState.Running,
                MacroState.Succeeded => MacroActionState.Succeeded,

                _ => throw new NotSupportedException("Unable to convert " + state.ToString() + " to a proper " + typeof(Exception).Name + " value"),
            };
        }

        /// <summary>
        /// Occurs when the Play fails on an action.
        /// </summary>
        public event EventHandler<MacroFailedEventArgs>? Failed;

        /// <summary>
        /// Occurs when a property on this macro changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Creates a new instance bound to the specified target.
        /// </summary>
        /// <param name="target">
        /// The target this instance is bound to.
        /// </param>
        public Macro(object target)
        {
            m_Actions = new ThreadSafeObservableCollection<MacroAction>();
            // Callers get a read-only view; only Import and Clear change the underlying list.
            Actions = m_Actions.AsReadOnlyObservable();
            // -1 means no action has started yet.
            m_CurrentActionIndex = -1;
            Target = target;
            m_Results = new ThreadSafeList<object>();
        }

        /// <summary>
        /// Gets the actions in this macro.
        /// </summary>
        public SimpleReadOnlyObservableCollection<MacroAction> Actions { get; private set; }

        /// <summary>
        /// Gets the overall state of this macro, is a combination of each action state and results.
        /// </summary>
        public MacroState OverallState { get; private set; }

        /// <summary>
        /// Gets the target this macro is bound to.
        /// </summary>
        public object Target { get; }

        /// <summary>
        /// Gets the index of the action currently running.
        /// </summary>
        /// <remarks>
        /// If this value is -1 that means that the action is not running, which usually means that the macro is Idle or Paused.
        /// </remarks>
        public int CurrentActionIndex
        {
            get
            {
                // With 3 actions the internal index becomes 3 after the last one, and that is
                // reported as -1 so callers never see an out-of-range index.
                return m_CurrentActionIndex == m_Actions.Count ? -1 : m_CurrentActionIndex;
            }
        }

        /// <summary>
        /// Gets the start time of the last play.
        /// </summary>
        public DateTime? LastPlay { get; private set; }

        /// <summary>
        /// Gets the amount of time spent waiting while this macro was Paused.
        /// </summary>
        public TimeSpan? PauseTime { get; private set; }

        /// <summary>
        /// Gets the stop time of the last play.
        /// </summary>
        public DateTime? LastStop { get; private set; }

        /// <summary>
        /// Clears the macro.
        /// </summary>
        public void Clear()
        {
            lock (m_SyncRoot)
            {
                // The state is set to Idle before Stop, so Stop only aborts the token: it records
                // no LastStop, does not switch to Failed and raises no Failed event.
                SetOverallState(MacroState.Idle);
                Stop(true);
                SetCurrentIndex(-1);

                m_Actions.Clear();
            }
        }

        /// <summary>
        /// Import a set of macro actions.
        /// </summary>
        /// <remarks>
        /// To successfully import the collection's elements must be compatible with the target managed by this instance.
        /// </remarks>
        /// <param name="actions">
        /// The collection of actions to import.
        /// </param>
        public void Import(params MacroAction[] actions)
        {
            lock (m_SyncRoot)
            {
                // Same ordering as Clear: reset to Idle first so the forced Stop cannot mark the
                // macro Failed.
                SetOverallState(MacroState.Idle);
                Stop(true);

                // A null array still resets the macro to Idle but adds nothing. New actions are
                // appended after any existing ones.
                if (actions != null)
                {
                    // Actions the target does not support are dropped without error.
                    foreach (MacroAction action in actions.Where((action) => action._IsSupportedBy(Target)))
                    {
                        m_Actions.Add(action);
                    }
                }
            }
        }

        /// <summary>
        /// Plays the actions in this macro.
        /// </summary>
        public void Play()
        {
            lock (m_SyncRoot)
            {
                // Play(false) does nothing while the macro is Failed; only Retry restarts a failed
                // run.
                m_Retries = 0;

                Play(false);
            }
        }

        /// <summary>
        /// Retries the failed action, this is a shortcut for the common scenario where one wants to retry the last action that has failed.
        /// </summary>
        public void Retry()
        {
            // A manual retry is not counted in the retry counter passed to the Failed handler.
            Retry(false);
        }

        private void Retry(bool incrementCounter)
        {
            lock (m_SyncRoot)
            {
                if (incrementCounter)
                {
                    m_Retries += 1;
                }

                Play(true);
            }
        }

        private void Play(bool allowRetry)
        {
            lock (m_SyncRoot)
            {
                // No effect while already Running or when there are no actions.
                if (OverallState != MacroState.Running && m_Actions.Count > 0)
                {
                    // Three ways in: a fresh start from Idle or Succeeded, a resume from Paused,
                    // or a retry from Failed.
                    bool retry_1 = OverallState == MacroState.Failed;
                    bool resume = OverallState == MacroState.Paused;
                    bool retry_2 = retry_1 && allowRetry;

                    // A Failed macro continues only when the caller allows a retry.
                    if (!retry_1 || retry_2)
                    {
                        SetOverallState(MacroState.Running);

                        // A resume keeps the index, the token and the collected results.
                        if (!resume)
                        {
                            if (!retry_2)
                            {
                                // Fresh start: reset the timing, drop old results and set the
                                // index to -1 so the first step advances to action 0.
                                SetLastPlay(DateTime.Now);
                                SetPauseTime(TimeSpan.Zero);

                                m_Results.Clear();
                                SetCurrentIndex(-1);
                            }
                            else
                            {
                                // Walk back from the failed action to the nearest one that can be
                                // retried, dropping results from that action onward. With actions
                                // 0 to 3, action 2 failed and not retryable, and action 1
                                // retryable: the index becomes 1, the results keep only action 0's
                                // entry, and the run restarts at action 1.
                                int currentActionIndex = m_CurrentActionIndex;

                                while (currentActionIndex >= 0)
                                {
                                    MacroAction? macroAction = m_Actions.ElementAtOrDefault(currentActionIndex);

                                    if (macroAction != null && macroAction.CanBeRetried)
                                    {
                                        break;
                                    }

                                    currentActionIndex--;

                                    // m_Results holds one entry per finished action, so entry i
                                    // belongs to action i. If the walk passes action 0, the index
                                    // ends at -1 and every result is removed.
                                    int firstRemovedIndex = Math.Max(currentActionIndex, 0);

                                    for (int i = m_Results.Count - 1; i >= firstRemovedIndex; i--)
                                    {
                                        // Always removes at the same position; the loop only
                                        // counts how many entries to drop.
                                        m_Results.RemoveAt(firstRemovedIndex);
                                    }
                                }

                                SetCurrentIndex(currentActionIndex);
                                // The time between the failure and the retry counts as pause time.
                                SetPauseTime(PauseTime + (DateTime.Now - LastStop));
                            }
                        }
                        else
                        {
                            SetPauseTime(PauseTime + (DateTime.Now - m_LastPause));
                        }

                        // On resume this is false: a paused token is reset and run again at the
                        // same index.
                        PerformStep(retry_2);
                    }
                }
            }
        }

        /// <summary>
        /// Pauses the execution of this macro.
        /// </summary>
        public void Pause()
        {
            lock (m_SyncRoot)
            {
                if (OverallState == MacroState.Running)
                {
                    // The handler is detached before pausing, so anything the paused token signals
                    // is ignored until resume attaches it again.
                    if (m_CurrentToken != null)
                    {
                        m_CurrentToken.PropertyChanged -= OnActionPropertyChanged;
                        m_CurrentToken._Pause();
                    }

                    m_LastPause = DateTime.Now;

                    SetOverallState(MacroState.Paused);
                }
            }
        }

        /// <summary>
        /// Stops the execution of this macro.
        /// </summary>
        public void Stop()
        {
            Stop(true);
        }

        /// <summary>
        /// forced is true for public Stop, Clear and Import, which raise no Failed event.
        /// PerformStep passes false when a run ends.
        /// </summary>
        private void Stop(bool forced)
        {
            lock (m_SyncRoot)
            {
                if (m_CurrentToken != null)
                {
                    // The handler is detached before aborting, so the token's switch to Failed
                    // does not drive PerformStep again.
                    m_CurrentToken.PropertyChanged -= OnActionPropertyChanged;
                    m_CurrentToken._Abort();

                    m_CurrentToken = null;
                }

                // LastStop is recorded only when a run had started.
                if (OverallState != MacroState.Idle)
                {
                    SetLastStop(DateTime.Now);
                }

                // Only an active run becomes Failed. A run that ended as Succeeded or Idle keeps
                // its state.
                if (OverallState == MacroState.Running || OverallState == MacroState.Paused)
                {
                    SetOverallState(MacroState.Failed);

                    if (!forced)
                    {
                        var failed = Failed;

                        if (failed != null)
                        {
                            // The current index still points at the action whose token failed.
                            var failedEventArgs = new MacroFailedEventArgs(m_Actions[m_CurrentActionIndex], m_Retries);

                            failed(this, failedEventArgs);

                            // An automatic retry happens only when the handler sets both Handled
                            // and AutoRetry. It runs on a pool thread and waits for the lock until
                            // this Stop returns.
                            if (failedEventArgs.Handled && failedEventArgs.AutoRetry)
                            {
                                ThreadPool.QueueUserWorkItem((obj) => Retry(true));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes no lock of its own. Every caller, Play, the queued step and the token state
        /// changes, holds m_SyncRoot when entering it.
        /// </summary>
        private void PerformStep(bool resume = false)
        {
            // Once paused or stopped, late token events do nothing here.
            if (OverallState == MacroState.Running)
            {
                // If the actions were emptied while running, the macro goes back to Idle without
                // raising Failed.
                if (m_Actions.Count > 0)
                {
                    // Advance when no action has started, when the current token did not fail, or
                    // when resuming or retrying. A failed token falls through to Stop(false).
                    if ((m_CurrentActionIndex < 0 || (m_CurrentToken != null && m_CurrentToken.State != MacroActionState.Failed)) || resume)
                    {
                        if (m_CurrentToken != null)
                        {
                            m_CurrentToken.PropertyChanged -= OnActionPropertyChanged;

                            // A paused token is reset and run again in place. Any other finished
                            // token is dropped and the index moves on.
                            if (m_CurrentToken.State != MacroActionState.Paused)
                            {
                                m_CurrentToken = null;

                                SetCurrentIndex(m_CurrentActionIndex + 1);
                            }
                            else
                            {
                                m_CurrentToken._Reset();
                            }
                        }
                        else if (!resume)
                        {
                            // A retry with no token runs the action at the current index again
                            // instead of skipping past it.
                            SetCurrentIndex(m_CurrentActionIndex + 1);
                        }

                        // Reaching Actions.Count means every action has run, and the macro ends as
                        // Succeeded.
                        if (m_CurrentActionIndex < m_Actions.Count)
                        {
                            WaitCallback waitCallback;
                            object state;

                            if (m_CurrentToken == null)
                            {
                                // Index -1, left by a retry that walked past action 0, yields no
                                // action. That queues a plain step, which advances to 0.
                                MacroAction? macroAction = m_Actions.ElementAtOrDefault(m_CurrentActionIndex);

                                if (macroAction != null)
                                {
                                    m_CurrentToken = macroAction.CreateToken(this);
                                }
                            }

                            if (m_CurrentToken != null)
                            {
                                state = m_CurrentToken;

                                // The results are read when the callback runs, so they include
                                // everything added before this action starts.
                                waitCallback = (state) =>
                                {
                                    ((MacroActionToken)state!)._Execute(MacroActionArgs._CreateMacroActionArgs(Target, m_Results.ToArray()));
                                };

                                // Removing the handler before adding it keeps exactly one
                                // subscription when the same paused token is run again.
                                m_CurrentToken.PropertyChanged -= OnActionPropertyChanged;
                                m_CurrentToken.PropertyChanged += OnActionPropertyChanged;
                            }
                            else
                            {
                                state = this;

                                waitCallback = (state) =>
                                {
                                    lock (m_SyncRoot)
                                    {
                                        ((Macro)state!).PerformStep();
                                    }
                                };
                            }

                            // Each action starts on the thread pool, so this call returns without
                            // waiting for the action. A token that signals synchronously queues
                            // the next step to the pool.
                            ThreadPool.QueueUserWorkItem(waitCallback, state);

                            // The run continues; Stop is reached only when it ends.
                            return;
                        }
                        else
                        {
                            SetOverallState(MacroState.Succeeded);
                        }
                    }
                }
                else
                {
                    SetOverallState(MacroState.Idle);
                }

                Stop(false);
            }
        }

        /// <summary>
        /// Raised on the token's thread while the token holds its own lock. Only Succeeded, Skipped
        /// and Failed move the macro; other states are ignored.
        /// </summary>
        private void OnActionPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                MacroActionToken macroActionCustomParameter = (MacroActionToken)sender!;

                if (macroActionCustomParameter.State == MacroActionState.Succeeded || macroActionCustomParameter.State == MacroActionState.Skipped)
                {
                    var result = macroActionCustomParameter.Result;

                    ThreadPool.QueueUserWorkItem((obj) =>
                    {
                        lock (m_SyncRoot)
                        {
                            if (ReferenceEquals(m_CurrentToken, macroActionCustomParameter))
                            {
                                // A skipped token adds Undefined, so entry i still belongs to action i.
                                m_Results.Add(result);
                                PerformStep();
                            }
                        }
                    });
                }
                else if (macroActionCustomParameter.State == MacroActionState.Failed)
                {
                    // PerformStep sees the Failed token and ends the run through Stop(false),
                    // which raises Failed.
                    ThreadPool.QueueUserWorkItem((obj) =>
                    {
                        lock (m_SyncRoot)
                        {
                            if (ReferenceEquals(m_CurrentToken, macroActionCustomParameter))
                            {
                                PerformStep();
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on an actual change; setting the same value again is silent.
        /// </summary>
        private bool SetOverallState(MacroState value)
        {
            if (OverallState != value)
            {
                OverallState = value;

                OnPropertyChanged("OverallState");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Listeners of the index are notified under two property names.
        /// </summary>
        private bool SetCurrentIndex(int value)
        {
            if (m_CurrentActionIndex != value)
            {
                m_CurrentActionIndex = value;

                OnPropertyChanged("Progress");
                OnPropertyChanged("CurrentActionIndex");

                return true;
            }

            return false;
        }

        protected bool SetLastPlay(DateTime? value)
        {
            if (!Equals(LastPlay, value))
            {
                LastPlay = value;

                OnPropertyChanged("LastPlay");

                return true;
            }

            return false;
        }

        protected bool SetPauseTime(TimeSpan? value)
        {
            if (!Equals(PauseTime, value))
            {
                PauseTime = value;

                OnPropertyChanged("PauseTime");

                return true;
            }

            return false;
        }

        protected bool SetLastStop(DateTime? value)
        {
            if (!Equals(LastStop, value))
            {
                LastStop = value;

                OnPropertyChanged("LastStop");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when a property on this macro changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Gets the list of results associated with the current execution.
        /// </summary>
        /// <remarks>
        /// The results associated with the current execution will contain the output of the executed actions.
        /// The results will be listed in the same order as the actions are in the collection.
        /// </remarks>
        /// <returns>
        /// The results associated with the current execution in the same order as the actions are in the collection.
        /// </returns>
        public object[] GetCurrentResults()
        {
            // Entry i is the result of action i. Skipped actions hold MacroAction.Undefined.
            return m_Results.ToArray();
        }

        /// <summary>
        /// Gets the state of the specified action.
        /// </summary>
        /// <param name="action">
        /// The macro action for which the state will be retrieved.
        /// </param>
        /// <returns>
        /// The state of the specified action.
        /// </returns>
        public MacroActionState GetActionState(MacroAction action)
        {
            return GetActionState(m_Actions.IndexOf(action));
        }

        /// <summary>
        /// Gets the state of the action in the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero based index of the action for which the state will be retrieved.
        /// </param>
        /// <returns>
        /// The state of the action in the specified index.
        /// </returns>
        public MacroActionState GetActionState(int index)
        {
            // The index and the state are each read once, so every check below works on the same
            // snapshot.
            int currentActionIndex = m_CurrentActionIndex;
            // An index at or past Actions.Count throws.
            if (m_Actions.Count <= index)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            MacroState overallState = OverallState;
            // While an index is set: the current action takes the macro's state, later actions are
            // Queued, and earlier ones are Succeeded or Skipped depending on whether their result
            // is Undefined. After a full run the index equals Actions.Count, so every action is
            // judged by its result.
            if (currentActionIndex >= 0)
            {
                if (currentActionIndex == index)
                {
                    return Convert(overallState);
                }

                if (currentActionIndex < index)
                {
                    return MacroActionState.Queued;
                }

                if (!MacroAction.Undefined.Equals(GetCurrentResults().ElementAtOrDefault(index)))
                {
                    return MacroActionState.Succeeded;
                }

                return MacroActionState.Skipped;
            }

            // With no current action, every action takes the macro's state, except that Undefined
            // results after a successful run read as Skipped.
            if (overallState == MacroState.Succeeded && MacroAction.Undefined.Equals(GetCurrentResults().ElementAtOrDefault(index)))
            {
                return MacroActionState.Skipped;
            }

            return Convert(overallState);
        }

        /// <summary>
        /// Gets the completion ratio, a value [0.0, 1.0] that represents the executed operations ratio for this macro.
        /// </summary>
        /// <remarks>
        /// The progress ratio will be computed only for the current OverallState value, completion ratio value for states Running and Paused may be unreliable.
        /// </remarks>
        /// <returns>
        /// a value [0.0, 1.0] representing the completion ratio of this macro.
        /// </returns>
        public double GetCompletionRatio()
        {
            int count = m_Actions.Count;
            int currentActionIndex = m_CurrentActionIndex;
            MacroState overallState = OverallState;

            if (count <= 0)
            {
                return 0.0;
            }

            // The ratio is index over count: with 4 actions at index 1 it is 0.25, and after a
            // full run (index 4) it is 1.0.
            if (currentActionIndex >= 0)
            {
                return currentActionIndex / (double)count;
            }

            // This relies on the enum order: Idle and Running give 0.0, and Failed or Paused with
            // no current index throw.
            if (overallState > MacroState.Running)
            {
                if (overallState == MacroState.Succeeded)
                {
                    return 1.0;
                }
            }
            else
            {
                return 0.0;
            }

            throw new NotSupportedException("Unable to compute a complation ratio, given the current state (" + overallState.ToString() + ")");
        }
    }
}
