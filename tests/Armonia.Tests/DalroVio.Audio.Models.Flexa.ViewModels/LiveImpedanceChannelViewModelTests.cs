using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.FlexaViewModels
{
    public class LiveImpedanceChannelViewModelTests
    {
        private sealed class Device : BlockBase
        {
            public Device() : base("device", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) => (IStateDetails<T>)(typeof(T) == typeof(LockingType)
                ? new EnumerableStateDetails<LockingType>(LockingType.Unlocked, LockingType.Unlocked, LockingType.Locked)
                : typeof(T) == typeof(double) ? (object)new StateDetails<double>(0) : new StateDetails<bool>(false));
        }

        // The way's live impedance tab shows the last sample the device sent only when the graph is refreshed;
        // before any sample a refresh leaves the curves empty.
        [Fact]
        public void RefreshShowsTheLastSampleTheDeviceSent()
        {
            var block = new LiveImpedanceBlock("LiveImpedance", new Device());
            var vm = new LiveImpedanceChannelViewModel { Model = block };

            vm.RefreshGraph();
            Assert.Empty(vm.Magnitude);

            block.OnDataReceived(new LiveImpedanceSample(new List<float> { 100, 1000 }, new List<float> { 8, 6 }, new List<float> { 10, -5 }, new List<float> { 0, 0 }));
            block.OnDataReceived(new LiveImpedanceSample(new List<float> { 100, 1000 }, new List<float> { 7, 5 }, new List<float> { 9, -4 }, new List<float> { 0, 0 }));
            Assert.Empty(vm.Magnitude);

            vm.RefreshGraph();
            Assert.Equal(new float[] { 100, 1000 }, vm.Frequency);
            Assert.Equal(new float[] { 7, 5 }, vm.Magnitude);
            Assert.Equal(new float[] { 9, -4 }, vm.Phase);

            vm.Dispose();
        }
    }
}
