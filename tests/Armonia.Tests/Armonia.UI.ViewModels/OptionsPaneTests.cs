using Armonia.UI.ViewModels.Options;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    [Collection("Caliburn IoC")]
    public class OptionsPaneTests
    {
        // Options pane: a group shown by its guid becomes the active page; an unknown guid
        // leaves the page as it was.
        [Fact]
        public void ShowItemsGroup_ActivatesGroupByGuid()
        {
            var pane = new OptionsPane();
            var general = new OptionItemGroup();
            var network = new OptionItemGroup(Guid.NewGuid());
            pane.Groups.Add(general);
            pane.Groups.Add(network);
            pane.ShowItemsGroup(network.Guid);
            Assert.Same(network, pane.ActiveItem);
            pane.ShowItemsGroup(Guid.NewGuid());
            Assert.Same(network, pane.ActiveItem);
            Assert.Same(pane, network.Parent);
        }
    }
}
