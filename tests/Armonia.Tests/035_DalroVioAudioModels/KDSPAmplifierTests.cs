using System.ComponentModel.Composition.Hosting;
using System.Net;
using System.Net.NetworkInformation;
using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    [Collection("Caliburn IoC")]
    public class KDSPAmplifierTests
    {
        // The K2 DSP model, with a wide range for every detail its register does not give, and an amplifier
        // that needs no initialization exchange with the device.
        private sealed class TestK2DSPModel : K2DSPModel
        {
            protected override IEntity InternalCreateEntity(Guid? id) => new Amp(this, id);

            public override T GetStateDetails<T>(StateDescriptor descriptor) =>
                TryGetStateDetails(descriptor, out T found) ? found : (T)Wide(typeof(T), descriptor);

            private static object Wide(Type type, StateDescriptor descriptor)
            {
                if (type.IsInterface) type = typeof(StateDetails<>).MakeGenericType(type.GetGenericArguments());
                if (type == typeof(NumericalChangeableStateDetails)) return new NumericalChangeableStateDetails(0, -1e5, 1e5, 1, 10, UnitMeasure.None);
                if (type == typeof(NumericalStateDetails)) return new NumericalStateDetails(0, -1e5, 1e5, UnitMeasure.None);
                if (type == typeof(DiscreteStateDetails)) return new DiscreteStateDetails(0, 0, 1000);
                if (type == typeof(BooleanStateDetails)) return new BooleanStateDetails(false);
                if (type == typeof(IPAddressStateDetails)) return new IPAddressStateDetails(descriptor, IPAddress.Any);
                if (type == typeof(MACAddressStateDetails)) return new MACAddressStateDetails(descriptor, PhysicalAddress.None);
                if (type == typeof(TapsStateDetails)) return new TapsStateDetails(descriptor, 8);
                var arg = type.GetGenericArguments()[0];
                if (type.GetGenericTypeDefinition() == typeof(EnumerableStateDetails<>))
                {
                    Array values = arg.IsEnum ? Enum.GetValues(arg) : arg == typeof(bool) ? new[] { false, true } : Array.CreateInstance(arg, 1);
                    var allowed = Array.CreateInstance(arg, values.Length);
                    Array.Copy(values, allowed, values.Length);
                    var coercer = Activator.CreateInstance(typeof(DalroVio.Generic.EnumerableValueCoercer<>).MakeGenericType(arg), new object[] { allowed });
                    return Activator.CreateInstance(type, allowed.GetValue(0), coercer);
                }
                return Activator.CreateInstance(type, descriptor, arg == typeof(string) ? "" : Activator.CreateInstance(arg));
            }

            private sealed class Amp : KDSPAmplifier
            {
                public Amp(BaseKDSPModel model, Guid? id) : base(model, id) { }
                protected override Command GetInitializationCommand() => null;
            }
        }

        public KDSPAmplifierTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves)) });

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
        public void DSPCommands_AreRefusedWhileTheHardwareIsOff()
        {
            var amplifier = (KDSPAmplifier)new TestK2DSPModel().CreateEntity();

            Assert.False(amplifier.CanInvokeCommand(new SetFilterFrequency(default, 0, DualRaisedCosineShelfIdentifier.A, 100f), out var reason));
            Assert.Contains("hw is off", reason);
        }
    }
}
