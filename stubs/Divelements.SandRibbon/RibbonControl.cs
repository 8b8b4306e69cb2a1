// Stand-in for Divelements.SandRibbon.RibbonControl: the base of the controls placed on a ribbon.
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public abstract class RibbonControl : ContentControl
    {
    }
}
