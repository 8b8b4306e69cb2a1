/*
 * Lists the touch panel logo kinds. The Description on each built-in kind holds the pack URI of
 * its image, which TouchPanelLogo uses as that logo's image source; Custom has no Description.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.Windows.PhysicalEntities.Enums
{
    /// <summary>
    /// Numeric values follow declaration order (NameOnly 0, Default 1, Custom 2, None 3), and
    /// TouchPanelLogo.SetStatus casts the stored Type back to this enum.
    /// </summary>
    public enum TouchPanelLogoType
    {
        [Description(@"pack://application:,,,/DalroVio.Audio.Common.Windows;component/PhysicalEntities/Resources/NameOnlyLogo.png")]
        NameOnly = 0,
        [Description(@"pack://application:,,,/DalroVio.Audio.Common.Windows;component/PhysicalEntities/Resources/GarsalinLogo.png")]
        Default,
        Custom,
        [Description(@"pack://application:,,,/DalroVio.Audio.Common.Windows;component/PhysicalEntities/Resources/EmptyLogo.png")]
        None,
    }
}
