using System;

namespace DalroVio.Macroing
{
    /// <summary>
    /// Returns whether the call succeeded and may replace the result through the ref parameter.
    /// </summary>
    public delegate bool MacroFunctionCallback(MacroActionArgs actionArgs, ref object result);

    public class MacroFunction
    {
        private readonly string m_Description;
        private readonly MacroFunctionCallback m_Function;
        private readonly string m_Name;

        public string Name => m_Name;
        public string Description => m_Description;

        /// <summary>
        /// Creates A new instance of type MacroFunction.
        /// </summary>
        /// <param name="name">
        /// The function name, must be a non null or empty string.
        /// </param>
        /// <param name="description">
        /// The function description.
        /// </param>
        /// <param name="function">
        /// The function to be called.
        /// </param>
        public MacroFunction(string name, string description, MacroFunctionCallback function)
        {
            // The name must be non-empty; the description may be null.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The name must be a not null or empty string", "name");
            }

            if (function == null)
            {
                throw new ArgumentNullException("function");
            }

            m_Name = name;
            m_Description = description;
            m_Function = function;
        }

        /// <summary>
        /// Invokes this function.
        /// </summary>
        /// <remarks>
        /// If the function won't return a value the "result" value will be MacroAction.NoResult
        /// </remarks>
        /// <param name="actionArgs">
        /// The action arguments that describe the action that invoked this function.
        /// </param>
        /// <param name="result">
        /// The result that this function generated.
        /// </param>
        public bool Invoke(MacroActionArgs actionArgs, out object result)
        {
            // Preset so a callback that never assigns result yields NoResult rather than null.
            result = MacroAction.NoResult;

            return m_Function(actionArgs, ref result);
        }
    }
}
