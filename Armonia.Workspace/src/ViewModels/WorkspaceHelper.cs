namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// Holds the one workspace view model of the application: the plug-in adds it to the shell and exports it,
    /// and the views, options and drag-drop advisors reach the same instance through it.
    /// </summary>
    public static class WorkspaceHelper
    {
        private static Workspace m_workspaceViewModel;

        /// <summary>
        /// The workspace view model, created on first access (from the UI thread).
        /// </summary>
        public static Workspace WorkspaceViewModel
        {
            get { return m_workspaceViewModel ?? (m_workspaceViewModel = new Workspace()); }
        }
    }
}
