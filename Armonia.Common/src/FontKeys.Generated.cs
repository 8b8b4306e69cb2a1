using System.Windows;

namespace Armonia.Common
{
/// <summary>
/// Font keys follow the same scheme as BrushKeys: this type as owner plus a "FONT_" prefixed id.
/// </summary>
public static class FontKeys
{
/// <summary>
/// Provides a key to access FontFamily resource
/// </summary>
public static ComponentResourceKey FontFamily { get; private set; } 

/// <summary>
/// <inheritdoc/>
/// </summary>
 static FontKeys()
{
FontFamily = new ComponentResourceKey(
typeof(FontKeys),
"FONT_FontFamily");
}
}

}
