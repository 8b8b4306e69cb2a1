using DalroVio.Audio.Extensions.EQCurves;
using DalroVio.Audio.Extensions.EQCurves.Model;
using DalroVio.Collections;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.EQCurves;

public class CurveFoldersTests
{
    private static XmlSerializableDictionary<string, string> Folder(string path, bool inherit, bool opened) =>
        new(new FolderListItem(new Dictionary<string, string> { { "FullName", path } }) { InheritName = inherit, IsFolderOpened = opened }.ToDictionary());

    // The folder states saved in the plugin configuration are read back, given to a folder added
    // again from disk, and written back with the folders added since.
    [Fact]
    public void FoldersCache_IsRestoredMergedAndSaved()
    {
        var a = Path.GetFullPath("/tmp/curves/A");
        var b = Path.GetFullPath("/tmp/curves/B");
        var config = new PluginConfiguration();
        config.Fields["FoldersCache"] = new XmlSerializableDictionary<string, XmlSerializableDictionary<string, string>> { { a, Folder(a, true, true) } };
        var manager = CurveFoldersManager.Istance;
        manager.SetPluginConfiguration(config);

        var again = new FolderListItem(Folder(a, false, false));
        manager.AddFolderToCache(again, updateFolderFromCache: true);
        manager.AddFolderToCache(new FolderListItem(Folder(b, false, true)));
        manager.SaveFoldersCache();

        Assert.True(again.InheritName && again.IsFolderOpened);
        var saved = (XmlSerializableDictionary<string, XmlSerializableDictionary<string, string>>)config.Fields["FoldersCache"];
        Assert.Equal(new[] { a, b }, saved.Keys.OrderBy(x => x));
        var restored = new FolderListItem(saved[b]);
        Assert.Equal((b, false, true), (restored.FolderInfo.FullName, restored.InheritName, restored.IsFolderOpened));
    }
}
