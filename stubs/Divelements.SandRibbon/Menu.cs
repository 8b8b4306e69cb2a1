// Stand-in for Divelements.SandRibbon.Menu: a vertical list of ribbon menu entries. Its own entries are their
// own containers; any other item is shown in an entry. Separators take the style that SeparatorStyleKey names.
using System.Windows;
using System.Windows.Controls;

namespace Divelements.SandRibbon
{
    public class Menu : ItemsControl
    {
        /// <summary>
        /// The resource key of the style of the separators between menu entries.
        /// </summary>
        public static ResourceKey SeparatorStyleKey
        {
            get { return System.Windows.Controls.MenuItem.SeparatorStyleKey; }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MenuItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MenuItem();
        }
    }
}
