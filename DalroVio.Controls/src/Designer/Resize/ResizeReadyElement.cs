using System.Windows;

namespace DalroVio.Controls.Designer.Resize
{
    /// <summary>
    /// Snapshot of one element taken by ResizeHelper.Prepare at the start of a resize.
    /// </summary>
    public class ResizeReadyElement
    {
        /// <summary>
        /// Сохраняет соотношение сторон.
        /// </summary>
        public bool LockAspectRatio { get; set; }

        public FrameworkElement Element { get; set; }

        /// <summary>
        /// RenderTransformOrigin  
        /// </summary>
        public Point TransformOrigin { get; set; }

        /// <summary>
        /// Rotation in radians taken from a RotateTransform, or 0 if there is none.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// ActualWidth divided by ActualHeight at preparation time.
        /// </summary>
        public double AspectRatio { get; set; }

        /// <summary>
        /// разрешенное поведение resize
        /// </summary>
        public ResizeBehaviour AllowedResizeBehaviour { get; set; }
    }
}
