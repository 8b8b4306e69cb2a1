namespace DalroVio.Controls.Designer
{
    using System.ComponentModel;

    /// <summary>
    /// Per-box data of a <see cref="DesignerBoxTool"/>: each <see cref="DesignerBox"/> the tool is attached
    /// to gets its own state, readable through <see cref="DesignerBoxTool.StateProperty"/>.
    /// </summary>
    public class DesignerBoxToolState : INotifyPropertyChanged
    {
        private readonly DesignerBoxTool m_Tool;

        /// <summary>
        /// The tool that created this state.
        /// </summary>
        public DesignerBoxTool Tool
        {
            get { return m_Tool; }
        }

        public DesignerBoxToolState(DesignerBoxTool tool)
        {
            m_Tool = tool;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
