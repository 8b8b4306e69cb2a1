using File = System.IO.File;
using DalroVio.Windows.IO;
using Xunit;

namespace Armonia.Tests.WindowsInfrastructure;

public class RecycleBinTests : IDisposable
{
    private readonly string m_root = Directory.CreateTempSubdirectory("recyclebin").FullName;
    private readonly string m_oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

    public RecycleBinTests() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_root, "data"));

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_oldDataHome);
        Directory.Delete(m_root, true);
    }

    [Fact]
    public void DeletedFiles_GoToTheTrash_WithRestoreInfo_AndSameNamesAreNumbered()
    {
        var file = Path.Combine(m_root, "my preset.xml");
        var trash = Path.Combine(m_root, "data", "Trash");

        File.WriteAllText(file, "first");
        Assert.True(RecycleBin.TryDelete(file));
        File.WriteAllText(file, "second");
        Assert.True(RecycleBin.TryDelete(file));

        Assert.False(File.Exists(file));
        Assert.Equal("first", File.ReadAllText(Path.Combine(trash, "files", "my preset.xml")));
        Assert.Equal("second", File.ReadAllText(Path.Combine(trash, "files", "my preset_1.xml")));
        var info = File.ReadAllText(Path.Combine(trash, "info", "my preset_1.xml.trashinfo"));
        Assert.StartsWith("[Trash Info]\nPath=" + file.Replace(" ", "%20") + "\nDeletionDate=", info);
    }

    [Fact]
    public void Directories_AreTrashedWhole_AndMissingPathsCountAsDeleted()
    {
        var folder = Directory.CreateDirectory(Path.Combine(m_root, "Project")).FullName;
        File.WriteAllText(Path.Combine(folder, "a.txt"), "a");

        Assert.True(RecycleBin.TryDelete(folder));
        Assert.True(File.Exists(Path.Combine(m_root, "data", "Trash", "files", "Project", "a.txt")));
        Assert.True(RecycleBin.TryDelete(folder));
        Assert.False(RecycleBin.TryDelete(""));
    }
}
