using System.ComponentModel.Composition.Hosting;
using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Entities;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    [Collection("Caliburn IoC")]
    public class KDSPAmplifierTests
    {
        // The K2 DSP model, with an amplifier that needs no initialization exchange with the device.
        private sealed class TestK2DSPModel : K2DSPModel
        {
            protected override IEntity InternalCreateEntity(Guid? id) => new Amp(this, id);

            private sealed class Amp : KDSPAmplifier
            {
                public Amp(BaseKDSPModel model, Guid? id) : base(model, id) { }
                protected override Command GetInitializationCommand() => null;
            }
        }

        public KDSPAmplifierTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves)) });

        [Fact]
        public void EachKDSPModel_CreatesAKDSPAmplifier()
        {
            var models = new BaseKDSPModel[] { new K2DSPModel(), new K3DSPModel(), new K4DSPModel(), new K6DSPModel(), new K8DSPModel(), new K10DSPModel(), new K20DSPModel() };

            Assert.All(models, model => Assert.IsType<KDSPAmplifier>(model.CreateEntity()));
        }

        [Fact]
        public void InputEqualizerEdit_ReachesTheDeviceAsAFilterCommandOfItsChannel()
        {
            var amplifier = (KDSPAmplifier)new TestK2DSPModel().CreateEntity();
            var device = new TestLinker();
            amplifier.OnOffHardware.UpdateRemoteState(true); // DSP commands wait for the hardware to be on
            device.Link(amplifier);
            var channel = (KDSPChannel)amplifier.Modules[0].Channels[1];
            var filter = ((InputEqualizerEditableLayer)channel.InputEqualizer.Layers[0]).Add(DualRaisedCosineShelfType.HighShelfFilter);

            filter.FrequencyA.EditableState = 2000;

            SetFilterFrequency sent = null;
            for (int i = 0; i < 40 && sent == null; i++) // the filter commands leave after a 500 ms grouping delay
            {
                Thread.Sleep(50);
                sent = device.Sent.OfType<SetFilterFrequency>().LastOrDefault();
            }
            Assert.NotNull(sent);
            Assert.Equal((filter.Id, DualRaisedCosineShelfIdentifier.A, 2000f), (sent.FilterId, sent.ShelfID, sent.Freq));
            Assert.Equal(1, (int)sent.Channel);
        }

        [Fact]
        public void OutputEqualizerDelayEdit_ReachesTheDeviceInSeconds()
        {
            var amplifier = (KDSPAmplifier)new TestK2DSPModel().CreateEntity();
            var device = new TestLinker();
            amplifier.OnOffHardware.UpdateRemoteState(true);
            device.Link(amplifier);
            var channel = (KDSPChannel)amplifier.Modules[0].Channels[0];

            channel.OutputEqualizer.Delay.EditableState = 0.0035; // 3.5 ms: kept to the delay's 10 us step

            DalroVio.Audio.Common.Commands.KDSP.Channel.SetDelay sent = null;
            for (int i = 0; i < 40 && sent == null; i++)
            {
                Thread.Sleep(50);
                sent = device.Sent.OfType<DalroVio.Audio.Common.Commands.KDSP.Channel.SetDelay>().LastOrDefault();
            }
            Assert.NotNull(sent);
            Assert.Equal(0.0035, sent.Value, 6);
        }

        [Fact]
        public void DSPCommands_AreRefusedWhileTheHardwareIsOff()
        {
            var amplifier = (KDSPAmplifier)new TestK2DSPModel().CreateEntity();

            Assert.False(amplifier.CanInvokeCommand(new SetFilterFrequency(default, 0, DualRaisedCosineShelfIdentifier.A, 100f), out var reason));
            Assert.Contains("hw is off", reason);
        }
    }
}
