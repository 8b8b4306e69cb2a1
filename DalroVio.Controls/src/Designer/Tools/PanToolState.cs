namespace DalroVio.Controls.Designer.Tools
{
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// State of the <see cref="PanTool"/> on one designer box: the mode, the drag start point and the
    /// auto-scroll timer.
    /// </summary>
    public class PanToolState : DesignerBoxToolState
    {
        public enum PanStatus
        {
            PanMode,
            PanAndResizeMode,
            StartPan,
            StartPanAndResize,
            Panning,
            PanningAndResizing
        }

        private PanStatus m_CurrentStatus;

        public PanToolState(PanTool tool)
            : base(tool)
        {
        }

        public PanStatus CurrentStatus
        {
            get { return m_CurrentStatus; }
        }

        /// <summary>
        /// True in pure pan mode, false when items can still be resized while panning.
        /// </summary>
        internal bool _IsPanning { get; set; }

        internal Point? _DragStartPoint { get; set; }

        internal DispatcherTimer _Timer { get; set; }

        internal void _SetCurrentStatus(PanStatus status)
        {
            if (m_CurrentStatus != status)
            {
                m_CurrentStatus = status;
                OnPropertyChanged(nameof(CurrentStatus));
            }
        }
    }
}
