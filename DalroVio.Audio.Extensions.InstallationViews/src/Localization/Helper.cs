/*
 * Exposes one shared localization source, created once from this assembly's name and a fixed table
 * name.
 */
using System.Reflection;
using DalroVio.Globalization;

namespace DalroVio.Audio.Extensions.InstallationViews.Localization;

public static class Helper
{
    public static LocalizationSource LocalizationSource => m_LocalizationSource;

    private static readonly LocalizationSource m_LocalizationSource =
        new (typeof(Helper).Assembly.GetName().Name, $"LocalizationTable");
}
