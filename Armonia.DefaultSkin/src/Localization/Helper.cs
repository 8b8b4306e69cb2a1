/*
 * Provides one shared LocalizationSource for this assembly, keyed by the assembly's simple name
 * and a resource named "LocalizationTable".
 */
using DalroVio.Globalization;

namespace Armonia.DefaultSkin.Localization
{
    /// <summary>
    /// Contains the default <see cref="LocalizationSource"/>
    /// </summary>
    public static class Helper
    {
        #region Fields
        /// <summary>
        /// Created once during type initialization; typeof(Helper).Assembly resolves to the
        /// assembly that holds Helper, so the source follows any rename of that assembly.
        /// </summary>
        private readonly static LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly
                                                                                                                .GetName()
                                                                                                                .Name,
                                                                                                  @"LocalizationTable");
        #endregion

        #region Properties
        /// <summary>
        /// Gets the default Localization source
        /// </summary>
        public static LocalizationSource LocalizationSource { get { return m_LocalizationSource; } }
        #endregion
    } //clazz
} //ns
