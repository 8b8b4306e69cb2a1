using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.AudioCommonWindows
{
    public class ApplyViewModelTests
    {
        // A gain panel with "apply": a typed value stays local until applied, then goes to the component.
        [Fact]
        public void GainWithApply_KeepsValueUntilApplied()
        {
            var details = new NumericalChangeableStateDetails(0, -80, 12, 0.5, 1, UnitMeasure.Decibel);
            var gain = new Gain(null, details, _ => { });
            var vm = new GainWithApplyViewModel { Model = gain };

            vm.Value = 6;
            Assert.True(vm.ShouldApply());
            Assert.NotEqual(6, gain.EditableState);

            vm.Apply();
            Assert.Equal(6, gain.EditableState);
            Assert.False(vm.ShouldApply());
            Assert.Equal(12, vm.Maximum);
        }
    }
}
