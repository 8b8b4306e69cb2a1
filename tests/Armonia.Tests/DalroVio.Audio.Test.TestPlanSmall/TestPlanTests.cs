using DalroVio.Audio.Test.TestPlanSmall;
using Xunit;

namespace Armonia.Tests.TestPlanSmall;

public class TestPlanTests
{
    [Fact]
    public void SavedPlan_LoadsBackWithSlotsStepsAndTotalTime()
    {
        var plan = new TestPlan("Burn-in K");
        plan.TestPlanSlots[0].TestPlanSteps.Add(new TestPlanStep("OP_SET_POWER_SUPPLY")); // 2 + 2
        plan.TestPlanSlots[2].TestPlanSteps.Add(new TestPlanStep("OP_MEASUREMENTS") { RepeatNum = 3, RepeatIntervalSec = 10, DelaySec = 2 });
        string file = Path.GetTempFileName();
        try
        {
            plan.SaveXML(file);
            var loaded = TestPlan.LoadXML(file);

            Assert.Equal("Burn-in K", loaded.Name);
            Assert.Equal(plan.TestPlanID, loaded.TestPlanID);
            Assert.Equal(6, loaded.TestPlanSlots.Count);
            Assert.Equal("Prova Termica AC 240", loaded.TestPlanSlots[2].Description);
            Assert.Equal("OP_MEASUREMENTS", loaded.TestPlanSlots[2].TestPlanSteps[0].StepOperation);
            Assert.Equal(4 + 32, loaded.ComputeTotalTimeSec());
        }
        finally { File.Delete(file); }
    }

    [Theory]
    [InlineData("OP_MEASUREMENTS", 2, 3, 10, 32)]   // delay + repeats * interval
    [InlineData("OP_MEASUREMENTS", 2, -30, 10, 32)] // non-positive repeat: its magnitude in seconds
    [InlineData("OP_MEASUREMENTS", 2, 0, 10, 2)]
    [InlineData("X_TIVA_PROG", 1, 1, 0, 31)]        // other operations add their default delay
    [InlineData("NO_SUCH_OP", 4, 1, 0, 4)]
    public void StepTime_FollowsOperationRules(string op, int delay, int repeat, int interval, int expected)
    {
        var step = new TestPlanStep { StepOperation = op, DelaySec = delay, RepeatNum = repeat, RepeatIntervalSec = interval };
        Assert.Equal(expected, step.GetTotalTimeSec());
    }

    [Fact]
    public void NewStep_TakesDescriptionAndDelayFromCatalogue()
    {
        var step = new TestPlanStep("X_FIRMWARE_UPDATE");
        Assert.Equal("X Firmware Update", step.Description);
        Assert.Equal(30, step.DelaySec);
        Assert.Equal(OperationType.AMP_X, new OperationTypes().GetByName("X_FIRMWARE_UPDATE").Type);
    }

    [Theory]
    [InlineData("PSU_SETUP", "PSU_SETUP 12V", "PSU Setup 12V")]
    [InlineData("X_SET_VALUE", "SET 1", "SET 1")]
    [InlineData("X_SET_VALUE", "", "X Set Value")]      // no command text: the table text of op
    [InlineData("OP_SET_LOAD", "ignored", "Set LOAD (Matrix and PAL)")]
    public void DefaultDescription_UsesCommandTextOrCatalogueOfOp(string op, string command, string expected)
    {
        var step = new TestPlanStep("OP_DELAY") { CommandString = command };
        Assert.Equal(expected, step.GetOperationDefaultDescription(op));
    }

    [Fact]
    public void LoadXML_ReturnsNullForMissingOrInvalidPlan()
    {
        Assert.Null(TestPlan.LoadXML(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
        using var bad = new MemoryStream("<TestPlan><TestPlanID>not-a-guid</TestPlanID></TestPlan>"u8.ToArray());
        Assert.Null(TestPlan.LoadXML(bad));
    }

    [Fact]
    public void SlotDeepClone_IsIndependentCopy()
    {
        var slot = new TestPlanSlot("1", "In") { PowerSupply = enSupplyVoltage.VAC_115 };
        slot.TestPlanSteps.Add(new TestPlanStep("OP_DELAY") { DelaySec = 7 });

        var copy = slot.DeepClone();
        copy.TestPlanSteps[0].DelaySec = 1;

        Assert.Equal(enSupplyVoltage.VAC_115, copy.PowerSupply);
        Assert.Equal(7, slot.TestPlanSteps[0].DelaySec);
        Assert.Equal(7, slot.ComputeTotalTimeSec());
    }
}
