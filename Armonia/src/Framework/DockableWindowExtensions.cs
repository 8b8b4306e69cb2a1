namespace Armonia.Framework
{
    using Divelements.SandDock;
    using DockSide = DalroVio.MVVM.Enums.DockSide;

    /// <summary>
    /// Docks a dockable window at the side the view model hints (DalroVio's docking sides): left, top, right or
    /// bottom edge of the dock site; any other hint docks it at the left edge.
    /// </summary>
    internal static class DockableWindowExtensions
    {
        public static void Dock(this DockableWindow window, WindowOpenMethod method, DockSide side)
        {
            switch (side)
            {
                case DockSide.Top:
                    window.Dock(method, ContainerDockLocation.Top);
                    break;
                case DockSide.Right:
                    window.Dock(method, ContainerDockLocation.Right);
                    break;
                case DockSide.Bottom:
                    window.Dock(method, ContainerDockLocation.Bottom);
                    break;
                default:
                    window.Dock(method, ContainerDockLocation.Left);
                    break;
            }
        }
    }
}
