using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.GPI;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.Wrappers;
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.PhysicalControls
{
    // Wall controls: a physical control is linked to one GPI of a device; the link is saved as "<device id>_<GPI global index>"
    // and restored from it, also when the device is restored after the control.
    [Collection("Caliburn IoC")]
    public class PhysicalControlGpiLinkTests
    {
        private sealed class Family : DeviceFamily { public Family() : base("2b7d0c51-6a0e-4a57-9d1e-5c3f2a9e0b44") { } }

        private sealed class Model : BaseEntityModel
        {
            private static readonly Family s_Family = new();
            private readonly string m_Id;
            private readonly Func<IEntityModel, Guid?, IEntity> m_Create;
            public Model(string id, Func<IEntityModel, Guid?, IEntity> create) { m_Id = id; m_Create = create; }
            public override string Name => m_Id;
            public override string ShortName => m_Id;
            public override string Description => m_Id;
            public override string Category => "Test";
            public override string Manufacturer => "Test";
            public override string UniqueId => m_Id;
            public override IDeviceFamily DeviceFamily => s_Family;
            protected override IEntity InternalCreateEntity(Guid? id) => m_Create(this, id);
        }

        private sealed class Gpi : BlockBase, IGpi
        {
            private IPhysicalEntity m_Assigned;
            public Gpi(IComponentContainer parent, int index) : base("Gpi" + index, parent) { GlobalIndex = index; }
            public bool IsAssigned => m_Assigned != null;
            public bool TryAssign(IPhysicalEntity control) { if (control != null && m_Assigned != null) return false; m_Assigned = control; return true; }
            public IPhysicalEntity GetAssignedEntity() => m_Assigned;
        }

        private sealed class Device : NotRemoteableEntity, IProvideGpiWrappers
        {
            public readonly List<Gpi> Gpis;
            public Device(IEntityModel model, Guid? id) : base(model, id) { Gpis = new() { new Gpi(this, 4), new Gpi(this, 9) }; }
            public int GpiCount => Gpis.Count;
            public IEnumerable<GpiComponentWrapper> GpiWrappers => Gpis.Select(x => new GpiComponentWrapper(x));
        }

        private sealed class Host : IAudioPluginHost, IEntitySystemProvider
        {
            public AudioSystem AudioSystem { get; init; }
            public BaseEntitySystem EntitySystem => AudioSystem;
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        private static AudioSystem NewSystem()
        {
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            system.ModelManager.Add(new Model("test.device", (m, id) => new Device(m, id)));
            system.ModelManager.Add(new Model("test.control", (m, id) => new BasePhysicalControlEntity(m, id)));
            var host = new Host { AudioSystem = system };
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
            provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
            return system;
        }

        private static T Add<T>(AudioSystem system, string model, Guid id) where T : IEntity
        {
            Assert.True(system.AddEntity(model, id, out var added, StatusOperation.Undefined));
            return (T)added;
        }

        [Fact]
        public void GpiLink_IsSavedByGlobalIndex_AndRestoredOnAnotherControl()
        {
            using var system = NewSystem();
            var device = Add<Device>(system, "test.device", Guid.NewGuid());
            var control = Add<BasePhysicalControlEntity>(system, "test.control", Guid.NewGuid());
            control.AssignedGpi = device.Gpis[1];
            Assert.True(device.Gpis[1].IsAssigned);

            var status = control.GetStatus(StatusOperation.Config);
            Assert.Equal(device.Id + "_9", status.Registry["AssignedGpi"]);

            control.Reset();
            Assert.False(device.Gpis[1].IsAssigned);
            var other = Add<BasePhysicalControlEntity>(system, "test.control", Guid.NewGuid());
            other.SetStatus(status, StatusOperation.Config);
            Assert.Same(device.Gpis[1], other.AssignedGpi);
            Assert.Same(other, device.Gpis[1].GetAssignedEntity());
        }

        [Fact]
        public void GpiLink_WaitsForDeviceRestoredLater_AndDropsWhenDeviceRemoved()
        {
            using var system = NewSystem();
            var deviceId = Guid.NewGuid();
            var control = Add<BasePhysicalControlEntity>(system, "test.control", Guid.NewGuid());
            var status = control.GetStatus(StatusOperation.Config);
            status.Registry["AssignedGpi"] = deviceId + "_4";
            control.SetStatus(status, StatusOperation.Config);
            Assert.Null(control.AssignedGpi);

            var device = Add<Device>(system, "test.device", deviceId);
            Assert.Same(device.Gpis[0], control.AssignedGpi);

            system.RemoveEntity(device);
            Assert.Null(control.AssignedGpi);
        }
    }
}
