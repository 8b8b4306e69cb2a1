using Armonia.UI.ViewModels.UpgradeTo30MessageBox;
using Caliburn.Micro;
using DalroVio.AutoUpdate;
using DalroVio.MVVM;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class UpgradeBoxTests
    {
        // Upgrade box: offers the newest version (compared as versions, not text); Close is recorded.
        [Fact]
        public void UpgradeBox_OffersNewestAndRecordsClose()
        {
            var box = new UpgradeTo30MessageBox(new[] { "3.9.1", "3.10.0", "3.2.5" }.Select(v => new VersionDetails { Version = v }));
            Assert.Contains("3.10.0", box.DisplayName);
            ((IActivate)box).Activate();
            box.CloseCommand.Execute(null);
            Assert.Equal(UpgradeTo30MessageBoxResult.Close, box.Result);
        }
    }
}
