/*
 * Configures each item container generated for the designer canvas from optional interfaces its
 * data context implements. After base preparation, a DesignerBoxItem gets its canvas top and left,
 * size, z-index, rotation and lock state. A missing interface, or a false validity flag, leaves
 * that property untouched, except position, which then falls back to GetPositionPoint.
 */
using System.Windows.Controls;

namespace DalroVio.Controls.Designer
{
    /// <summary>
    /// Positions aware designer box derived class which arranges its child elements depending on their positon
    /// </summary>
    public class PositionAwareDesignerBox : DesignerBox
    {
        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">Element used to display the specified item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(System.Windows.DependencyObject element, object item)
        {
            // Base preparation runs first; the DataContext and InnerContent reads below follow it.
            base.PrepareContainerForItemOverride(element, item);

            DesignerBoxItem boxItem = element as DesignerBoxItem;
            if (boxItem == null)
            {
                // Containers of any other type get only the base preparation.
                return;
            }

            double top, left;
            DesignerCanvas.IPositionAware positionAware = boxItem.DataContext as DesignerCanvas.IPositionAware;
            if (positionAware != null && positionAware.IsPositionValid)
            {
                top = positionAware.Top;
                left = positionAware.Left;
            }
            else
            {
                // Used when the data context is not position-aware or its stored position is
                // invalid; Y becomes top and X becomes left.
                var position = GetPositionPoint(boxItem);
                top = position.Y;
                left = position.X;
            }
            
            DesignerCanvas.SetTop(boxItem, top);
            DesignerCanvas.SetLeft(boxItem, left);

            // The inner content's default size is set first, so valid stored sizes below override
            // it: DefaultHeight 50 with a valid stored Height 80 ends at 80, while an invalid
            // stored width keeps the default width.
            var haveDefaultSize = boxItem.InnerContent as DesignerBoxItem.IHaveDefaultSize;
            if (haveDefaultSize != null)
            {
                boxItem.Height = haveDefaultSize.DefaultHeight;
                boxItem.Width = haveDefaultSize.DefaultWidth;
            }

            var sizeAware = boxItem.DataContext as DesignerBoxItem.ISizeAware;
            if (sizeAware != null)
            {
                if (sizeAware.IsHeightValid)
                {
                    boxItem.Height = sizeAware.Height;
                }
                if (sizeAware.IsWidthValid)
                {
                    boxItem.Width = sizeAware.Width;
                }
            }

            var zIndexAware = boxItem.DataContext as DesignerBoxItem.IZIndexAware;
            if (zIndexAware != null && zIndexAware.IsZIndexValid)
            {
                Panel.SetZIndex(boxItem, zIndexAware.ZIndex);
            }

            var rotationAware = boxItem.DataContext as DesignerBoxItem.IRotationAware;
            if (rotationAware != null && rotationAware.IsAngleValid)
            {
                // An existing RotateTransform is reused; any other render transform is replaced.
                var currentAngle = boxItem.RenderTransform as System.Windows.Media.RotateTransform;
                if (currentAngle != null)
                {
                    currentAngle.Angle = rotationAware.Angle;
                }
                else
                {
                    boxItem.RenderTransform = new System.Windows.Media.RotateTransform(rotationAware.Angle);
                }
            }

            var lockAware = boxItem.DataContext as DesignerBoxItem.ILockAware;
            if (lockAware != null)
            {
                // Copied whether true or false.
                boxItem.IsLocked = lockAware.IsLocked;
            }
        }
    }
}
