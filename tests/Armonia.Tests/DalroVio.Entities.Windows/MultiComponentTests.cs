using Armonia.Tests.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Windows;
using Xunit;

namespace Armonia.Tests.EntitiesWindows;

public class MultiComponentTests
{
    private class OtherUnit : StateDescriptor { public override string Name => "dB"; public override string Description => "dB"; }

    private static EditableComponent<double> Member(TestAmp amp, double v, StateDescriptor d = null)
    {
        var c = new EditableComponent<double>(amp, new StateDetails<double>(d, 0));
        c.EditableState = v;
        return c;
    }

    [Theory]
    [InlineData(false)] // merged again from all members on each change
    [InlineData(true)]  // merged incrementally through unmerge
    public void EditableState_IsBaseMergedWithMembers_AndFollowsThem(bool incremental)
    {
        var amp = new TestAmp(new TestModel());
        var multi = new EditableMultiComponent<double>(amp, new StateDetails<double>(0), (a, b) => a + b, incremental ? (a, b) => a - b : null);
        var m1 = Member(amp, 3);
        var m2 = Member(amp, 4);
        multi.Merge(m1);
        multi.Merge(m2);
        multi.Merge(m2); // a member is merged once
        multi.BaseEditableState = 2;
        Assert.Equal(9, multi.EditableState);

        m1.EditableState = 5; // members notify on the thread pool
        Assert.True(SpinWait.SpinUntil(() => multi.EditableState == 11, 5000));

        Assert.True(multi.Unmerge(m2));
        Assert.False(multi.Unmerge(m2));
        Assert.Equal(7, multi.EditableState);
        Assert.Throws<InvalidOperationException>(() => ((IEditableComponent<double>)multi).EditableState = 1);
    }

    [Fact]
    public void Merge_RejectsMemberWithAnotherDescriptor()
    {
        var amp = new TestAmp(new TestModel());
        var multi = new EditableMultiComponent<double>(amp, new StateDetails<double>(0), (a, b) => a + b);
        Assert.Throws<InvalidOperationException>(() => multi.Merge(Member(amp, 1, new OtherUnit())));
    }
}
