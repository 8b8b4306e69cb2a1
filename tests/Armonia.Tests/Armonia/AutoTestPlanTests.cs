using Armonia.AutoTest.TestConfiguration;
using Armonia.AutoTest.Tests;
using DalroVio.Audio.Windows;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.MainApp;

// The auto-test plan (--autotest plan.json): the tester reads it with Json.NET and its converter, which makes each test
// of the plan by its Type and fills it from the same JSON; a type the tester does not run is refused.
public class AutoTestPlanTests
{
    [Fact]
    public void PlanTests_AreMadeByType_AndFilled_UnknownTypeRefused()
    {
        const string plan = """
            { "Repeat": 3, "StopOnFail": true, "TestList": [
              { "Type": "Discovery", "ExpectedDevices": 4, "Repeat": 2 },
              { "Type": "RestoreDefault", "MinimumSuccess": 2, "Skip": true },
              { "Type": "ResetEntities" } ] }
            """;

        var configuration = JsonConvert.DeserializeObject<AutoTesterConfiguration>(plan, new JsonBaseTestConverter());

        Assert.Equal(3, configuration.Repeat);
        Assert.True(configuration.StopOnFail);
        Assert.Equal(30, configuration.MaxBootTime);
        var discovery = Assert.IsType<DiscoveryTest>(configuration.TestList[0]);
        Assert.Equal(4, discovery.ExpectedDevices);
        Assert.Equal(2, discovery.Repeat);
        var restore = Assert.IsType<EditableStateTest>(configuration.TestList[1]);
        Assert.Equal(AutoTestType.RestoreDefault, restore.Type);
        Assert.True(restore.Skip);
        Assert.IsType<ResetEntitiesTest>(configuration.TestList[2]);

        Assert.Throws<ArgumentException>(() => JsonConvert.DeserializeObject<AutoTesterConfiguration>("""{ "TestList": [ { "Type": "Benchmark" } ] }""", new JsonBaseTestConverter()));
        Assert.Throws<ApplicationException>(() => JsonConvert.DeserializeObject<AutoTesterConfiguration>("""{ "TestList": [ { "Type": "ShowHide" } ] }""", new JsonBaseTestConverter()));
    }
}
