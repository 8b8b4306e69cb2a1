/*
 * Runs queued actions one at a time, in the order they were enqueued, on a single background
 * thread. The static constructor starts that thread the first time the class is used. Enqueue
 * never blocks because the collection is unbounded. A thrown exception is traced and swallowed, so
 * later items still run. Being a background thread, it does not keep the process alive, and items
 * still pending at exit may never run.
 */
using System.Collections.Concurrent;
using DalroVio.Wrapper.Audinate.Diagnostics;

namespace DalroVio.Wrapper.Audinate.Internal
{
    internal static class WorkQueue {
        private static readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>(new ConcurrentQueue<Action>());
        
        static WorkQueue() 
        {
            var thread = new Thread(run) { IsBackground = true, Name = "DalroVio.Wrapper.Audinate worker" };
            thread.Start();
        }

        private static void run()
        {
            foreach (var work in m_queue.GetConsumingEnumerable())
            {
                try 
                {
                    work();
                }
                catch (Exception e)
                {
                    WrapperTrace.Error($"Worker item threw: {e}");
                }
            }
        }

        internal static void Enqueue(Action work) => m_queue.Add(work);
    }
}
