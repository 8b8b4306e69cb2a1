using DalroVio.Audio.Extensions.Events.Notification;
using NotificationSetting = DalroVio.Audio.Features.Events.Notification.NotificationSetting;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.EventsExtension;

public class NotificationManagerTests
{
    // Job 156-events (notification settings): the events pane saves and loads its notification manager
    // (per-group settings and recipients) through the settings serializer.
    [Fact]
    public void SettingsAndRecipients_RoundTripThroughTheSettingsFile()
    {
        var manager = new NotificationManager();
        manager.AddSetting(new NotificationSetting("LinkLost", true, true, false));
        manager.Recipients.Add(new Recipient { Name = "Desk", Email = "desk@site.example", NotifyByEmail = true });

        var read = Serializer<NotificationManager>.LoadXmlString(Serializer<NotificationManager>.GetXml(manager));

        Assert.True(read.NotificationSettings.TryGetNotificationSetting("LinkLost", out var setting));
        Assert.Equal((true, true, false), (setting.IsEnabled, setting.UseEmailNotification, setting.UseSmsNotification));
        var recipient = Assert.Single(read.Recipients);
        Assert.Equal(("Desk", "desk@site.example", true), (recipient.Name, recipient.Email, recipient.NotifyByEmail));
    }

    [Fact]
    public void ADuplicateGroupKeepsTheFirstEntry_AndAMalformedFlagReadsOff()
    {
        const string xml = "<NotificationManager><Notifications>"
            + "<Notification EventGroupId=\"G\" IsEnabled=\"yes\" EmailNotify=\"True\" SmsNotify=\"False\" />"
            + "<Notification EventGroupId=\"G\" IsEnabled=\"True\" EmailNotify=\"False\" SmsNotify=\"True\" />"
            + "</Notifications></NotificationManager>";

        var read = Serializer<NotificationManager>.LoadXmlString(xml);

        var setting = Assert.Single(read.NotificationSettings);
        Assert.Equal((false, true, false), (setting.IsEnabled, setting.UseEmailNotification, setting.UseSmsNotification));
    }
}
