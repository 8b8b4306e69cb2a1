using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels.Enums;
using Xunit;

namespace Armonia.Tests.FlexaViewModels
{
    public class GPXPinViewModelTests
    {
        // Changing a pin's mode wipes its actions and gives only the action of the new mode its default.
        [Fact]
        public void ModeChangeResetsActionsToTheNewModesDefault()
        {
            var pin = new GPXPinViewModel(1) { PinMode = GPXInputModeEnum.Output };
            Assert.Null(pin.InputAction);
            Assert.Equal(GPXOutputActionEnum.DeviceFault, pin.OutputAction);

            pin.OutputAction = GPXOutputActionEnum.LoadMonitoring;
            pin.PinMode = GPXInputModeEnum.Input;
            Assert.Equal(GPXInputActionEnum.VCA, pin.InputAction);
            Assert.Null(pin.OutputAction);

            pin.PinMode = GPXInputModeEnum.Ground;
            Assert.Null(pin.InputAction);
            Assert.Null(pin.OutputAction);
            // a new pin starts with the plain polarity: the GPX screen only ever sets Inverted
            Assert.NotEqual(GPXPolarity.Inverted, new GPXPinViewModel(2).Polarity);
        }

        // The selection counts follow the targets' values (a null speaker counts as not selected); cleared targets stop notifying.
        [Fact]
        public void SelectionCountsFollowTargetsAndClearedTargetsDetach()
        {
            var pin = new GPXPinViewModel(1);
            var input = new TargetWrapper<bool>(false, 0);
            var speaker = new TargetWrapper<bool?>(null, 0);
            pin.AddTargetInput(input);
            pin.AddTargetInput(new TargetWrapper<bool>(true, 1));
            pin.AddTargetSpeaker(speaker);
            var raised = 0;
            pin.PropertyChanged += (s, e) => { if (e.PropertyName == "SelectedInputs") raised++; };

            Assert.Equal(1, pin.SelectedInputs);
            Assert.Equal(0, pin.SelectedSpeakers);
            input.Value = true;
            speaker.Value = true;
            Assert.Equal(2, pin.SelectedInputs);
            Assert.Equal(1, pin.SelectedSpeakers);
            Assert.Equal(1, raised);

            pin.ClearTargetInputs();
            input.Value = false;
            Assert.Equal(1, raised);
            Assert.Equal(0, pin.SelectedInputs);
        }
    }
}
