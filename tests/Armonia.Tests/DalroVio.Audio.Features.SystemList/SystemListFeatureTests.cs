using Caliburn.Micro;
using DalroVio.Audio.Features.SystemList;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Features.SystemList.Scheduler;
using Task = DalroVio.Audio.Features.SystemList.Scheduler.Task;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;
using SlFeature = DalroVio.Audio.Features.SystemList.SystemListFeature;

namespace Armonia.Tests.SystemListFeature;

// The system list of an audio system: the factory attaches the feature, which keeps one row per remoteable device.
[Collection("Caliburn IoC")]
public class SystemListFeatureTests
{
    private sealed class Family : DeviceFamily { public Family() : base("2b7d1c4e-8f0a-4a55-9e31-5c6d7e8f9a01") { } }

    private sealed class Model : BaseEntityModel
    {
        private static readonly Family s_Family = new();
        public override string Name => "Amp";
        public override string ShortName => "A";
        public override string Description => "Amp";
        public override string Category => "Test";
        public override string Manufacturer => "Test";
        public override string UniqueId => "test.amp";
        public override IDeviceFamily DeviceFamily => s_Family;
        protected override IEntity InternalCreateEntity(Guid? id) =>
            Fake.New<IStandbyDevice>(("Id", id ?? Guid.NewGuid()), ("Model", this), ("Channels", new ISupportSystemListChannel[0]));
    }

    [Fact]
    public void Feature_ListsTheSystemsDevices_AsTheyAreAddedAndRemoved()
    {
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
        using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        system.ModelManager.Add(new Model());
        Assert.True(system.AddEntity("test.amp", Guid.NewGuid(), out var first, StatusOperation.Undefined));

        Assert.True(SystemListFeatureFactory.Instance.TryAttachFeatureTo(system, false));
        var feature = Assert.IsType<SlFeature>(Assert.Single(system.Features));
        Assert.Same(SystemListFeatureFactory.Instance, feature.LocalFactory);

        Assert.True(system.AddEntity("test.amp", Guid.NewGuid(), out var second, StatusOperation.Undefined));
        Assert.True(system.RemoveEntity(first));
        Assert.Same(second, Assert.Single(feature.RemoteableEntities).Entity);
    }

    // A new task replaces the device's old one; a task with mode None only removes it.
    [Theory]
    [InlineData(false, "W")]
    [InlineData(true, null)]
    public void MergeTaskList_ReplacesOrRemovesTheDevicesTask(bool none, string expectedMode)
    {
        var scheduler = new Scheduler();
        var old = new Task { UniqueId = "dev1" };
        old.SetMode(TaskMode.Daily);
        scheduler.MergeTaskList(new List<Task> { old, new Task { UniqueId = "dev2", Mode = "D" } });

        var task = new Task { UniqueId = "dev1" };
        task.SetMode(none ? TaskMode.None : TaskMode.Weekly);
        scheduler.MergeTaskList(new List<Task> { task });

        Assert.Equal(expectedMode, scheduler.TaskList.SingleOrDefault(t => t.UniqueId == "dev1")?.Mode);
        Assert.Single(scheduler.TaskList, t => t.UniqueId == "dev2");
    }
}
