using Armonia.UI.ViewModels.Ribbon;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class RibbonTests
    {
        // Ribbon: groups added to a section, and items to a group or container, get it
        // as parent; removed ones lose it; a parent of the wrong kind is refused.
        [Fact]
        public void RibbonTree_KeepsParentsInStep()
        {
            var section = new RibbonSection();
            var group = new RibbonGroup();
            var container = new MultiRibbonItem();
            var item = new QuickableRibbonItem();
            section.Groups.Add(group);
            group.Items.Add(container);
            container.Items.Add(item);
            Assert.Same(section, group.Parent);
            Assert.Same(group, container.Parent);
            Assert.Same(container, item.Parent);
            section.Groups.Remove(group);
            Assert.Null(group.Parent);
            Assert.Throws<InvalidOperationException>(() => item.Parent = section);
        }

        // A quick item reports each real change of its quick state once, with old and new values.
        [Fact]
        public void QuickItem_RaisesChangeOnlyOnRealChange()
        {
            var item = new QuickableRibbonItem();
            var seen = new List<(bool, bool)>();
            item.IsQuickItemChanged += (s, e) => seen.Add((e.OldValue, e.NewValue));
            item.IsQuickItem = true;
            item.IsQuickItem = true;
            item.IsQuickItem = false;
            Assert.Equal(new[] { (false, true), (true, false) }, seen);
        }
    }
}
