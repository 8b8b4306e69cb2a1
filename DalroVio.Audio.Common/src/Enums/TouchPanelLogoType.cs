using System.ComponentModel;

namespace DalroVio.Audio.Common.Enums
{
    public enum TouchPanelLogoType
    {
        [Description("pack://application:,,,/Armonia.Workspace;component/Resources/EmptyLogo.png")]
        None = 0,
        [Description("pack://application:,,,/Armonia.Workspace;component/Resources/GarsalinLogo.png")]
        Default = 1,
        /// <summary>
        /// Has no Description, so no built-in pack resource image is attached.
        /// </summary>
        Custom = 2,

        /// <summary>
        /// A logo the touch panel sends with its image, like a custom one (DalroVio.Audio.Models.PhysicalControls's touch panel; value not given by the
        /// sources).
        /// </summary>
        Standard,

        /// <summary>
        /// The built-in logo that shows only the name (Armonia.Workspace's logo list puts it beside NoLogo and DefaultLogo); appended,
        /// its value not given by the sources, its image named as DalroVio.Audio.Common.Windows's port names it.
        /// </summary>
        [Description("pack://application:,,,/Armonia.Workspace;component/Resources/NameOnlyLogo.png")]
        NameOnly
    }
}
