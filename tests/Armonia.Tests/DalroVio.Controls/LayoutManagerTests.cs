using System.IO;
using System.Xml;
using DalroVio.Controls.Layout;
using Xunit;

namespace Armonia.Tests.Controls;

// LayoutManager keeps static state, so every case lives in this one (serially run) class.
public class LayoutManagerTests
{
    private const string Entity = "6f9619ff-8b86-d011-b42d-00c04fc964ff";

    private static readonly string Layout =
        "<LayoutInfo><LayoutSettings LayoutID=\"" + Entity + "\" Version=\"1\">" +
        "<Setting Name=\"Left\"><Value>12.5</Value></Setting><Setting Name=\"IsLocked\"><Value>True</Value></Setting>" +
        "<Setting Name=\"ZIndex\"><Value>abc</Value></Setting></LayoutSettings>" +
        "<LayoutSettings LayoutID=\"" + Entity + "_089A09E8-F294-44AC-8DD7-96D06228BBCB\"><Setting Name=\"Zoom\"><Value>2</Value></Setting></LayoutSettings>" +
        "</LayoutInfo>";

    private static void Load(string xml)
    {
        using var reader = XmlReader.Create(new StringReader(xml));
        LayoutManager.Deserialize(reader);
    }

    private static string Save()
    {
        var text = new StringWriter();
        using (var writer = XmlWriter.Create(text))
            LayoutManager.Serialize(writer, true);
        return text.ToString();
    }

    // The workspace rebuilds positions and locks of old files from the last loaded layout; a save
    // writes the same layout back.
    [Fact]
    public void SaveLoadRoundTrip_KeepsLookups()
    {
        LayoutManager.ClearAll();
        Load(Layout);
        var saved = Save();
        LayoutManager.ClearAll();
        Assert.False(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(Entity, "Left", out _));

        Load(saved);
        Assert.True(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(Entity, "Left", out var left));
        Assert.Equal(12.5, left);
        Assert.True(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<bool>(Entity, "IsLocked", out var locked) && locked);
        // unparsable, missing property, missing id
        Assert.False(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<int>(Entity, "ZIndex", out var z));
        Assert.Equal(0, z);
        Assert.False(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(Entity, "Width", out _));
        Assert.False(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>("other", "Left", out _));
    }

    [Theory]
    [InlineData(Entity + "_089A09E8-F294-44AC-8DD7-96D06228BBCB", LayoutManager.RemoveMode.Exact, true, false)]
    [InlineData(Entity + "_089A09E8", LayoutManager.RemoveMode.Exact, true, true)]
    [InlineData(Entity, LayoutManager.RemoveMode.StartsWith, false, false)]
    public void Purge_DropsMatchingEntriesOnly(string key, LayoutManager.RemoveMode mode, bool entityKept, bool zoomKept)
    {
        LayoutManager.ClearAll();
        Load(Layout);
        LayoutManager.Purge(key, mode);
        Load(Save());
        Assert.Equal(entityKept, LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(Entity, "Left", out _));
        Assert.Equal(zoomKept, LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(Entity + "_089A09E8-F294-44AC-8DD7-96D06228BBCB", "Zoom", out _));
    }

    // Loading as a template gives every entity a new id (the suffix stays) and moves items right of
    // those already shown.
    [Fact]
    public void DeserializeChangingLayoutIds_MapsIdsAndShiftsLeft()
    {
        LayoutManager.ClearAll();
        using var reader = XmlReader.Create(new StringReader(Layout));
        var map = LayoutManager.DeserializeChangingLayoutIds(reader, new() { ["amplifier"] = 100, ["speaker"] = 40 });

        var newId = Assert.Single(map, p => p.Key == Entity).Value;
        Assert.NotEqual(Entity, newId);
        Assert.True(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(newId, "Left", out var left));
        Assert.Equal(112.5, left);
        Assert.True(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(newId + "_089A09E8-F294-44AC-8DD7-96D06228BBCB", "Zoom", out _));
        Assert.False(LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(Entity, "Left", out _));
    }
}
