using Armonia.UI.ViewModels.Notifications;
using DalroVio.Entities.Enums;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class NotificationTests
    {
        // 017-blocks notifications: a notice that stays open starts no countdown; Close dismisses it.
        [Fact]
        public async Task Notification_StaysOpenUntilClosed()
        {
            var n = new Notification("t", "d", NotificationType.Info, staysOpen: true);
            var dismissed = 0;
            n.Dismissed += (s, e) => dismissed++;
            n.Activate();
            await Task.Delay(100);
            Assert.Equal(0, dismissed);
            n.Close();
            Assert.Equal(1, dismissed);
        }

        [Theory]
        [InlineData(NotificationType.Verbose, 10000)]
        [InlineData(NotificationType.Info, 5000)]
        [InlineData(NotificationType.Warning, 20000)]
        [InlineData(NotificationType.Error, 20000)]
        [InlineData(NotificationType.Positive, 15000)]
        public void Notification_DefaultTimeoutByType(NotificationType type, int ms)
        {
            Assert.Equal(ms, Notification.GetDefaultTimeout(type));
        }
    }
}
