/*
 * Exposes one shared localization source for this assembly, built from the assembly's simple name
 * and the table name "LocalizationTable".
 */
using DalroVio.Globalization;

namespace DalroVio.Audio.Extensions.EQCurves.Localization;

public static class Helper
{
    /// <summary>
    /// LocalizationSource
    /// </summary>
    public static LocalizationSource LocalizationSource => m_LocalizationSource;

    private static readonly LocalizationSource m_LocalizationSource = new(typeof(Helper).Assembly.GetName().Name,
        "LocalizationTable");
}
