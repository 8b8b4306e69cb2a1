using Caliburn.Micro;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The audio system's status: entities are saved as status trees (own status, child containers by id) and restored from them.
    [Collection("Caliburn IoC")]
    public class AudioSystemTests
    {
        private sealed class Family : DeviceFamily { public Family() : base("6a1f43f0-2f59-4c1e-9a63-0d7c1b0b7f11") { } }

        private sealed class Model : BaseEntityModel
        {
            private static readonly Family s_Family = new();
            public override string Name => "Box";
            public override string ShortName => "B";
            public override string Description => "Box";
            public override string Category => "Test";
            public override string Manufacturer => "Test";
            public override string UniqueId => "test.box";
            public override IDeviceFamily DeviceFamily => s_Family;
            protected override IEntity InternalCreateEntity(Guid? id) => new Box(this, id);
        }

        private sealed class Channel : ComponentContainer
        {
            private readonly Box m_Owner;
            public readonly EditableComponent<double> Gain;
            public Channel(Box owner) { m_Owner = owner; Gain = new EditableComponent<double>(this, new StateDetails<double>(null, 0)) { Name = "Gain" }; }
            protected override string GetContainerName() => "Ch";
            protected override IComponentContainer GetParent() => m_Owner;
            protected override IEnumerable<IComponent> GetComponents() { yield return Gain; }
        }

        private sealed class Box : NotRemoteableEntity
        {
            public readonly EditableComponent<double> Level;
            public readonly Channel Ch;
            public Box(IEntityModel model, Guid? id) : base(model, id)
            {
                Level = new EditableComponent<double>(this, new StateDetails<double>(null, 0)) { Name = "Level" };
                Ch = new Channel(this);
            }
            protected override IEnumerable<IComponent> GetComponents() => base.GetComponents().Append(Level);
            protected override IEnumerable<IComponentContainer> GetChildren() { yield return Ch; }
        }

        private static AudioSystem NewSystem()
        {
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            system.ModelManager.Add(new Model());
            return system;
        }

        [Fact]
        public void Entity_IsSavedAsStatusTree_AndRestoredAfterReset()
        {
            using var system = NewSystem();
            var id = Guid.NewGuid();
            Assert.True(system.AddEntity("test.box", id, out var added, StatusOperation.Undefined));
            var box = (Box)added;
            box.Name = "Left";
            box.Level.EditableState = -6;
            box.Ch.Gain.EditableState = 3;

            var entry = Assert.Single(system.GetStatus(StatusOperation.Undefined).Entities);
            system.Reset();
            Assert.Empty(system.Entities);

            Assert.True(system.AddEntity(entry, StatusOperation.Undefined));
            var restored = (Box)Assert.Single(system.Entities);
            Assert.Equal((id, "Left", -6.0, 3.0), (restored.Id, restored.Name, restored.Level.EditableState, restored.Ch.Gain.EditableState));
        }

        // A tree taken from another container (here another entity's name, so other paths) is applied only when forced;
        // then its children are mapped onto the target's ones by their relative path.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TreeOfAnotherContainer_IsAppliedOnlyWhenForced(bool forceReplace)
        {
            var model = new Model();
            var source = new Box(model, null) { Name = "A" };
            source.Level.EditableState = -10;
            source.Ch.Gain.EditableState = 4;
            var target = new Box(model, null) { Name = "B" };

            var tree = ((IComponentContainer)source).GetStatusTree(true, StatusOperation.Undefined);
            Assert.Equal("A.Ch", Assert.Single(tree.ChildrenStatus).Id);

            Assert.Equal(forceReplace, target.SetStatusTree(tree, true, forceReplace, string.Empty, StatusOperation.Undefined));
            Assert.Equal(forceReplace ? (-10.0, 4.0) : (0.0, 0.0), (target.Level.EditableState, target.Ch.Gain.EditableState));
        }
    }
}
