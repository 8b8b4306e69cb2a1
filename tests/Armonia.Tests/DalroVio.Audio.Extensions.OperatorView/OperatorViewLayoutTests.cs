using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Serialization;
using Xunit;

namespace Armonia.Tests.OperatorView;

// The panel's tools are WPF view models; what of "tools placed and saved in a layout" runs without WPF is
// the plug-in status as the project file keeps it (AudioSystemV2Manager: Serializer<BaseStatus>.SaveBinary).
// OperatorView.SetStatus/PrepareStatus and GenericTool.ApplyStatus read it back with hard casts.
[Collection("Caliburn IoC")]
public class OperatorViewLayoutTests
{
    [Fact]
    public void SavedLayoutReadsBackWithTheTypesTheToolsCast()
    {
        var group = Guid.NewGuid();
        var note = Guid.NewGuid();
        var fader = new BaseStatus { Id = Guid.NewGuid().ToString() };
        foreach (var (key, value) in new (string, object)[] {
            ("Type", "DalroVio.Audio.Extensions.OperatorView.ViewModels.FaderTool"), ("PluginLock", false),
            ("Left", 120.0), ("Top", 40.0), ("IsLocked", true), ("ZIndex", 3), ("Width", 50.0), ("Height", 300.0),
            ("SlaveToolId", note), ("SlaveToolIsHidden", false), ("AssignedGroup", group), ("Orientation", 1),
            ("Minimum", -40.0), ("Maximum", 15.0) })
            fader.Registry[key] = value;
        var panel = new BaseStatus { Id = "f826654e-e517-4fc3-ac4e-17ed9089c290" };
        panel.Registry["Zoom"] = 1.5;
        panel.Registry["DesignerBoxEntitiesStatus"] = new List<BaseStatus> { fader };
        panel.Registry["Version"] = "1";

        const string binaryFormatter = "System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization";
        AppContext.TryGetSwitch(binaryFormatter, out var wasEnabled);
        AppContext.SetSwitch(binaryFormatter, true);
        BaseStatus loaded;
        try
        {
            using var file = new MemoryStream();
#pragma warning disable SYSLIB0011
            Serializer<BaseStatus>.SaveBinary(panel, file, VersionAgnosticSerializationBinder.Default);
            file.Position = 0;
            loaded = Serializer<BaseStatus>.LoadBinary(file);
#pragma warning restore SYSLIB0011
        }
        finally
        {
            AppContext.SetSwitch(binaryFormatter, wasEnabled);
        }

        Assert.True(loaded.Registry.TryGetValue("Zoom", out double zoom) && zoom == 1.5);
        var tools = (List<BaseStatus>)loaded.Registry["DesignerBoxEntitiesStatus"];
        // PrepareStatus (paste of a saved layout) finds the same list through the IList form.
        Assert.True(loaded.Registry.TryGetValue("DesignerBoxEntitiesStatus", out IList<BaseStatus> pasted) && pasted.Count == 1);
        var tool = tools.Single().Registry;
        Assert.Equal(120.0, (double)tool["Left"]);
        Assert.Equal(3, (int)tool["ZIndex"]);
        Assert.True((bool)tool["IsLocked"]);
        Assert.Equal(group, (Guid)tool["AssignedGroup"]);
        Assert.Equal(note, (Guid)tool["SlaveToolId"]);
        Assert.Equal(1, (int)tool["Orientation"]);
    }
}
