using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.Extensions;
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
    // The status clipboard: the status commands copy entities and their blocks as status trees under the
    // context tag of the kind of data; a paste applies a tree read back under the same tag onto another entity or block.
    [Collection("Caliburn IoC")]
    public class StatusClipboardTests
    {
        private sealed class Family : DeviceFamily { public Family() : base("5d0f2a91-7e64-4b1b-8c0b-3f6a2d9e4c17") { } }

        private sealed class Model : BaseEntityModel
        {
            private static readonly Family s_Family = new();
            public override string Name => "Box";
            public override string ShortName => "B";
            public override string Description => "Box";
            public override string Category => "Test";
            public override string Manufacturer => "Test";
            public override string UniqueId => "test.clipbox";
            public override IDeviceFamily DeviceFamily => s_Family;
            protected override IEntity InternalCreateEntity(Guid? id) => new Box(this, id);
        }

        private sealed class Trim : BlockBase
        {
            public readonly EditableComponent<double> Gain;
            public Trim(Box owner) : base("Trim", owner)
            {
                Gain = new EditableComponent<double>(this, new StateDetails<double>(null, 0)) { Name = "Gain" };
                AddComponent(Gain);
            }
        }

        private sealed class Box : NotRemoteableEntity
        {
            public readonly EditableComponent<double> Level;
            public readonly Trim Block;
            public Box(IEntityModel model, Guid? id) : base(model, id)
            {
                Level = new EditableComponent<double>(this, new StateDetails<double>(null, 0)) { Name = "Level" };
                Block = new Trim(this);
            }
            protected override IEnumerable<IComponent> GetComponents() => base.GetComponents().Append(Level);
            protected override IEnumerable<IComponentContainer> GetChildren() { yield return Block; }
        }

        [Fact]
        public void CopiedEntityAndBlock_ArePastedUnderTheirTagOnly()
        {
            var previous = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            try
            {
                using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                system.ModelManager.Add(new Model());
                Assert.True(system.AddEntity("test.clipbox", Guid.NewGuid(), out var a, StatusOperation.Undefined));
                Assert.True(system.AddEntity("test.clipbox", Guid.NewGuid(), out var b, StatusOperation.Undefined));
                var source = (Box)a;
                var target = (Box)b;
                source.Level.EditableState = -6;
                source.Block.Gain.EditableState = 3;
                string boxTag = "Box [" + Guid.NewGuid() + "]", channelTag = "Trim [" + Guid.NewGuid() + "]";

                StatusClipboard.SetStatusTreeList(boxTag, new object[] { source });
                StatusClipboard.SetStatusTreeList(channelTag, new object[] { source.Block });

                Assert.True(StatusClipboard.HasStatusTreeList(boxTag));
                Assert.Empty(StatusClipboard.PasteStatusTree(boxTag, true));
                Assert.True(target.SetStatusTree(Assert.Single(StatusClipboard.GetStatusTreeList(boxTag)), false, true, StatusOperation.Undefined));
                Assert.Equal(-6, target.Level.EditableState);

                target.Block.SetStatusTree(Assert.Single(StatusClipboard.GetStatusTreeList(channelTag)), true, StatusOperation.Undefined);
                Assert.Equal(3, target.Block.Gain.EditableState);

                StatusClipboard.ClearTreeList(boxTag);
                Assert.False(StatusClipboard.HasStatusTreeList(boxTag));
                Assert.Empty(StatusClipboard.GetStatusTreeList(boxTag));
                Assert.True(StatusClipboard.HasStatusTreeList(channelTag));
                StatusClipboard.ClearTreeList(channelTag);
            }
            finally
            {
                IoC.GetInstance = previous;
            }
        }
    }
}
