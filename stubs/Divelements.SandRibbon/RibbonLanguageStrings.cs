// Stand-in for the captions of a ribbon's own context-menu entries, which the ribbon's LanguageStrings
// hands to the entries' bindings.
namespace Divelements.SandRibbon
{
    public class RibbonLanguageStrings
    {
        public string AddToQuickAccessToolBar { get; } = "Add to Quick Access Toolbar";

        public string RemoveFromQuickAccessToolBar { get; } = "Remove from Quick Access Toolbar";

        public string MinimizeTheRibbon { get; } = "Minimize the Ribbon";

        public string ShowQuickAccessToolBarAboveTheRibbon { get; } = "Show Quick Access Toolbar Above the Ribbon";

        public string ShowQuickAccessToolBarBelowTheRibbon { get; } = "Show Quick Access Toolbar Below the Ribbon";
    }
}
