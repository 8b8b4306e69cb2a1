using Armonia.Workspace.ViewModels;
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Windows.PhysicalEntities;
using DalroVio.Collections.ObjectModel;
using Xunit;

namespace Armonia.Tests.Workspace;

public class TouchPanelZonesMismatchTests
{
    // a touch panel that keeps the zones and sub-zones it controls
    public class Panel : DispatchProxy
    {
        public readonly ObservableCollection<IZone> Zones = new();
        public readonly ObservableCollection<ISubZone> SubZones = new();
        public string Name;
        protected override object Invoke(MethodInfo m, object[] args)
        {
            switch (m.Name)
            {
                case "get_Name": return Name;
                case "get_ControlledZones": return new SimpleReadOnlyObservableCollection<IZone>(Zones);
                case "get_ControlledSubZones": return new SimpleReadOnlyObservableCollection<ISubZone>(SubZones);
                case "ClearControlledZones": Zones.Clear(); return null;
                case "ClearControlledSubZones": SubZones.Clear(); return null;
                case "AddControlledZone": foreach (IZone z in (IEnumerable)args[0]) Zones.Add(z); return true;
                case "AddControlledSubZone": foreach (ISubZone s in (IEnumerable)args[0]) SubZones.Add(s); return true;
            }
            return m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
        }
    }

    public class Empty : DispatchProxy
    {
        protected override object Invoke(MethodInfo m, object[] args) => null;
    }

    private static ITouchPanelEntity NewPanel(string name, params object[] controlled)
    {
        var p = DispatchProxy.Create<ITouchPanelEntity, Panel>();
        var state = (Panel)(object)p;
        state.Name = name;
        foreach (var c in controlled)
        {
            if (c is IZone z) state.Zones.Add(z);
            else state.SubZones.Add((ISubZone)c);
        }
        return p;
    }

    [Fact]
    public void Proceed_CopiesTheChosenPanelsZonesToAll_OrClearsThemForTheClearEntry()
    {
        var z1 = DispatchProxy.Create<IZone, Empty>();
        var z2 = DispatchProxy.Create<IZone, Empty>();
        var s1 = DispatchProxy.Create<ISubZone, Empty>();
        var b = NewPanel("B", z2);
        var a = NewPanel("A", z1, s1);
        var dialog = new TouchPanelZonesMismatch(new[] { b, a });

        dialog.SelectedTouchPanel = a;
        dialog.Proceed();
        Assert.Equal(new[] { z1 }, b.ControlledZones);
        Assert.Equal(new[] { s1 }, b.ControlledSubZones);
        Assert.Equal(new[] { z1 }, a.ControlledZones); // the chosen panel keeps its own

        dialog.SelectedTouchPanel = new Lookup<string>("clear assignment"); // the dialog's first entry
        dialog.Proceed();
        Assert.Empty(a.ControlledZones);
        Assert.Empty(b.ControlledSubZones);
    }
}
