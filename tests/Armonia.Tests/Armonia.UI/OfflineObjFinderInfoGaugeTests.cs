using Armonia.UI.OfflineObjFinder;
using Xunit;

namespace Armonia.Tests.UI
{
    public class OfflineObjFinderInfoGaugeTests
    {
        [Fact]
        public void OnClick_RunsTheGivenAction_AndIsANoOpWithout()
        {
            int clicks = 0;
            new OfflineObjFinderInfoGauge("g", "d", OfflineObjFinderMode.Speakers, () => clicks++).OnClick();
            new OfflineObjFinderInfoGauge("h", "d", OfflineObjFinderMode.Amplifiers).OnClick();
            Assert.Equal(1, clicks);
        }
    }
}
