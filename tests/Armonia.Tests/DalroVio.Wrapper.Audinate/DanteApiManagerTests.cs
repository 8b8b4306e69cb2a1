using System.Collections.Concurrent;
using System.Text;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Internal;
using DalroVio.Wrapper.Audinate.Models;
using DalroVio.Wrapper.Audinate.Models.Internal;
using Xunit;

namespace Armonia.Tests.Audinate;

public class DanteApiManagerTests
{
    private static DanteApiManager Manager => DanteApiManager.Instance;

    private static DanteDeviceStruct Device(string name, params string[] txLabels) =>
        new(name, "192.168.1.20", 4440, true,
            txLabels.Select((l, i) => new TxChannelStruct((uint)i + 1, $"{i + 1:00}", l)).ToArray(),
            new[] { new RxChannelStruct(1, "In1", "01@Desk", (byte)RxStatus.Dynamic) });

    /// <summary>Plays the native bridge: sends a device event and waits until the worker handled it.</summary>
    private static void Discover(DanteDeviceStruct device, ChangeDeviceStatus status)
    {
        var done = new ManualResetEventSlim();
        Manager.OnDeviceEvent(device, status, "0x1234");
        // The worker runs items in order: once this one ran, the event above was handled.
        WorkQueue.Enqueue(done.Set);
        Assert.True(done.Wait(5000));
    }

    [Fact]
    public void Discovery_AddsUpdatesAndRemovesDevices()
    {
        var added = new ConcurrentBag<string>();
        var removed = new ConcurrentBag<string>();
        EventHandler<ValueEventArgs<DanteDevice>> onAdd = (_, e) => added.Add(e.Value.Name);
        EventHandler<ValueEventArgs<DanteDevice>> onRemove = (_, e) => removed.Add(e.Value.Name);
        Manager.DanteDeviceAdded += onAdd;
        Manager.DanteDeviceRemoved += onRemove;
        try
        {
            Discover(Device("Amp-Disc", "Main L", "Main R"), ChangeDeviceStatus.Added);
            var device = Manager.Devices.Single(d => d.Name == "Amp-Disc");
            Assert.Equal(new[] { "Main L", "Main R" }, device.TxChannels.Select(c => c.Label));
            Assert.Equal("01@Desk", device.RxChannels.Single().Subscription);
            Assert.Equal("0x1234", device.ManufacturerId);
            Assert.True(Manager.TryGetTrasmitter("Amp-Disc", "Main R", out var tx) && tx.Id == 2);

            Discover(Device("Amp-Disc", "Main L"), ChangeDeviceStatus.Modified);
            Assert.Same(device, Manager.Devices.Single(d => d.Name == "Amp-Disc"));
            Assert.Equal(new[] { "Main L" }, Manager.GetTxChannelsNameOfDevice("Amp-Disc", "main"));

            Discover(Device("Amp-Disc"), ChangeDeviceStatus.Removed);
            Assert.DoesNotContain(Manager.Devices, d => d.Name == "Amp-Disc");
            Assert.Equal(new[] { "Amp-Disc" }, added);
            Assert.Equal(new[] { "Amp-Disc" }, removed);
        }
        finally
        {
            Manager.DanteDeviceAdded -= onAdd;
            Manager.DanteDeviceRemoved -= onRemove;
        }
    }

    [Fact]
    public void UserCreatedDevice_TakesDiscoveredChannelsAndGoesBackOffline()
    {
        var offline = Manager.AddOfflineDevice("Amp-User");
        var planned = offline.AddOfflineDeviceTxChannel("Main L");
        Assert.Null(Manager.AddOfflineDevice("Amp-User"));

        Discover(Device("Amp-User", "Main L", "Main R"), ChangeDeviceStatus.Added);
        Assert.True(offline.IsReachable);
        Assert.Same(planned, offline.TxChannels.Single(c => c.Label == "Main L"));
        Assert.Equal(1, planned.Id);

        Discover(Device("Amp-User"), ChangeDeviceStatus.Removed);
        Assert.Contains(offline, Manager.Devices);
        Assert.False(offline.IsReachable);
        Assert.True(Manager.RemoveDeviceUserCreated("Amp-User"));
    }

    [Fact]
    public void ExportThenImport_RestoresUserCreatedDevicesAndFlows()
    {
        const string sdp = "v=0\ns=Stage Mix\nc=IN IP4 239.69.1.2/32\nm=audio 5004 RTP/AVP 96\na=rtpmap:96 L24/48000/8\na=ts-refclk:ptp\na=mediaclk:direct=1234";
        Manager.ClearAllUserCreatedFlowsAndDevices();
        Manager.AddOfflineDevice("Rack A").AddOfflineDeviceTxChannel("Out 1");
        Manager.AddOfflineAES67Flow("Flow A", 3);
        Assert.True(Manager.AddRawAes67Flow(sdp, out _));
        Assert.True(Manager.AddDolbyAes67Flow(new DolbyFlowCreation("Atmos", "239.1.1.1",
            new[] { new DolbyFlowCreation.ChannelGroup(0, 5004), new DolbyFlowCreation.ChannelGroup(16, 5006) }), out _));
        var text = new StringBuilder();
        Assert.True(Manager.ExportUserCreatedToFile(text));

        Manager.ClearAllUserCreatedFlowsAndDevices();
        Assert.DoesNotContain(Manager.AES67Flows, f => f.CreatedByUser);
        Assert.True(Manager.ImportUserCreatedFromFile(text.ToString().Split(Environment.NewLine)));

        Assert.Equal(new[] { "Out 1" }, Manager.GetTxChannelsNameOfDevice("Rack A", ""));
        Assert.Equal(3u, Manager.AES67Flows.Single(f => f.Name == "Flow A").Channels);
        var stage = Manager.AES67Flows.Single(f => f.Name == "Stage Mix");
        Assert.Equal((8u, 5004u, sdp), (stage.Channels, stage.Port, stage.RawSdp));
        var atmos = Assert.IsType<DolbyAes67Flow>(Manager.AES67Flows.Single(f => f.Name == "Atmos"));
        Assert.Equal(16u, atmos.Channels);
        Assert.False(Manager.ImportUserCreatedFromFile(new[] { "FLOW\tBroken" }));
        Manager.ClearAllUserCreatedFlowsAndDevices();
    }

    [Theory]
    [InlineData(4u, 1u, true, 3u)]
    [InlineData(2u, 2u, true, 0u)]
    [InlineData(2u, 3u, false, 2u)]
    [InlineData(2u, 0u, false, 2u)]
    public void ReduceFlowChannels_ReplacesFlowOnlyWithinItsCount(uint channels, uint count, bool ok, uint left)
    {
        var name = $"Reduce-{channels}-{count}";
        Manager.AddOfflineAES67Flow(name, channels);
        Assert.Equal(ok, Manager.ReduceAES67FlowChannels(name, count));
        Assert.Equal(left, Manager.AES67Flows.Single(f => f.Name == name).Channels);
        Assert.True(Manager.RemoveAES67FlowUserCreated(name));
    }
}
