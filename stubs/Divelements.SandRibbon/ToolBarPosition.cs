// Stand-in for Divelements.SandRibbon.ToolBarPosition: where a ribbon shows its quick access toolbar.
namespace Divelements.SandRibbon
{
    public enum ToolBarPosition
    {
        Above,
        Below
    }
}
