// Stand-in for Divelements.SandDock.ContainerDockLocation: the edge of the dock site a docked window sits at.
namespace Divelements.SandDock
{
    public enum ContainerDockLocation
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
