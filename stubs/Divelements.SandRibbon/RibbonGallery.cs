// Stand-in for Divelements.SandRibbon.RibbonGallery: a gallery of items shown on a ribbon.
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public class RibbonGallery : ItemsControl
    {
    }
}
