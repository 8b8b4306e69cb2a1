using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;

namespace DalroVio.Network
{
    /// <summary>
    /// The protocol handlers known to a communication manager, by name and version. Received bytes
    /// are sliced by every handler that runs on the link's manager.
    /// </summary>
    public class ProtocolManager
    {
        private readonly ThreadSafeDictionary<string, IProtocolHandler> m_handlers;

        public ProtocolManager()
        {
            m_handlers = new ThreadSafeDictionary<string, IProtocolHandler>();
            Handlers = new ThreadSafeReadOnlyDictionary<string, IProtocolHandler>(m_handlers);
        }

        public event EventHandler<IProtocolHandler> HandlerAdded;

        public event EventHandler<IProtocolHandler> HandlerRemoved;

        public IThreadSafeReadOnlyDictionary<string, IProtocolHandler> Handlers { get; }

        public static string GetKey(IProtocolHandler handler)
        {
            return $"{handler.Name} v{handler.Version}";
        }

        /// <summary>
        /// False when a handler of the same name and version is already there.
        /// </summary>
        public bool Add(IProtocolHandler handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            string key = GetKey(handler);
            using (var token = m_handlers.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_handlers.ContainsKey(key))
                {
                    LogManager.WriteWarning($"Protocol handler {key} is already registered");
                    return false;
                }

                m_handlers.Add(key, handler);
            }

            HandlerAdded?.Invoke(this, handler);
            return true;
        }

        public bool Remove(IProtocolHandler handler)
        {
            if (handler == null)
            {
                return false;
            }

            string key = GetKey(handler);
            bool removed;
            using (var token = m_handlers.Lock.CreateWriteToken())
            {
                token.Acquire();
                removed = m_handlers.TryGetValue(key, out IProtocolHandler known) && known == handler && m_handlers.Remove(key);
            }

            if (removed)
            {
                HandlerRemoved?.Invoke(this, handler);
            }

            return removed;
        }

        /// <summary>
        /// The handlers that run on the links of the manager.
        /// </summary>
        public IProtocolHandler[] GetHandlers(LinkManager manager)
        {
            return m_handlers.Values.Where(h => h.Supports(manager)).ToArray();
        }

        /// <summary>
        /// The frames every handler of the link's manager finds in count bytes of buffer from
        /// offset, in buffer order. consumed is how many bytes from offset the frames cover (the
        /// bytes past it may be the start of a frame still arriving). Frames of two handlers that
        /// overlap raise ConflictingProtocolsException.
        /// </summary>
        public HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count, out int consumed)
        {
            var entries = new List<HandleableEntry>();
            foreach (IProtocolHandler handler in GetHandlers(link.Manager))
            {
                HandleableEntry[] found;
                try
                {
                    found = handler.Slice(link, buffer, offset, count);
                }
                catch (Exception ex)
                {
                    LogManager.WriteWarning($"Protocol handler {GetKey(handler)} failed to slice data of link {link}: {ex.Message}");
                    continue;
                }

                if (found != null)
                {
                    entries.AddRange(found.Where(e => e != null));
                }
            }

            entries.Sort((a, b) => a.Offset.CompareTo(b.Offset));

            var conflicts = new List<Tuple<HandleableEntry, HandleableEntry>>();
            for (int i = 1; i < entries.Count; i++)
            {
                HandleableEntry previous = entries[i - 1];
                HandleableEntry current = entries[i];
                if (previous.Handler != current.Handler && current.Offset < previous.Offset + previous.Count)
                {
                    conflicts.Add(Tuple.Create(previous, current));
                }
            }

            if (conflicts.Count > 0)
            {
                throw new ConflictingProtocolsException(conflicts);
            }

            consumed = entries.Count == 0 ? 0 : entries.Max(e => e.Offset + e.Count) - offset;
            return entries.ToArray();
        }
    }
}
