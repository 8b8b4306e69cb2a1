using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.DSeries;

public class DSeriesModelTests
{
    [Fact]
    public void RemoteableModel_RegistersItsStateDetails_AndBuildsATwoChannelAmplifier()
    {
        var model = new D1502RModel();
        var level = model.GetStateDetails<DiscreteStateDetails>(InputVoltageLevelStateDescriptor.Instance);
        Assert.Equal((0, 0, 15), (level.Default, level.Minimum, level.Maximum));
        Assert.False(model.TryGetStateDetails<DiscreteStateDetails>(ChannelMuteStateDescriptor.Instance, out _));
        Assert.NotNull(model.GetInvokePredicate(typeof(GetMeters)));
        Assert.Throws<ArgumentException>(() => model.AddInvokePredicate(typeof(string), (c, p) => true));

        var amp = Assert.IsType<DAmplifier>(model.CreateEntity(null));
        Assert.Equal("D1502R", model.Name);
        Assert.Equal(2, Assert.Single(amp.Modules).Channels.Length);
        Assert.IsType<NotRemoteableDAmplifier>(new D1502Model().CreateEntity(null));
    }

    [Theory]
    [InlineData(7, 7)]
    [InlineData(40, 15)] // the discrete details clamp the meter byte to the 0..15 steps
    public void Channel_ReadsItsInputLevelFromTheOtherMeters_AndDropsItOnLinkDown(byte meter, int expected)
    {
        var amp = (DAmplifier)new D2004RModel().CreateEntity(null);
        var dev = new TestLinker();
        dev.Link(amp);
        Assert.True(dev.Reply(amp, new UpdateMeters(new byte[] { 1, 2 }, new byte[] { 3, meter }), new GetMeters()));
        var ch = amp.Modules[0].Channels;
        Assert.Equal((3, expected), (ch[0].InputVoltageLevel.RemoteState, ch[1].InputVoltageLevel.RemoteState));

        dev.SetActive(amp, false);
        Assert.Equal(0, ch[1].InputVoltageLevel.RemoteState);
    }
}
