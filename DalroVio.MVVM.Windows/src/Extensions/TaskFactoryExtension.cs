/*
 * Defers actions to the UI thread from a TaskFactory task, optionally after a delay in
 * milliseconds. The recursive variants coalesce repeated requests. For each context key, with a
 * shared global key as the default, a RecursiveUiInvokeContext records which actions are pending.
 * A request for an action that is already pending or running is folded into at most one follow-up
 * run instead of being queued.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroVio.MVVM.Windows.Extensions
{
    public static class TaskFactoryExtension
    { 
        public static void StartOnNextUiCycle(this TaskFactory factory, Action action)
        {
            StartOnNextUiCycle(factory, action, 0);
        }

        public static void StartOnNextUiCycle(this TaskFactory factory, Action action, int delay)
        {
            factory.StartNew(delegate
            {
                if (delay > 0)
                    System.Threading.Thread.Sleep(delay);

                // The delay sleeps the worker thread, not the UI thread; OnUIThread then marshals
                // the action to the UI thread.
                action.OnUIThread();
            });
        }

        public static void StartOnNextUiCycleRecursive(this TaskFactory factory, Action action)
        {
            StartOnNextUiCycleRecursive(factory, action, 0);
        }

        public static void StartOnNextUiCycleRecursive(this TaskFactory factory, Action action, int delay)
        {
            StartOnNextUiCycleRecursive(factory, action, delay, m_globalContextKey);
        }

        public static void StartOnNextUiCycleRecursive(this TaskFactory factory, Action action, object contextKey)
        {
            StartOnNextUiCycleRecursive(factory, action, 0, contextKey);
        }

        public static void StartOnNextUiCycleRecursive(this TaskFactory factory, Action action, int delay, object contextKey)
        {
            RecursiveUiInvokeContext context;

            // Double-checked creation: the unlocked lookup serves the common case, and the second
            // lookup under the write lock keeps two threads from each adding a context for the
            // same key.
            if (!m_invokingContexts.TryGetValue(contextKey, out context))
            {
                using (var intSentry = m_invokingContexts.Lock.CreateWriteToken())
                {
                    intSentry.Acquire();

                    if (!m_invokingContexts.TryGetValue(contextKey, out context))
                    {
                        context = new RecursiveUiInvokeContext();
                        m_invokingContexts.Add(contextKey, context);
                    }
                }
            }

            context.Invoke(factory, action, delay);
        }

        private static readonly object m_globalContextKey = new object();
        private static readonly ThreadSafeDictionary<object, RecursiveUiInvokeContext> m_invokingContexts = new ThreadSafeDictionary<object, RecursiveUiInvokeContext>();

        private class RecursiveUiInvokeContext
        {
            /// <summary>
            /// Maps each pending or running action, compared by delegate equality, to whether
            /// another run was requested in the meantime.
            /// </summary>
            private readonly ThreadSafeDictionary<Action, bool> m_invoking;

            public RecursiveUiInvokeContext()
            {
                m_invoking = new ThreadSafeDictionary<Action, bool>();
            }

            public void Invoke(TaskFactory factory, Action action, int delay)
            {
                using (var sentry = m_invoking.Lock.CreateWriteToken())
                {
                    sentry.Acquire();
                    // A repeat request only marks the flag; the task already scheduled will see
                    // it.
                    if (m_invoking.ContainsKey(action))
                    {
                        m_invoking[action] = true;
                        return;
                    }

                    m_invoking[action] = false;
                }

                factory.StartNew(delegate
                {
                    bool status = false;

                    try
                    {
                        if (delay > 0)
                            System.Threading.Thread.Sleep(delay);

                        // Clearing the flag just before running absorbs requests made during the
                        // delay into this run, so only requests made while the action runs trigger
                        // a rerun. Example: three calls during a 100 ms delay run the action once,
                        // and a fourth call during the run causes a second run.
                        m_invoking[action] = false;

                        action.OnUIThread();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        throw;
                    }
                    finally
                    {                        
                        using (var sentry = m_invoking.Lock.CreateWriteToken())
                        {
                            sentry.Acquire();

                            // The flag is read and the entry removed together under the lock, so
                            // the rerun below registers fresh; if the action threw, the rethrow
                            // skips the rerun.
                            status = m_invoking[action];
                            m_invoking.Remove(action);
                        }
                    }

                    if (status == true)
                        Invoke(factory, action, 0);
                });
            }
        }
    }
}
