// Stand-in for Divelements.SandDock.DockSituation: where a window is shown.
namespace Divelements.SandDock
{
    public enum DockSituation
    {
        /// <summary>Not shown (closed or hidden).</summary>
        None,
        Docked,
        Document,
        Floating
    }
}
