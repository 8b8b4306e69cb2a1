using DalroVio.Audio.Extensions.Events.Notification;
using NotificationSetting = DalroVio.Audio.Features.Events.Notification.NotificationSetting;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.EventsExtension;

public class NotificationHolder
{
    public NotificationManager NotificationManager { get; set; }
    public List<Recipient> Recipients { get; set; }
    public string After { get; set; }
}

public class NotificationManagerTests
{
    // Notification settings: the events pane saves and loads its notification manager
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
    public void ManagerAndRecipientsInsideALargerDocument_LeaveTheFollowingMembersReadable()
    {
        var manager = new NotificationManager();
        manager.Recipients.Add(new Recipient { Name = "Desk" });
        var holder = new NotificationHolder { NotificationManager = manager, Recipients = new List<Recipient> { new Recipient { Name = "A" }, new Recipient { Name = "B" } }, After = "end" };

        var read = Serializer<NotificationHolder>.LoadXmlString(Serializer<NotificationHolder>.GetXml(holder));

        Assert.Equal("Desk", Assert.Single(read.NotificationManager.Recipients).Name);
        Assert.Equal(new[] { "A", "B" }, read.Recipients.Select(r => r.Name));
        Assert.Equal("end", read.After);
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
