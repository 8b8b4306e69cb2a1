using System.Reflection;
using Armonia.AutoTest.Tests;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Versioning;
using Xunit;

namespace Armonia.Tests.MainApp;

// A test of the auto-test plan with Repeat above one: the tester runs the same instance again, as AutoTester does
// (before, execute, after, validate), and each run is judged on its own.
[Collection("Caliburn IoC")]
public class AutoTestRepeatTests
{
    private sealed class Family : DeviceFamily { public Family() : base("6b0e2f4c-1d3a-4e8b-9c5f-7a2d4e6f8b13") { } }

    private sealed class Model : BaseEntityModel
    {
        private static readonly Family s_Family = new();
        public override string Name => "Amp";
        public override string ShortName => "Amp";
        public override string Description => "Amp";
        public override string Category => "Test";
        public override string Manufacturer => "Test";
        public override string UniqueId => "test.autotest.amp";
        public override IDeviceFamily DeviceFamily => s_Family;
        protected override IEntity InternalCreateEntity(Guid? entityId) => new Amp(this, entityId);
    }

    // An amplifier whose own auto test fails on the first run and passes on the next
    private sealed class Amp : RemoteableEntity, IMainAutoTesets
    {
        public readonly Queue<bool> Results = new(new[] { false, true });
        public Amp(IEntityModel model, Guid? id) : base(model, id) { }
        public override IEnumerable<AlarmSentry> GetAlarmsSentries() => new AlarmSentry[0];
        protected override RemoteableComponent.WithCommand<string> CreateNameComponent() => null;
        protected override Command GetInitializationCommand() => null;
        public bool ExecuteAutoTest(DalroVio.Audio.Entities.AutoTests.AutoTestType testType, object parameter) => Results.Dequeue();
    }

    [Fact]
    public void EditableStateTest_RepeatedAfterAFailure_PassesWhenTheEntityPasses()
    {
        var getInstance = IoC.GetInstance;
        var (version, global) = (VersionHandler.Version, VersionHandler.GlobalVersion);
        Armonia.Model.Host host = null;
        try
        {
            host = new Armonia.Model.Host(DispatchProxy.Create<DalroVio.MVVM.ILogService, ProjectFileV1Tests.Service>(), new DalroVio.IO.FileTypeManager());
            (VersionHandler.Version, VersionHandler.GlobalVersion) = (version, global);
            // the entity's link-lost event asks the system mode, which no test host sets: every other service answers nothing
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance
                : type.IsInterface ? DispatchProxy.Create(type, typeof(ProjectFileV1Tests.Service)) : null;
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            typeof(Armonia.Model.Host).GetProperty(nameof(Armonia.Model.Host.AudioSystem)).SetValue(host, system);
            system.ModelManager.Add(new Model());
            Assert.True(system.AddEntity("test.autotest.amp", Guid.NewGuid(), out _, StatusOperation.Undefined));

            var test = new EditableStateTest { Type = DalroVio.Audio.Windows.AutoTestType.RestoreDefault, Repeat = 2 };
            var passed = new List<bool>();
            for (var i = 0; i < test.Repeat; i++)
            {
                Assert.True(test.BeforeExecuteTest(host));
                test.ExecuteTest(host);
                test.AfterExecuteTest(host);
                passed.Add(test.ValidateTest(host));
            }

            Assert.Equal(new[] { false, true }, passed);
        }
        finally
        {
            // the host stays subscribed to the plug-ins found later: without an audio system it activates none of them
            if (host != null)
                typeof(Armonia.Model.Host).GetProperty(nameof(Armonia.Model.Host.AudioSystem)).SetValue(host, null);
            IoC.GetInstance = getInstance;
            (VersionHandler.Version, VersionHandler.GlobalVersion) = (version, global);
        }
    }
}
