using Armonia.Tests.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.QSeries;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.QSeries;

public class QSeriesModelTests
{
    // The ten models QSeriesPlugin lists, added to the host's model manager as its activation does (the plug-in's type
    // cannot load here: it carries a WPF resource dictionary, so the test starts from the list it activates).
    private static EntityModelManager PluginModels()
    {
        var manager = new EntityModelManager();
        foreach (var model in new IEntityModel[]
                 {
                     new Q3002Model(), new Q3002RModel(), new Q3204Model(), new Q3204RModel(), new Q4002Model(),
                     new Q4002RModel(), new Q4004Model(), new Q4004RModel(), new QTU1400Model(), new QTU1400RModel(),
                 })
            Assert.True(manager.Add(model));
        return manager;
    }

    // Each id the plug-in registers creates its amplifier: the remoteable "R" ones a Q (or QTU) amplifier
    // of two modules with two channels each, identified through the KFRONT identify command; the others an entity
    // without remote state.
    [Fact]
    public void PluginModels_CreateTheAmplifierOfEachId()
    {
        var manager = PluginModels();
        foreach (var version in new[] { "3002", "3204", "4002", "4004" })
        {
            Assert.True(manager.TryGetModel("Q" + version + "R", out var remoteable));
            var amplifier = Assert.IsType<QAmplifier>(remoteable.CreateEntity(null));
            Assert.Equal(new[] { 2, 2 }, amplifier.Modules.Select(m => m.Channels.Length));
            Assert.IsType<IdentifyDevice>(((IRemoteableEntityModel)remoteable).IdentificationCommand);

            Assert.True(manager.TryGetModel("Q" + version, out var offline));
            Assert.IsType<NotRemoteableQAmplifier>(offline.CreateEntity(null));
        }

        Assert.True(manager.TryGetModel("QTU1400R", out var qtu));
        Assert.Equal(2, Assert.IsType<QTUAmplifier>(qtu.CreateEntity(null)).Modules.Length);
        Assert.True(manager.TryGetModel("QTU1400", out var qtuOffline));
        Assert.IsType<NotRemoteableQTUAmplifier>(qtuOffline.CreateEntity(null));
    }

    // A voltages reply carries one entry per module: each of the Q amplifier's two modules takes its own bus rails.
    [Fact]
    public void VoltagesReply_ReachesEachModuleByItsIndex()
    {
        Assert.True(PluginModels().TryGetModel("Q4004R", out var model));
        var amplifier = (QAmplifier)model.CreateEntity(null);
        var dev = new TestLinker();
        dev.Link(amplifier);

        var status = new VoltagesStatus(new[] { 15.0, 15.0 }, new[] { -15.0, -15.0 }, new[] { 60.0, 70.0 }, new[] { -61.0, -71.0 },
            new[] { true, true });
        Assert.True(dev.Reply(amplifier, new UpdateVoltages(status), new GetVoltages()));

        Assert.Equal((60.0, -61.0), (amplifier.Modules[0].PositiveBusVoltage.RemoteState, amplifier.Modules[0].NegativeBusVoltage.RemoteState));
        Assert.Equal((70.0, -71.0), (amplifier.Modules[1].PositiveBusVoltage.RemoteState, amplifier.Modules[1].NegativeBusVoltage.RemoteState));
    }
}
