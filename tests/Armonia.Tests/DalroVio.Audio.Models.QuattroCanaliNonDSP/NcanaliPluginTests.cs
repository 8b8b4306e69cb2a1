using System.Reflection;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations;
using DalroVio.Audio.Models.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Quattrocanali;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Interfaces;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.Ncanali
{
    public class NcanaliPluginTests
    {
        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // The plug-in (as its activation creates it, through its one non-public constructor; the
        // finder's metadata scan cannot read this WPF assembly here) offers the six non-DSP models, and each creates
        // the non-DSP amplifier entity with its own number of channels.
        [Fact]
        public void Plugin_OffersTheSixModels_EachCreatingItsAmplifierWithItsChannels()
        {
            var plugin = (EntityModelPlugin)Activator.CreateInstance(typeof(QuattroCanaliNonDSPEntityModelPlugin),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new Host() }, null);
            var models = plugin.Models.Cast<BaseNcanaliNoDspModel>().ToList();

            Assert.Equal(6, models.Select(m => m.UniqueId).Distinct().Count());
            Assert.Equal(new[] { 2, 4 }, models.Select(m => m.HowManyChannels).Distinct().OrderBy(n => n));
            foreach (var model in models)
            {
                var amplifier = Assert.IsType<QuattroCanaliNonDSP>(model.CreateEntity(null));
                Assert.Equal(model.HowManyChannels, amplifier.Channels.Length);
            }
        }

        // Links an entity as the entity system does when discovery finds its device, with an active link.
        private sealed class Linker : RemoteableEntityLinker
        {
            public void Link(RemoteableEntity entity) => SignalLinked(entity, "QN|7", "comm-1", "proto", true, CommunicationAddress.Empty, "", "1.0", Guid.Empty);
        }

        // Device -> entity: once linked the amplifier sends its initialization; the device's aggregated
        // answer is applied part by part through the amplifier's handlers, and once it is settled its polls may run.
        [Fact]
        public void InitializationAnswer_IsAppliedPartByPart_AndOpensThePolls()
        {
            var amplifier = (QuattroCanaliNonDSP)new QuattrocanaliNoDsp2404().CreateEntity(null);
            Command initialization = null;
            amplifier.CommandInvoked += (s, a) => initialization ??= a.Command;
            new Linker().Link(amplifier);
            Assert.IsType<AggregatedCommand>(initialization);
            Assert.False(BaseNcanaliNoDspModel.CanInvokeCommand(new GetGenericStatusCommand(), amplifier));

            var answer = (Operation)Activator.CreateInstance(typeof(AggregatedOperation), BindingFlags.NonPublic | BindingFlags.Instance,
                null, new object[] { new Operation[] { new GetNameOperation("Stage L") } }, null);
            answer.Command = initialization;
            Assert.True(amplifier.Execute(answer));

            Assert.Equal("Stage L", amplifier.RemoteableName.RemoteState);
            // The device's name differs from the new entity's: the answer waits for the choice the program asks for,
            // here to keep the device's values.
            amplifier.ForceSynchronization(false);
            Assert.True(BaseNcanaliNoDspModel.CanInvokeCommand(new GetGenericStatusCommand(), amplifier));
        }

        // A four-channel model polls the channels' attenuation with its meters and status, as a
        // two-channel one does.
        [Fact]
        public void FourChannelModel_PollsTheAttenuation()
        {
            Assert.True(new QuattrocanaliNoDsp2404().AutoInvokeRegister.ContainsKey(new Get4ChAttenuationCommand().CommandId));
        }

        // The 2404's output voltage limit by load: the two-ohm mode lowers the 8 ohm limit, the clip mode sets the
        // 4 ohm one, and a clip mode the model does not list gives no limit.
        [Theory]
        [InlineData(ImpedanceLevel.Level8Ohm, VoltageClipLevel.PlusMode, false, 98)]
        [InlineData(ImpedanceLevel.Level8Ohm, VoltageClipLevel.PlusMode, true, 85)]
        [InlineData(ImpedanceLevel.Level4Ohm, VoltageClipLevel.GlueMode, false, 100)]
        [InlineData(ImpedanceLevel.Level4Ohm, VoltageClipLevel.PlusMode, false, 140)]
        [InlineData(ImpedanceLevel.Level4Ohm, VoltageClipLevel.Unknown, false, 0)]
        public void MaxOutputVoltage_FollowsLoadClipModeAndTwoOhmMode(ImpedanceLevel load, VoltageClipLevel clip, bool twoOhm, double volts)
        {
            Assert.Equal(volts, new QuattrocanaliNoDsp2404().GetMaxOutputVoltage(load, clip, twoOhm));
        }
    }
}
