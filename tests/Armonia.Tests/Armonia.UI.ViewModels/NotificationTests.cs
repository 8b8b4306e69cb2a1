using Armonia.UI.ViewModels.Notifications;
using DalroVio.Entities.Enums;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    public class NotificationTests
    {
        // Notifications: a notice that stays open starts no countdown; Close dismisses it.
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

        static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        // Notification center: notices wait while the center is inactive; then one is
        // shown at a time, and dismissing it deactivates it and shows the next one queued.
        [Fact]
        public async Task Center_ShowsQueuedNoticesOneAtATime()
        {
            var center = new NotificationCenter();
            center.ShowNotification("a", "first", NotificationType.Info, true);
            center.ShowNotification("b", "second", NotificationType.Warning, true);
            await Task.Delay(200);
            Assert.Empty(center.DisplayedNotifications);

            center.Activate();
            await Until(() => center.DisplayedNotifications.Count == 1);
            var first = center.DisplayedNotifications[0];
            await Task.Delay(200);
            Assert.Single(center.DisplayedNotifications);

            first.Close();
            await Until(() => center.DisplayedNotifications.FirstOrDefault() is { } next && next != first);
            Assert.False(first.IsActive);
            Assert.Single(center.DisplayedNotifications);
        }
    }
}
