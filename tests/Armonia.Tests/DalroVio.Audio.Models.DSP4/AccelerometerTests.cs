using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.Dsp4Model
{
    public class AccelerometerTests
    {
        // The host device the accelerometer board sits in: an entity whose model hands out the state details.
        private sealed class Board : ComponentContainer, IEntity, IComponentAwareEntityModel
        {
            public Guid Id { get; } = Guid.NewGuid();
            public IEntityModel Model => this;
            public string Name { get; set; } = "DSP4";
            public string ShortName => Name;
            public string UniqueId => Name;
            public string Description => Name;
            public string Category => Name;
            public string Manufacturer => Name;
            public string CompatibilityId => Name;
            public IDeviceFamily DeviceFamily => null;
            public int EntitiesNumber => 1;
            public int SortingIndex => 0;
            public bool AreEntitiesDetailed => false;
            public IEntity CreateEntity(Guid? id) => this;
            public T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails => (T)(object)new NumericalStateDetails(0, -10, 10, default);
            public bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails { details = GetStateDetails<T>(descriptor); return true; }
            protected override IEnumerable<IComponent> GetComponents() { yield break; }
            protected override string GetContainerDescription() => Name;
            protected override string GetContainerName() => Name;
            protected override IComponentContainer GetParent() => null;
        }

        // Accelerometer: a device reading sets the three axes, and pitch/roll follow as atan2(Y, Z) / atan2(X, Z).
        [Fact]
        public void DeviceReading_SetsAxesAndTilt()
        {
            var accelerometer = new Accelerometer(new Board());

            Assert.True(accelerometer.UpdateAccelerometerDataOperationHandler(new UpdateAccelerometerData(-1, 1, 1)));

            Assert.Equal(1.0, ((IComponent<double>)accelerometer.Y).State);
            Assert.Equal(Math.PI / 4, ((IComponent<double>)accelerometer.Pitch).State, 6);
            Assert.Equal(-Math.PI / 4, ((IComponent<double>)accelerometer.Roll).State, 6);
        }
    }
}
