/*
 * A content control that carries position and size values for the designer canvas interfaces. Each
 * value is a plain auto-property with a validity flag and raises no change notification.
 */
using System.Windows.Controls;
using DalroVio.Controls.Designer;
using static DalroVio.Controls.Designer.DesignerBoxItem;
using static DalroVio.Controls.Designer.DesignerCanvas;

namespace Armonia.Workspace.Controls
{
    public class PositionAwareContentControl : ContentControl, IPositionAware, ISizeAware
    {
        #region IPositionAware

        public double Top
        {
            get; set;
        }
        public double Left
        {
            get; set;
        }

        public bool IsPositionValid { get; set; }

        #endregion

        #region ISizeAware

        /// <summary>
        /// Explicit implementation keeps these values separate from the control's own layout Width
        /// and Height, so setting one does not affect the other.
        /// </summary>
        double ISizeAware.Width { get; set; }
        bool ISizeAware.IsWidthValid { get; set; }
        double ISizeAware.Height { get; set; }
        bool ISizeAware.IsHeightValid { get; set; }

        #endregion
    }
}
