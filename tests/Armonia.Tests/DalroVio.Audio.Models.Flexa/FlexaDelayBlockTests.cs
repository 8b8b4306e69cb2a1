using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.ModelsFlexa
{
    public class FlexaDelayBlockTests
    {
        // The device above offers a wide delay range; each Flexa delay stage must narrow it with its own registry.
        private sealed class Device : BlockBase
        {
            public Device() : base("device", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) =>
                typeof(T) == typeof(double) ? (IStateDetails<T>)(object)new NumericalChangeableStateDetails(0, 0, 100, 0.01, 2, UnitMeasure.Millisecond) : base.GetStateDetailsInternal<T>(id);
        }

        [Fact]
        public void DelayStagesUseTheirOwnRange()
        {
            var device = new Device();
            DelayProcessingBlock[] stages =
            {
                new FlexaInputDelayProcessingBlock("in", device),
                new FlexaOutputDelayProcessingBlock("out", device),
                new FlexaPreOutputDelayProcessingBlock("pre", device),
            };
            double[] maxima = { 2.0, 0.1, 2.0 };
            for (int i = 0; i < stages.Length; i++)
            {
                var details = (NumericalStateDetails)stages[i].Delay.StateDetails;
                Assert.Equal(UnitMeasure.Second, details.UnitMeasure);
                Assert.Equal(maxima[i], details.Maximum);
            }
        }
    }
}
