using System;

namespace DalroVio.Utilities
{
    /// <summary>
    /// Static access to the application's services, resolved through the last created
    /// <see cref="PIoCServiceProvider" />.
    /// </summary>
    public static class PIoC
    {
        private static volatile PIoCServiceProvider m_provider;

        internal static void _SetProvider(PIoCServiceProvider provider) => m_provider = provider;

        /// <summary>
        /// Returns the service exported for <typeparamref name="T" />.
        /// </summary>
        /// <exception cref="InvalidOperationException">No provider exists, or nothing is exported.</exception>
        public static T Get<T>() => Get<T>(null);

        /// <summary>
        /// Returns the service exported under the contract <paramref name="key" />, or for
        /// <typeparamref name="T" /> when no key is given.
        /// </summary>
        public static T Get<T>(string key)
        {
            var provider = m_provider ?? throw new InvalidOperationException("The service provider has not been created yet");

            return (T)provider.GetInstance(typeof(T), key);
        }
    }
}
