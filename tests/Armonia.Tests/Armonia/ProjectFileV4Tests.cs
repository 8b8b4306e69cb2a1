using System.Reflection;
using Armonia.UI;
using Caliburn.Micro;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Status.Proto;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Windows;
using DalroVio.Compressing.SevenZip;
using DalroVio.Entities;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Versioning;
using Xunit;

namespace Armonia.Tests.MainApp;

// The fourth project format (.paw4): each status tree a protobuf file (Entities, RemoteEntities, Features, Plugins) in a
// 7-Zip archive, wrapped with the system's and the software's info; the host opens it in the "SystemX" group. Its writer
// asks the shell (a WPF type) for the preview and its reader hands the trees to the status loader, whose body uses the
// layout's WPF types: neither runs on this test host, so the trees' protobuf form is tested through the converter both
// use, and the reader on a file laid out as the writer lays it, whose entity file is damaged.
[Collection("Caliburn IoC")]
public class ProjectFileV4Tests
{
    [Fact]
    public void HostOpensTheFourthFormat_AndRefusesAFileWithADamagedEntity()
    {
        var getInstance = IoC.GetInstance;
        var (version, global) = (VersionHandler.Version, VersionHandler.GlobalVersion);
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var fileTypes = new DalroVio.IO.FileTypeManager();
            var host = new Armonia.Model.Host(DispatchProxy.Create<DalroVio.MVVM.ILogService, ProjectFileV1Tests.Service>(), fileTypes);
            var saveMessages = 0;
            ShowLocalizedSaveStatusMessage showSaveStatus = (_, _, _, _, _, _) => saveMessages++;
            IoC.GetInstance = (type, key) => type == typeof(ShowLocalizedSaveStatusMessage) ? showSaveStatus
                : type == typeof(DalroVio.MVVM.Interfaces.IHostApplication) ? host : null;

            var content = Directory.CreateDirectory(Path.Combine(folder, "content")).FullName;
            foreach (var category in new[] { "Entities", "RemoteEntities", "Features", "Plugins" })
                Directory.CreateDirectory(Path.Combine(content, category));
            // a protobuf field whose length runs past the end of the file
            File.WriteAllBytes(Path.Combine(content, "Entities", Guid.NewGuid().ToString()), new byte[] { 0x0A, 0xFF, 0x01 });
            var archive = Path.Combine(folder, "content.7z");
            Assert.True(SevenZipHelper.CompressFolder(content, archive, false));
            var path = Path.Combine(folder, "Damaged.paw4");
            var info = new AudioSystemInfoStatus { ProjectId = Guid.NewGuid().ToString("N"), ProjectVersionId = Guid.NewGuid().ToString("N"), SystemName = "Damaged" };
            Assert.True(AudioSystemV4Helper.CreateAudioSystemStatus(archive, path, info, new SoftwareInfoStatus(host.Info.Name, VersionHandler.GlobalVersion, VersionType.Release)));

            Assert.False(fileTypes.TryImport("SystemX", path, out AudioSystemStatus data));
            Assert.Null(data);
            Assert.True(saveMessages > 0);
        }
        finally
        {
            IoC.GetInstance = getInstance;
            (VersionHandler.Version, VersionHandler.GlobalVersion) = (version, global);
            Directory.Delete(folder, true);
        }
    }

    // The statuses' registries keep their value types through the protobuf form; a value that can't be read back is
    // refused, naming where it sits in the tree
    [Fact]
    public void StatusConverter_KeepsValueTypes_AndNamesTheValueItCannotRead()
    {
        var key = Guid.NewGuid();
        var entity = new AudioSystemStatusEntity { Id = "amp", ModelId = "test.amp" };
        entity.Status.Registry["Module_0"] = new byte[] { 1, 2 };
        entity.Status.Registry["Rooms"] = new BaseStatus { Id = "rooms", Registry = { ["roomsCount"] = 2 } };
        entity.Status.Registry["Routing"] = new Dictionary<Guid, int> { [key] = 3 };
        entity.Status.Registry["Mode"] = StatusOperation.Restore;
        entity.Speakers.Add(new DalroVio.Pair<string, string>("s1", "w1"));

        using var stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, StatusProtobufConverter.ToProtobuf(entity));
        stream.Position = 0;
        var read = StatusProtobufConverter.ToArmonia(ProtoBuf.Serializer.Deserialize<pbAudioEntityStatus>(stream));

        Assert.Equal(new byte[] { 1, 2 }, read.Status.Registry["Module_0"]);
        Assert.Equal(2, ((BaseStatus)read.Status.Registry["Rooms"]).Registry["roomsCount"]);
        Assert.Equal(3, ((Dictionary<Guid, int>)read.Status.Registry["Routing"])[key]);
        Assert.Equal((int)StatusOperation.Restore, read.Status.Registry["Mode"]);
        Assert.Equal("w1", Assert.Single(read.Speakers).Second);

        // GUID keys travel as text: one that is no GUID is refused where it sits
        var damaged = new pbAudioEntityStatus();
        var routing = new pbStringInt32Dictionary { Items = { ["not a guid"] = 3 } };
        damaged.FeaturesStatus.Add(new pbBlockStatus { Registry = { ["Routing"] = new pbValue { DictionaryValue = new pbDictionary { GuidIntDictionary = routing } } } });
        var error = Assert.Throws<StatusConversionException>(() => StatusProtobufConverter.ToArmonia(damaged));
        Assert.Equal("FeaturesStatus[0]/Registry/Routing/not a guid", error.Path);
    }
}
