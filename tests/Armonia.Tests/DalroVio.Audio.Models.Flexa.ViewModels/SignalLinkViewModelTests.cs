using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.FlexaViewModels
{
    public class SignalLinkViewModelTests
    {
        // The device block supplies a -80..0 dB weight range, the locking and the mute, as a device model does.
        private sealed class Device : BlockBase
        {
            public Device() : base("device", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) => (IStateDetails<T>)(typeof(T) == typeof(double)
                ? new NumericalChangeableStateDetails(-6, -80, 0, 0.1, 1, UnitMeasure.Decibel)
                : typeof(T) == typeof(LockingType) ? new EnumerableStateDetails<LockingType>(LockingType.Unlocked, LockingType.Unlocked, LockingType.Locked)
                : (object)new StateDetails<bool>(false));
        }

        private sealed class In : BaseSignalInput { public In(Device d) : base("in", new List<IComponent>(), d) { } }
        private sealed class Out : BaseSignalOutput { public Out(Device d) : base("out", new List<IComponent>(), d) { } }

        // A matrix node's simple click toggles the weight between its limits; choosing a gain sets it and closes the popup.
        [Fact]
        public void SimpleClickTogglesWeightAndSetGainClosesPopup()
        {
            var device = new Device();
            var link = new SignalLink("link", new In(device), new Out(device), device);
            link.Initialize();
            var vm = new SignalLinkViewModel(link);

            vm.OnBoxSimpleClick();
            Assert.Equal(-80, vm.Model.Weight.EditableState);
            vm.OnBoxSimpleClick();
            Assert.Equal(0, vm.Model.Weight.EditableState);

            vm.OnBoxAdvancedClick();
            Assert.True(vm.IsPopupOpen);
            vm.SetGain(-12);
            Assert.Equal(-12, vm.Model.Weight.EditableState);
            Assert.False(vm.IsPopupOpen);
        }
    }
}
