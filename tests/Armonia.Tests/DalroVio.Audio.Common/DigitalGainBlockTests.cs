using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class DigitalGainBlockTests
    {
        // The device above the block: a -80..0 dB gain and an on/off switch.
        private sealed class Device : BlockBase
        {
            public Device() : base("device", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) =>
                typeof(T) == typeof(double) ? (IStateDetails<T>)(object)new NumericalChangeableStateDetails(0, -80, 0, 0.1, 1, UnitMeasure.None)
                : typeof(T) == typeof(bool) ? (IStateDetails<T>)(object)new BooleanStateDetails() : base.GetStateDetailsInternal<T>(id);
        }

        private sealed class Block : DigitalGainProcessingBlock
        {
            public readonly List<Command> Sent = new();
            public Block() : base("digital", new Device()) { }
            public override void BlockOnInvokeCommandRequired(Command command) => Sent.Add(command);
        }

        // Switching the digital gain on sends the top of the gain range, off the bottom.
        [Fact]
        public void OnOffSendsTheEndsOfTheGainRange()
        {
            var block = new Block();
            block.OnOff.InvokeCommand(true);
            block.OnOff.InvokeCommand(false);

            Assert.Equal(new[] { 1d, 0d }, block.Sent.Cast<SetGain>().Select(c => c.Value));
            Assert.All(block.Sent, c => Assert.EndsWith(".Gain", c.CommandId));
        }
    }
}
