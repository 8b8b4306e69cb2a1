// Stand-in for Divelements.SandDock.WindowOpenMethod: whether a window that opens also takes the focus.
namespace Divelements.SandDock
{
    public enum WindowOpenMethod
    {
        OnScreen,
        OnScreenActivate
    }
}
