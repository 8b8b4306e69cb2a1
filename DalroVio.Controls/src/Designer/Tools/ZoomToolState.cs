namespace DalroVio.Controls.Designer.Tools
{
    using System.Windows;

    /// <summary>
    /// State of the <see cref="ZoomTool"/> on one designer box.
    /// </summary>
    public class ZoomToolState : DesignerBoxToolState
    {
        public enum ZoomStatus
        {
            Idle,
            ZoomingIn,
            ZoomingOut,
            ZoomAreaIn
        }

        private ZoomStatus m_CurrentStatus;

        public ZoomToolState(ZoomTool tool)
            : base(tool)
        {
        }

        public ZoomStatus CurrentStatus
        {
            get { return m_CurrentStatus; }
        }

        /// <summary>
        /// Where the left button went down, in presenter coordinates; null when it is up.
        /// </summary>
        internal Point? _DragStartPoint { get; set; }

        /// <summary>
        /// True once the pointer moved far enough from the start to draw a zoom area.
        /// </summary>
        internal bool _IsDragging { get; set; }

        internal void _SetCurrentStatus(ZoomStatus status)
        {
            if (m_CurrentStatus != status)
            {
                m_CurrentStatus = status;
                OnPropertyChanged(nameof(CurrentStatus));
            }
        }
    }
}
