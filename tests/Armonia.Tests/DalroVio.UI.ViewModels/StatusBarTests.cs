using System;
using System.Linq;
using Caliburn.Micro;
using DalroVio.UI.StatusBar;
using DalroVio.UI.ViewModels.StatusBar;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class StatusBarTests
    {
        [Fact]
        public void StatusBarTree_ParentsGroupsAndItems_AndReportsDone()
        {
            // As ArmoniaProManager builds its status bar: one group holding the download item.
            var bar = new StatusBar();
            var group = new StatusBarItemGroup();
            var download = new DownloadStatusBarItem();
            var separator = new Separator();
            group.Items.Add(download);
            group.Items.Add(separator);
            bar.Groups.Add(group);

            Assert.Same(bar, group.Parent);
            Assert.Same(group, download.Parent);
            Assert.Same(group, separator.Parent);
            Assert.Equal(new IStatusBarItem[] { download, separator }, ((IParent<IStatusBarItem>)group).GetChildren());
            Assert.Equal(new IStatusBarItemGroup[] { group }, ((IParent<IStatusBarItemGroup>)bar).GetChildren());

            var done = 0;
            download.OnDone += (s, e) => done++;
            download.DownloadInProgress = true;
            download.DownloadPercentage = 100;
            download.Complete();
            Assert.Equal(1, done);

            group.Items.Remove(download);
            Assert.Null(download.Parent);
        }

        [Fact]
        public void StatusBarParts_RefuseParentsOfAnotherKind()
        {
            Assert.Throws<InvalidOperationException>(() => ((IChild)new MessageStatusBarItem()).Parent = new StatusBar());
            Assert.Throws<InvalidOperationException>(() => ((IChild)new Separator()).Parent = new StatusBar());
            Assert.Throws<InvalidOperationException>(() => ((IChild)new StatusBarItemGroup()).Parent = new StatusBarItemGroup());

            var separator = new Separator();
            ((IChild)separator).Parent = null;
            Assert.Null(separator.Parent);
            Assert.Equal(string.Empty, ((DalroVio.MVVM.Interfaces.IHaveDescription)separator).Description);
        }
    }
}
