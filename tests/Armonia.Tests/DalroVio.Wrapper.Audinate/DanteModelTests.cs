using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Models.Internal;
using Xunit;

namespace Armonia.Tests.Audinate;

public class DanteModelTests
{
    [Fact]
    public void DolbyFlow_PatchesChannelRelativeToItsGroup()
    {
        var flow = new DolbyAes67Flow(new DolbyFlowCreation("Stage", "239.1.1.1",
            new[] { new DolbyFlowCreation.ChannelGroup(0, 5004), new DolbyFlowCreation.ChannelGroup(16, 5008) }));

        var patch = flow.GetPatchingData("19");

        Assert.Equal(("3", "Stage~|16", 5008u), (patch.Channel, patch.Device, patch.RawData!.Value.Port));
        Assert.True(DolbyAes67Flow.ExtractNameAndOffset(patch.Device, out var name, out var offset));
        Assert.Equal(("Stage", 16), (name, offset));
    }

    [Fact]
    public void FlowShrink_CancelledKeepsPublicChannelsAndTwinMarksLostOnesUserCreated()
    {
        var flow = new AES67Flow(new AES67FlowStruct("F", "239.0.0.1", "", 5004, 4, 48000, 0, true));
        var twin = flow.ToDanteDevice();
        flow.ChannelsDiminishing += (_, e) => e.Cancel = true;

        flow.UpdateFlowInfos(new AES67FlowStruct("F", "239.0.0.1", "", 5004, 2, 48000, 0, true));

        Assert.Equal((4u, 2u), (flow.Channels, flow.LastRealChannels));
        Assert.Equal(new[] { false, false, true, true }, twin.TxChannels.Select(c => c.CreatedByUser));
    }

    [Fact]
    public void DeviceUpdate_KeepsChannelWhenRemovalCancelled()
    {
        var device = new DanteDevice(new DanteDeviceStruct("D", "10.0.0.2", 1, true,
            new[] { new TxChannelStruct(1, "01", "A"), new TxChannelStruct(2, "02", "B") }));
        device.ChannelRemoving += (_, e) => e.Cancel = ((TxChannel)e.Value).Label == "B";

        device.UpdateDeviceInfos(new DanteDeviceStruct("D", "10.0.0.2", 1, true, System.Array.Empty<TxChannelStruct>()));

        Assert.Equal(-1, device.TxChannels.Single().Id);
        Assert.Equal("B", device.TxChannels.Single().Label);
    }

    [Theory]
    [InlineData("s=X\nc=IN IP4 239.0.0.9/32\nm=audio 6000 RTP/AVP 97\na=rtpmap:97 L16/48000\na=mediaclk:direct=0", null)]
    [InlineData("s=X\nc=IN IP4 239.0.0.9/32\nm=audio 6000 RTP/AVP 97\na=rtpmap:97 L16/44100/2\na=mediaclk:direct=0", "unsupported sample rate: :97 L16/44100/2")]
    [InlineData("s=X\nm=audio 6000 RTP/AVP 97", "can't find ip address")]
    public void Sdp_ParsesOnlySupportedStreams(string sdp, string expectedError)
    {
        Assert.Equal(expectedError is null, SdpData.TryParse(sdp, out var data, out var error));
        Assert.Equal(expectedError, error);
        if (expectedError is null)
        {
            Assert.Equal((1u, 6000u), (data.NumChannels, data.MulticastPort));
        }
    }
}
