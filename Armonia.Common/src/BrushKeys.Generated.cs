using System.Windows;

namespace Armonia.Common
{
/// <summary>
/// Theme brush keys owned by this type. XAML resources must be declared with the same type and id
/// strings (for example "BRUSH_Foreground") or lookups will fail. Renaming an id string breaks
/// every theme dictionary that uses it.
/// </summary>
public static class BrushKeys
{
/// <summary>
/// Provides a key to access Foreground resource
/// </summary>
public static ComponentResourceKey Foreground { get; private set; } 

/// <summary>
/// Provides a key to access DisabledForeground resource
/// </summary>
public static ComponentResourceKey DisabledForeground { get; private set; } 

/// <summary>
/// Provides a key to access Background resource
/// </summary>
public static ComponentResourceKey Background { get; private set; } 

/// <summary>
/// Provides a key to access SunkenBackground resource
/// </summary>
public static ComponentResourceKey SunkenBackground { get; private set; } 

/// <summary>
/// Provides a key to access DisabledSunkenBackground resource
/// </summary>
public static ComponentResourceKey DisabledSunkenBackground { get; private set; } 

/// <summary>
/// Provides a key to access Highlight resource
/// </summary>
public static ComponentResourceKey Highlight { get; private set; } 

/// <summary>
/// Provides a key to access DisabledHighlight resource
/// </summary>
public static ComponentResourceKey DisabledHighlight { get; private set; } 

/// <summary>
/// Provides a key to access RaisedHighlight resource
/// </summary>
public static ComponentResourceKey RaisedHighlight { get; private set; } 

/// <summary>
/// Provides a key to access Shadow resource
/// </summary>
public static ComponentResourceKey Shadow { get; private set; } 

/// <summary>
/// Provides a key to access RaisedShadow resource
/// </summary>
public static ComponentResourceKey RaisedShadow { get; private set; } 

/// <summary>
/// Provides a key to access DisabledShadow resource
/// </summary>
public static ComponentResourceKey DisabledShadow { get; private set; } 

/// <summary>
/// Provides a key to access Checked resource
/// </summary>
public static ComponentResourceKey Checked { get; private set; } 

/// <summary>
/// Provides a key to access HeaderBorder resource
/// </summary>
public static ComponentResourceKey HeaderBorder { get; private set; } 

/// <summary>
/// Provides a key to access HeaderBackground resource
/// </summary>
public static ComponentResourceKey HeaderBackground { get; private set; } 

/// <summary>
/// Provides a key to access Background2 resource
/// </summary>
public static ComponentResourceKey Background2 { get; private set; } 

/// <summary>
/// Provides a key to access Title resource
/// </summary>
public static ComponentResourceKey Title { get; private set; } 

/// <summary>
/// Provides a key to access Background3 resource
/// </summary>
public static ComponentResourceKey Background3 { get; private set; } 

/// <summary>
/// Provides a key to access BorderDisabled resource
/// </summary>
public static ComponentResourceKey BorderDisabled { get; private set; } 

/// <summary>
/// Provides a key to access CommonBackground resource
/// </summary>
public static ComponentResourceKey CommonBackground { get; private set; } 

/// <summary>
/// Provides a key to access CommonDisabled resource
/// </summary>
public static ComponentResourceKey CommonDisabled { get; private set; } 

/// <summary>
/// Provides a key to access ExpanderBackground resource
/// </summary>
public static ComponentResourceKey ExpanderBackground { get; private set; } 

/// <summary>
/// Provides a key to access ExpanderForeground resource
/// </summary>
public static ComponentResourceKey ExpanderForeground { get; private set; } 

/// <summary>
/// Provides a key to access MouseOver resource
/// </summary>
public static ComponentResourceKey MouseOver { get; private set; } 

/// <summary>
/// Provides a key to access MouseDown resource
/// </summary>
public static ComponentResourceKey MouseDown { get; private set; } 

/// <summary>
/// Provides a key to access ControlBackground resource
/// </summary>
public static ComponentResourceKey ControlBackground { get; private set; } 

/// <summary>
/// Provides a key to access PatternBackground resource
/// </summary>
public static ComponentResourceKey PatternBackground { get; private set; } 

/// <summary>
/// Provides a key to access WorkspaceBackground resource
/// </summary>
public static ComponentResourceKey WorkspaceBackground { get; private set; } 

/// <summary>
/// Provides a key to access StandardBackground resource
/// </summary>
public static ComponentResourceKey StandardBackground { get; private set; } 

/// <summary>
/// <inheritdoc/>
/// </summary>
 static BrushKeys()
{
// The property name and the id do not match here: MouseDown uses "BRUSH_Down", so themes must
// define it under that id.
MouseDown = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Down");
 
MouseOver = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_MouseOver");
 
ExpanderForeground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_ExpanderForeground");
 
ExpanderBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_ExpanderBackground");
 
CommonDisabled = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_CommonDisabled");
 
CommonBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_CommonBackground");
 
BorderDisabled = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_BorderDisabled");
 
Background3 = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Background3");
 
Title = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Title");
 
Background2 = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Background2");
 
HeaderBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_HeaderBackground");
 
HeaderBorder = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_HeaderBorder");
 
Checked = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Checked");
 
DisabledShadow = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_DisabledShadow");
 
RaisedShadow = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_RaisedShadow");
 
Shadow = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Shadow");
 
RaisedHighlight = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_RaisedHighlight");
 
DisabledHighlight = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_DisabledHighlight");
 
Highlight = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Highlight");
 
DisabledSunkenBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_DisabledSunkenBackground");
 
SunkenBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_SunkenBackground");
 
Background = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Background");
 
Foreground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_Foreground");
 
DisabledForeground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_DisabledForeground");
 
ControlBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_ControlBackground");
 
PatternBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_PatternBackground");
 
WorkspaceBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_WorkspaceBackground");
 
StandardBackground = new ComponentResourceKey(
typeof(BrushKeys),
"BRUSH_StandardBackground");
}
}

}
