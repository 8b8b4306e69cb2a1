using System;

namespace Armonia.Common.Localization
{
    /// <summary>
    /// Contains the localization keys of Flow project.
    /// </summary>
    public class FlowKeys
    {
        #region Public properties

        /// <summary>
        /// Gets the name of language switch. The language could be Flow, English,
        /// Chinese, .....
        /// </summary>
        /// <value>The Language.</value>
        public static String Language
        {
            // Only the key is given here; it is looked up in the localization tables, so renaming
            // it means renaming the entry in every table too.
            get { return "__Flow"; }
        }
        #endregion
    }
}
