/*
 * Runs actions on the UI thread from a background task, optionally after a sleep. The recursive
 * variant merges repeated requests for the same delegate. A shared dictionary, guarded by its
 * write lock, records which actions are scheduled and whether another run was asked for. The task
 * schedules itself once more when such a request came in.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Execute = Caliburn.Micro.Execute;

namespace DalroVio.Controls.Extensions
{
    public static class TaskFactoryExtension
    {
        /// <summary>
        /// Keyed by delegate equality, so the same method on the same target counts as one action.
        /// The value is the re-run flag.
        /// </summary>
        private static readonly ThreadSafeDictionary<Action, bool> m_invoking = new ThreadSafeDictionary<Action, bool>();

        public static void StartOnNextUiCycle(this TaskFactory factory, Action action)
        {
            StartOnNextUiCycle(factory, action, 0);
        }

        public static void StartOnNextUiCycle(this TaskFactory factory, Action action, int delay)
        {
            factory.StartNew(new Action(
                                  () =>
                                  {
                                      if (delay > 0)
                                          Thread.Sleep(delay);
                                      Execute.OnUIThread(action);
                                  }
                             )
            );
        }

        public static void StartOnNextUiCycleRecursive(this TaskFactory factory, Action action)
        {
            StartOnNextUiCycleRecursive(factory, action, 0);
        }

        public static void StartOnNextUiCycleRecursive(this TaskFactory factory, Action action, int delay)
        {
            using (WriteLockToken token = m_invoking.Lock.CreateWriteToken())
            {
                token.Acquire();

                // Already scheduled: only flag a re-run instead of starting a second task.
                if (m_invoking.ContainsKey(action))
                {
                    m_invoking[action] = true;
                    return;
                }

                m_invoking[action] = false;
            }

            factory.StartNew(new Action(
                                  () =>
                                  {
                                      var doReInvoke = false;

                                      try
                                      {
                                          if (delay > 0)
                                              Thread.Sleep(delay);

                                          // Clearing the flag here folds requests made during the
                                          // delay into this run, and only requests arriving from
                                          // now on cause a re-run. For example, calls at 0 and 50
                                          // ms with a delay of 100 ms give one run.
                                          m_invoking[action] = false;
                                          Execute.OnUIThread(action);
                                      }
                                      catch (Exception e)
                                      {
                                          Console.WriteLine(e);
                                          throw;
                                      }
                                      finally
                                      {
                                          // Reading the flag and removing the entry under one lock
                                          // means a request that arrives afterwards schedules a
                                          // fresh task instead of being lost.
                                          using (WriteLockToken token = m_invoking.Lock.CreateWriteToken())
                                          {
                                              token.Acquire();

                                              doReInvoke = m_invoking[action];
                                              m_invoking.Remove(action);
                                          }
                                      }

                                      // The re-run uses no delay. If the action threw, the rethrow
                                      // skips this step and any pending re-run is dropped.
                                      if (doReInvoke)
                                          StartOnNextUiCycleRecursive(factory, action);
                                  }
                             )
            );
        }
    }
}
