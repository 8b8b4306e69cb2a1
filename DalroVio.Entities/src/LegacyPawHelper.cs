using System;
using System.Collections.Generic;

namespace DalroVio.Entities
{
    /// <summary>
    /// Recovers component values that older system (.paw) files did not store in the component's
    /// own status, but only in the saved view layout (for example the KDSP limiters' link settings).
    /// A UI plug-in registers one handler a component type and property name; the component, when
    /// its status lacks the value, asks here for it.
    /// </summary>
    public static class LegacyPawHelper
    {
        /// <summary>
        /// Reads a legacy value for one component; returns false when the legacy source holds none.
        /// </summary>
        public delegate bool ComponentValueRetriever<in TContainer, TValue>(TContainer container, out TValue value);

        /// <summary>
        /// Handlers by component type, value type and property name. A later registration for the
        /// same key replaces the earlier one.
        /// </summary>
        private static readonly Dictionary<Tuple<Type, Type, string>, Delegate> m_Handlers = new Dictionary<Tuple<Type, Type, string>, Delegate>();
        private static readonly object m_Sync = new object();

        /// <summary>
        /// Registers the handler that recovers <paramref name="propertyName"/> of a
        /// <typeparamref name="TContainer"/>.
        /// </summary>
        public static void RegisterComponentHandler<TContainer, TValue>(string propertyName, ComponentValueRetriever<TContainer, TValue> handler)
        {
            lock (m_Sync)
            {
                m_Handlers[Tuple.Create(typeof(TContainer), typeof(TValue), propertyName)] = handler;
            }
        }

        /// <summary>
        /// Asks the handler registered for <typeparamref name="TContainer"/> and
        /// <paramref name="propertyName"/> for the legacy value. Returns false, with the default
        /// value, when no handler is registered or the handler finds none.
        /// </summary>
        public static bool TryRetrieveValue<TContainer, TValue>(TContainer container, string propertyName, out TValue value)
        {
            Delegate handler;
            lock (m_Sync)
            {
                m_Handlers.TryGetValue(Tuple.Create(typeof(TContainer), typeof(TValue), propertyName), out handler);
            }

            if (handler is ComponentValueRetriever<TContainer, TValue> retriever)
            {
                return retriever(container, out value);
            }

            value = default(TValue);
            return false;
        }
    }
}
