// Stand-in for Divelements.SandRibbon.ToolBar: the quick access toolbar of a ribbon.
namespace Divelements.SandRibbon
{
    public class ToolBar : System.Windows.Controls.ToolBar
    {
    }
}
