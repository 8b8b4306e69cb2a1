using System.Reflection;
using System.Text;
using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSeries;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Entities;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.DSeries;

public class DSeriesModelTests
{
    // The twelve models DSeriesPlugin lists, added to the host's model manager as its activation does (the plug-in's
    // type cannot load here: it carries a WPF resource dictionary, so the test starts from the list it activates).
    private static EntityModelManager PluginModels()
    {
        var manager = new EntityModelManager();
        foreach (var model in new IEntityModel[]
                 {
                     new D1502Model(), new D1502RModel(), new D1604Model(), new D1604RModel(), new D2002Model(), new D2002RModel(),
                     new D2004Model(), new D2004RModel(), new D3002Model(), new D3002RModel(), new D4002Model(), new D4002RModel(),
                 })
            Assert.True(manager.Add(model));
        return manager;
    }

    // Each id the plug-in registers creates its amplifier: the remoteable "R" ones a DAmplifier of one
    // module with two channels, identified through the KFRONT identify command; the others an entity without remote state.
    [Fact]
    public void PluginModels_CreateTheAmplifierOfEachId()
    {
        var manager = PluginModels();
        foreach (var version in new[] { "1502", "1604", "2002", "2004", "3002", "4002" })
        {
            Assert.True(manager.TryGetModel("D" + version + "R", out var remoteable));
            var amplifier = Assert.IsType<DAmplifier>(remoteable.CreateEntity(null));
            Assert.Equal(2, Assert.Single(amplifier.Modules).Channels.Length);
            Assert.IsType<IdentifyDevice>(((IRemoteableEntityModel)remoteable).IdentificationCommand);

            Assert.True(manager.TryGetModel("D" + version, out var offline));
            Assert.IsType<NotRemoteableDAmplifier>(offline.CreateEntity(null));
        }
    }

    // An RCP QD-series device at address "01": STX, the escaped body ("01", message id, payload, XOR checksum), ETX.
    private static readonly QDSeriesProtocolHandler Handler = new();

    private static ConversionContext Device()
    {
        var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
            null, new object[] { new CommunicationManager("TEST", 11, 4096), "D|01", "D", "1" }, null);
        typeof(RemoteEntity).GetProperty(nameof(RemoteEntity.ProtocolId)).SetValue(entity, "01");
        return Handler.CreateConversionContext(entity);
    }

    private static string Sent(ConversionContext device, Command command)
    {
        var frame = Assert.Single(Handler.Convert(device, command)).Encode();
        var body = Utilities.GetUnescapedBuffer(frame, 1, frame.Length - 2);
        return Encoding.ASCII.GetString(body, 0, body.Length - 1);
    }

    private static Operation Answer(ConversionContext device, Command command, char id, string payload)
    {
        var body = Encoding.ASCII.GetBytes("01" + id + payload);
        var checksum = Utilities.ComputeChecksum(new byte[] { 2 }.Concat(body).ToArray(), 0, body.Length + 1);
        var reply = new byte[] { 2 }.Concat(Utilities.GetEscapedBuffer(body.Append(checksum).ToArray(), 0, body.Length + 1)).Append((byte)3).ToArray();
        var message = Handler.Translate(null, Assert.Single(Handler.Slice(null, reply, 0, reply.Length)));
        var operation = Assert.Single(Handler.Convert(device, Assert.Single(Handler.Convert(device, command)), message));
        operation.Command = command;
        return operation;
    }

    // A D2004R found through its information reply, linked, and its initialization reads (status, voltages, meters) sent
    // and answered through the QD handler.
    private static (DAmplifier, TestLinker, ConversionContext) InitializedAmplifier()
    {
        var device = Device();
        var information = Assert.IsType<UpdateInformation>(Answer(device, new GetInformation(), 'I', "R 1.02 M D2004R 4321 17"));
        Assert.True(PluginModels().TryGetModel(information.ModelId, out var model));
        var amplifier = (DAmplifier)model.CreateEntity(null);

        var dev = new TestLinker();
        dev.Link(amplifier);
        var init = dev.Sent.OfType<AggregatedCommand>().Single();
        Assert.False(amplifier.CanInvokeCommand(new GetMeters()));   // the model's predicate: no periodic reads while initializing

        Assert.Equal(new[] { "01S", "01T", "01L" }, init.Commands.Select(c => Sent(device, c)));
        var replies = new[]
        {
            // attenuations (raw 15: 0 dB), mutes, three temperatures, protections, mains + on + module 0 ready on two
            // channels, signal on both, protections count
            Answer(device, init.Commands[0], 'S', "0F0F00000000" + "00" + "000000" + "00" + "07" + "03" + "00"),
            // per module +aux/-aux, then per module +bus/-bus (raw 100: 64 V, raw 147: -65 V), clocks, LEDs
            Answer(device, init.Commands[1], 'T', "6464" + "0000" + "0000" + "6493" + "00F7" + "00F7" + "07" + "00"),
            // six input levels, then six output levels, one hex digit each
            Answer(device, init.Commands[2], 'L', "370000" + "5A0000"),
        };
        foreach (var reply in replies)
            Assert.True(dev.Reply(amplifier, reply));
        var done = (Operation)Activator.CreateInstance(typeof(AggregatedOperation), BindingFlags.Instance | BindingFlags.NonPublic,
            null, new object[] { replies }, null);
        Assert.True(dev.Reply(amplifier, done, init));
        return (amplifier, dev, device);
    }

    // Over DalroVio.Audio.Network.Protocols.RCP.Messages: the amplifier's reads go out as the QD frames, and the replies reach its module (bus voltages)
    // and channels (input levels from the other meters, output levels from the voltage meters).
    [Fact]
    public void FoundDAmplifier_ReadsThroughTheQdHandler_AndTheRepliesReachItsParts()
    {
        var (amplifier, _, _) = InitializedAmplifier();

        Assert.False(amplifier.IsInitializing);
        Assert.True(amplifier.CanInvokeCommand(new GetMeters()));
        var module = amplifier.Modules[0];
        Assert.Equal((64.0, -65.0), (module.PositiveBusVoltage.RemoteState, module.NegativeBusVoltage.RemoteState));
        Assert.Equal((3, 7), (module.Channels[0].InputVoltageLevel.RemoteState, module.Channels[1].InputVoltageLevel.RemoteState));
        Assert.Equal((5, 10), (module.Channels[0].OutputVoltageLevel.RemoteState, module.Channels[1].OutputVoltageLevel.RemoteState));
    }

    // A channel whose signal goes away drops its input level to the default; a level above the model's 0..15 steps
    // is held at 15; losing the link drops every level.
    [Fact]
    public void ChannelInputLevel_DropsWithoutSignal_IsHeldInItsSteps_AndDropsOnLinkDown()
    {
        var (amplifier, dev, device) = InitializedAmplifier();
        var channels = amplifier.Modules[0].Channels;

        Assert.True(dev.Reply(amplifier, Answer(device, new GetStatus(), 'S', "0F0F00000000" + "00" + "000000" + "00" + "07" + "01" + "00")));
        Assert.Equal((3, 0), (channels[0].InputVoltageLevel.RemoteState, channels[1].InputVoltageLevel.RemoteState));

        Assert.True(dev.Reply(amplifier, new UpdateMeters(new byte[] { 0, 0 }, new byte[] { 40, 0 }), new GetMeters()));
        Assert.Equal(15, channels[0].InputVoltageLevel.RemoteState);

        dev.SetActive(amplifier, false);
        Assert.Equal(0, channels[0].InputVoltageLevel.RemoteState);
    }

    // The remoteable models' registry answers only for the details type it holds, and their predicates take command
    // types only, the first one registered for a type staying.
    [Fact]
    public void RemoteableModel_DetailsAndPredicates_RefuseWhatTheyDoNotHold()
    {
        var model = new D1502RModel();
        Assert.True(model.TryGetStateDetails<DalroVio.Audio.Components.Details.DiscreteStateDetails>(InputVoltageLevelStateDescriptor.Instance, out _));
        Assert.False(model.TryGetStateDetails<DalroVio.Audio.Components.Details.DiscreteStateDetails>(ChannelMuteStateDescriptor.Instance, out _));

        Assert.Throws<ArgumentException>(() => model.AddInvokePredicate(typeof(string), (c, p) => true));
        Assert.False(model.AddInvokePredicate(typeof(GetMeters), (c, p) => true));
        Assert.NotNull(model.GetInvokePredicate(typeof(GetMeters)));
        Assert.Null(model.GetInvokePredicate(typeof(SetOnOff)));
    }
}
