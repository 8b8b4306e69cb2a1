using Armonia.UI.ViewModels.Menu;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class ArmoniaMenuTests
    {
        // Menu: items added under a menu or item get it as parent, removed ones lose it,
        // and a parent that is neither a menu nor an item is refused.
        [Fact]
        public void MenuTree_KeepsParentsInStep()
        {
            var menu = new Menu();
            var item = new MenuItem();
            var child = new MenuItem();
            menu.Items.Add(item);
            item.Items.Add(child);
            Assert.Same(menu, item.Parent);
            Assert.Same(item, child.Parent);
            item.Items.Remove(child);
            Assert.Null(child.Parent);
            Assert.Throws<InvalidOperationException>(() => child.Parent = "not a menu");
        }
    }
}
