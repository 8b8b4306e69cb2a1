using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.ModelsAdau
{
    public class RemoteableFilterIndexTests
    {
        // Any negative index on both sides means "no filter assigned": in sync even when the two
        // differ; other pairs follow the base rule.
        [Theory]
        [InlineData(-1, -2, StateSynchronization.Synchronized)]
        [InlineData(3, -1, StateSynchronization.NotSynchronized)]
        public void Synchronization_after_remote_update(int edited, int remote, StateSynchronization expected)
        {
            var index = new RemoteableFilterIndex(new DynamicComponentContainer(null, "Crossover", ""),
                new RangedStateDetails<int>(0, -5, 15));
            index.EditableState = edited;
            index.UpdateRemoteState(remote);
            Assert.Equal(expected, index.Synchronization);
        }
    }
}
