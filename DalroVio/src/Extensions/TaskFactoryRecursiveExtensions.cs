namespace DalroVio.Extensions
{
    /// <summary>
    /// Starts work on a worker thread, never twice at the same time for one context key: a start
    /// while the work runs makes it run once more when it ends, however many starts came.
    /// </summary>
    public static class TaskFactoryRecursiveExtensions
    {
        private sealed class State
        {
            public bool Pending;
            public Task Task;
        }

        private static readonly Dictionary<object, State> m_states = new Dictionary<object, State>();

        public static Task StartNewRecursive(this TaskFactory factory, Action action)
        {
            return StartNewRecursive(factory, action, action);
        }

        public static Task StartNewRecursive(this TaskFactory factory, Action action, object contextKey)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            return start(factory, () => { action(); return Task.CompletedTask; }, contextKey ?? action);
        }

        public static Task StartNewRecursive(this TaskFactory factory, Func<Task> function)
        {
            return StartNewRecursive(factory, function, function);
        }

        /// <summary>
        /// The same for an asynchronous method: a run lasts until the task it returns completes.
        /// </summary>
        public static Task StartNewRecursive(this TaskFactory factory, Func<Task> function, object contextKey)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            return start(factory, function, contextKey ?? function);
        }

        /// <summary>
        /// Forgets the key's context: a run requested while the work runs is dropped, and the next
        /// start with that key begins a new context.
        /// </summary>
        internal static void RemoveContext(object contextKey)
        {
            lock (m_states)
            {
                if (m_states.TryGetValue(contextKey, out State state))
                {
                    state.Pending = false;
                    m_states.Remove(contextKey);
                }
            }
        }

        private static Task start(TaskFactory factory, Func<Task> function, object key)
        {
            lock (m_states)
            {
                if (m_states.TryGetValue(key, out State running))
                {
                    running.Pending = true;
                    return running.Task;
                }

                var state = new State();
                m_states.Add(key, state);
                state.Task = factory.StartNew(async () =>
                {
                    try
                    {
                        bool again;
                        do
                        {
                            lock (m_states)
                            {
                                state.Pending = false;
                            }

                            await function();

                            lock (m_states)
                            {
                                again = state.Pending;
                            }
                        }
                        while (again);
                    }
                    finally
                    {
                        lock (m_states)
                        {
                            if (m_states.TryGetValue(key, out State current) && current == state)
                            {
                                m_states.Remove(key);
                            }
                        }
                    }
                }).Unwrap();
                return state.Task;
            }
        }
    }
}
