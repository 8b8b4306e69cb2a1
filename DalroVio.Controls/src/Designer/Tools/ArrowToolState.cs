namespace DalroVio.Controls.Designer.Tools
{
    using System.Windows;

    /// <summary>
    /// State of the <see cref="ArrowTool"/> on one designer box: where a drag started, which item is
    /// being dragged and what the tool is doing.
    /// </summary>
    public class ArrowToolState : DesignerBoxToolState
    {
        public enum ArrowStatus
        {
            Idle,
            DraggingSelection,
            StartSelecting,
            SelectingWithin,
            SelectingIntersecting
        }

        private ArrowStatus m_CurrentStatus;

        public ArrowToolState(ArrowTool tool)
            : base(tool)
        {
        }

        public ArrowStatus CurrentStatus
        {
            get { return m_CurrentStatus; }
        }

        /// <summary>
        /// Start of the drag: item coordinates while a selection is dragged, presenter coordinates while
        /// a rubber band is drawn; null when no drag is in progress.
        /// </summary>
        internal Point? _DragStartPoint { get; set; }

        internal DesignerBoxItem _DraggingItem { get; set; }

        internal void _SetCurrentStatus(ArrowStatus status)
        {
            if (m_CurrentStatus != status)
            {
                m_CurrentStatus = status;
                OnPropertyChanged(nameof(CurrentStatus));
            }
        }
    }
}
