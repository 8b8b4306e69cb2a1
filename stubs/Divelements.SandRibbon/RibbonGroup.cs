// Stand-in for Divelements.SandRibbon.RibbonGroup: a titled group of controls on a ribbon tab.
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public class RibbonGroup : HeaderedItemsControl
    {
    }
}
