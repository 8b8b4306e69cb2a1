// Stand-in for Divelements.SandDock.WindowCloseMethod: what closing a window does to it.
namespace Divelements.SandDock
{
    public enum WindowCloseMethod
    {
        /// <summary>The window leaves its dock site for good.</summary>
        Close,

        /// <summary>The window is only hidden; opening it again shows it where it was.</summary>
        HideOnly
    }
}
