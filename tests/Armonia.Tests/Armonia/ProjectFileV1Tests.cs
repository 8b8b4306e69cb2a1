using System.Reflection;
using Armonia.Model;
using Caliburn.Micro;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.MainApp;

// The first project format (.paw): the system's status in System.bin beside the layout, zipped; read back with the
// racks first. The management service opens and saves it through the file types the host registers.
[Collection("Caliburn IoC")]
public class ProjectFileV1Tests
{
    public class Service : DispatchProxy
    {
        protected override object Invoke(MethodInfo m, object[] a) => m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
    }

    public class Host : DispatchProxy
    {
        public AudioSystem System;
        protected override object Invoke(MethodInfo m, object[] a) => m.Name == "get_AudioSystem" ? System : null;
    }

    private sealed class Family : DeviceFamily { public Family() : base("2d6a4f0e-8c51-4b7e-9f0a-3b1e5c7d9a21") { } }

    private sealed class Model(string id) : BaseEntityModel
    {
        private static readonly Family s_Family = new();
        public override string Name => id;
        public override string ShortName => id;
        public override string Description => id;
        public override string Category => "Test";
        public override string Manufacturer => "Test";
        public override string UniqueId => id;
        public override IDeviceFamily DeviceFamily => s_Family;
        protected override IEntity InternalCreateEntity(Guid? entityId) => new Box(this, entityId);
    }

    private sealed class Box : NotRemoteableEntity
    {
        public readonly EditableComponent<double> Level;
        public Box(IEntityModel model, Guid? id) : base(model, id) => Level = new EditableComponent<double>(this, new StateDetails<double>(null, 0)) { Name = "Level" };
        protected override IEnumerable<IComponent> GetComponents() => base.GetComponents().Append(Level);
    }

    private static AudioSystem NewSystem()
    {
        var host = DispatchProxy.Create<IAudioPluginHost, Host>();
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : type == typeof(IAudioPluginHost) ? host
            : type == typeof(IAudioSystemManagementService) ? DispatchProxy.Create<IAudioSystemManagementService, Service>() : null;
        var system = ((Host)(object)host).System = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        system.ModelManager.Add(new Model("test.amp"));
        system.ModelManager.Add(new Model("test.Rack"));
        return system;
    }

    // The host registers the project files the management service opens and saves by group ("System" for .paw): the
    // host's application info sets the process-wide version, which the test puts back.
    private static DalroVio.IO.FileTypeManager HostFileTypes()
    {
        var (version, global) = (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion);
        var fileTypes = new DalroVio.IO.FileTypeManager();
        try { _ = new Armonia.Model.Host(DispatchProxy.Create<DalroVio.MVVM.ILogService, Service>(), fileTypes); }
        finally { (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion) = (version, global); }
        return fileTypes;
    }

    [Fact]
    public void SavedSystem_IsReadBackWithItsEntities_RacksFirst_AndADamagedFileIsRefused()
    {
        // The program allows BinaryFormatter (its project sets the switch), the test host does so for this test
        const string binaryFormatter = "System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization";
        AppContext.TryGetSwitch(binaryFormatter, out var wasEnabled);
        AppContext.SetSwitch(binaryFormatter, true);
        var getInstance = IoC.GetInstance;
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var fileTypes = HostFileTypes();
            using var system = NewSystem();
            Assert.True(system.AddEntity("test.amp", Guid.NewGuid(), out var amp, StatusOperation.Undefined));
            Assert.True(system.AddEntity("test.Rack", Guid.NewGuid(), out var rack, StatusOperation.Undefined));
            ((Box)amp).Level.EditableState = -12;

            var path = Path.Combine(folder, "Show.paw");
            Assert.True(fileTypes.TryExport("System", path, system.GetStatus(StatusOperation.Undefined)));
            Assert.True(fileTypes.TryImport("System", path, out AudioSystemStatus data));

            Assert.Equal(new[] { rack.Id.ToString(), amp.Id.ToString() }, data.Entities.Select(e => e.Id));
            system.Reset();
            Assert.True(system.AddEntity(data.Entities[1], StatusOperation.Undefined));
            Assert.Equal(-12, ((Box)Assert.Single(system.Entities)).Level.EditableState);

            // A file whose status is damaged: its System.bin is cut short
            var damaged = Path.Combine(folder, "Damaged.paw");
            using (var zip = System.IO.Compression.ZipFile.Open(damaged, System.IO.Compression.ZipArchiveMode.Create))
            using (var original = System.IO.Compression.ZipFile.OpenRead(path))
            using (var entry = zip.CreateEntry("System.bin").Open())
            using (var bin = original.GetEntry("System.bin").Open())
            {
                var bytes = new MemoryStream();
                bin.CopyTo(bytes);
                entry.Write(bytes.ToArray(), 0, (int)bytes.Length / 2);
            }
            Assert.ThrowsAny<System.Runtime.Serialization.SerializationException>(() => fileTypes.TryImport("System", damaged, out AudioSystemStatus _));
            Assert.Null(fileTypes.TryImport("System", Path.Combine(folder, "Show.pawx"), out AudioSystemStatus _));
        }
        finally
        {
            IoC.GetInstance = getInstance;
            AppContext.SetSwitch(binaryFormatter, wasEnabled);
            Directory.Delete(folder, true);
        }
    }
}
