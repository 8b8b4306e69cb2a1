using System.IO.Compression;
using System.Reflection;
using Armonia.Tests.Entities;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Extensions.PresetManager;
using DalroVio.IO;
using File = System.IO.File;
using Path = System.IO.Path;
using Xunit;

namespace Armonia.Tests.PresetManager;

[Collection("Caliburn IoC")]
public class ExtensionPresetsListFileTests
{
    // The preset files inside a list are read and written through the program's file type manager
    // under the "Entity" group; here it holds .pam2/.pam handlers on the status tree's own reader/writer.
    // Older (.pam) files are checked against the audio system of the plugin host.
    public class Host : DispatchProxy
    {
        public AudioSystem System;
        protected override object Invoke(MethodInfo method, object[] args) => method.Name == "get_AudioSystem" ? System : null;
    }

    private static void WithFileTypes(Action body)
    {
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        var types = new FileTypeManager();
        FileTypeImportHandler read = (string p, Type t, out object d) => { var ok = AudioSystemStatusEntity.Import(p, null, out AudioSystemStatusEntity s); d = s; return ok; };
        types.Register("Entity", new FileTypeHandler(".pam2", "Preset", read, (p, d) => { AudioSystemStatusEntity.Export((AudioSystemStatusEntity)d, p); return true; }, typeof(AudioSystemStatusEntity)));
        types.Register("Entity", new FileTypeHandler(".pam", "Older preset", read, null, typeof(AudioSystemStatusEntity)));
        var host = DispatchProxy.Create<IAudioPluginHost, Host>();
        var previous = IoC.GetInstance;
        IoC.GetInstance = (type, key) => type == typeof(IFileTypeManager) ? types : type == typeof(IAudioPluginHost) ? host : type == typeof(IEventManager) ? EventManager.Istance : null;
        try { body(); } finally { IoC.GetInstance = previous; }
    }

    [Fact]
    public void ExportedList_ImportsWithItsPresetsAndEmptySlots()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".plst");
        WithFileTypes(() =>
        {
            var status = new AudioSystemStatusEntity { Name = "Live" };
            status.Status.Registry["Gain"] = -6.0;
            var entry = new PresetEntry { IsActive = true };
            entry.Load("Live", status);
            PresetsListFileHelper.Export(new[] { entry, new PresetEntry() }, path);

            var read = PresetsListFileHelper.Import(path).ToArray();

            Assert.Equal(2, read.Length);
            Assert.Equal(("Live", true), (read[0].Name, read[0].IsActive));
            Assert.Equal(-6.0, read[0].Status.Status.Registry["Gain"]);
            Assert.True(read[1].IsEmpty);
        });
        File.Delete(path);
    }

    [Fact]
    public void DamagedList_NamingAFileOutsideTheArchive_LoadsNoStatusFromIt()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".plst");
        using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("presets.xml").Open()))
            writer.Write("<PresetFiles Version=\"1\"><Preset Active=\"False\" Name=\"x\" File=\"../x.pam2\" /></PresetFiles>");

        WithFileTypes(() => Assert.Null(Assert.Single(PresetsListFileHelper.Import(path)).Status));
        File.Delete(path);
    }

    [Fact]
    public void OlderPresetFiles_AreKeptOnlyForAModelTheAudioSystemKnows()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".plst");
        var folder = System.IO.Directory.CreateTempSubdirectory().FullName;
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        AudioSystemStatusEntity.Export(new AudioSystemStatusEntity { ModelId = "test.amp" }, Path.Combine(folder, "a.pam"));
        AudioSystemStatusEntity.Export(new AudioSystemStatusEntity { ModelId = "other.amp" }, Path.Combine(folder, "b.pam"));
        File.WriteAllText(Path.Combine(folder, "presets.xml"), "<PresetFiles Version=\"1\"><Preset Name=\"a\" File=\"a.pam\" /><Preset Name=\"b\" File=\"b.pam\" /></PresetFiles>");
        ZipFile.CreateFromDirectory(folder, path);

        WithFileTypes(() =>
        {
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            system.ModelManager.Add(new TestModel());
            ((Host)(object)IoC.Get<IAudioPluginHost>()).System = system;

            var read = PresetsListFileHelper.Import(path).ToArray();

            Assert.Equal("test.amp", read[0].Status?.ModelId);
            Assert.Null(read[1].Status);
        });
        File.Delete(path);
    }
}
