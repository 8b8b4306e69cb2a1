using System.Globalization;
using DalroVio.Audio.Features.Events.Notification;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.Events;

public class NotificationTests
{
    [Fact]
    public void Recipient_RoundTripsThroughTheSettingsSerializer()
    {
        var recipient = new Recipient { Name = "Desk", Email = "desk@site.example", PhoneNumber = "+39000", NotifyBySMS = true, Culture = CultureInfo.GetCultureInfo("it-IT") };
        var read = Serializer<Recipient>.LoadXmlString(Serializer<Recipient>.GetXml(recipient));

        Assert.Equal(("Desk", "desk@site.example", "+39000", false, true, "it-IT"),
            (read.Name, read.Email, read.PhoneNumber, read.NotifyByEmail, read.NotifyBySMS, read.Culture.Name));
    }

    [Theory]
    [InlineData("<Recipient><RecipientData Name=\"A\" Culture=\"no culture!\" /></Recipient>")]
    [InlineData("<Recipient><RecipientData Name=\"A\" /></Recipient>")]
    public void Recipient_UnknownOrMissingCulture_FallsBackToDefault(string xml)
    {
        var read = Serializer<Recipient>.LoadXmlString(xml);
        Assert.Equal("A", read.Name);
        Assert.Same(Recipient.DefaultCulture, read.Culture);
        Assert.False(read.NotifyByEmail);
    }

    [Fact]
    public void Modem_UnreachablePort_FailsCheckAndKeepsMessagesUntilDiscarded()
    {
        var settings = new ModemSettings { PortName = "/dev/armonia-no-modem" };
        var modem = ModemProvider.Instance;
        Assert.False(modem.CheckSettings(settings));

        modem.ConfigureModem(settings);
        modem.SendMessage("+39000", "test");
        Assert.False(modem.WaitUntilPendingMessagesSent(TimeSpan.FromMilliseconds(500)));
        Assert.Equal(1, modem.GetPendingQueueCount());

        modem.DiscardPendingMessages();
        Assert.Equal(0, modem.GetPendingQueueCount());
        Assert.True(modem.WaitUntilPendingMessagesSent(TimeSpan.Zero));
    }
}
