using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Status
{
    /// <summary>
    /// The application's clipboard with one slot per context: what is copied under a context (a tag
    /// naming the kind of data, e.g. the settings of one device family) is pasted only under the
    /// same context, and copying again under it replaces the data. Contexts are kept apart, so a
    /// copy under one never clears another.
    /// </summary>
    public static class MultiClipboard
    {
        private static readonly object s_SyncRoot = new object();
        private static readonly Dictionary<string, object> s_Contexts = new Dictionary<string, object>();

        /// <summary>
        /// Stores the data under the context, replacing what it held.
        /// </summary>
        public static void Set(string context, object data)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            lock (s_SyncRoot)
            {
                s_Contexts[context] = data;
            }
        }

        /// <summary>
        /// False when nothing was stored under the context (or it was removed).
        /// </summary>
        public static bool TryGet(string context, out object data)
        {
            lock (s_SyncRoot)
            {
                data = null;
                return context != null && s_Contexts.TryGetValue(context, out data);
            }
        }

        /// <summary>
        /// Forgets what the context holds; the other contexts keep theirs.
        /// </summary>
        public static void RemoveContext(string context)
        {
            if (context == null)
                return;

            lock (s_SyncRoot)
            {
                s_Contexts.Remove(context);
            }
        }
    }
}
