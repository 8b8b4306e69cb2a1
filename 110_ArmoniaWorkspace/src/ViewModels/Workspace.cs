using Armonia.Workspace.Enums;
using Caliburn.Micro;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// The workspace main view model: the amplifier and speaker columns the states and rubber bands work on.
    /// It holds the view mode (which columns are shown) and whether the active state may choose it.
    /// </summary>
    public class Workspace : Screen
    {
        private WorkspaceViewMode m_viewMode = WorkspaceViewMode.DualView;
        private bool m_isAutomaticViewModeEnabled;

        /// <summary>
        /// The columns shown: amplifiers, speakers or both side by side.
        /// </summary>
        public WorkspaceViewMode ViewMode
        {
            get { return m_viewMode; }
            set
            {
                if (m_viewMode == value)
                    return;
                m_viewMode = value;
                NotifyOfPropertyChange(nameof(ViewMode));
            }
        }

        /// <summary>
        /// True when the active workspace state may set <see cref="ViewMode"/> by itself.
        /// </summary>
        public bool IsAutomaticViewModeEnabled
        {
            get { return m_isAutomaticViewModeEnabled; }
            set
            {
                if (m_isAutomaticViewModeEnabled == value)
                    return;
                m_isAutomaticViewModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsAutomaticViewModeEnabled));
            }
        }
    }
}
