using System.Windows;

namespace Armonia.Common
{
/// <summary>
/// Image keys are built from RESOURCE_ID_PREFIX plus the property name, for example "IMAGE_32x32_"
/// + "Save" gives "IMAGE_32x32_Save". The ids are written out literally, so changing the prefix
/// constant does not update them.
/// </summary>
public static class ImageKeys
{
/// <summary>
/// Indicates the id of the default images
/// </summary>
public const string COMMON_RESOURCE_ID = "IMAGE_32x32";

/// <summary>
/// Indicates a common prefix, not using directly
/// </summary>
public const string RESOURCE_ID_PREFIX = "IMAGE_32x32_";

/// <summary>
/// Provides a key to access Entities resource
/// </summary>
public static ComponentResourceKey Entities { get { return m_Entities; } }

/// <summary>
/// Provides a key to access Models resource
/// </summary>
public static ComponentResourceKey Models { get { return m_Models; } }

/// <summary>
/// Provides a key to access RemoteEntities resource
/// </summary>
public static ComponentResourceKey RemoteEntities { get { return m_RemoteEntities; } }

/// <summary>
/// Provides a key to access EntityDetails resource
/// </summary>
public static ComponentResourceKey EntityDetails { get { return m_EntityDetails; } }

/// <summary>
/// Provides a key to access Window resource
/// </summary>
public static ComponentResourceKey Window { get { return m_Window; } }

/// <summary>
/// Provides a key to access Windows resource
/// </summary>
public static ComponentResourceKey Windows { get { return m_Windows; } }

/// <summary>
/// Provides a key to access ShowWindows resource
/// </summary>
public static ComponentResourceKey ShowWindows { get { return m_ShowWindows; } }

/// <summary>
/// Provides a key to access HideWindows resource
/// </summary>
public static ComponentResourceKey HideWindows { get { return m_HideWindows; } }

/// <summary>
/// Provides a key to access New resource
/// </summary>
public static ComponentResourceKey New { get { return m_New; } }

/// <summary>
/// Provides a key to access Open resource
/// </summary>
public static ComponentResourceKey Open { get { return m_Open; } }

/// <summary>
/// Provides a key to access Save resource
/// </summary>
public static ComponentResourceKey Save { get { return m_Save; } }

/// <summary>
/// Provides a key to access SaveAs resource
/// </summary>
public static ComponentResourceKey SaveAs { get { return m_SaveAs; } }

/// <summary>
/// Provides a key to access Print resource
/// </summary>
public static ComponentResourceKey Print { get { return m_Print; } }

/// <summary>
/// Provides a key to access PrintPreview resource
/// </summary>
public static ComponentResourceKey PrintPreview { get { return m_PrintPreview; } }

/// <summary>
/// Provides a key to access Copy resource
/// </summary>
public static ComponentResourceKey Copy { get { return m_Copy; } }

/// <summary>
/// Provides a key to access Paste resource
/// </summary>
public static ComponentResourceKey Paste { get { return m_Paste; } }

/// <summary>
/// Provides a key to access Cut resource
/// </summary>
public static ComponentResourceKey Cut { get { return m_Cut; } }

/// <summary>
/// Provides a key to access Clone resource
/// </summary>
public static ComponentResourceKey Clone { get { return m_Clone; } }

/// <summary>
/// Provides a key to access SwitchWindows resource
/// </summary>
public static ComponentResourceKey SwitchWindows { get { return m_SwitchWindows; } }

/// <summary>
/// Provides a key to access CloseWindows resource
/// </summary>
public static ComponentResourceKey CloseWindows { get { return m_CloseWindows; } }

/// <summary>
/// Provides a key to access ShowAllDetails resource
/// </summary>
public static ComponentResourceKey ShowAllDetails { get { return m_ShowAllDetails; } }

/// <summary>
/// Provides a key to access HideAllDetails resource
/// </summary>
public static ComponentResourceKey HideAllDetails { get { return m_HideAllDetails; } }

/// <summary>
/// Provides a key to access PinWindows resource
/// </summary>
public static ComponentResourceKey PinWindows { get { return m_PinWindows; } }

/// <summary>
/// Provides a key to access UnpinWindows resource
/// </summary>
public static ComponentResourceKey UnpinWindows { get { return m_UnpinWindows; } }

/// <summary>
/// Provides a key to access ZoomIn resource
/// </summary>
public static ComponentResourceKey ZoomIn { get { return m_ZoomIn; } }

/// <summary>
/// Provides a key to access ZoomOut resource
/// </summary>
public static ComponentResourceKey ZoomOut { get { return m_ZoomOut; } }

/// <summary>
/// Provides a key to access Remove resource
/// </summary>
public static ComponentResourceKey Remove { get { return m_Remove; } }

/// <summary>
/// Provides a key to access BringForward resource
/// </summary>
public static ComponentResourceKey BringForward { get { return m_BringForward; } }

/// <summary>
/// Provides a key to access BringToFront resource
/// </summary>
public static ComponentResourceKey BringToFront { get { return m_BringToFront; } }

/// <summary>
/// Provides a key to access SendBackward resource
/// </summary>
public static ComponentResourceKey SendBackward { get { return m_SendBackward; } }

/// <summary>
/// Provides a key to access SendToBack resource
/// </summary>
public static ComponentResourceKey SendToBack { get { return m_SendToBack; } }

/// <summary>
/// Provides a key to access AlignLeft resource
/// </summary>
public static ComponentResourceKey AlignLeft { get { return m_AlignLeft; } }

/// <summary>
/// Provides a key to access AlignRight resource
/// </summary>
public static ComponentResourceKey AlignRight { get { return m_AlignRight; } }

/// <summary>
/// Provides a key to access AlignBottom resource
/// </summary>
public static ComponentResourceKey AlignBottom { get { return m_AlignBottom; } }

/// <summary>
/// Provides a key to access AlignTop resource
/// </summary>
public static ComponentResourceKey AlignTop { get { return m_AlignTop; } }

/// <summary>
/// Provides a key to access AlignVerticalCenters resource
/// </summary>
public static ComponentResourceKey AlignVerticalCenters { get { return m_AlignVerticalCenters; } }

/// <summary>
/// Provides a key to access AlignHorizontalCenters resource
/// </summary>
public static ComponentResourceKey AlignHorizontalCenters { get { return m_AlignHorizontalCenters; } }

/// <summary>
/// Provides a key to access DistributeVertically resource
/// </summary>
public static ComponentResourceKey DistributeVertically { get { return m_DistributeVertically; } }

/// <summary>
/// Provides a key to access DistributeHorizontally resource
/// </summary>
public static ComponentResourceKey DistributeHorizontally { get { return m_DistributeHorizontally; } }

/// <summary>
/// Static readonly fields give one shared key per image, so XAML and code lookups compare equal
/// through the type and id.
/// </summary>
private static readonly ComponentResourceKey m_Entities = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Entities");

private static readonly ComponentResourceKey m_Models = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Models");

private static readonly ComponentResourceKey m_RemoteEntities = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_RemoteEntities");

private static readonly ComponentResourceKey m_EntityDetails = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_EntityDetails");

private static readonly ComponentResourceKey m_Window = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Window");

private static readonly ComponentResourceKey m_Windows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Windows");

private static readonly ComponentResourceKey m_ShowWindows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_ShowWindows");

private static readonly ComponentResourceKey m_HideWindows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_HideWindows");

private static readonly ComponentResourceKey m_New = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_New");

private static readonly ComponentResourceKey m_Open = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Open");

private static readonly ComponentResourceKey m_Save = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Save");

private static readonly ComponentResourceKey m_SaveAs = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_SaveAs");

private static readonly ComponentResourceKey m_Print = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Print");

private static readonly ComponentResourceKey m_PrintPreview = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_PrintPreview");

private static readonly ComponentResourceKey m_Copy = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Copy");

private static readonly ComponentResourceKey m_Paste = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Paste");

private static readonly ComponentResourceKey m_Cut = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Cut");

private static readonly ComponentResourceKey m_Clone = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Clone");

private static readonly ComponentResourceKey m_SwitchWindows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_SwitchWindows");

private static readonly ComponentResourceKey m_CloseWindows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_CloseWindows");

private static readonly ComponentResourceKey m_ShowAllDetails = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_ShowAllDetails");

private static readonly ComponentResourceKey m_HideAllDetails = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_HideAllDetails");

private static readonly ComponentResourceKey m_PinWindows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_PinWindows");

private static readonly ComponentResourceKey m_UnpinWindows = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_UnpinWindows");

private static readonly ComponentResourceKey m_ZoomIn = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_ZoomIn");

private static readonly ComponentResourceKey m_ZoomOut = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_ZoomOut");

private static readonly ComponentResourceKey m_Remove = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_Remove");

private static readonly ComponentResourceKey m_BringForward = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_BringForward");

private static readonly ComponentResourceKey m_BringToFront = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_BringToFront");

private static readonly ComponentResourceKey m_SendBackward = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_SendBackward");

private static readonly ComponentResourceKey m_SendToBack = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_SendToBack");

private static readonly ComponentResourceKey m_AlignLeft = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_AlignLeft");

private static readonly ComponentResourceKey m_AlignRight = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_AlignRight");

private static readonly ComponentResourceKey m_AlignBottom = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_AlignBottom");

private static readonly ComponentResourceKey m_AlignTop = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_AlignTop");

private static readonly ComponentResourceKey m_AlignVerticalCenters = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_AlignVerticalCenters");

private static readonly ComponentResourceKey m_AlignHorizontalCenters = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_AlignHorizontalCenters");

private static readonly ComponentResourceKey m_DistributeVertically = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_DistributeVertically");

private static readonly ComponentResourceKey m_DistributeHorizontally = new ComponentResourceKey(
typeof(ImageKeys),
"IMAGE_32x32_DistributeHorizontally");
}

}
