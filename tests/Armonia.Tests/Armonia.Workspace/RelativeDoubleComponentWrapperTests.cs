using Armonia.Workspace.ViewModels.RubberBand.Common;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using Xunit;

namespace Armonia.Tests.Workspace;

public class RelativeDoubleComponentWrapperTests
{
    private static EditableComponent<double> Delay(double value)
    {
        // a delay of 0..10 ms in 0.5 ms steps
        var c = new EditableComponent<double>(null, new StateDetails<double>(0, new DoubleChangeableValueCoercer(0, 10, 0.5, 1)));
        c.EditableState = value;
        return c;
    }

    [Theory]
    [InlineData(2, false, 2)]    // absolute write
    [InlineData(2, true, 6)]     // relative: captured 4 + 2
    [InlineData(5, true, 7)]     // relative past the forced maximum: kept at 7
    [InlineData(-9, true, 1)]    // relative below the forced minimum: kept at 1
    public void SetValue_WritesAbsoluteOrFromCapturedStart_WithinTheForcedRange(double value, bool relative, double expected)
    {
        var component = Delay(4);
        var wrapper = new RelativeDoubleComponentWrapper(component);
        Assert.True(wrapper.HasValidMaxMin && wrapper.HasValidSmallChange);
        Assert.Equal((0d, 10d, 0.5), (wrapper.Minimum, wrapper.Maximum, wrapper.SmallChange));

        // what every linked member accepts, as the delay controller narrows it
        wrapper.ForceMaximum(7);
        wrapper.ForceMinimum(1);
        wrapper.CaptureStartingValue();
        component.EditableState = 5; // later changes do not move the captured start

        wrapper.SetValue(value, relative);
        Assert.Equal(expected, component.EditableState);
    }
}
