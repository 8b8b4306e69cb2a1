// Stand-in for Divelements.SandRibbon.RibbonTab: a tab of a ribbon, its header and the groups it shows.
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public class RibbonTab : TabItem
    {
    }
}
