/*
 * Turns a LayerMode into the localized key of the mode after it. It finds the mode's place among
 * all LayerMode values, steps one ahead and hands that value to EnumToKeyWMLConverter. Only this
 * direction is supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Common.Equalizers;
using DalroVio.Extensions;
using DalroVio.Windows.Markup.Localization;

namespace DalroVio.Audio.Controls.Converters;

[ValueConversion(
    typeof(LayerMode),
    typeof(string))]
public class NextLayerModeToKeyConverter :
    IValueConverter
{
    private static class Instancer
    {
        #region Fields

        internal static readonly NextLayerModeToKeyConverter _Instance = new();

        #endregion Fields
    }

    #region Fields

    /// <summary>
    /// Enum.GetValues sorts the values by their underlying numbers, and that order decides which
    /// mode counts as next.
    /// </summary>
    private static readonly IList<LayerMode> m_ModeValues = new List<LayerMode>((LayerMode[])Enum.GetValues(typeof(LayerMode)));

    #endregion Fields

    #region Properties

    public static NextLayerModeToKeyConverter Default
    {
        get => Instancer._Instance;
    }

    #endregion Properties

    #region Methods

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is LayerMode mode)
        {
            // A value missing from the list makes IndexOf return -1, so the step lands on index 0.
            var nextMode = m_ModeValues.IndexOf(mode) + 1;
            // Before the lookup, the index goes through Wrap with bounds 0 and the number of
            // modes.
            return EnumToKeyWMLConverter.Default.Convert(m_ModeValues[nextMode.Wrap(0, m_ModeValues.Count, false)], targetType, parameter, culture);
        }
        return default;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Cannot convert back a key to a proper layer mode");
    }

    #endregion Methods
}
