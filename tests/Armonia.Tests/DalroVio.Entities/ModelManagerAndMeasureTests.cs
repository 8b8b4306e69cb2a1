using System.ComponentModel;
using System.Reflection;
using DalroVio;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.Entities;

public class ModelManagerAndMeasureTests
{
    private sealed class OtherModel : TestModel { public override string UniqueId => "test.other"; }

    private sealed class Host : IEntityModelPluginHost
    {
        public ILogWriterManager LogManager { get; } = new LogWriterManager();
        public string PluginsDirectory => null;
        public EntityModelManager ModelManager { get; } = new();
    }

    private sealed class AmpPlugin : EntityModelPlugin
    {
        private readonly IEntityModel[] m_Models = { new TestModel(), new OtherModel() };
        private readonly IEntityModel[] m_Bases = { new OtherModel() };
        public AmpPlugin(IEntityModelPluginHost host) : base(host) { }
        public override IEnumerable<IEntityModel> Models => m_Models;
        public override IEnumerable<IEntityModel> CustomModelsBases => m_Bases;
    }

    // The plugin manager activates and deactivates plugins through these internal entry points.
    private static void Call(Plugin plugin, string name) =>
        typeof(Plugin).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);

    [Fact]
    public void PluginActivation_RegistersModelsAndCustomBases_AndDeactivationRemovesThem()
    {
        var host = new Host();
        var manager = host.ModelManager;
        var events = new List<string>();
        manager.ModelAdded += (s, a) => events.Add("+" + a.Model.UniqueId);
        manager.CustomModelBaseAdded += (s, a) => events.Add("base " + a.Model.UniqueId);
        manager.ModelRemoved += (s, a) => events.Add("-" + a.Model.UniqueId);
        var plugin = new AmpPlugin(host);

        Call(plugin, "_Activate");
        Assert.Equal(new[] { "+test.amp", "+test.other", "base test.other" }, events);
        Assert.False(manager.Add(new TestModel()));   // one model a unique id
        Assert.True(manager.TryGetModel("test.amp", out var model) && model is TestModel);
        Assert.True(manager.TryGetCustomModelBase("test.other", out _));
        Assert.False(manager.TryGetCustomModelBase("test.amp", out _));
        Assert.Equal(2, manager.Models.Count);

        events.Clear();
        Call(plugin, "_Deactivate");
        Assert.Equal(new[] { "-test.amp", "-test.other" }, events);
        Assert.Empty(manager.GetModels());
        Assert.False(manager.ContainsModel("test.amp"));
        Assert.False(manager.TryGetCustomModelBase("test.other", out _));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void MeasureSentry_FollowsWatchedValues_FailsPastItsTolerance_AndResets(int tolerance)
    {
        var amp = new TestAmp(new TestModel());
        // gain below -50 cannot be evaluated; above 6 dB is over level; a valid gain is a signal
        var sentry = new MeasureSentry(new INotifyPropertyChanged[] { amp.Gain, amp.Gain }, new[] { "RemoteState", "IsRemoteStateValid" },
            v => ((object[])v) is [double g, bool valid] && g >= -50
                ? new Pair<MeasureState, bool>(g > 6 ? MeasureState.OverLevel : valid ? MeasureState.Signal : MeasureState.NoSignal, valid)
                : throw new InvalidOperationException(), tolerance);
        var states = new List<MeasureState>();
        sentry.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(MeasureSentry.MeasureState)) states.Add(sentry.MeasureState); };

        amp.Gain.UpdateRemoteState(3);
        Assert.True(sentry.IsActive);
        amp.Gain.UpdateRemoteState(8);
        amp.Gain.UpdateRemoteState(-55);
        Assert.Equal(tolerance == 0 ? MeasureState.Failed : MeasureState.OverLevel, sentry.MeasureState);
        amp.Gain.UpdateRemoteState(-56);
        sentry.Reset();

        Assert.Equal(new[] { MeasureState.Signal, MeasureState.OverLevel, MeasureState.Failed, MeasureState.NoSignal }, states);
        Assert.False(sentry.IsActive);
    }

    [Theory]
    [InlineData("1.7.21", "1.7.22", -1)]
    [InlineData("1.2", "1.2.0", 0)]
    [InlineData("v2.0.2.52", "2.0.2.51", 1)]
    [InlineData("1.7.2-rc1", "1.7.2", 1)]
    [InlineData("10.0", "9.9.9", 1)]
    public void FirmwareVersions_AreOrderedByNumbersThenLabel(string left, string right, int order)
    {
        var a = FirmwareVersion.Parse(left);
        var b = FirmwareVersion.Parse(right);
        Assert.Equal(order, Math.Sign(a.CompareTo(b)));
        Assert.Equal(order == 0, a == b);
        Assert.Equal(order > 0, a > b);
        Assert.Equal(order <= 0, a <= b);
        Assert.True(FirmwareVersion.Empty < a);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("abc")]
    [InlineData("1.2.3.4.5")]
    [InlineData("1..2")]
    public void FirmwareVersion_RejectsWhatIsNoVersion(string text)
    {
        Assert.False(FirmwareVersion.TryParse(text, out var version));
        Assert.Null(version);
        Assert.Throws<FormatException>(() => FirmwareVersion.Parse(text));
    }

    [Fact]
    public void FirmwareVersion_KeepsItsLabel_AndNullSortsFirst()
    {
        Assert.True(FirmwareVersion.TryParse(" 1.7.2 beta ", out var v));
        Assert.Equal("1.7.2-beta", v.ToString());
        Assert.Equal(new Version(1, 7, 2), v.Version);
        Assert.Equal("0.0", new FirmwareVersion("0").ToString());
        FirmwareVersion none = null;
        Assert.True(none < v && none == null && v != null);
    }
}
