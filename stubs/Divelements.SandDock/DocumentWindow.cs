// Stand-in for Divelements.SandDock.DocumentWindow: a dockable window shown as a tabbed document.
namespace Divelements.SandDock
{
    public class DocumentWindow : DockableWindow
    {
        public DocumentWindow(DockSite dockSite, string title)
            : base(dockSite, title)
        {
        }
    }
}
