using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using DalroVio.Globalization;

namespace DalroVio.Windows.Markup.Localization;

/// <summary>
/// Route: A <c cref="LocalizationInfo"/> to a <c cref="FlowDirection"/> value.
/// Converter used by the WML language to localize the direction of the flow of texts in a <c cref="FrameworkElement"/>
/// </summary>
public class KeyToLocalizedFlowDirectionConverter : KeyToLocalizedResourceConverter<FlowDirection>
{
    // for thread safety and lazy instantiation
    static class Instancer
    {
        internal readonly static KeyToLocalizedFlowDirectionConverter _Instance = new KeyToLocalizedFlowDirectionConverter();
    }
    public static KeyToLocalizedFlowDirectionConverter Default => Instancer._Instance;

    protected override bool TryGetResource(string? assemblyName, string? tableName, string key, CultureInfo? localizationCulture, out FlowDirection resource)
    {
        // The resource is stored as text, such as "RightToLeft", and parsed into the enum name.
        if (LocalizedResourceManager.TryGetResource<string>(assemblyName, tableName, key, localizationCulture, out var tempValue))
        {
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings, so "1"
                // yields RightToLeft.
                resource = (FlowDirection)Enum.Parse(typeof(FlowDirection), tempValue);
                return true;
            }
            catch { }
        }
        // Reached when the key is missing or the text fails to parse; the parse exception is
        // swallowed so the caller sees only false.
        resource = default;
        return false;
    }
}
