/*
 * Anchor control that adds nothing to BaseAnchorControl except its own default style key, so a
 * theme can give it a separate template.
 */
using System.Windows;

namespace DalroVio.Controls.Designer
{
    public class AnchorTargetControl : BaseAnchorControl
    {
        #region Constructor

        static AnchorTargetControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AnchorTargetControl), new FrameworkPropertyMetadata(typeof(AnchorTargetControl)));
        }

        public AnchorTargetControl()
        {
        }
        #endregion
    }
}
