using System;

namespace DalroVio.Macroing
{
    /// <summary>
    /// An object of type MacroActionArgs represents execution arguments for a MacroAction that are passed into the action at run-time.
    /// </summary>
    /// <seealso cref="MacroAction"/>
    public sealed class MacroActionArgs
    {
        private readonly object[] m_Results;
        private readonly object m_Target;

        /// <summary>
        /// The only way to create these arguments.
        /// </summary>
        internal static MacroActionArgs _CreateMacroActionArgs(object target, object[] results)
        {
            return new MacroActionArgs(target, results);
        }

        /// <summary>
        /// Gets the target this action belongs.
        /// </summary>
        public object Target => m_Target;

        /// <summary>
        /// Gets the results produced by the previous actions.
        /// </summary>
        public object[] Results => m_Results;

        private MacroActionArgs(object target, object[] results)
        {
            // results must be non-null; the first action gets an empty array.
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            m_Target = target;
            // Results returns this same array, not a copy.
            m_Results = results;
        }
    }
}
