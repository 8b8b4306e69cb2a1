using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    public class InstallationViewsPagesTests
    {
        // A folder sorted A–Z and saved keeps its order when restored: the first item's index is not taken as unplaced.
        [Fact]
        public void SortedFolder_KeepsItsOrderThroughTheSavedStatus()
        {
            var folder = new PagesFolder("Home");
            folder.AddItem(new PagesFolder("B"));
            folder.AddItem(new PagesFolder("A"));
            folder.ReorderItemsAz(true);

            var restored = new PagesFolder("Home");
            restored.SetStatus(folder.GetStatus(StatusOperation.Save), StatusOperation.Load);

            Assert.Equal(new[] { "A", "B" }, restored.Items.OrderBy(i => i.Index).Select(i => i.Name));
        }
    }
}
