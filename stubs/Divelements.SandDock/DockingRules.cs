// Stand-in for Divelements.SandDock.DockingRules: the ways a window may be shown.
namespace Divelements.SandDock
{
    public class DockingRules
    {
        public DockingRules(bool allowDock, bool allowFloat, bool allowTab)
        {
            AllowDock = allowDock;
            AllowFloat = allowFloat;
            AllowTab = allowTab;
        }

        public bool AllowDock { get; }

        public bool AllowFloat { get; }

        public bool AllowTab { get; }
    }
}
