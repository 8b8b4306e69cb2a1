// Stand-in for Divelements.SandRibbon.Button: a button placed on a ribbon, showing its content.
namespace Divelements.SandRibbon
{
    public class Button : RibbonControl
    {
    }
}
