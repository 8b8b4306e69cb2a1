using System;

namespace DalroVio.Plugins
{
    /// <summary>
    /// An exception thrown when a plugin is failed to activate.
    /// </summary>
    public class PluginActivationException : Exception
    {
        /// <summary>
        /// Gets the token of the plugin that failed to activate.
        /// </summary>
        public PluginToken Token { get; }

        /// <summary>
        /// Internal, so only this assembly can raise it.
        /// </summary>
        internal PluginActivationException(PluginToken token, string message, Exception innerException)
            : base(message, innerException)
        {
            if (token == null) throw new ArgumentNullException(nameof(token));

            Token = token;
        }

        public override string ToString()
        {
            // The plugin line goes first so the failing plugin is named above the base text: type,
            // message, inner exception and stack trace.
            return "Plugin: " + Token?.ToString() + Environment.NewLine + base.ToString();
        }
    }
}
