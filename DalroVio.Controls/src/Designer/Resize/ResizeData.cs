using System;
using System.Linq;
using System.Windows;

namespace DalroVio.Controls.Designer.Resize
{
    /// <summary>
	/// Represents the context used by an <see cref="IResizeStrategy"/> 
	/// to execute a resize operation.
	/// </summary>
    public class ResizeData
    {
        //------------------------------------------------------------
        #region Constructor

        /// <summary>
		/// Initializes a new instance of <see cref="ResizeData"/> class.
		/// </summary>
		/// <param name="verticalChange">Height change produced by a resize handle.</param>
		/// <param name="horizontalChange">Width change produced by a resize handle.</param>
		/// <param name="lockAspectRatio">
		/// 	<para>If <c>true</c>, the aspect ratio is constrained within the boundaries defined by the vertical/horizontal directions.</para>
		/// 	<para>If <c>false</c>, the aspect ratio is only constrained within the boundaries defined by the vertical/horizontal directions and the current <see cref="DesignerItem.AspectRatio"/>.</para>
		/// </param>
		/// <param name="verticalDirection">Vertical resize direction.</param>
		/// <param name="horizontalDirection">Horizontal resize direction.</param>
		public ResizeData(double verticalChange, double horizontalChange, bool lockAspectRatio,
                           VerticalAlignment verticalDirection, HorizontalAlignment horizontalDirection)
        {
            // The values are stored as given; no range or direction check is made on the changes.
            this.LockAspectRatio = lockAspectRatio;
            this.VerticalDirection = verticalDirection;
            this.HorizontalDirection = horizontalDirection;
            this.VerticalChange = verticalChange;
            this.HorizontalChange = horizontalChange;
        }

        #endregion
        //------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Height change produced by a resize handle.
        /// </summary>
        public double VerticalChange { get; }

        /// <summary>
        /// Width change produced by a resize handle.
        /// </summary>
        public double HorizontalChange { get; }

        /// <summary>
        /// If <c>true</c>, the aspect ratio is constrained within the boundaries defined by the vertical/horizontal directions.
        /// </summary>
        /// <remarks>
        /// If <c>false</c>, the aspect ratio is only constrained within the boundaries defined by the vertical/horizontal directions and
        /// the current <see cref="DalroVio.Controls.Core.DesignerItem.AspectRatio"/>.
        /// </remarks>
        public bool LockAspectRatio { get; }

        /// <summary>
        /// Vertical resize direction.
        /// </summary>
        public VerticalAlignment VerticalDirection { get; }

        /// <summary>
        /// Horizontal resize direction.
        /// </summary>
        public HorizontalAlignment HorizontalDirection { get; }

        #endregion
        //------------------------------------------------------------
        #region Helper Methods

        /// <summary>
		/// Gets the relative center point of the designer item.
		/// </summary>
		/// <returns>The relative center point of the designer item.</returns>
		/// <remarks>
		/// The relative center point is the fixed point from where the designer
		/// item is sized from, i.e: for a bottom/center handle being dragged,
		/// the center point would be positioned at the center-top of the
		/// designer item and would grow the content bi-directionally,
		/// horizontaly.
		/// <para>
		/// Usually, the center point is positioned at the the center of the
		/// designer item but when resizing asymmetrically from one or two
		/// points, the center point moves to the corner defined by the
		/// direction.
		/// </para>
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public Point GetRelativeCenterPoint()
        {
            // The values are fractions of the item's size, 0 to 1, measured from its top-left
            // corner.
            double y;
            switch (this.VerticalDirection)
            {
                // Dragging the top handle keeps the bottom edge fixed, so the anchor's y is 1; the
                // bottom handle likewise anchors at 0.
                case VerticalAlignment.Top:
                    y = 1;
                    break;

                case VerticalAlignment.Bottom:
                    y = 0;
                    break;

                case VerticalAlignment.Center:
                // Center and Stretch both mean no vertical handle edge, so the item grows evenly
                // about its middle.
                case VerticalAlignment.Stretch:
                    y = 0.5;
                    break;

                default:
                    // Only reached for a value outside the enum's defined members, such as a cast
                    // integer.
                    throw new ArgumentOutOfRangeException();
            }

            double x;
            switch (this.HorizontalDirection)
            {
                // The left handle anchors the right edge at x = 1 and the right handle anchors the
                // left edge at x = 0; a bottom-centre handle therefore gives (0.5, 0), the
                // top-centre point.
                case HorizontalAlignment.Left:
                    x = 1;
                    break;

                case HorizontalAlignment.Right:
                    x = 0;
                    break;

                case HorizontalAlignment.Center:
                case HorizontalAlignment.Stretch:
                    x = 0.5;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return new Point(x, y);
        }

        #endregion
    }
}
