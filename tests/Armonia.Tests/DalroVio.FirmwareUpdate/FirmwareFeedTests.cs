using System.Text;
using System.Xml.Serialization;
using DalroVio.FirmwareUpdate.Model;
using FirmwareAutoUpdateFeedCommon;
using Xunit;

namespace Armonia.Tests.FirmwareUpdate
{
    public class FirmwareFeedTests
    {
        private const string Feed = @"<?xml version=""1.0""?><ArrayOfFwVersionDetails>
<FwVersionDetails><Model>AMP-4</Model><Version>1.12.3</Version><CheckSum>ab12</CheckSum>
<FileUri>http://127.0.0.1/fw/AMP-4/amp4%20v1.12.3.bin?sig=x/y</FileUri><MinimumArmoniaVersion>2.5</MinimumArmoniaVersion></FwVersionDetails>
<FwVersionDetails><Model>AMP-8</Model><Version>beta</Version><FileUri>http://127.0.0.1/fw/</FileUri></FwVersionDetails>
</ArrayOfFwVersionDetails>";

        [Fact]
        public void Feed_IsReadIntoEntriesWithVersionsAndFileNames()
        {
            using var stream = new MemoryStream(Encoding.UTF8.GetBytes(Feed));
            stream.Position = stream.Length; // the feed is read from the start whatever the stream position

            var list = FwVersionDetails.GetFromStream(stream);

            Assert.Equal(new[] { "AMP-4", "AMP-8" }, list.Select(x => x.Model));
            Assert.Equal(new Version(1, 12, 3), list[0].FwVersion);
            Assert.Equal(new Version(2, 5), list[0].MinimumArmoniaVersion);
            Assert.Equal("amp4 v1.12.3.bin", list[0].GetValidFileName());
            // an unreadable version or a missing limit gives no version, never a made-up one
            Assert.Null(list[1].FwVersion);
            Assert.Null(list[1].MinimumArmoniaVersion);
        }

        [Fact]
        public void KnownDevicesList_SurvivesAnXmlRoundTrip()
        {
            var added = new DateTime(2024, 3, 1, 10, 0, 0);
            var list = new KnownDevicesList(new[] { new KnownDeviceInfo("AMP-4", added, "/feeds/amp4.xml") });
            var serializer = new XmlSerializer(typeof(KnownDevicesList));
            var text = new StringWriter();

            serializer.Serialize(text, list);
            var back = (KnownDevicesList)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Contains("Id=\"AMP-4\"", text.ToString());
            var device = Assert.Single(back.KnownDevices);
            Assert.Equal(("AMP-4", added, "/feeds/amp4.xml"), (device.Id, device.AddedDate, device.FeedLocalPath));
        }
    }
}
