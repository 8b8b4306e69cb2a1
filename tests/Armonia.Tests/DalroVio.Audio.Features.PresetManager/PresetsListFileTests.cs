using System.IO.Compression;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Features.PresetManager;
using DalroVio.Audio.Windows;
using Xunit;

namespace Armonia.Tests.PresetManager;

public class PresetsListFileTests
{
    private static PresetEntry Preset(string name, int family)
    {
        var status = new AudioSystemStatusEntity { Name = name };
        status.Status.Registry[AudioSystemStatusEntity.DEVICE_FAMILY_ID_KEY] = family;
        status.Status.Registry["Gain"] = -6.0;
        var entry = new PresetEntry();
        entry.Load(name, status);
        return entry;
    }

    [Fact]
    public void ExportedList_ImportsWithItsPresetsAndEmptySlots_AndIsRefusedForAnotherFamily()
    {
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".plst");
        try
        {
            var active = Preset("Live", 7);
            active.IsActive = true;
            PresetsListFileHelper.Export(new[] { active, new PresetEntry() }, path);

            var read = PresetsListFileHelper.Import(path, 7).ToArray();

            Assert.Equal(2, read.Length);
            Assert.Equal("Live", read[0].Name);
            Assert.True(read[0].IsActive);
            Assert.Equal(-6.0, read[0].Status.Status.Registry["Gain"]);
            Assert.True(read[1].IsEmpty);
            Assert.Throws<InvalidFileFormatException>(() => PresetsListFileHelper.Import(path, 8));
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void DamagedList_NamingAFileOutsideTheArchive_IsRefused()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".plst");
        try
        {
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("presets.xml").Open()))
                writer.Write("<PresetFiles Version=\"1\"><Preset Active=\"False\" Name=\"x\" File=\"../x.pam\" /></PresetFiles>");

            Assert.Throws<InvalidDataException>(() => PresetsListFileHelper.Import(path, null));
        }
        finally { File.Delete(path); }
    }
}
